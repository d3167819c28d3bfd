/*
 * Drives a social popup that shows a friend's name, photo, level, clover grades and a countdown
 * progress bar for a land state. It also lets the user confirm, write a letter or close. A caller
 * chains SetObject with the fluent Set* methods, then calls SetProgressTime and SetType. Start
 * later reads the stored friend index to fill the level and clovers. LateUpdate advances the bar
 * each frame while IsUpdate is set, and when the bar is full it moves an in-progress or request
 * state to its complete state, which clears IsUpdate and stops the countdown.
 */
using System;
using UnityEngine;

public class PopupTypeProgressSocial : GUIControllerBase
{
	/// <summary>
	/// LateUpdate moves values 1 and 2 to 3, and values 4 and 5 to 6, once the bar reaches full.
	/// </summary>
	public enum Popup_Type
	{
		Type_MyLand = 0,            // 본인 땅
		Type_FriendLand_Ing = 1,    // 친구 땅에 씨 뿌려진 상태 혹은 구름 생기는 중
		Type_FriendLand_Req = 2,    // 친구 땅에 메세지를 보낸 후 씨를 뿌리기를 요청 하여 일정 시간이 지났으며 씨앗 수확까지 10초 전인 상태
		Type_FriendLand_Complete = 3,///친구 땅에 씨 수확 완료 했을시

		Type_FriendLandInMe_Ing = 4,
		Type_FriendLandInMe_Req = 5,
		Type_FriendLandInMe_Complete = 6,
	}


	public SpriteText mTitle;
	public SpriteText mName;

	private Vector3 tempPos = Vector3.one;
	private GameObject obj;
	private GameObject FriendLatterPage;

	PlayerTooltipPage m_PlayerTooltip = null;

	/// <summary>
	/// SetButtonType assigns button1Click when its first type is okay.
	/// </summary>
	public System.Action button1Click, button2Click, exitClick;

	public UIButton exitButton, button1, button2;

	public SimpleSprite photoImage;
	public UIProgressBar progressBar;
	public SpriteText mTimeText1;
	public SpriteText mMyRapport, mFriendRaooirt;
	public SpriteText mLvText;
	public SpriteText mLevel;

	public UIStateToggleBtn[] mMyClovers = new UIStateToggleBtn[5];
	public UIStateToggleBtn[] mFriendClovers = new UIStateToggleBtn[5];

	/// <summary>
	/// TotalTime and MaxTime come from SetProgressTime, and CountTime accumulates elapsed seconds
	/// in LateUpdate.
	/// </summary>
	protected int TotalTime;
	protected int MaxTime;
	protected float CountTime;

	/// <summary>
	/// The complete states clear this, so LateUpdate stops advancing the bar and the time text.
	/// </summary>
	protected bool IsUpdate = true;

	long fidx;
	long bldgIdx;
	string fname;
	int both;

	public Popup_Type CurrentStatus;

	/// <summary>
	/// Depends on fidx already being set by SetObject before Unity calls Start. A level of zero or
	/// less blanks the level label and value. A friend index of zero or less draws the clovers from
	/// grade 0.
	/// </summary>
	void Start()
	{
		UserInfo.FriendInfo info = Singleton<UserInfo>.instance.GetFollowingByIdx(fidx);

		if(info.level > 0)
		{
			mLvText.Text = Singleton<LanguageMgr>.instance.GetEtc(50434).explanation;
			mLevel.Text = info.level.ToString();
		}
		else
		{
			mLvText.Text = string.Empty;
			mLevel.Text = string.Empty;
		}

		if(fidx > 0)
		{
			SetFriendShipGrade(info.i_grade, info.u_grade);
		}
		else
		{
			SetFriendShipGrade(0, 0);
		}
	}

