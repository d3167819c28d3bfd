/*
 * Persistent scene controller: the first instance survives scene loads, copies startup settings,
 * maps the loaded level to one of five SceneState objects and drives scene changes. LoadLevel
 * starts a coroutine that shows the loading page and then does one of two things: it swaps Main
 * and AnotherLand in place, or it goes through the empty scene and an async load, after which
 * SceneLoadingProcess waits for the state's CheckLoading and calls CompleteLoading. It also
 * handles the Android back and menu keys, pause and resume with push messages and server time
 * sync, gate notice and maintenance JSON, and Noah rewards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneController : MonoBehaviour
{
    private static bool IsTableLoad = false;

    /// <summary>
    /// Static, so every instance shares it: the first controller sets it in Start, and any later
    /// one sees it in Awake and destroys itself unless it is GlobalSceneController.instance.
    /// </summary>
    private static bool alreadyExisted = false;
    public SceneType previousScene { get; private set; }
    public SceneType currentScene { get; private set; }
    /// <summary>
    /// Holds Time.realtimeSinceStartup as recorded when the app was last paused, not a frame delta.
    /// </summary>
    public float pauseDeltaTime { get; private set; }

    /// <summary>
    /// Filled only on the Japan or Facebook/Twitter path in Awake, where the requested platform is
    /// kept here and in originalAuthPlatform while targetAuthPlatform becomes NewWesocial.
    /// </summary>
    public TargetAuthPlatform childrenAuthPlatform;
    public TargetAuthPlatform originalAuthPlatform;
    public TargetServer targetServer;
	public TargetAuthPlatform targetAuthPlatform;
    public PurchaseType purchaseType;
    public CountryType countryType;
    public bool isFirstLogo = false;

    #region 유저의 저장했던 로그인 데이타를 관리한다.
    public string signedData = string.Empty;
    public string signature = string.Empty;
    public string ProductID = string.Empty;
    public string ProductName = string.Empty;
    public string mUserNickName_Noah = string.Empty;

    /// <summary>
    /// Holds one state each for Logo, Login, Main, CombatLobby and AnotherLand; any other scene
    /// type resolves to a null currentState, so callers check for null.
    /// </summary>
    private List<SceneState> sceneStateList;
    private SceneState currentState;
    private SceneState previousState;
    /// <summary>
    /// Cleared by SceneLoadingProcess once a load ends; while it is true, the Android back key is
    /// ignored.
    /// </summary>
    public bool isSceneAction = false;


    private LandUpdater landUpdater;

    private bool startCo = true;
    private bool ver = true;
    private bool loginStart = true;

    public bool IsPush = false;
    #endregion

    #region GameGate 데이터
    public bool IsMaintenanceStatus = false;
    /// <summary>
    /// Keyed by notice id, created on first use by AddGateNoticeInfo and capped there at 10
    /// entries.
    /// </summary>
    public Dictionary<long, GateNotice> gateNoticeList;
    /// <summary>
    /// Set from the first maintenance block received; while it is non-null, later updates are
    /// ignored.
    /// </summary>
    public GateMaintenance maintenanceInfo = null;

    public string mGameServer;

    public string mGameCode;
    public string mDomainCode;

    public bool isGateNotice = false;

    #endregion


    public GameObject IABManager;
    public GameObject IABEventMgr;

    [System.Serializable]
    public class GateNotice
    {
        public long id;
        public double beginDate;
        public string contents;
        public double endDate;
        public string domain;
        public string showType;
        public string detailLink;
        public string game;
        public string noticeType;
    }

    /// <summary>
    /// Maintenance window whose beginDate and endDate are yyyyMMddHHmmss values stored as doubles,
    /// the same form CheckMaintenanceStatus builds from the local clock.
    /// </summary>
    [System.Serializable]
    public class GateMaintenance
    {
        public long id;
        public double beginDate;
        public string maintenanceType;
        public double endDate;
        public string domain;
        public string reason;
        public string maintenanceStyle;
        public string game;
    }

    public int certificationCode = 0;
    public string PurchaseUrl = string.Empty;

    public void Awake()
    {
        // Japan builds and Facebook or Twitter logins authenticate through NewWesocial and keep
        // the requested platform in the two extra fields; every other case uses the startup
        // platform directly.
        if(Startup.msCountryType == CountryType.JAPAN ||
           Startup.msTargetAuthPlatform == TargetAuthPlatform.Facebook ||
           Startup.msTargetAuthPlatform == TargetAuthPlatform.Twitter
          ){
            targetAuthPlatform = TargetAuthPlatform.NewWesocial;
            childrenAuthPlatform = Startup.msTargetAuthPlatform;
            originalAuthPlatform = Startup.msTargetAuthPlatform;
        }else{
            targetAuthPlatform = Startup.msTargetAuthPlatform;
        }
        targetServer = Startup.msTargetServer;
        purchaseType = Startup.msPurchaseType;
        countryType = Startup.msCountryType;
        Application.targetFrameRate = 30;
        Application.backgroundLoadingPriority = ThreadPriority.High;

        if(IsTableLoad == false){
            IsTableLoad = true;
        }

        // A duplicate controller brought in by a later scene load stops here, after the settings
        // above were already copied, and is destroyed unless it is the global instance.
        if (alreadyExisted)
        {
            if (GlobalSceneController.instance != this)
            {                
                Destroy (gameObject);
            }
            return;
        }

        #region Scene 상태에 관련된 클래스 초기화 및 현재 Scene 타입 설정
        sceneStateList = new List<SceneState>();
        sceneStateList.Add(new LogoSceneState());
        sceneStateList.Add(new LoginSceneState());
        sceneStateList.Add(new MainSceneState());
        sceneStateList.Add(new CombatLobbySceneState());
        sceneStateList.Add(new AnotherLandSceneState());

        // Casting the build index relies on SceneType values matching the scene build order; a
        // scene without a state leaves currentState null and only logs.
        currentScene = (SceneType)Application.loadedLevel;
        currentState = sceneStateList.Find(sceneStat => sceneStat.type == currentScene);
        if(currentState == null) {
            Debug.Log("SceneController : Check SceneType!!!");
        }
        #endregion

        EtceteraBindingAndroid.SetPersistentDataPath(Application.persistentDataPath);
        EtceteraBindingAndroid.Resume(0);
        AOSPushNotification.SetRunning(true);

        LandMgr.instance.Start();
    }

    public void Start()
    {
        if (alreadyExisted)
        {
            return;
        }
        else
        {
            // Only the first controller gets here: it survives later loads, hides the loading page
            // one frame later and enters the state of the scene it started in.
            alreadyExisted = true;
            DontDestroyOnLoad (gameObject);

            StartCoroutine(LoadingFinish());

            if(currentState != null) {
                currentState.OnEnter();
            }
        }

        // Rotation is limited to the two landscape orientations, and push handling is marked
        // running with any pending push message cleared.
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;

        AOSPushNotification.SetRunning(true);
        EtceteraBindingAndroid.Resume(0);
        AOSPushNotification.ClearPushMessage();
    }

    private void FixedUpdate() {
        // Advances the user time stamp by the fixed step, so it stops while SetPause holds
        // timeScale at 0.
        UserInfo.instance.UpdateTimeStamp(Time.fixedDeltaTime);
    }

    private void OnBackButton()
    {
        // Only one exit popup exists at a time; its okay button kills the process, and cancel or
        // close clears mExitPopup so the back key can open it again.
        if (GUIPopupController.instance.mExitPopup != null) return;
        PopupTypeWarning exitPopUp = GUIPopupController.instance.CreateMessageBox(string.Empty, 
                                                                                  LanguageMgr.instance.GetEtc(50665).explanation);
        GUIPopupController.instance.mExitPopup = exitPopUp.gameObject;
        exitPopUp.SetButtonType(new ButtonType[]{ButtonType.okay, ButtonType.cancel});
        exitPopUp.button1Click = () =>
        {
            EtceteraBindingAndroid.killProcess();
        };

        exitPopUp.button2Click = () =>
        {
            GUIPopupController.instance.mExitPopup = null;
        };

        exitPopUp.exitClick = () =>
        {
            GUIPopupController.instance.mExitPopup = null;
        };
    }

    private void OnMenuButton()
    {        
        // The menu key only opens the navigation menu in Main, CombatLobby and AnotherLand, and
        // only when MainHud has a navigation bar.
        if(GlobalSceneController.instance.currentScene == SceneType.Main
            || GlobalSceneController.instance.currentScene == SceneType.CombatLobby
            || GlobalSceneController.instance.currentScene == SceneType.AnotherLand
            ) {
            NavigationMenuBar tmpNavPopup = MainHud.instance.navi;
            if(tmpNavPopup != null) {
                tmpNavPopup.AndroidMenuClick();
            }
        }
    }

    private void KeyInputUpdate()
    {
        // Keys are read only on Android; the back key is dropped during a scene change or while a
        // web view is open.
        if (Application.platform != RuntimePlatform.Android) return;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(isSceneAction == true){// 씬 전환중에는 백키로 특정 이벤트를 받지 않도록
                return;
            }
            if ( GUIPopupController.instance.IsWebView() )
            {
                return ;
            }
            // Both keys first run CheckUI to restore input and the UI camera before acting.
            CheckUI();
            OnBackButton();
        }
        else if (Input.GetKeyDown (KeyCode.Menu))
        {
            CheckUI();
            OnMenuButton();
        }
    }

    private void CheckUI()
    {
        // Re-enables picking and UI input and resets the land updater timer to 15. With at least
        // two UI cameras it narrows the second one to its own layer; for layer 8 the mask is 1 <<
        // 8 = 256.
        PickController.instance.enabled = true;
        UIManager.instance.enabled = true;

        if (GetLandUpdater() != null)
        {
            landUpdater.timer = 15f;
        }

        if (UIManager.instance.uiCameras.Length > 1)
        {
            Camera uiCam = UIManager.instance.uiCameras[1].camera;
            uiCam.cullingMask = 1 << uiCam.gameObject.layer;
        }
    }

    public LandUpdater GetLandUpdater()
    {
        // Caches the first LandUpdater found; while none exists, the search repeats on every call.
        if (landUpdater != null) return landUpdater;
        return landUpdater = FindObjectOfType(typeof(LandUpdater)) as LandUpdater;
    }

    float shutdownCount = 180f;
    float timeOutCount = 2f * 30f;

    private void Update()
    {
        KeyInputUpdate();

        // dMainTime accumulates only in scenes other than Main, Logo, Login and AnotherLand, such
        // as CombatLobby or the battle scenes.
        if(GlobalSceneController.instance.currentScene != SceneType.Main 
        && GlobalSceneController.instance.currentScene != SceneType.Logo 
        && GlobalSceneController.instance.currentScene != SceneType.Login
        && GlobalSceneController.instance.currentScene != SceneType.AnotherLand) { 
            LandMgr.instance.dMainTime += Time.deltaTime;
        } 

        // These managers are ticked from here once per frame.
        PickController.instance.Update();
        LandMgr.instance.Update();
        StandByMgr.instance.Update();       
    }

    public void SetCurrentScene(SceneType newSceneType) {
        // The old scene becomes previousScene, so only one step of history is kept.
        previousScene = currentScene;
        currentScene = newSceneType;
    }

    public void ReloadLevel()
    {
        // currentScene is set to Empty before the check, so the condition holds for every scene
        // except Empty; the same scene is then re-entered by a direct async load without passing
        // through the empty scene.
        SceneType sceneType = currentScene;
        previousScene = currentScene;
        currentScene = SceneType.Empty;

        SceneType levelToLoad = sceneType;
        if(currentScene != levelToLoad || currentScene == SceneType.AnotherLand) {
            // AnotherLand uses the one-argument form of the loading page switch; every other scene
            // passes Empty as the target.
            if(levelToLoad != SceneType.AnotherLand)
            {
                EZGUIController.instance.LoadingPageSwitch(true, false, SceneType.Empty);
            }
            else
            {
                EZGUIController.instance.LoadingPageSwitch(true);
            }
            ResourceMgr.instance.SweepMemory();
            SoundMgr.instance.SweepMemory();

            if(currentState != null) {
                currentState.OnLeave();
            }

            previousState = currentState;
            currentState = sceneStateList.Find(sceneStat => sceneStat.type == levelToLoad);
            GlobalSceneController.instance.SetCurrentScene(levelToLoad);

            // When isFirstLogo is set, the LogoObject left from the logo scene is destroyed.
            if(GlobalSceneController.instance.isFirstLogo)
            {
                Destroy(GameObject.Find("LogoObject"));
            }

            // With no state for the scene, the kTierWorldInfo bit is cleared from the request
            // options and user info is requested instead of calling OnEnter.
            if(currentState != null) {
                currentState.OnEnter();
            } else {
                UserInfo.instance.userInfoRequestOption  &= ~UserProtocol.UserInfoOption.kTierWorldInfo; 
                ProtocolMgr.instance.userProtocol.ReqInfo();
            }

            StartCoroutine(SceneLoadingProcess(levelToLoad));
        }
    }

    private IEnumerator LoadLevel_OneFrame_Delay(SceneType levelToLoad, bool unload = true, bool bIsReBattle = false)
    {
        // Moving to an inactive friend's land shows a warning, waits one frame and then carries on
        // with the load.
        if (levelToLoad == SceneType.AnotherLand && 
            PictureManager.instance.IsInactiveUser(ProtocolMgr.instance.friendProtocol.GetVisitFriendIdx())
        )
        {
            PopupTypeWarning pt = GUIPopupController.instance.CreateMessageBox(LanguageMgr.instance.GetEtc(50074).explanation,
            LanguageMgr.instance.GetEtc(50391).explanation);
            pt.SetButtonType(new ButtonType[]{ButtonType.okay});
            yield return null;
        }

        // Leaving AnotherLand clears UserInfo's Fof list.
        if(currentScene == SceneType.AnotherLand) {
            UserInfo.instance.ClearFofList();
        }

        // Targets whose enum value lies strictly between Logo and Login pass false as the second
        // loading page argument; all others pass true.
        if(levelToLoad > SceneType.Logo && levelToLoad < SceneType.Login)
        {
            EZGUIController.instance.LoadingPageSwitch(true, false, levelToLoad);
        }
        else
        {
            EZGUIController.instance.LoadingPageSwitch(true, true, levelToLoad);
        }

        GUIControlMgr.instance.Clear();
        StandByMgr.instance.Clear();
        
        yield return null; // 로딩창이 나타날때까지 대기

#region 씬 이전 및 이후 설정
        Debug.Log("Reload Scene -> "+previousScene+" : "+levelToLoad+" : "+currentScene);

        // Between Main and AnotherLand the scene is swapped in place: structures are destroyed and
        // the state sequence runs without loading a Unity scene. Only the AnotherLand target
        // passes isMainLand false, which also removes the event gift building.
        if(levelToLoad == SceneType.AnotherLand) {
            bool isMainLand = false;
            if(currentScene == SceneType.AnotherLand || currentScene == SceneType.Main) {
                currentState.OnLeave();
	            DestoryAllStructure(isMainLand);

	            SetCurrentScene(levelToLoad);
	            currentState = sceneStateList.Find(sceneStat => sceneStat.type == levelToLoad);

	            NotifySceneLoaded(levelToLoad);
	            
	            currentState.SceneLoaded();
	            currentState.OnEnter();
	            currentState.CompleteLoading();
	            UnityEngine.Debug.Log("################## SceneType.AnotherLand return");
	            yield return null;
            }
        } 
        else if(levelToLoad == SceneType.Main) {

            bool isMainLand = true;
            if(currentScene == SceneType.AnotherLand || currentScene == SceneType.Main ) {
                currentState.OnLeave();
	            DestoryAllStructure(isMainLand);

	            SetCurrentScene(levelToLoad);
	            currentState = sceneStateList.Find(sceneStat => sceneStat.type == levelToLoad);

	            NotifySceneLoaded(levelToLoad);
	            
	            currentState.SceneLoaded();
	            currentState.OnEnter();
	            currentState.CompleteLoading();
	            // DestoryAllStructure stops this coroutine at the next yield, so Noah is reconnected here.
	            NoahUnity.Noah.Instance.Connect(NoahHandler.consumer_key,
	                                            NoahHandler.secret_key,
	                                            NoahHandler.action_id);
	            yield return null;
            }
			#region 노아- Main씬으로 복귀시 수행하는 로직
            // A move to Main that was not swapped in place reconnects Noah here.
            NoahUnity.Noah.Instance.Connect(NoahHandler.consumer_key,
                                            NoahHandler.secret_key,
                                            NoahHandler.action_id);
			#endregion
        }

        // An in-place swap for Main or AnotherLand never gets here (its coroutine ends at the yield
        // above); every other scene change goes through the empty scene and a full load.
        if(currentScene != levelToLoad || currentScene == SceneType.AnotherLand || currentScene == SceneType.Main) {
            // Order matters: OnLeave runs on the old state before currentState is replaced, and
            // SetCurrentScene must run before SceneLoadingProcess, because that coroutine loads by
            // currentScene.
            SoundMgr.instance.SweepMemory();

            if(currentState != null) {
                currentState.OnLeave();
            }

            currentState = sceneStateList.Find(sceneStat => sceneStat.type == levelToLoad);
            GlobalSceneController.instance.SetCurrentScene(levelToLoad);

            // 전투대기실 재도전시 문제.. 재도전시 필요...
            if (currentScene == SceneType.CombatLobby)
            {
                // CombatLobby always has a state in the list, so the retry flag is handed to it
                // without a null check.
                currentState.m_bReBattle = bIsReBattle;
            }
#endregion
            if(currentState != null) {
                currentState.OnEnter();
            }

            StartCoroutine(SceneLoadingProcess(levelToLoad, true));
        }

#region Structure list 정지...
        // Reached after a full load starts, or when the condition above fails, as in CombatLobby
        // to CombatLobby; entries are nulled and the list emptied in the same frame the loading
        // coroutine starts.
        if(LandMgr.instance.structureList.Count > 0) {
            for(int idx = 0; idx < LandMgr.instance.structureList.Count; idx++) {
                LandMgr.instance.structureList[idx] = null;
            }
            LandMgr.instance.structureList.Clear();
        }
#endregion
    }

    public void LoadLevel(SceneType levelToLoad, bool unload = true, bool bIsReBattle = false)
    {
        // Public entry point; the work runs in a coroutine so the loading page can appear one
        // frame before the scene changes.
        StartCoroutine(LoadLevel_OneFrame_Delay(levelToLoad, unload, bIsReBattle));
    }

    private IEnumerator SceneLoadingProcess(SceneType levelToLoad, bool loadEmpty = false)
	{
        if(loadEmpty) {
            // The empty scene is loaded first when loadEmpty is set, so the old scene's objects are freed
            // before the target loads.
            Application.LoadLevel((int)SceneType.Empty);
        }
		
        Resources.UnloadUnusedAssets();
		
        EZGUIController.instance.SetLoadingProgress(0.05f);

        AsyncOperation async = null;
		Debug.Log(GlobalSceneController.instance.currentScene);
		
		// Loads by currentScene, not levelToLoad; the loop repeats the call until Unity returns an
		// operation.
		while(async == null ) {
		    async = Application.LoadLevelAsync((int)(GlobalSceneController.instance.currentScene));
	    } 
    
    	yield return async;

		Debug.Log("End Of async");
		
        // Music and SceneLoaded run only after the async load finishes; SceneLoaded sets the scene
        // half of CheckLoading.
        NotifySceneLoaded(levelToLoad);
		if(currentState != null) {
			currentState.SceneLoaded();
			currentState.aaa();

			// Waits frame by frame until the state's data flag is also set, for example through
			// SceneLoadingComplete. The bar climbs 0.01 per frame to about 0.15, and once count
			// passes 0.15 it drops back to 0.14, so the bar hovers there. The Logo scene skips the
			// wait.
			float count = 0;
			while(!currentState.CheckLoading() && levelToLoad != SceneType.Logo) {
				EZGUIController.instance.SetLoadingProgress(count += 0.01f);
				
				if(count > 0.15f) count = 0.14f;
				yield return 0;
			}

			EZGUIController.instance.SetLoadingProgress(0.15f);
		}
        // Main always has a state, so CompleteLoading is called directly; in other scenes a null
        // state has no CompleteLoading, so the loading page is hidden here instead.
        if(GlobalSceneController.instance.currentScene == SceneType.Main ) {
            EventSystem.instance.Notify(GameEventID.ChangedScene, levelToLoad, 0, 0);
            GlobalSceneController.instance.isSceneAction = false;
            currentState.CompleteLoading();
        } else {
            EventSystem.instance.Notify(GameEventID.ChangedScene, levelToLoad, 0, 0);
            GlobalSceneController.instance.isSceneAction = false;
			/*
			 * currentState가 선별적으로 할당되어 있고(메인/다른사람의 땅, Combat Lobby, Battle 씬일 경우에만 
			 * 할당됨) 그 이외의 경우에는 currentState이 null이어서 Object Reference가 발생하였음. 
			 * 다음과 같이 Null Check가 추가됨.
			 * */
			
			if(currentState != null)
			{
				currentState.CompleteLoading();
			}
			else
			{
				EZGUIController.instance.LoadingPageSwitch(false);
			}
        }
    }
    
    private IEnumerator LoadingFinish()
    {
        // Waits one frame after the first Start, then hides the loading page.
        yield return 0;
        EZGUIController.instance.LoadingPageSwitch(false);
    }

    public void CheckOnline()
    {
        // Stopping by name before starting keeps a single _CheckOnlineConnection running; it waits
        // one frame and ends.
        StopCoroutine("_CheckOnlineConnection");
        StartCoroutine("_CheckOnlineConnection");        
    }

    public void DestoryAllBuilding() {
        // Destroys only the building root and clears the structure list; workers, monsters and the
        // hero stay.
        Destroy(LoadMgr.instance.mBuildingObjs);
        
        LandMgr.instance.structureList.Clear();
        Resources.UnloadUnusedAssets();
        
    }

    public void DestoryAllStructure(bool isMainLand) {
        // Tears down the land (worker, building and monster roots, photos, spots and the hero),
        // then unloads unused assets and stops every coroutine on the global controller.
        Destroy(LoadMgr.instance.mWorkerObjs);
        Destroy(LoadMgr.instance.mBuildingObjs);
        Destroy(LoadMgr.instance.mLandMonObjs);

        LandMgr.instance.workerActorList.Clear();
        PictureManager.instance.PhotoClear();

        SpotMgr.instance.RemoveAll();

        Destroy(GameObject.FindWithTag("hero"));
        
        Resources.UnloadUnusedAssets();
        if(isMainLand == false) {
            Destroy(GameObject.Find("building_event_gift_001(Clone)"));
        }
        GlobalSceneController.instance.StopAllCoroutines();
    }
    
    private IEnumerator _CheckOnlineConnection()
    {
        yield return 0;
    }
    
    private IEnumerator SetLoginData()
    {
        string loginDataString = string.Empty;

        yield return 0;

        // Login data 의 정보를 설정 한다.
        loginDataString = UserInfo.GetLoginDataFromLocal();
        Debug.Log("--------------------------------SetLoginData --------------------" + loginDataString);
    }

    public void SceneLoadingComplete() {
        // Forwards to DataLoaded, which sets the data half of CheckLoading so SceneLoadingProcess
        // can end its wait.
        if(currentState != null) {
            currentState.DataLoaded();
        }
    }

    private void OnApplicationQuit()
    {
        AOSPushNotification.SetRunning(false);
        PlatformMgr.instance.OnApplicationQuit();
    }

    void OnApplicationPause(bool pause)
    {
        // The platform manager sees every pause change first; then a pause saves push state and
        // time, and a resume checks push messages.
        PlatformMgr.instance.OnApplicationPause(pause);
        if(pause == true) {
            ApplicationPuase();
        } else {
            ApplicationResume();
        }
    }

    #region GateNoticeData Control Function

    public void UpdateGateNoticInfo(string param) {
        // Expects a gateInfo object holding client and game_domain data plus an optional notice
        // list.
        VK.JSONObject jsonObj = new VK.JSONObject(param);
        if (jsonObj != null)
        {
            if (jsonObj["gateInfo"] != null)
            {
                VK.JSONObject jsonGateObj = jsonObj["gateInfo"];
                SetGateInfo(jsonGateObj);

                VK.JSONObject jsonNoticeObj = jsonGateObj["notice"];
                if (jsonNoticeObj != null)
                {
                    AddGateNoticeInfo(jsonNoticeObj);
                }
    
            }
        }
    }

    public void UpdateGateMaintenanceStatus(string param) {
        // Only the first maintenance window is kept; any later call returns here.
        if(maintenanceInfo != null) {
            return;
        }

        VK.JSONObject jsonObj = new VK.JSONObject(param);
        if (jsonObj != null)
        {
            if (jsonObj["gateInfo"] != null)
            {
                VK.JSONObject jsonMaintenanceObj = jsonObj["gateInfo"]["maintenance"];
                if (jsonMaintenanceObj != null)
                {
                    SetMaintenanceStatus(jsonMaintenanceObj);
                }
            }
        }
    }

    public void SetGateInfo(VK.JSONObject jsonObj) {
        if(jsonObj == null) {
            return;
        }

        // client.game and client.domain are read without checks, while game_domain is optional;
        // its gameServer value is stored both as mGameServer and as PurchaseUrl.
        mGameCode = jsonObj["client"]["game"].str;
        mDomainCode = jsonObj["client"]["domain"].str;
        if(jsonObj["game_domain"] != null) {
            mGameServer = jsonObj["game_domain"]["gameServer"].str;
            PurchaseUrl = jsonObj["game_domain"]["gameServer"].str;
        }
    }

    public void SetMaintenanceStatus(VK.JSONObject jsonObj) {
        if(jsonObj == null) {
            return;
        }

        if(maintenanceInfo != null) {
            return;
        }

        maintenanceInfo = new GateMaintenance();
        // id, begin and end arrive as strings; long.Parse and double.Parse throw FormatException
        // on non-numeric text.
        maintenanceInfo.id                 = long.Parse(jsonObj["id"].str);
        maintenanceInfo.beginDate          = double.Parse(jsonObj["begin"].str);
        maintenanceInfo.maintenanceType    = jsonObj["maintenanceType"].str;
        maintenanceInfo.endDate            = double.Parse(jsonObj["end"].str);
        maintenanceInfo.domain             = jsonObj["domain"].str;
        maintenanceInfo.reason             = jsonObj["reason"].str;
        maintenanceInfo.maintenanceStyle   = jsonObj["maintenanceStyle"].str;
        maintenanceInfo.game               = jsonObj["game"].str;
    }

    public void AddGateNoticeInfo(VK.JSONObject jsonObj) {
        // A null or key-less notice object adds nothing and leaves isGateNotice unchanged.
        if(jsonObj == null || jsonObj.keys.Count == 0) {
            return;
        }
        isGateNotice = true;

        if(gateNoticeList == null) {
            gateNoticeList = new Dictionary<long, GateNotice>();

        }
        // The notice object is reparsed from its text, so the loop works on a new object.
        VK.JSONObject jsonData = new VK.JSONObject(jsonObj.ToString());
        if(jsonData.list.Count > 10) {
            Debug.Log("NoticeList Count exceed 10 ::NoticeList.Count = " + gateNoticeList.Count);
        }

        long id = 0;
        foreach(VK.JSONObject data in jsonData.list) {
            // The store holds at most 10 notices across all calls, and ids already present are
            // skipped without counting; with 8 stored and 5 new ids arriving, the first 2 are
            // added and the loop stops.
            if(gateNoticeList.Count >= 10) {
                break;
            }

            id = long.Parse(data["id"].str);

            if(gateNoticeList.ContainsKey(id)) {
                continue;
            }

            GateNotice gateNotice = new GateNotice();
            gateNotice.id = id;
            gateNotice.beginDate = double.Parse(data["begin"].str);
            gateNotice.contents = data["contents"].str;
            gateNotice.endDate = double.Parse(data["end"].str);
            gateNotice.domain = data["domain"].str;
            gateNotice.showType = data["showType"].str;
            gateNotice.detailLink = data["detailLink"].str;
            gateNotice.game = data["game"].str;
            gateNotice.noticeType = data["noticeType"].str;

            gateNoticeList.Add(id, gateNotice);
        }
    }
    #endregion

    #region GateMaint
    public bool CheckMaintenanceStatus() {
        if (maintenanceInfo == null)
        {
            return false;
        }

        // The local clock is formatted as yyyyMMddHHmmss and read as a number; numeric order then
        // matches time order, so it compares directly with the stored begin and end.
        double nowDate = double.Parse ( DateTime.Now.ToString ( "yyyyMMddHHmmss" ) );

        if (maintenanceInfo.beginDate <= nowDate && maintenanceInfo.endDate >= nowDate)
        {
            // An empty domain or game matches every domain or game; otherwise it must equal
            // mDomainCode or mGameCode, ignoring case. Only a matching window that is active now
            // shows the box and returns true.
            if(maintenanceInfo.domain == string.Empty || string.Compare(maintenanceInfo.domain, mDomainCode, true) == 0) {
                if(maintenanceInfo.game == string.Empty || string.Compare(maintenanceInfo.game, mGameCode, true) == 0) {
                    GUIPopupController.instance.CreateMaintenanceBox(maintenanceInfo.reason, maintenanceInfo.beginDate, maintenanceInfo.endDate, null);
                    return true;
                }
            }
        }

        return false;
    }

    #endregion

    #region PupilControl Function
    void ApplicationPuase()
    {
        AOSPushNotification.SetRunning(false);

        // Local notifications are built from the farm list only when pausing in Main.
        if ( GlobalSceneController.instance.currentScene == SceneType.Main )
        {
            // 메인 씬에서만,
            PushMgr.instance.MappingFarmList ( FarmMgr.instance.list );
            PushMgr.instance.MakeLocalNotification ( );
        }

        pauseDeltaTime = Time.realtimeSinceStartup;

        Debug.Log("Pause Time = " + Time.realtimeSinceStartup);
    }

    void CheckPushMessage() {
        if(EZGUIController.instance.mainCam != null) {
            EZGUIController.instance.mainCam.GetComponent<Camera>().enabled = true;
        }

        AOSPushNotification.SetRunning(true);
        string tempStr = AOSPushNotification.GetPushMessage();

        // A "server" push message sends Main back to the Logo scene and in other scenes only
        // resumes; any other message requests server time, and CalcTimeProcess then recalculates
        // the timers.
        if(tempStr == "server") {
            EtceteraBindingAndroid.Resume(0);
            if(GlobalSceneController.instance.currentScene == SceneType.Main) {
                GlobalSceneController.instance.LoadLevel(SceneType.Logo);
            }
        }
        else
        {
            EtceteraBindingAndroid.Resume(0);
            ProtocolMgr.instance.userProtocol.ReqTimeSync(CalcTimeProcess);
        }
    }

    void ApplicationResume()
    {
        CheckPushMessage();
    }

    private void CalcTimeProcess(double time) {
        
        // Only in Main or AnotherLand, each farm and dummy entry that has a timer is recalculated
        // from the server time.
        if(GlobalSceneController.instance.currentScene == SceneType.Main
        || GlobalSceneController.instance.currentScene == SceneType.AnotherLand) {
            for(int i = 0; i < FarmMgr.instance.list.Count; i++) {
                if(FarmMgr.instance.list[i] is FarmInfo) {
                    FarmInfo tmpFarmInfo = FarmMgr.instance.list[i] as FarmInfo;
                    if(tmpFarmInfo != null && tmpFarmInfo.timer != null) {
                        tmpFarmInfo.timer.CalcTime(time);
                    }
                }
            }
          
            for(int i = 0; i < DummyMgr.instance.list.Count; i++) {
                if(DummyMgr.instance.list[i].timer != null) {
                    DummyMgr.instance.list[i].timer.CalcTime(time);
                }
            }
        }
    }

    public void SetPause(bool pause) {
        if(pause) {
            // A time scale of 0 also halts FixedUpdate and so the user time stamp; resuming sets
            // it back to 1 and unpauses EZAnimator.
            Time.timeScale = 0f;
        }
        else {
            Time.timeScale = 1f;
            EZAnimator.instance.UnpauseAll();
        }
    }
    #endregion


    void NotifySceneLoaded(SceneType levelToLoad)
    {
        // Music is chosen from currentScene, not from the levelToLoad argument; scenes without a
        // case, such as Logo, keep the current music.
        switch(GlobalSceneController.instance.currentScene) {
            case SceneType.Login:
                SoundMgr.instance.PlayBGM("Sound/sound_bgm_title");
                break;
            case SceneType.Main:
                SoundMgr.instance.PlayRandomBGM(true, "Sound/sound_bgm_field_01", "Sound/field_ambient");
                break;
            case SceneType.CombatLobby:
                SoundMgr.instance.PlayBGM("Sound/Battle/bgm_battlelight_001");
                break;
            case SceneType.Battle_Pig:
            case SceneType.Battle_Bear:
            case SceneType.Battle_Cow:
            case SceneType.Battle_Crab:
            case SceneType.Battle_Dragon:
                SoundMgr.instance.PlayBGM("Sound/Battle/bgm_battle_001");
                break;
            case SceneType.AnotherLand:
                SoundMgr.instance.PlayRandomBGM(true, "Sound/bgm_field_001", "Sound/field_ambient");
                break;
        }
        
    }

    public static void DontDestroyObjectOnLoad(GameObject obj) {
        DontDestroyOnLoad(obj);
    }

    #region Noah control
    public IEnumerator StartNoah() {
        Debug.Log("Start Noah()");
        if(GlobalSceneController.instance.countryType != CountryType.JAPAN) {
            yield break;
        }
    }

    public void StopNoahCoroutine() {
        // Only Japan builds stop coroutines here, and the call stops every coroutine on this
        // controller, including any scene load in progress.
        if(GlobalSceneController.instance.countryType != CountryType.JAPAN) {
            return;
        }
        StopAllCoroutines();
    }

    public void ShowPromotionReward(int rewardNum) {
        GUIPopupController.instance.CreateRewardPopup_Promotion(rewardNum);
    }

    public bool RequestOfferReward() {
        // Rewards are granted only in Main: a positive reward number is spent through UsePoint and
        // shown in a promotion popup before returning true.
        if(GlobalSceneController.instance.currentScene != SceneType.Main) {
            return false;
        }
        int rewardNum = NoahUnity.Noah.Instance.GetRewardNum();

        if(rewardNum > 0) {
            NoahUnity.Noah.Instance.UsePoint(rewardNum);
            ShowPromotionReward(rewardNum);
            return true;
        } else {
            return false;
        }
    }
    #endregion
}
