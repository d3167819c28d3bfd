/*
 * Drives one placed structure in the land scene. On Start it loads the structure's table entry,
 * adds itself to the LandMgr structure list, and strips particles, shadows and animation according
 * to the player's options. Each frame, Update checks whether this object was clicked while the
 * land is idle, then acts on the prefix of the entry's key string. MakeMark and ClickObj share
 * upgradeMark: clicking the mark calls ClickObj, and the upgrade button destroys the mark and
 * calls MakeMark again. Static helpers rate the device from its core count and graphics memory and
 * cache the result in static fields.
 */
using System.Collections;
using UnityEngine;

public class StructureController : StructureBase
{
	public string InfoKeyString;

	/// <summary>
	/// Cached result of IsLowResCheck. It only holds a value once InitIsLowRes is true.
	/// </summary>
	private static bool IsLowRes;

	private static bool InitIsLowRes;

	public bool IsSelectPlant;

	public ExclamationUIPage exclamation;

	public HarvestUIPage harverst;

	public SpotControllPage spot;

	public PlayerTooltipPage playerTooltip;

	public BoardTooltipPage boardtoolTip;

	public StandByProgress standByProgress;

	public GameObject upgradeMark;

	protected bool IsCombined;

	public FarmInfo farmInfo;

	public CloudController cloudCon;

	public TreasureChest chest;

	public StructureStartEvent startEvent;

	/// <summary>
	/// MAX serves as the "not yet computed" marker. GetSystemPerformance replaces it on its first
	/// call and returns the stored value after that.
	/// </summary>
	private static SystemPerformance Performance = SystemPerformance.MAX;