	/// <summary>
	/// Stores the friend index, building index and name, then localises the labels and wires the
	/// three buttons. It returns this so the Set* calls can be chained after it.
	/// </summary>
	public PopupTypeProgressSocial SetObject(GameObject _obj, long _fidx, long _bldgIdx, string _name, Transform photo)
	{
		obj = _obj;
		fidx = _fidx;
		fname = _name;
		bldgIdx = _bldgIdx;

		button1.Text = Singleton<LanguageMgr>.instance.GetEtc(50038).explanation; // 확인
		button2.Text = Singleton<LanguageMgr>.instance.GetEtc(50274).explanation; // 편지하기

		mMyRapport.Text = Singleton<LanguageMgr>.instance.GetEtc(50318).explanation;
		mFriendRaooirt.Text = Singleton<LanguageMgr>.instance.GetEtc(50319).explanation;

		// The icon takes the material from the given photo's MeshRenderer, so the photo transform
		// must carry one.
		photoImage.transform.GetComponent<UnityEngine.MeshRenderer>().material = photo.GetComponent<UnityEngine.MeshRenderer>().material;

		// Without a mutual friendship, the letter button is disabled and the FriendMark child
		// under the photo is destroyed.
		if(Singleton<UserInfo>.instance.IsBothFriend(fidx) == false)
		{
			button2.controlIsEnabled = false;
			Destroy(photoImage.transform.FindChild("FriendMark").gameObject);
		}

		mName.Text = fname;

		// The camera is captured once here, so the tap handlers use the camera that was current at
		// setup.
		var mainCam = Camera.main;

		exitButton.SetInputDelegate(delegate(ref POINTER_INFO ptr) 
		{
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				SoundMgr.instance.StopClip();
				SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

				// Picking is turned back on only if it was off. In that case the camera is
				// unfrozen too, unless the login scene is active.
				if(ManagerBase<PickController>.instance.enabled == false)
				{
					ManagerBase<PickController>.instance.enabled = true;
					
					if(mainCam.GetComponent<CameraController>() != null && GlobalSceneController.instance.currentScene != SceneType.Login)
					{
						mainCam.GetComponent<CameraController>().isFreezed = false;
					}
				}

				Destroy(gameObject);
			}
		});

		// When the shown index is the user's own account, the confirm button is disabled.
		if(fidx == Singleton<UserInfo>.instance.account.uidx)
		{
			button1.controlIsEnabled = false;
		}

