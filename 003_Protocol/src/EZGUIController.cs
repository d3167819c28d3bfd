/*
 * Provides a single persistent controller, created by the static instance initializer and kept
 * across scene loads, that manages UI cameras, the loading screen and the input-blocking
 * indicator. The camera properties look up and cache their objects on first use. Loading follows a
 * fixed sequence: LoadingPageSwitch(true) creates the panel and may disable the main camera.
 * SetLoadingProgress then forwards progress and removes the panel when progress reaches 1.0.
 * LoadingPageSwitch(false) re-enables the camera and resets the reload state. The culling-mask and
 * coroutine helpers hide the UI cameras or lock UIManager input for a set time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class EZGUIController: MonoBehaviour 
{
	const int mReLoadMaxCount = 2;
	const float ReLoginTime = 60f;
	[HideInInspector]
	protected GameObject Cam;
	public GameObject ezBuildCam;
	[HideInInspector]
	public GameObject loadingPanel;
	[HideInInspector]
	public GameObject smallLoadingPanel;
	protected Camera mUI2DCamera;
	protected Camera mUI3dCamera;
	LoadingPanel mload;
	public int mReLoadCount = 0;
	public ChannelType channelType;

	public GameObject mIndicator = null;
	
	[HideInInspector]
	public bool isVisible = true;
	[HideInInspector]
	public bool usedEzbuildCam = true;
	private SceneType mlevelToLoad = SceneType.Empty;
	
	// 싱글톤
	static public readonly EZGUIController instance = new GameObject("EZGUIController").AddComponent<EZGUIController>();

	/// <summary>
	/// Caches Camera.main's object on the first read where one exists, and keeps returning it until
	/// that object is destroyed, even if another camera becomes main.
	/// </summary>
	public GameObject mainCam
	{
		get
		{
			if( Cam == null && Camera.main != null )
			{
				Cam = Camera.main.gameObject;
			}
			return Cam;
		}
	}
	
	/// <summary>
	/// Returns null while no "EZ_GUI_Group" object is in the scene; once found, the "UICamera"
	/// child's camera is cached.
	/// </summary>
	public Camera ui2DCamera
	{
		get
		{
			if( mUI2DCamera == null && GameObject.Find("EZ_GUI_Group") != null )
			{
				mUI2DCamera = (GameObject.Find("EZ_GUI_Group").transform.FindChild("UICamera")).camera;
			}
			return mUI2DCamera;
		}
	}
	
	public Camera ui3DCamera
	{
		get
		{
			if( mUI3dCamera == null && GameObject.Find("EZ_GUI_Group") != null )
			{
				mUI3dCamera = GameObject.Find("EZ_GUI_Group").transform.FindChild("Camera").camera;
			}
			return mUI3dCamera;
		}
	}

	/// <summary>
	/// Once the panel is destroyed, the cached component compares equal to null under Unity's rules
	/// and loadingPanel is null, so SetLoadingProgress skips the progress update.
	/// </summary>
	LoadingPanel load
	{
		get
		{
			if( mload == null && loadingPanel != null )
			{
				mload = loadingPanel.GetComponent<LoadingPanel>();
			}
			return mload;
		}
	}
	
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	/// <summary>
	/// Uses the island loading prefab and leaves the target scene empty.
	/// </summary>
	public void LoadingPageSwitch(bool flag)
	{
		LoadingPageSwitch(flag, true);
	}
	
	public void LoadingPageSwitch(bool flag, bool isIsland, SceneType levelToLoad = SceneType.Empty)
	{	
		if( flag )
		{
			mlevelToLoad = levelToLoad;

			string loadingPath = string.Empty;

			// 조금씩 다른 로딩화면 사용 중
			if( isIsland )
			{
				loadingPath = "UI_Prefab/LoadingIslandPanel";
			}
			else
			{
				loadingPath = "UI_Prefab/LoadingPanel";
			}

			// 로딩 판넬 로딩 전
			if( loadingPanel == null )
			{	
				// A panel is created only when none exists, so a second call with a different
				// isIsland keeps the first prefab.
				loadingPanel = Instantiate( Singleton<ResourceMgr>.instance.Load(loadingPath) ) as GameObject;
				// When a notice texture is held, it replaces the panel sprite's texture, using the
				// UV rect kept by GUIControlMgr.
				if( NetworkBase.getInstance().notiTexture != null )
				{
					SimpleSprite ss = loadingPanel.GetComponent<SimpleSprite>();
					if( ss != null )
					{	
						ss.SetTexture(NetworkBase.getInstance().notiTexture);
						ss.SetUVs(ManagerBase<GUIControlMgr>.instance.mUVRect);
					}
				}
				// The tip text is parented to the panel, so it is destroyed together with it; the
				// Logo scene gets no tip.
				if( GlobalSceneController.instance.currentScene != SceneType.Logo )
				{
					GameObject TipObj = ManagerBase<UIFullController>.instance.CreateTipText(Singleton<LanguageMgr>.instance.GetTipData(), false);
					TipObj.transform.parent = loadingPanel.transform;
				}
			}

			// 로그인 을 제외한 이전 씬이 메인 or 마이룸 일 때
			if( GlobalSceneController.instance.currentScene == SceneType.AnotherLand ||
				GlobalSceneController.instance.currentScene == SceneType.Main )
			{	
				// The main camera is disabled only when leaving AnotherLand or Main, but it is
				// re-enabled on every hide call whenever it exists.
				if( ManagerBase<GUIControlMgr>.instance.mMainCamera != null )
				{	
					ManagerBase<GUIControlMgr>.instance.mMainCamera.enabled = false;
				}
			}
		}
		else
		{
			if( ManagerBase<GUIControlMgr>.instance.mMainCamera != null )
			{	
				ManagerBase<GUIControlMgr>.instance.mMainCamera.enabled = true;
			}

			// Clears the target scene and reload counter so the next loading cycle starts fresh.
			mlevelToLoad = SceneType.Empty;
			mReLoadCount = 0;
		}
	}
	
	
	public void SetLoadingProgress( float _Value )
	{
		if( load != null )
		{
			load.SetProgressValue( _Value );
		}

		// This is an exact float comparison, so only exactly 1.0 removes the panel; in the Login
		// scene the panel stays until DestoryPanel is called.
		if( _Value == 1.0f && GlobalSceneController.instance.currentScene != SceneType.Login )
		{
			DestoryPanel();
		}
	}
	
	public void DestoryPanel()
	{
		if(loadingPanel != null)
		{
			Destroy( loadingPanel );
			// Clearing the field lets the next LoadingPageSwitch(true) instantiate a new panel.
			loadingPanel = null;
		}
	}
	
	
	//인디케이터 선언
	public void IsIndiCator(bool flag)
	{
		if(flag)
		{	
			// The indicator is created once and kept across scenes, but input is locked on every
			// call with true.
			if(mIndicator == null)
			{	
				mIndicator = Instantiate( Singleton<ResourceMgr>.instance.Load("UI_Prefab/Indicator") ) as GameObject;
				DontDestroyOnLoad( mIndicator );
			}

			UIManager.instance.LockInput();
		}
		else
		{	
			if(UIManager.instance != null)
			{
				UIManager.instance.AllUnlockInput();
			}
			DestroyIndicator();
		}
	}
	
	void DestroyIndicator()
	{
		if(mIndicator != null)
		{
			Destroy( mIndicator );
		}
	}
	
	public void HideUICameras(bool hide)
	{
		if (hide)
		{
			// A mask of 0 makes both cameras render no layers.
			ui2DCamera.cullingMask = 0;
			ui3DCamera.cullingMask = 0;
		}
		else
		{
			// Example: if "EzGui" were layer 8, the mask would be 1 << 8 = 256; the 3D camera's
			// mask combines two layers with bitwise OR.
			ui2DCamera.cullingMask = 1 << LayerMask.NameToLayer("EzGui");
			ui3DCamera.cullingMask = 1 << LayerMask.NameToLayer("ezBuild") | 1 << LayerMask.NameToLayer("ToolTip");
		}
	}

	public void HideUICameras(bool hide, float hidingT)
	{
		// Applies hide immediately, then the opposite state after hidingT seconds, so calling this
		// with false ends with the cameras hidden.
		StartCoroutine(HidingUICams(hide, hidingT));
	}

	private IEnumerator HidingUICams(bool hide, float hidingT)
	{
		HideUICameras(hide);
		UIManager.instance.LockInput();
		yield return new WaitForSeconds(hidingT);
		UIManager.instance.UnlockInput();
		HideUICameras(!hide);
	}

	public void WaitInputForUI(float time)
	{
		// The coroutine runs on this persistent object, so the unlock still happens after a scene
		// change.
		StartCoroutine(WaitLockInput(time));
	}

	private IEnumerator WaitLockInput(float watingT)
	{
		UIManager.instance.LockInput();
		yield return new WaitForSeconds(watingT);
		UIManager.instance.UnlockInput();
	}
}