	/// <summary>
	/// Computed again on every call, with no caching. Four or more cores, or 256 or more graphics
	/// memory, counts as high resolution.
	/// </summary>
	public static bool IsHiResCheck()
	{
		if (SystemInfo.processorCount >= 4)
		{
			return true;
		}
		if (SystemInfo.graphicsMemorySize >= 256)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The first call stores its answer and sets InitIsLowRes, so later calls return the same value
	/// without reading SystemInfo again. Low resolution needs fewer than four cores and graphics
	/// memory of at most 178 (256 - 78). Any other case leaves IsLowRes at its default of false.
	/// </summary>
	public static bool IsLowResCheck()
	{
		if (InitIsLowRes)
		{
			return IsLowRes;
		}
		InitIsLowRes = true;
		if (SystemInfo.processorCount >= 4)
		{
			IsLowRes = false;
			return IsLowRes;
		}
		if (SystemInfo.graphicsMemorySize <= 256 - 78)
		{
			IsLowRes = true;
		}
		return IsLowRes;
	}

	/// <summary>
	/// The checks run in order and the first match wins. Example: 2 cores with 512 memory gives
	/// BEST, 2 cores with 200 gives GOOD, 2 cores with 128 gives LOW, and 1 core gives LOW whatever
	/// the memory.
	/// </summary>
	public static SystemPerformance GetSystemPerformance()
	{
		if (Performance != SystemPerformance.MAX)
		{
			return Performance;
		}
		if (SystemInfo.processorCount >= 4)
		{
			Performance = SystemPerformance.BEST;
		}
		else if (SystemInfo.processorCount <= 1)
		{
			Performance = SystemPerformance.LOW;
		}
		else if (SystemInfo.graphicsMemorySize >= 256 + 1)
		{
			Performance = SystemPerformance.BEST;
		}
		else if (SystemInfo.graphicsMemorySize <= 256 - 78)
		{
			Performance = SystemPerformance.LOW;
		}
		else
		{
			Performance = SystemPerformance.GOOD;
		}
		UnityEngine.Debug.Log((object)("SystemPerformance = " + Performance));
		return Performance;
	}

	/// <summary>
	/// Each option that is off removes its part of obj's hierarchy. With effects off, every
	/// GameObject holding a particle system or particle renderer is destroyed. With LOW graphics,
	/// every object whose mesh renderer name contains "shadow" is destroyed. With animation off,
	/// only the first Animation component found is destroyed, and its GameObject stays.
	/// </summary>
	private void DestroyFxAndShadow(GameObject obj)
	{
		if (!Singleton<OptionMgr>.instance.GetEffect())
		{
			ParticleSystem[] componentsInChildren = obj.GetComponentsInChildren<ParticleSystem>();
			ParticleSystem[] array = componentsInChildren;
			foreach (ParticleSystem particleSystem in array)
			{
				// Unity's Destroy takes effect at the end of the frame, so the arrays gathered
				// above stay valid while this loop runs.
				UnityEngine.Object.Destroy(particleSystem.gameObject);
			}
			ParticleRenderer[] componentsInChildren2 = obj.GetComponentsInChildren<ParticleRenderer>();
			ParticleRenderer[] array2 = componentsInChildren2;
			ParticleRenderer[] array3 = array2;
			foreach (ParticleRenderer particleRenderer in array3)
			{
				UnityEngine.Object.Destroy(particleRenderer.gameObject);
			}
		}
		if (Singleton<OptionMgr>.instance.GetGraphic() == SystemPerformance.LOW)
		{
			MeshRenderer[] componentsInChildren3 = obj.GetComponentsInChildren<MeshRenderer>();
			MeshRenderer[] array4 = componentsInChildren3;
			MeshRenderer[] array5 = array4;
			foreach (MeshRenderer meshRenderer in array5)
			{
				if (meshRenderer.name.Contains("shadow"))
				{
					UnityEngine.Object.Destroy(meshRenderer.gameObject);
				}
			}
		}
		if (!Singleton<OptionMgr>.instance.GetAnimation())
		{
			Animation componentInChildren = obj.GetComponentInChildren<Animation>();
			if (!(componentInChildren == null))
			{
				UnityEngine.Object.Destroy(componentInChildren);
			}
		}
	}

	private void DestroyGround(GameObject obj)
	{
		if (obj.name.Contains("quarry"))
		{
			return;
		}
		for (int i = 0; i < obj.transform.GetChildCount(); i++)
		{
			Transform child = obj.transform.GetChild(i);
			if (child.name.Contains("ground"))
			{
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}
	}

	private void Awake()
	{
		// Instances of the fishing-hole prefab have their loaded entry's keyString overwritten
		// with "fishinghole". Any later check that uses keyString sees this value.
		if (structureInfo != null && base.name.StartsWith("building_fishinghole_001"))
		{
			structureInfo.keyString = "fishinghole";
		}
	}

	private void Start()
	{
		// Init must run before MakeMark, because MakeMark reads structureInfo.
		Init();
		// The object currently being placed (makingObj) is not registered and gets no upgrade
		// mark. Its effects are still stripped.
		if (ManagerBase<LandMgr>.instance.makingObj != base.gameObject)
		{
			ManagerBase<LandMgr>.instance.structureList.Add(this);
			MakeMark();
		}
		DestroyFxAndShadow(base.gameObject);
	}

	public void Init()
	{
		// An empty InfoKeyString leaves the inherited structureInfo as it is. The table entry is
		// also ignored if its keyString is empty, or if mBldgIdx is 1 or more.
		if (!(InfoKeyString == string.Empty))
		{
			TableInfo.StructureInfo structureInfo = Singleton<TableInfo>.instance.GetStructureInfo(InfoKeyString);
			if (!(structureInfo.keyString == string.Empty) && mBldgIdx < 1)
			{
				this.structureInfo = structureInfo;
			}
		}
	}

	public void MakeMark()
	{
		// Only base01 and base02 can show the upgrade mark. Every other key, and a null
		// structureInfo, returns without changing upgradeMark.
		if (structureInfo == null || !(structureInfo.keyString == "base01" || structureInfo.keyString == "base02"))
		{
			return;
		}
		TableInfo.StructureInfo nextInfo = Singleton<TableInfo>.instance.GetStructureInfo(structureInfo.NextLevelKey);
		// The mark is shown once the account level reaches the level of the next entry and the
		// scene is Main. Gold is not checked here; ClickObj checks it.
		if (Singleton<UserInfo>.instance.account.level >= nextInfo.level && GlobalSceneController.instance.currentScene == SceneType.Main)
		{
			// The mark is created once, parented to this structure, and its click is wired to
			// ClickObj. Later calls only reactivate or deactivate the existing mark.
			if (upgradeMark == null)
			{
				GUIControllerBase gUIControllerBase = ManagerBase<GUIControlMgr>.instance.AddAttachObj("UI_Prefab/ExclamationPopup", this, ATTACHTYPE.Exclamation);
				upgradeMark = gUIControllerBase.gameObject;
				upgradeMark.transform.parent = base.gameObject.transform;
				exclamation = upgradeMark.GetComponent<ExclamationUIPage>();
				exclamation.SetMarkImage(new Vector2(256f, -192f), 3);
				exclamation.markClick = ClickObj;
				exclamation.enabled = true;
			}
			else
			{
				upgradeMark.SetActiveRecursively(true);
			}
		}
		else if (upgradeMark != null)
		{
			upgradeMark.SetActiveRecursively(false);
		}
	}

	private void ClickObj()
	{
		// Does nothing unless LandMgr is idle and the scene is Main. Keys base01 through base05
		// get the upgrade popup, base06 returns, and any other key only starts DelayShow.
		if (ManagerBase<LandMgr>.instance.IsNoneState() && GlobalSceneController.instance.currentScene == SceneType.Main)
		{
			if (structureInfo.keyString == "base01" || structureInfo.keyString == "base02" || structureInfo.keyString == "base03" || structureInfo.keyString == "base04" || structureInfo.keyString == "base05")
			{
				PopupTypeUpgrade popup = GUIPopupController.instance.CreateUpgradePopup();
				popup.SetTitle(Singleton<LanguageMgr>.instance.GetEtc(50047).explanation);
				popup.Set3DStructure(1, structureInfo.keyString);
				TableInfo.StructureInfo nextInfo = Singleton<TableInfo>.instance.GetStructureInfo(structureInfo.NextLevelKey);
				popup.Set3DStructure(2, nextInfo.keyString);
				// The four cases share one layout. The shortfall is tinted red and the button is
				// disabled in the first three. Example: level 10 against 12 with 2000 gold against
				// a price of 1000 takes the second branch, with the level text in red.
				if (Singleton<UserInfo>.instance.account.level < nextInfo.level && Singleton<UserInfo>.instance.account.gold < nextInfo.price)
				{
					popup.SetExplanation(Singleton<LanguageMgr>.instance.GetEtc(50049).explanation);
					popup.SetCoinText(nextInfo.price.ToString(), Color.red);
					popup.SetLevelText(Singleton<LanguageMgr>.instance.GetEtc(50434).explanation + nextInfo.level, Color.black);
					popup.button.controlIsEnabled = false;
					popup.mClosePic.Hide(false);
				}
				else if (Singleton<UserInfo>.instance.account.level < nextInfo.level)
				{
					popup.SetExplanation(Singleton<LanguageMgr>.instance.GetEtc(50051).explanation);
					popup.SetCoinText(nextInfo.price.ToString(), Color.black);
					popup.SetLevelText(Singleton<LanguageMgr>.instance.GetEtc(50434).explanation + nextInfo.level, Color.red);
					popup.button.controlIsEnabled = false;
					popup.mClosePic.Hide(false);
				}
				else if (Singleton<UserInfo>.instance.account.gold < nextInfo.price)
				{
					popup.SetExplanation(Singleton<LanguageMgr>.instance.GetEtc(50547).explanation);
					popup.SetCoinText(nextInfo.price.ToString(), Color.red);
					popup.SetLevelText(Singleton<LanguageMgr>.instance.GetEtc(50434).explanation + nextInfo.level, Color.black);
					popup.button.controlIsEnabled = false;
					popup.mClosePic.Hide(false);
				}
				else
				{
					popup.SetExplanation(Singleton<LanguageMgr>.instance.GetEtc(50048).explanation);
					popup.SetLevelText(Singleton<LanguageMgr>.instance.GetEtc(50434).explanation + nextInfo.level, Color.black);
					popup.SetCoinText(nextInfo.price.ToString(), Color.black);
					popup.mClosePic.Hide(true);
				}
				// On confirm, the upgrade UI opens and the upgrade is started through LandMgr. The
				// mark and the popup are then destroyed, and MakeMark checks the mark state again.
				// If EZGUI is visible, camera movement and picking are turned back on.
				popup.buttonClick = delegate
				{
					ManagerBase<LandMgr>.instance.OpenUpgradeUI(this);
					ManagerBase<LandMgr>.instance.UpgradeButtonClick();
					UnityEngine.Object.Destroy(upgradeMark);
					UnityEngine.Object.Destroy(popup.gameObject);
					MakeMark();
					if (EZGUIController.instance.isVisible)
					{
						GameObject gameObject = GameObject.Find("Main Camera");
						gameObject.GetComponent<MainCameraController>().isFreezed = false;
						ManagerBase<PickController>.instance.enabled = true;
						EZGUIController.instance.isVisible = false;
					}
				};
			}
			else if (structureInfo.keyString == "base06")
			{
				return;
			}
			StartCoroutine(DelayShow(0.2f));
		}
	}

	private void Update()
	{
		// Reacts only to a click on this object while LandMgr is idle, and only when the clicked
		// object has a tag other than "Untagged". The checks below are independent, so one click
		// can trigger more than one of them.
		if (ManagerBase<LandMgr>.instance.IsNoneState() && ManagerBase<PickController>.instance.isClick(base.gameObject) && !(ManagerBase<PickController>.instance.clickObj.tag == "Untagged"))
		{
			if (structureInfo.keyString.StartsWith("guest"))
			{
				long uidx = Singleton<UserInfo>.instance.account.uidx;
				ManagerBase<UIFullController>.instance.ShowBoardPage(uidx);
			}
			if (structureInfo.keyString.StartsWith("tree") || (structureInfo.type == TableInfo.StructureType.DecoObject && !structureInfo.keyString.StartsWith("road")))
			{
				Vector3 zero = Vector3.zero;
				// Trees get a smaller punch, (0.05, 0.1, 0.05), than other non-road decorations,
				// (0.15, 0.2, 0.15). Both last 2 seconds.
				zero = ((!structureInfo.keyString.StartsWith("tree")) ? new Vector3(0.15f, 0.2f, 0.15f) : new Vector3(0.05f, 0.1f, 0.05f));
				iTween.PunchScale(base.gameObject, zero, 2f);
			}
			if (structureInfo.soundPath != "nothing")
			{
				SoundMgr.instance.StopClip();
				SoundMgr.instance.PlayClip(structureInfo.soundPath);
			}
			// Opens the upgrade flow for "base" keys that have a real next level, but only in the
			// normal build state.
			if (structureInfo.NextLevelKey != "nothing" && structureInfo.NextLevelKey != string.Empty && structureInfo.keyString.StartsWith("base") && ManagerBase<LandMgr>.instance.state == LandMgr.EBuildState.BuildState_Normal)
			{
				ClickObj();
			}
			if (structureInfo.keyString.StartsWith("job01") && !ManagerBase<LandMgr>.instance.makeWorker && ManagerBase<LandMgr>.instance.state == LandMgr.EBuildState.BuildState_Normal && GlobalSceneController.instance.currentScene == SceneType.Main)
			{
				ManagerBase<UIFullController>.instance.CreateWorkerPage();
			}
			if (structureInfo.keyString.StartsWith("herofountain") && GlobalSceneController.instance.currentScene == SceneType.Main)
			{
				PopupTypeWarning popupTypeWarning = GUIPopupController.instance.CreateMessageBox(Singleton<TableInfo>.instance.GetBuildUIInfo(structureInfo.keyString).labelText, Singleton<LanguageMgr>.instance.GetEtc(50567).explanation);
				popupTypeWarning.SetButtonType(ButtonType.okay);
				// The message box's OK button calls AllCollect, which sends a collect-all request
				// to LandMgr for this structure.
				popupTypeWarning.button1Click = AllCollect;
			}
		}
	}

	private void AllCollect()
	{
		ManagerBase<LandMgr>.instance.SendCollectAll(base.gameObject);
	}

	private void OnDestroy()
	{
		// Removes this structure from LandMgr's shared list so no one keeps a reference to a
		// destroyed object. Destroying playerTooltip removes only that component, not its
		// GameObject.
		if (ManagerBase<LandMgr>.instance.structureList.Contains(this))
		{
			ManagerBase<LandMgr>.instance.structureList.Remove(this);
		}
		if (playerTooltip != null)
		{
			UnityEngine.Object.Destroy(playerTooltip);
		}
	}

	/// <summary>
	/// Applies the same three steps to each attached UI page that exists: enable it, record whether
	/// the camera can see it, and move it out of view when it is hidden.
	/// </summary>
	public void SetShowUIAttach(bool show)
	{
		if (exclamation != null)
		{
			exclamation.enabled = CheckEnabled(show);
			exclamation.mbCamerIsVisible = show;
			DepthMove(exclamation.transform, show);
		}
		if (harverst != null)
		{
			harverst.enabled = CheckEnabled(show);
			harverst.mbCamerIsVisible = show;
			DepthMove(harverst.transform, show);
		}
		if (spot != null)
		{
			spot.enabled = CheckEnabled(show);
			spot.mbCamerIsVisible = show;
			DepthMove(spot.transform, show);
		}
		if (playerTooltip != null)
		{
			playerTooltip.enabled = CheckEnabled(show);
			playerTooltip.mbCamerIsVisible = show;
			DepthMove(playerTooltip.transform, show);
		}
		if (boardtoolTip != null)
		{
			boardtoolTip.enabled = CheckEnabled(show);
			boardtoolTip.mbCamerIsVisible = show;
			DepthMove(boardtoolTip.transform, show);
		}
		if (standByProgress != null)
		{
			standByProgress.enabled = CheckEnabled(show);
			standByProgress.mbCamerIsVisible = show;
			DepthMove(standByProgress.transform, show);
		}
	}

	/// <summary>
	/// In the Redesign and Building states, attached pages stay disabled even when show is true. In
	/// all other states the result follows show.
	/// </summary>
	private bool CheckEnabled(bool show)
	{
		if (ManagerBase<LandMgr>.instance.state != LandMgr.EBuildState.BuildState_Redesign && ManagerBase<LandMgr>.instance.state != LandMgr.EBuildState.BuildState_Building)
		{
			return show;
		}
		return false;
	}

	/// <summary>
	/// Hiding moves the page to (3000, 3000, 3000), outside the normal view. Showing leaves its
	/// position where it is.
	/// </summary>
	private void DepthMove(Transform tr, bool show)
	{
		if (!show)
		{
			tr.position = Vector3.one * 3000f;
		}
	}

	/// <summary>
	/// Yields one frame at a time, adding each frame's deltaTime, until at least duration seconds
	/// have passed.
	/// </summary>
	private IEnumerator DelayShow(float duration)
	{
		for (float curTime = 0f; curTime < duration; curTime += Time.deltaTime)
		{
			yield return 0;
		}
	}
}