		button1.SetInputDelegate(delegate(ref POINTER_INFO ptr)
		{
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				SoundMgr.instance.StopClip();
				SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

				if(ManagerBase<PickController>.instance.enabled == false)
				{
					ManagerBase<PickController>.instance.enabled = true;

					if(mainCam.GetComponent<CameraController>() != null && GlobalSceneController.instance.currentScene != SceneType.Login)
					{
						mainCam.GetComponent<CameraController>().isFreezed = false;
					}
				}

				// Records the friend index to visit before the popup is destroyed.
				ProtocolMgr.instance.friendProtocol.SetVisitFriendIdx(fidx);
				Destroy(gameObject);
			}
		});

		button2.SetInputDelegate(LetterClick);
		
		return this;
	}

	/// <summary>
	/// Opens a talk letter page addressed to the stored friend index and name, then closes this
	/// popup.
	/// </summary>
	void LetterClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

			ManagerBase<UIFullController>.instance.CreateLatterBox(LatterPageType.TalkLatterPage, fidx, fname);
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Expects at least one type. The first type sets button1's label and an optional second type
	/// sets button2's. If the first is immediately, both labels are left unchanged, and types
	/// without a case leave their label as it was.
	/// </summary>
	public PopupTypeProgressSocial SetButtonType(params ButtonType[] type)
	{
		if (type[0] != ButtonType.immediately)
		{
			switch (type[0])
			{
				case ButtonType.cancel:
					button1.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.cancel).explanation;
					break;
				case ButtonType.add:
					button1.Text = Singleton<LanguageMgr>.instance.GetEtc(50165).explanation;
					break;
				case ButtonType.visit:
					button1.Text = Singleton<LanguageMgr>.instance.GetEtc(50166).explanation;
					break;
			}

			if (type.Length > 1)
			{
				switch (type[1])
				{
					case ButtonType.cancel:
						button2.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.cancel).explanation;
						break;
					case ButtonType.add:
						button2.Text = Singleton<LanguageMgr>.instance.GetEtc(50165).explanation;
						break;
					case ButtonType.visit:
						button2.Text = Singleton<LanguageMgr>.instance.GetEtc(50166).explanation;
						break;
	                case ButtonType.letter:
	                    button2.Text = Singleton<LanguageMgr>.instance.GetEtc(50274).explanation;
	                    break;
				}
			}
		}
		
		if (type[0] == ButtonType.okay)
		{
            button1Click = delegate() 
			{
				// The camera is found by the object name Main Camera, and it is unfrozen only
				// while the EZGUI layer is visible.
				if (EZGUIController.instance.isVisible)
				{
					ManagerBase<PickController>.instance.enabled = true;
				
					GameObject go = GameObject.Find("Main Camera");
					go.GetComponent<MainCameraController>().isFreezed = false;
				}
				
				Destroy(gameObject);
				

			};
		
		}

		return this;
	}

	/// <summary>
	/// 0 hides both buttons, 1 shows only button1 at a fixed lower centre, and 2 shows both 220
	/// units apart on one row. Any other number changes nothing.
	/// </summary>
	public PopupTypeProgressSocial SetButtonNumber(int number)
	{
		switch (number)
		{
			case 0:
				button1.Hide(true);
				button2.Hide(true);
				break;
				
			case 1:
				button1.Hide(false);
				button1.transform.localPosition = new Vector3(0, -144, -3);
				button2.Hide(true);
				break;
				
			case 2:
				button1.Hide(false);
				button2.Hide(false);
				button1.transform.localPosition = new Vector3(-110, -218, button1.transform.localPosition.z);
				button2.transform.localPosition = new Vector3(110, -218, button2.transform.localPosition.z);
				break;
		}
		
		return this;
	}

	public PopupTypeProgressSocial SetIconMaterial(Material mtrl)
	{
		photoImage.renderer.material = mtrl;
		return this;
	}

	public PopupTypeProgressSocial SetIconImageSize(Vector2 sizes)
	{
		// The vector goes to SetLowerLeftPixel, which sets where the icon's source area begins,
		// and UpdateUVs applies it.
		photoImage.SetLowerLeftPixel(sizes);
		photoImage.UpdateUVs();

		return this;
	}
	
	public PopupTypeProgressSocial SetIconImagePixeldimensions(Vector2 pixels)
	{
		photoImage.SetPixelDimensions(pixels);
		photoImage.UpdateUVs();

		return this;
    }
    public PopupTypeProgressSocial SetUseImageBackground(bool used)
    {
        if (!used)
        {
            // Passing false destroys the ImageBackground child of the object given to SetObject,
            // so SetObject must be called first.
            Destroy(obj.transform.FindChild("ImageBackground").gameObject);
        }

        return this;
    }
	/// <summary>
	/// Resets the elapsed count and sets the bar to TotalTime over MaxTime; for example, 30 and 120
	/// give 0.25.
	/// </summary>
	public void SetProgressTime(int _TotalTime, int _MaxTime)
	{
		TotalTime = _TotalTime;
		MaxTime = _MaxTime;

		CountTime = 0f;

		double _curTime = TotalTime + CountTime;
		progressBar.Value = (float)(_curTime / MaxTime);
	}
	
	void LateUpdate()
	{
		if(IsUpdate == false)
			return;

		// The remainder is TotalTime minus elapsed seconds, and the bar shows one minus the
		// remainder over MaxTime. With TotalTime 60 and MaxTime 120, after 20 seconds the
		// remainder is 40 and the bar is 1 - 40/120, about 0.67. The bar reaches 1 when the
		// remainder reaches 0.
		CountTime += Time.deltaTime;
		
		double _curTime = TotalTime - CountTime;
		progressBar.Value = (float)(1.0 - (_curTime / MaxTime));
		
		// A full bar changes only the in-progress and request states, and SetType then clears
		// IsUpdate, so the time text below is skipped on that frame.
		if(progressBar.Value >= 1f)
		{
			if(CurrentStatus == Popup_Type.Type_FriendLandInMe_Ing || CurrentStatus == Popup_Type.Type_FriendLandInMe_Req)
			{
				SetType(Popup_Type.Type_FriendLandInMe_Complete);
			}
		}

		if(progressBar.Value >= 1f)
		{
			if(CurrentStatus == Popup_Type.Type_FriendLand_Req || CurrentStatus == Popup_Type.Type_FriendLand_Ing)
			{
				SetType(Popup_Type.Type_FriendLand_Complete);
			}
		}

		// The remaining seconds are truncated to a whole number before formatting, and a localised
		// suffix is appended.
		if(IsUpdate)
			mTimeText1.Text = CustomTimer.GetStringTime((int)_curTime) + " " + Singleton<LanguageMgr>.instance.GetEtc(50645).explanation;
	}

	/// <summary>
	/// Stores the state and refreshes the title and texts through ChangeType.
	/// </summary>
	public void SetType(Popup_Type iStatus)
	{
		CurrentStatus = iStatus;
		ChangeType();
	}

	public void ChangeType()
	{
		switch(CurrentStatus)
		{
			case Popup_Type.Type_MyLand:
			{
				InitUI(Popup_Type.Type_MyLand);
				SetText_shadow(mTitle, Singleton<LanguageMgr>.instance.GetEtc(50627).explanation);
			}
			break;

			case Popup_Type.Type_FriendLand_Ing:
			{
				SetText_shadow(mTitle, Singleton<LanguageMgr>.instance.GetEtc(50749).explanation);
				InitUI(Popup_Type.Type_FriendLand_Ing); // 씨 뿌려졌음
			}
			break;

			case Popup_Type.Type_FriendLand_Req:
			{
				SetText_shadow(mTitle, Singleton<LanguageMgr>.instance.GetEtc(50627).explanation);
				InitUI(Popup_Type.Type_FriendLand_Req); // 씨 뿌려진후 수확까지 10초 전에
			}
			break;

			// The complete states set their own finished text and stop the countdown instead of
			// calling InitUI.
			case Popup_Type.Type_FriendLand_Complete:
			{
				SetText_shadow(mTitle, Singleton<LanguageMgr>.instance.GetEtc(50655).explanation);

				mName.Text = fname;
				mTimeText1.Text = Singleton<LanguageMgr>.instance.GetEtc(50651).explanation;

				IsUpdate = false;
			}
			break;

			case Popup_Type.Type_FriendLandInMe_Ing:
			{
				SetText_shadow(mTitle, Singleton<LanguageMgr>.instance.GetEtc(50749).explanation);
				InitUI(Popup_Type.Type_FriendLandInMe_Ing);
			}
			break;

			case Popup_Type.Type_FriendLandInMe_Req:
			{
				SetText_shadow(mTitle, Singleton<LanguageMgr>.instance.GetEtc(50627).explanation);
				InitUI(Popup_Type.Type_FriendLandInMe_Req);
			}
			break;

			case Popup_Type.Type_FriendLandInMe_Complete:
			{
				SetText_shadow(mTitle, Singleton<LanguageMgr>.instance.GetEtc(50655).explanation);
				
				mName.Text = fname;
				mTimeText1.Text =  Singleton<LanguageMgr>.instance.GetEtc(50652).explanation;

				IsUpdate = false;
			}
			break;
		}
	}

	/// <summary>
	/// Every non-complete state gets the same name and waiting text, whatever type is passed.
	/// </summary>
	void InitUI(Popup_Type type)
	{
		mName.Text = fname;
		mTimeText1.Text = Singleton<LanguageMgr>.instance.GetEtc(50634).explanation;
	}


	public void SetPlayerTooltip(PlayerTooltipPage playerTooltip)
	{
		m_PlayerTooltip = playerTooltip;
	}


	/// <summary>
	/// Each grade counts half clovers across five clovers. Grade / 2 is the first clover set, an
	/// odd grade puts that clover in toggle state 1, and later clovers get state 2, while earlier
	/// clovers keep their state. For example, grade 5 gives clover 2 state 1 and clovers 3 and 4
	/// state 2, and grade 10 changes none.
	/// </summary>
	void SetFriendShipGrade(int myGrade, int friendGrade)
	{
		Debug.Log(myGrade + " // " + friendGrade);

		int _iCalculateMyGrade = myGrade / 2;
		int _iCalcualteFriendGrade = friendGrade / 2;

		for(int i = _iCalculateMyGrade; i < 5; ++i)
		{
			if(_iCalculateMyGrade == i && myGrade % 2 > 0)
			{
				mMyClovers[i].SetToggleState(1);
			}
			else
			{
				mMyClovers[i].SetToggleState(2);
			}
		}

		for(int i = _iCalcualteFriendGrade; i < 5; ++i)
		{
			if(_iCalcualteFriendGrade == i && friendGrade % 2 > 0)
			{
				mFriendClovers[i].SetToggleState(1);
			}
			else
			{
				mFriendClovers[i].SetToggleState(2);
			}
		}
	}
}
