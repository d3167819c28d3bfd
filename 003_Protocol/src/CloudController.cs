/*
 * Runs the cloud factory building as a 16-slot stamp board. A player in another land can leave a
 * photo stamp, and the owner in the main scene can fill empty slots with heart stamps for 200
 * hearts. Slot state lives in signInfoList: fIdx 0 or -1 marks an empty slot, a positive fIdx a
 * user, and anything below -1 a heart stamp. ClickEvent does one of three things: shows a cooldown
 * popup, sends a visitor stamp directly, or builds the page through CreateCloudFactoryPage, which
 * caches the slot sprites that AddSign later fills. Separately, ApplyEffect rains on growing
 * plants and shortens their timers.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

public class CloudController : SignBase
{
	/// <summary>
	/// Number of stamp slots; the rest of the class writes this limit as the literal 16.
	/// </summary>
	public const int maxButtonCnt = 16;

	private const string keyString = "cloud_factory";

	private const int consumeHeart = 200;

	/// <summary>
	/// Share of a plant's production time that ApplyEffect takes off its timer.
	/// </summary>
	private const float decreaseRate = 0.3f;

	private UIButton[] buttons;

	private SimpleSprite[] images;

	private SimpleSprite[] mLocks;

	private SimpleSprite[] friendMark;

	public FactoryControll type;

	private float yPos;

	/// <summary>
	/// Occupied slot count cached by InitUI; CreateCloudFactoryPage reads it instead of calling
	/// GetSignCount.
	/// </summary>
	private int signCount;

	private PopupTypeProgress_Renew remainTimePopup;

	private GameObject heartStampPopup;

	/// <summary>
	/// Heart-stamp popup that is open; while it is set, tapping an empty slot in the main scene
	/// does not open another one.
	/// </summary>
	private PopupTypeWarning heartStampWarning;

	private CloudFactoryPage mCloudFactory;

	private CustomTimer timer;

	/// <summary>
	/// Scratch vector reused to build the stamp popup position that is stored in
	/// GameInfo.cloudStampPos.
	/// </summary>
	private Vector3 tempPos = Vector3.zero;

	public void SetType(FactoryControll _type)
	{
		this.type = _type;
	}

	protected override void InitUI()
	{
		base.InitUI();
		this.yPos = 1000f;
		// Replaces the slot list with 16 fresh entries, then recounts occupied ones with the same
		// rule as GetSignCount.
		this.signInfoList = new SignBase.SignInfo[16];
		this.signCount = 0;
		for (int i = 0; i < this.signInfoList.Length; i++)
		{
			if (this.signInfoList[i].fIdx > 0L || this.signInfoList[i].fIdx < -1L)
			{
				this.signCount++;
			}
		}
	}

	private void CloseButtonClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			this.mCloudFactory.Close();
		}
	}

	private void OpenButtonClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// The page closes in every scene; only in the main scene with all 16 slots occupied is
			// the open request also sent.
			this.mCloudFactory.Close();
			if (GlobalSceneController.instance.currentScene == SceneType.Main)
			{
				int stampCount = 0;
				for (int i = 0; i < this.signInfoList.Length; i++)
				{
					if (this.signInfoList[i].fIdx < -1L || this.signInfoList[i].fIdx > 0L)
					{
						stampCount++;
					}
				}
				// More than 15 means every one of the 16 slots holds a user or heart stamp.
				if (stampCount > 15)
				{
					ManagerBase<LandMgr>.instance.SendOpen(base.gameObject);
				}
			}
		}
	}

	private void StampButtonClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		// In another land, tapping a slot stamped by someone else opens that user's profile; any
		// other tap tries to leave the player's own stamp.
		if (GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
		{
			if (ptr.targetObj is UIButton)
			{
				UIButton tappedButton = ptr.targetObj as UIButton;
				for (int i = 0; i < this.buttons.Length; i++)
				{
					// The player's own stamp and empty slots fall through this loop to the stamp
					// branch below.
					if (this.buttons[i] == tappedButton && this.signInfoList[i].fIdx > 0L && this.signInfoList[i].fIdx != Singleton<UserInfo>.instance.account.uidx)
					{
						// Inactive users get no profile page, and the tap is consumed.
						if (Singleton<PictureManager>.instance.IsInactiveUser(this.signInfoList[i].fIdx))
						{
							return;
						}
						ManagerBase<UIFullController>.instance.CreateProfilePage(this.signInfoList[i].fIdx, this.signInfoList[i].name, this.images[i].renderer.sharedMaterial, false, null);
						return;
					}
				}
				// A stamp is sent only if the player has not signed yet and a slot is free.
				if (!this.HasSign(Singleton<UserInfo>.instance.account.uidx) && this.GetSignCount() != 16)
				{
					Debug.LogWarning("StampButtonClick: SendStamp : " + Singleton<UserInfo>.instance.account.uidx);
					// x is the button's local x scaled by the cloud page's x scale; y is 15 below
					// the button's bottom edge, e.g. y 100 with height 40 gives 100 - 20 - 15 =
					// 65.
					this.tempPos.x = ptr.targetObj.transform.localPosition.x * ManagerBase<GUIControlMgr>.instance.GetCloudPage().gameObject.transform.localScale.x;
					float halfHeight = ptr.targetObj.gameObject.GetComponent<UIButton>().height / 2f;
					this.tempPos.y = ptr.targetObj.transform.localPosition.y - halfHeight - 15f;
					this.tempPos.z = -4f;
					Singleton<GameInfo>.instance.cloudStampPos = this.tempPos;
					ManagerBase<LandMgr>.instance.SendFactoryStamp(this);
				}
			}
		}
		else if (GlobalSceneController.instance.currentScene == SceneType.Main && ptr.targetObj is UIButton)
		{
			// In the main scene, a user stamp opens the profile only while its photo is rendered,
			// and an empty slot offers a heart stamp.
			UIButton tappedButton = ptr.targetObj as UIButton;
			for (int j = 0; j < this.buttons.Length; j++)
			{
				if (this.buttons[j] == tappedButton)
				{
					SimpleSprite photo = tappedButton.transform.FindChild("Photo").GetComponent<SimpleSprite>();
					if (this.signInfoList[j].fIdx > 0L)
					{
						if (photo != null && photo.gameObject.renderer.enabled)
						{
							if (Singleton<PictureManager>.instance.IsInactiveUser(this.signInfoList[j].fIdx))
							{
								return;
							}
							ManagerBase<UIFullController>.instance.CreateProfilePage(this.signInfoList[j].fIdx, this.signInfoList[j].name, this.images[j].renderer.sharedMaterial, false, null);
						}
					}
					else if ((this.signInfoList[j].fIdx == 0L || this.signInfoList[j].fIdx == -1L) && this.heartStampWarning == null)
					{
						this.heartStampWarning = this.ShowHeartStampPopup(ptr.targetObj.gameObject);
						Debug.Log(photo + "/" + photo.IsHidden());
					}
				}
			}
		}
	}

	public void ApplyEffect()
	{
		string path = "Prefab/Fx_Rain_Drop_001";
		Animation componentInChildren = base.GetComponentInChildren<Animation>();
		string idleClip = "building_flow_cloud_Ani_Idle_001";
		string makeClip = "building_flow_cloud_Ani_Make_001";
		if (componentInChildren != null)
		{
			// PlayNow starts the idle clip at once, and CompleteOthers queues the make clip to run
			// after it.
			componentInChildren.PlayQueued(idleClip, QueueMode.PlayNow);
			componentInChildren.PlayQueued(makeClip, QueueMode.CompleteOthers);
		}
		GameObject lastRainDrop = null;
		// Only plant farms in the SPROUT or INTERMEDIATE state get rain and a timer cut; other
		// farms and states are skipped.
		for (int i = 0; i < ManagerBase<FarmMgr, FarmBase>.instance.list.Count; i++)
		{
			if (!(ManagerBase<FarmMgr, FarmBase>.instance.list[i] is PlantFarmInfo))
			{
				continue;
			}
			PlantFarmInfo plantFarmInfo = ManagerBase<FarmMgr, FarmBase>.instance.list[i] as PlantFarmInfo;
			if (plantFarmInfo == null)
			{
				continue;
			}
			if (plantFarmInfo.plantsState == FarmBase.EPlantsState.SPROUT || plantFarmInfo.plantsState == FarmBase.EPlantsState.INTERMEDIATE)
			{
				GameObject rainDrop = UnityEngine.Object.Instantiate(Singleton<ResourceMgr>.instance.Load(path)) as GameObject;
				rainDrop.transform.position = plantFarmInfo.gameObject.transform.position;
				// Example: mProductTime 600 gives a cut of 180; with totalTime 100 the result is
				// -80, so CalcTime gets 100 - 3 = 97 instead of 180.
				double timeLeftAfterRain = plantFarmInfo.timer.totalTime - plantFarmInfo.mProductTime * decreaseRate;
				if (timeLeftAfterRain < 0.0)
				{
					plantFarmInfo.timer.CalcTime(plantFarmInfo.timer.totalTime - 3.0);
				}
				else
				{
					plantFarmInfo.timer.CalcTime(plantFarmInfo.mProductTime * decreaseRate);
				}
				lastRainDrop = rainDrop;
			}
		}
		// One rain sound loops, attached to the last rain effect.
		if (lastRainDrop != null)
		{
			base.StartCoroutine(this.PlaySoundLoopForObj(lastRainDrop, "Sound/Main/se_rain_loop", 0f));
		}
	}

	private IEnumerator PlaySoundLoopForObj(GameObject root, string soundName, float delay)
	{
		yield return new WaitForSeconds(delay);
		// The sound object is a child of root, so it is destroyed together with the rain effect;
		// it takes this building's name.
		GameObject soundObject = new GameObject(base.name);
		soundObject.transform.parent = root.transform;
		soundObject.AddComponent("AudioSource");
		soundObject.audio.clip = Singleton<AssetBundleMgr>.instance.Load<AudioClip>(soundName);
		soundObject.audio.loop = true;
		// ignoreListenerVolume keeps the 0.8 volume independent of the global AudioListener
		// volume.
		soundObject.audio.ignoreListenerVolume = true;
		soundObject.audio.volume = 0.8f;
		soundObject.audio.Play();
		yield break;
	}

	/// <summary>
	/// Adds a heart stamp one below the lowest negative fIdx, so heart stamps stay distinct: with
	/// empty -1 slots the first gets -2 and the next -3. If no slot holds a negative value, nothing
	/// is added, but the Open button is still rechecked.
	/// </summary>
	public override void AddSelfSign()
	{
		long lowestIdx = 0L;
		for (int i = 0; i < this.signInfoList.Length; i++)
		{
			if (lowestIdx > this.signInfoList[i].fIdx)
			{
				lowestIdx = this.signInfoList[i].fIdx;
			}
		}
		if (lowestIdx < 0L)
		{
			this.AddSign(lowestIdx - 1L, null, string.Empty, -1L);
		}
		this.CheckOpenButton();
	}

	/// <summary>
	/// The sign goes into the first empty slot (fIdx 0 or -1) and is not stored if none is free.
	/// The second loop then dresses matching slots: a heart image, an inactive-user picture, or a
	/// placeholder plus photo load, with a friend mark for mutual friends. It returns true once a
	/// matching slot's lock is hidden; it returns false if nothing matches or the lock sprites are
	/// not built yet.
	/// </summary>
	public override bool AddSign(SignBase.SignInfo sign)
	{
		for (int i = 0; i < this.signInfoList.Length; i++)
		{
			if (this.signInfoList[i].fIdx == -1L || this.signInfoList[i].fIdx == 0L)
			{
				this.signInfoList[i] = sign;
				break;
			}
		}
		for (int j = 0; j < this.signInfoList.Length; j++)
		{
			if (this.signInfoList[j].fIdx == sign.fIdx)
			{
				// A heart stamp shows the 72x72 heart image, starting from its lower-left pixel.
				if (sign.fIdx < -1L)
				{
					if (this.images != null && this.images.Length > j && this.images[j] != null)
					{
						this.images[j].GetComponent<MeshRenderer>().material.mainTexture = Singleton<ResourceMgr>.instance.LoadTexture2D("UIResources/heartimage");
						this.images[j].GetComponent<SimpleSprite>().SetPixelDimensions(72, 72);
						this.images[j].GetComponent<SimpleSprite>().SetLowerLeftPixel(0, 0);
						this.images[j].GetComponent<SimpleSprite>().UpdateUVs();
					}
				}
				else if (Singleton<PictureManager>.instance.IsInactiveUser(this.signInfoList[j].fIdx))
				{
					if (this.images != null && this.images.Length > j && this.images[j] != null)
					{
						this.images[j].renderer.material = Singleton<PictureManager>.instance.GetPhotoTex(0L, 4);
						this.images[j].SetUVs(ManagerBase<GUIControlMgr>.instance.mUVRect);
					}
				}
				else if (this.images != null && this.images.Length > j && this.images[j] != null)
				{
					this.images[j].transform.renderer.material = Singleton<PictureManager>.instance.GetPhotoTex(0L, 0);
					// Sets a placeholder photo texture, then asks LoadImage to put this user's
					// photo on the slot's transform.
					NetworkBase.getInstance().LoadImage(sign.fIdx, this.images[j].transform, false, 0);
					if (Singleton<UserInfo>.instance.IsBothFriend(sign.fIdx) && this.friendMark != null && this.friendMark.Length > j)
					{
						this.friendMark[j].gameObject.SetActiveRecursively(true);
					}
				}
				// The return ends the search at the first matching slot that has a lock sprite.
				if (this.mLocks != null && this.mLocks.Length > j && this.mLocks[j] != null)
				{
					this.mLocks[j].gameObject.SetActiveRecursively(false);
					return true;
				}
			}
		}
		return false;
	}

	public override void ClearSign()
	{
		base.ClearSign();
		if (this.mCloudFactory != null)
		{
			// After clearing there are fewer than 16 signs, so Open stays disabled until
			// CheckOpenButton enables it again.
			this.mCloudFactory.OpenBtn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
	}

	public override void RefreshSign()
	{
		// Rebuilds the board from UserInfo.cloudStamp: clears it, adds each stored stamp in order
		// with visuals, then updates the Open button.
		this.ClearSign();
		if (Singleton<UserInfo>.instance.cloudStamp != null)
		{
			int count = Singleton<UserInfo>.instance.cloudStamp.Count;
			for (int i = 0; i < count; i++)
			{
				SignBase.SignInfo value = Singleton<UserInfo>.instance.cloudStamp[i].Value;
				if (this.images != null && this.images.Length > i && this.images[i] != null)
				{
					// The photo load targets slot i by list position, while AddSign places the
					// sign in the first empty slot; the two match only when slots fill in order.
					NetworkBase.getInstance().LoadImage(value.fIdx, this.images[i].transform, false, 0);
				}
				this.AddSign(value);
			}
		}
		this.CheckOpenButton();
	}

	/// <summary>
	/// Data-only counterpart of RefreshSign: fills signInfoList from UserInfo.cloudStamp with no
	/// images, locks or Open button update.
	/// </summary>
	public void SetSign()
	{
		this.ClearSign();
		if (Singleton<UserInfo>.instance.cloudStamp != null)
		{
			int count = Singleton<UserInfo>.instance.cloudStamp.Count;
			for (int i = 0; i < count; i++)
			{
				this.SetAddSign(Singleton<UserInfo>.instance.cloudStamp[i].Value);
			}
		}
	}

	/// <summary>
	/// Stores the sign in the first empty slot without touching the UI, and drops it when all 16
	/// are taken.
	/// </summary>
	private void SetAddSign(SignBase.SignInfo sign)
	{
		for (int i = 0; i < this.signInfoList.Length; i++)
		{
			if (this.signInfoList[i].fIdx == -1L || this.signInfoList[i].fIdx == 0L)
			{
				this.signInfoList[i] = sign;
				break;
			}
		}
	}

	/// <summary>
	/// Open is enabled only in the main scene with all 16 slots stamped; before the page exists
	/// this does nothing.
	/// </summary>
	private void CheckOpenButton()
	{
		if (this.mCloudFactory == null)
		{
			return;
		}
		if (GlobalSceneController.instance.currentScene == SceneType.Main)
		{
			if (this.GetSignCount() >= 16)
			{
				this.mCloudFactory.OpenBtn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			}
			else
			{
				this.mCloudFactory.OpenBtn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			}
		}
		else
		{
			this.mCloudFactory.OpenBtn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
	}

	/// <summary>
	/// Empty slots are fIdx 0 or -1; every other value counts, whether a positive user or a heart
	/// stamp below -1.
	/// </summary>
	public int GetSignCount()
	{
		int count = 0;
		for (int i = 0; i < this.signInfoList.Length; i++)
		{
			if (this.signInfoList[i].fIdx > 0L || this.signInfoList[i].fIdx < -1L)
			{
				count++;
			}
		}
		return count;
	}

	protected override void ClickEvent()
	{
		// A positive reuseTime means the factory is cooling down, so a progress popup with the
		// remaining time is shown instead of the page.
		if (this.reuseTime > 0.0)
		{
			// Remaining time is capped at 28800 seconds; e.g. 7200 left gives an initial bar value
			// of 0.25.
			double maxTime = 28800.0;
			double timeLeft = this.reuseTime - ManagerBase<LandMgr>.instance.dMainTime;
			if (timeLeft > maxTime)
			{
				timeLeft = maxTime;
			}
			this.timer = new CustomTimer((long)timeLeft);
			this.remainTimePopup = GUIPopupController.instance.CreateProgressPopup_Renew(ProgressType_R.progress3D);
			this.remainTimePopup.Set3DStructure(this.structureInfo.keyString);
			this.remainTimePopup.SetTimeText(this.timer.GetStringTime());
			this.remainTimePopup.SetTitle(Singleton<TableInfo>.instance.GetBuildUIInfo("cloud_factory").labelText);
			this.remainTimePopup.SetProductType(ProductType.etc);
			this.remainTimePopup.SetExplanation(Singleton<LanguageMgr>.instance.GetEtc(50079).explanation);
			this.remainTimePopup.SetButtonType(ButtonType.okay);
			// Both the button and the exit clear the reference, which stops _Update from driving
			// the popup.
			this.remainTimePopup.SetButtonClick(delegate
			{
				this.remainTimePopup = null;
			});
			this.remainTimePopup.SetExitClick(delegate
			{
				this.remainTimePopup = null;
			});
			this.remainTimePopup.progressBar.Value = (float)(timeLeft / maxTime);
			UIManager.instance.UnlockInput();
		}
		else
		{
			this.structureInfo = Singleton<TableInfo>.instance.GetStructureInfo("cloud_factory");
			if (this.structureInfo.keyString == "cloud_factory" && this.structureInfo.soundPath != "nothing")
			{
				SoundMgr.instance.StopClip();
				SoundMgr.instance.PlayClip(this.structureInfo.soundPath);
			}
			// A zero building index is taken from the StructureController on the same object.
			if (this.mBldgIdx == 0L)
			{
				this.structureInfo = base.gameObject.GetComponent<StructureController>().structureInfo;
				this.mBldgIdx = base.gameObject.GetComponent<StructureController>().mBldgIdx;
			}
			// No second page opens while one exists or while an s_start request for this object is
			// pending.
			if (ManagerBase<GUIControlMgr>.instance.cloudFactoryPage != null || ManagerBase<StandByMgr>.instance.Find((int)Protocol.Building.s_start, (double)base.gameObject.GetInstanceID()) != null)
			{
				return;
			}
			// A player in another land who has not signed a board with free slots stamps at once
			// without opening the page; everyone else gets the page.
			if (!this.HasSign(Singleton<UserInfo>.instance.account.uidx) && this.GetSignCount() != 16 && GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
			{
				ManagerBase<LandMgr>.instance.SendFactoryStamp(this);
			}
			else
			{
				this.CreateCloudFactoryPage();
			}
		}
	}

	/// <summary>
	/// timeLeft is taken before reuseTime is decreased, so the popup shows this frame's value and closes
	/// one frame after the time passes zero.
	/// </summary>
	protected override void _Update()
	{
		base._Update();
		double timeLeft = this.reuseTime - ManagerBase<LandMgr>.instance.dMainTime;
		// reuseTime counts down every frame, whether or not the popup is shown.
		this.reuseTime -= Time.deltaTime;
		if (this.remainTimePopup != null)
		{
			this.timer.CalcTime(Time.deltaTime);
			double maxTime = 28800.0;
			this.remainTimePopup.progressBar.Value = (float)(1.0 - timeLeft / maxTime);
			this.remainTimePopup.SetTimeText(this.timer.GetStringTime());
			if (timeLeft < 0.0)
			{
				// Picking and the main camera are re-enabled only while the GUI is visible.
				if (EZGUIController.instance.isVisible)
				{
					ManagerBase<PickController>.instance.enabled = true;
					GameObject mainCamera = GameObject.Find("Main Camera");
					mainCamera.GetComponent<MainCameraController>().isFreezed = false;
				}
				this.remainTimePopup.Hide();
				this.remainTimePopup = null;
				// Zeroing reuseTime makes the next ClickEvent open the page instead of the popup.
				this.reuseTime = 0.0;
			}
		}
	}

	private void CreateCloudFactoryPage()
	{
		CloudFactoryPage cloudFactoryPage = ManagerBase<GUIControlMgr>.instance.CreateCloudFactoryPage();
		this.mCloudFactory = cloudFactoryPage;
		cloudFactoryPage.OpenBtn.AddInputDelegate(new EZInputDelegate(this.OpenButtonClick));
		cloudFactoryPage.CloseBtn.AddInputDelegate(new EZInputDelegate(this.CloseButtonClick));
		// Slot arrays are rebuilt for each page from children named Button1 to Button16, each
		// holding Photo, Lock and FriendMark sprites.
		this.buttons = new UIButton[16];
		this.images = new SimpleSprite[16];
		this.friendMark = new SimpleSprite[16];
		this.mLocks = new SimpleSprite[16];
		for (int i = 0; i < this.buttons.Length; i++)
		{
			this.buttons[i] = cloudFactoryPage.transform.FindChild("Button" + (i + 1)).GetComponent<UIButton>();
			this.buttons[i].SetInputDelegate(new EZInputDelegate(this.StampButtonClick));
			this.images[i] = this.buttons[i].transform.FindChild("Photo").GetComponent<SimpleSprite>();
			this.mLocks[i] = this.buttons[i].transform.FindChild("Lock").GetComponent<SimpleSprite>();
			this.friendMark[i] = this.buttons[i].transform.FindChild("FriendMark").GetComponent<SimpleSprite>();
			// Friend marks start hidden; AddSign shows them for mutual friends.
			this.friendMark[i].gameObject.SetActiveRecursively(false);
		}
		if (GlobalSceneController.instance.currentScene == SceneType.Main)
		{
			// Uses the signCount cached by InitUI rather than a fresh GetSignCount.
			if (this.signCount >= 16)
			{
				cloudFactoryPage.OpenBtn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			}
			else
			{
				cloudFactoryPage.OpenBtn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			}
		}
		else
		{
			cloudFactoryPage.OpenBtn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
		// Requests the stamp list for this object once the slots are wired.
		ManagerBase<LandMgr>.instance.SendStampList(base.gameObject, null, null);
	}

	private PopupTypeWarning ShowHeartStampPopup(GameObject uiObj)
	{
		PopupTypeWarning warning = ManagerBase<GUIControlMgr>.instance.AddPopUpObj("UI_Prefab/PopupObject_HeartStamp").GetComponent<PopupTypeWarning>();
		warning.SetTitle(Singleton<LanguageMgr>.instance.GetEtc(50080).explanation);
		// The "[$]" placeholder in the text becomes the 200-heart price.
		warning.SetExplanation(Singleton<LanguageMgr>.instance.GetEtc(50078).explanation.Replace("[$]", 200.ToString()));
		warning.SetButtonType(new ButtonType[]
		{
			ButtonType.okay,
			ButtonType.cancel
		});
		warning.button1Click = delegate
		{
			// Needs at least 200 hearts; otherwise the heart limit popup is shown instead.
			if (Singleton<UserInfo>.instance.account.heart >= 200)
			{
				// Same checks and popup position as the visitor stamp in StampButtonClick, but
				// this sends a self stamp.
				if (!this.HasSign(Singleton<UserInfo>.instance.account.uidx) && this.GetSignCount() != 16)
				{
					this.tempPos.x = uiObj.transform.localPosition.x * ManagerBase<GUIControlMgr>.instance.GetCloudPage().gameObject.transform.localScale.x;
					float halfHeight = uiObj.gameObject.GetComponent<UIButton>().height / 2f;
					this.tempPos.y = uiObj.transform.localPosition.y - halfHeight - 15f;
					this.tempPos.z = -4f;
					Singleton<GameInfo>.instance.cloudStampPos = this.tempPos;
					ManagerBase<LandMgr>.instance.SendSelfStamp(base.gameObject);
				}
				Debug.Log("Heart Stamp!!!!!");
				warning = null;
			}
			else
			{
				base.StartCoroutine(this.ShowNeedHeartPopup());
			}
		};
		return warning;
	}

	private IEnumerator ShowNeedHeartPopup()
	{
		// Waits until the end of the frame before showing the heart limit popup, then closes the
		// factory page through factoryObj if it is set.
		yield return new WaitForEndOfFrame();
		PopupController.CreateHeartLimitPopup();
		if (this.factoryObj != null)
		{
			this.factoryObj.GetComponent<CloudFactoryPage>().Close();
		}
		yield break;
	}
}
