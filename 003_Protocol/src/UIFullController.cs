/*
 * Builds, caches and tears down the game's full-screen pages and popups. Each one is loaded by
 * prefab path through GUIControlMgr.instance.SetFullObj and then set up through its component.
 * Many builders first freeze the CameraController on EZGUIController.instance.mainCam, and some
 * also switch that Camera off, before the page is shown. The shared obj field holds the page
 * currently being built and SetObj clears it; pages kept in their own fields can be reused,
 * replaced or destroyed later. Profile pages take two steps: a network request, then a callback
 * that picks the profile type and builds the page.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIFullController : ManagerBase<UIFullController>
{
    /// <summary>
    /// Scratch slot shared by the Create methods: it holds the page just made by SetFullObj, and
    /// SetObj resets it. Methods that declare a local obj shadow this field, so they leave it
    /// untouched.
    /// </summary>
    GameObject obj;
    public UIFullController()
    {
    }

    /// <summary>
    /// Kakao login page, kept so CreateKaKaoLoginPage builds it at most once while the object is
    /// alive.
    /// </summary>
    private GameObject mKaKaoLoginPage = null; 
    
    /// <summary>
    /// Cached other-land HUD. The Hud getter fills it by looking up an existing page, while
    /// CreateOHud builds the page when it is missing.
    /// </summary>
    private OtherLandHUD mHud = null;
    public OtherLandHUD Hud
    {
        get
        {
            if (mHud == null)
            {
                mHud = GetPage<OtherLandHUD>("UI_Prefab/OtherLandHUD");
            }

            return mHud;
        }
    }

    /// <summary>
    /// Cached main HUD, filled either by the mainHud lookup or by CreateMainHud. Once set, both
    /// return the same instance.
    /// </summary>
    private MainHud mMainHud = null;
	
	public MainHud mainHud
	{
		get
		{
			if(mMainHud == null)
			{
				mMainHud = GetPage<MainHud>("UI_Prefab/MainUIObject");
			}
			
			return mMainHud;
		}
	}
	
	
	/// <summary>
	/// Reused request-gift page. ShowGiftPage creates it only while this is null.
	/// </summary>
	private GameObject mGiftPage = null;

    /// <summary>
    /// Open worker report popup. While it is set, CreateAlbaReportPopup refuses to open another.
    /// </summary>
    private PopupTypeAlbaReport mAlbaReport;

    public GameObject mBoardPage;
    GameObject mBlogWritePage;
    GameObject mBoardPageDetail;
    GameObject mBoardSelectedFriendPage;
    GameObject mBoardSelectFriendPage;

    /// <summary>
    ///// 퀘초리스트
    /// </summary>
    public GameObject mQuestList;
    /// <summary>
    /// 퀘스트 스토리
    /// </summary>
    public GameObject mQuestStory;
    /// <summary>
    /// 퀘스트 정보
    /// </summary>
    public GameObject mQuestInfo;
    /// <summary>
    /// 퀘스트
    /// </summary>
    GameObject mQuestReward;
    /// <summary>
    /// 퀘스트
    /// </summary>
    GameObject mQuestBattleStory;
    public GameObject mBattleResult;
    GameObject mPausePanel;
	GameObject mBattleHelpPage;
    GameObject mTStoreAuth;
    GameObject mSNSRewardPage;

    GameObject mCyronexAuth;
    /// <summary>
    /// Freezes and hides the main camera, then opens hero selection pushed 100 units along -z.
    /// </summary>
    public void CreateHeroSelect()
	{	
		if(EZGUIController.instance.mainCam != null)
		{
			EZGUIController.instance.mainCam.GetComponent<CameraController>().isFreezed = true;
			EZGUIController.instance.mainCam.GetComponent<Camera>().enabled = false;
		}
		
		obj = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/HeroSelectPanel");	
		obj.transform.Translate(new Vector3(0f, 0f, -100f));
		
		SetObj();
	}

	/// <summary>
	/// Returns the new page and does not clear obj, so the field keeps pointing at it until another
	/// builder overwrites or clears it.
	/// </summary>
	public GameObject CreateFriendSelectPage()
	{
		obj = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/FriendSelectPage");	
		return obj;
	}

	public GameObject CreateMonSelectPage()
	{
		obj = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/MonSelectPage");	
		return obj;
	}

	/// <summary>
	/// Only freezes the camera and leaves it rendering. The returned value is the popup's
	/// GiftPearlPage component.
	/// </summary>
	public GiftPearlPage ShowPearlGiftPage(UIButton hudGiftBtn)
	{
		if(EZGUIController.instance.mainCam != null)
		{
			EZGUIController.instance.mainCam.GetComponent<CameraController>().isFreezed = true;
		}
		
		obj = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/GiftPearl_Popup");	
		return obj.GetComponent<GiftPearlPage>();
	}
	
	public void CreateInvenPage()
	{
		if(EZGUIController.instance.mainCam != null)
		{
			EZGUIController.instance.mainCam.GetComponent<CameraController>().isFreezed = true;
			EZGUIController.instance.mainCam.GetComponent<Camera>().enabled = false;
		}
		
		obj = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/Inventory");	
		SetObj();
	}
	
	public void CreateTemplePage()
	{
		if(EZGUIController.instance.mainCam != null)
		{
			EZGUIController.instance.mainCam.GetComponent<CameraController>().isFreezed = true;
			EZGUIController.instance.mainCam.GetComponent<Camera>().enabled = false;
		}
		
		obj = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/TemplePage");	
		SetObj();
	}
		
	/// <summary>
	/// Uses a local obj, so the shared field is unchanged. A class outside the five cases gets no
	/// page and null back.
	/// </summary>
	public GameObject CreateHeroBackGround(CharClass charClass)
	{
		GameObject obj = null;
		switch(charClass)
		{
		case CharClass.Warrior:
			obj = GUIControlMgr.instance.SetFullObj("UI_Prefab/warriorBackGround");	
			break;
			
		case CharClass.Archer:
			obj = GUIControlMgr.instance.SetFullObj("UI_Prefab/archerBackGround");
			break;
			
		case CharClass.Wizard:
			obj = GUIControlMgr.instance.SetFullObj("UI_Prefab/wizardBackGround");
			break;
			
		case CharClass.Sorcerer:
			obj = GUIControlMgr.instance.SetFullObj("UI_Prefab/socererBackGround");
			break;
			
		case CharClass.Berserker:
			obj = GUIControlMgr.instance.SetFullObj("UI_Prefab/berserkerBackGround");
			break;
		}
		return obj;
	}
	
    public GameObject CreateBattlePagePanel()
    {
        return GUIControlMgr.instance.SetFullObj("UI_Prefab/BattlePagePanel");
    }

	/// <summary>
	/// On the Kakao platform no page is built and null is returned; CreateKaKaoLoginPage handles
	/// that platform instead.
	/// </summary>
	public LoginPanel CreateLoginPage()
	{
        LoginPanel loginPanel = null;

        if (GlobalSceneController.instance.targetAuthPlatform != TargetAuthPlatform.Kakao)
        {
            obj = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/LoginPanel");
            loginPanel = obj.GetComponent<LoginPanel>();
            SetObj();
        }
        return loginPanel;
	}

    /// <summary>
    /// Kakao용 로그인 생성
    /// </summary>
    public void CreateKaKaoLoginPage()
    {
        // Builds the page only on Kakao and only when no Kakao page is cached. A second call while
        // it exists does nothing.
        if (GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.Kakao && mKaKaoLoginPage == null)
        {
            mKaKaoLoginPage = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/KakaoLoginPage");
            SetObj();
        }
    }


	public void CreateFriendOfFriends()
	{
		if(EZGUIController.instance.mainCam != null)
		{
			EZGUIController.instance.mainCam.GetComponent<CameraController>().isFreezed = true;
			EZGUIController.instance.mainCam.GetComponent<Camera>().enabled = false;
		}
		
		obj = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/FriendOfFriendsPage");
		SetObj();
	}
	
	public void CreateFriendList()
	{
		
		if(EZGUIController.instance.mainCam != null)
		{
			EZGUIController.instance.mainCam.GetComponent<CameraController>().isFreezed = true;
			EZGUIController.instance.mainCam.GetComponent<Camera>().enabled = false;
		}
		
		obj = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/FriendListPage");
		SetObj();
	}
	
	/// <summary>
	/// The state is written into the page's mCurrentState right after creation, so the page opens
	/// in that mode. It defaults to SearchFriend.
	/// </summary>
	public void CreateSearchFriend( FriendSearchPage.FriendState state = FriendSearchPage.FriendState.SearchFriend)
	{
		if(EZGUIController.instance.mainCam != null)
		{
			EZGUIController.instance.mainCam.GetComponent<CameraController>().isFreezed = true;
			EZGUIController.instance.mainCam.GetComponent<Camera>().enabled = false;
		}
		
		obj = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/FriendSearchPage");
		FriendSearchPage comp = obj.GetComponent<FriendSearchPage>();
		comp.mCurrentState = state;
		SetObj();
	}
	
	public void CreateSNSInviteFriend(SNSInvitePage.SNSInviteType type)
	{
		if(EZGUIController.instance.mainCam != null)
		{
			EZGUIController.instance.mainCam.GetComponent<CameraController>().isFreezed = true;
			EZGUIController.instance.mainCam.GetComponent<Camera>().enabled = false;
		}
		
		
		obj = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/SNSInvitePage");
		SNSInvitePage comp = obj.GetComponent<SNSInvitePage>();
		comp.SetInviteType(type);
		SetObj();
	}
		
	
	/// <summary>
	/// The component is read before SetObj clears obj, which is why it can still be returned.
	/// </summary>
	public FarmingCancelPage CreateFarmingCancelPage()
	{
		obj = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/FarmingCancelPage");
        FarmingCancelPage comp = obj.GetComponent<FarmingCancelPage>();
		SetObj();
        return comp;
	}

    public void CreateRedesignCancelPage()
    {
        obj = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/RedesignCancelPage");
        SetObj();
    }
	
	public CropsUIPage CreatePlantPage()
	{
		if(EZGUIController.instance.mainCam != null)
		{
			EZGUIController.instance.mainCam.GetComponent<CameraController>().isFreezed = true;
		}
		
		obj = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/Crops");
		CropsUIPage comp = obj.GetComponent<CropsUIPage>();
		SetObj();
        return comp;
	}
	
	/// <summary>
	/// Unlike most builders here, this one keeps obj pointing at the page after returning.
	/// </summary>
	public WorkerEmployPage CreateWorkerPage()
	{
		if(EZGUIController.instance.mainCam != null)
		{
			EZGUIController.instance.mainCam.GetComponent<CameraController>().isFreezed = true;
		}
		obj = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/WorkerEmployPage");
        return obj.GetComponent<WorkerEmployPage>();
	}
	
	/// <summary>
	/// Convenience overload that passes a freshly constructed ProfileModifyInfo to the full
	/// overload.
	/// </summary>
	public void CreateModifyProfile(PopupTypeModify.ModifyState state, PopupTypeModify.CompleteActionState completeActionState, System.Action exitAction)
	{
        ProfilePage.ProfileModifyInfo tempInfo = new ProfilePage.ProfileModifyInfo();
        CreateModifyProfile(state, tempInfo, completeActionState, exitAction);
	}

    public void CreateModifyProfile(PopupTypeModify.ModifyState state, ProfilePage.ProfileModifyInfo info, PopupTypeModify.CompleteActionState completeActionState, System.Action exitAction)
    {
        if (EZGUIController.instance.mainCam != null)
        {
            EZGUIController.instance.mainCam.GetComponent<CameraController>().isFreezed = true;
        }

        // Kept in a local, so the shared obj field is not touched.
        GameObject modifyObj = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/PopupObject_ModifyProfile");
        PopupTypeModify modify = modifyObj.GetComponent<PopupTypeModify>();
        modify.SetPopupTypeModifyData(state, info, completeActionState, exitAction);
    }

	/// <summary>
	/// Opens a friend's profile with no board-deletion option and no completion callback.
	/// </summary>
	public void CreateProfilePage(UserInfo.FriendInfo info, Material photo)
	{
		CreateProfilePage(info.fIdx, info.name, photo);
	}

	public void CreateProfilePage(long uidx, string name, Material photo, bool deleteBoardMessage = false, System.Action completeAction = null)
	{
        // The NPC account never goes to the server. Its uidx opens the NPC info popup with the
        // given name instead.
        if (uidx == Singleton<UserInfo>.instance.npc.fIdx)
        {
            GUIPopupController.instance.CreateNPCInfoPopup(uidx, name);
        }
        else
        {
            // Network
            ProtocolMgr.instance.friendProtocol.ReqProfileInfo(uidx, delegate(ProfilePage.ProfileInfo profileInfo)
            {
                ProfilePage.ProfileType type;
                // The first matching branch wins. For example, a uidx that is both blocked and
                // followed becomes BlockFriend, because the block check comes before the following
                // check.
                if (uidx == Singleton<UserInfo>.instance.account.uidx)
                {
                    type = ProfilePage.ProfileType.UserProfile;
                }
                else if (GlobalSceneController.instance.currentScene == SceneType.AnotherLand && uidx == ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.fIdx)
                {
                    type = ProfilePage.ProfileType.FriendProfile;
                }
                else if (Singleton<UserInfo>.instance.IsBlockUser(uidx) == true)
                {
                    type = ProfilePage.ProfileType.BlockFriend;
                }
                else if (Singleton<UserInfo>.instance.GetFollowingByIdx(uidx).fIdx > 0)
                {
                    type = ProfilePage.ProfileType.FollowingFriend;
                }
                else
                {
                    type = ProfilePage.ProfileType.FollowerFriend;
                }
                 
                CreateProfilePage(type, uidx, name, photo, deleteBoardMessage, profileInfo, completeAction);
                // The loading indicator is turned off only after the page has been built from the
                // response.
                EZGUIController.instance.IsIndiCator(false);
            });
        }
	}

    public void CreateProfilePage(ProfilePage.ProfileType type, long idx, string name, Material photo, bool deleteBoardMessage, ProfilePage.ProfileInfo info, System.Action completeAction)
    {
        // Stops whatever clip is playing so the menu sound is not layered over it.
        SoundMgr.instance.StopClip();
        SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");

        if (EZGUIController.instance.mainCam != null)
        {
            EZGUIController.instance.mainCam.GetComponent<CameraController>().isFreezed = true;
        }

        obj = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/PopupObject_Profile");
        ProfilePage profilePage = obj.GetComponent<ProfilePage>();
        // The board flag and type are set before SetInfoData, so the page knows its mode by the
        // time the data arrives.
        profilePage.SetBoardMember(deleteBoardMessage);
        profilePage.SetProfileType(type, idx, name, photo, completeAction);
        profilePage.SetInfoData(info);
    }

	public void CreateBuildPage(ShopPage.BtnsState state, Action ExitEvent = null)
	{
		// Any existing shop is removed first so a single shop object exists. DestroyImmediate
		// removes it at once, so the same lookup cannot find the old one while the new shop is
		// being built.
		if(GUIControlMgr.instance.GetFullComponent<ShopPage>("UI_Prefab/Shop") != null)
		{
			ShopPage comp = GUIControlMgr.instance.GetFullComponent<ShopPage>("UI_Prefab/Shop") as ShopPage;
			comp.Delete();
			
			GameObject.DestroyImmediate(comp.gameObject);
		}
		
		if(EZGUIController.instance.mainCam != null)
		{
			EZGUIController.instance.mainCam.GetComponent<CameraController>().isFreezed = true;
			EZGUIController.instance.mainCam.GetComponent<Camera>().enabled = false;
			
			// Moves the main HUD to y = 3000 while the shop is open; for example (0, 5, 0) becomes
			// (0, 3000, 0). This runs only when mainCam exists.
			if(mainHud != null)
			{
				Vector3 temp = mainHud.transform.position;
				temp.y = 3000f;
				mainHud.transform.position = temp;
			}
		}
		
		obj = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/Shop");
        ShopPage shop = obj.GetComponent<ShopPage>();
        shop.SetBtns(state);
        shop.ExitAction = ExitEvent;

		SetObj();
	}
	
	/// <summary>
	/// Replaces any open shop in the same way as CreateBuildPage. It then opens in shop mode with
	/// the given category already selected and the back button hidden.
	/// </summary>
	public void CreateShopPageWithCategory(ShopPage.Btn btnNum)
	{
		if(GUIControlMgr.instance.GetFullComponent<ShopPage>("UI_Prefab/Shop") != null)
		{
			ShopPage comp = GUIControlMgr.instance.GetFullComponent<ShopPage>("UI_Prefab/Shop") as ShopPage;
			comp.Delete();
			
			GameObject.DestroyImmediate(comp.gameObject);
		}
		
		if(EZGUIController.instance.mainCam != null)
		{
			EZGUIController.instance.mainCam.GetComponent<CameraController>().isFreezed = true;
			EZGUIController.instance.mainCam.GetComponent<Camera>().enabled = false;
			
			if(mainHud != null)
			{
				Vector3 temp = mainHud.transform.position;
				temp.y = 3000f;
				mainHud.transform.position = temp;
			}
		}
		
		obj = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/Shop");
		ShopPage shop = obj.GetComponent<ShopPage>();
		shop.SetBtns(ShopPage.BtnsState.shop);
		// The button index is the enum value of btnNum.
		shop.btnClick((int)btnNum, true);
		shop.HideBackButton();
		
		SetObj();
	}
	
	/// <summary>
	/// The page is kept in obj afterwards, because SetObj is not called here.
	/// </summary>
	public void CreateLatterBox(LatterPageType type, long uidx, string _name)
	{
		if(EZGUIController.instance.mainCam != null)
		{
			EZGUIController.instance.mainCam.GetComponent<CameraController>().isFreezed = true;
			EZGUIController.instance.mainCam.GetComponent<Camera>().enabled = false;
		}
		
		obj = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/LatterBox");

        LatterBox byebye = obj.transform.GetComponent<LatterBox>();
        byebye.SetLatterPage(type, uidx, _name);
    }

    public void CreateFriendInfo()
    {
        obj = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/FriendInfo");
        FriendInfoPage friendInfo = obj.GetComponent<FriendInfoPage>();
        // Fills the page with the last friend-visit result held by the friend protocol, so a visit
        // must have been received first.
        friendInfo.SetData(ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info);
        SetObj();
    }

    public void CreateMiniProfile(List<int> buyMiniProfileList, Texture texture)
    {
        obj = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/PopupObject_MiniProfileInfo");
        PopupTypeMiniProfile popup = obj.GetComponent<PopupTypeMiniProfile>();
        // When the prefab has no PopupTypeMiniProfile, the page still opens but without data.
        if (popup != null)
        {
            popup.SetData(buyMiniProfileList, texture);
        }
        SetObj();
    }

	
	public void CreateSmithyPage()
	{
		// Unlike CreateBuildPage, an open shop is left as it is and no smithy is opened.
		if(GUIControlMgr.instance.GetFullComponent<ShopPage>("UI_Prefab/Shop") != null)
		{
			return;
		}
		
		if(EZGUIController.instance.mainCam != null)
		{
			EZGUIController.instance.mainCam.GetComponent<CameraController>().isFreezed = true;
			EZGUIController.instance.mainCam.GetComponent<Camera>().enabled = false;
		}
		
		obj = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/Shop");
		obj.GetComponent<ShopPage>().SetBtns(ShopPage.BtnsState.smithy);
		SetObj();
	}
	
	//////////////// 제재소 //////////////
	
	public void CreateLumbermillPage()
	{
		// Same early return as the smithy: an existing shop blocks the lumbermill view.
		if(GUIControlMgr.instance.GetFullComponent<ShopPage>("UI_Prefab/Shop") != null)
		{
			return;
		}
		
		if(EZGUIController.instance.mainCam != null)
		{
			EZGUIController.instance.mainCam.GetComponent<CameraController>().isFreezed = true;
			EZGUIController.instance.mainCam.GetComponent<Camera>().enabled = false;
		}
		
		obj = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/Shop");
		obj.GetComponent<ShopPage>().SetBtns(ShopPage.BtnsState.lumbermill);
		SetObj();
	}

	/// <summary>
	/// Looks up an already existing full page by prefab path and returns its component of type T.
	/// It creates nothing.
	/// </summary>
	public T GetPage<T>(string name) where T : Component
	{	
		return GUIControlMgr.instance.GetFullComponent<T>(name);
	}
	
	public GameObject CreateTipText( string text, bool _isPatch = false)
	{	
		// Instantiated straight from ResourceMgr instead of SetFullObj. The local obj here shadows
		// the field, so SetObj below clears the field while this object is still returned.
		GameObject obj = UnityEngine.Object.Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/TipText")) as GameObject;
		if(obj != null)
		{
			TipText tipText = obj.GetComponent<TipText>();
			if(tipText != null)
			{
				tipText.SetText(text);
				// Both progress bars are hidden unless _isPatch is true. For example, the default
				// false gives Hide(true) on each bar.
				tipText.mProgressBar.Hide(!_isPatch);

                tipText.mProgressBarBase.Hide(!_isPatch);
            }
			SetObj();
		}
		
		return obj;
	}

    public OtherLandHUD CreateOHud()
    {
        // An existing HUD is restarted instead of rebuilt. Either way it is registered below as
        // GameInfo's other-land HUD.
        if (mHud != null)
        {
            mHud.ReStart();
        }
        else
        {
            obj = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/OtherLandHUD");
            mHud = obj.GetComponent<OtherLandHUD>();
        }

        Singleton<GameInfo>.instance.otherLandHud = mHud;
        // Refreshes the total and today's visit counts on every call, including restarts.
        Singleton<GameInfo>.instance.otherLandHud.SetVisitCount(Singleton<GameInfo>.instance.friendVisitTotal, Singleton<GameInfo>.instance.friendVisitToday);
        Singleton<GameInfo>.instance.otherLandHud.gameObject.name = "oHud";

        SetObj();
        return Singleton<GameInfo>.instance.otherLandHud;
    }
	
	public MainHud CreateMainHud()
	{
		// Builds the main HUD only when no instance is cached. Later calls return the same object.
		if(mMainHud == null)
		{
			obj = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/MainUIObject");
			mMainHud = obj.GetComponent<MainHud>();
		}
		
		return mMainHud;
	}
	
	/// <summary>
	/// Safe to call before the HUD exists: it refreshes coins only when both the HUD and its
	/// coinInfo are present.
	/// </summary>
	public void SetCoin()
	{
		if(mainHud != null)
		{
			if(mainHud.coinInfo != null)
			{
				mainHud.coinInfo.SetCoinInfo();
			}
		}
	}
	
	/// <summary>
	/// Same guarded refresh as SetCoin, applied to the status panel.
	/// </summary>
	public void SetStatus()
	{
		if(mainHud != null)
		{
			if(mainHud.statusInfo != null)
			{
				mainHud.statusInfo.SetStatus();
			}
		}		
	}

    private void SetObj()
    {
        obj = null;
    }

    public ReqGiftPage ShowGiftPage()
    {
        // The gift page is built once and kept in mGiftPage. Later calls return the same
        // component.
        if (mGiftPage == null)
        {
            mGiftPage = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/ReqGiftPage");
        }
       
        return mGiftPage.GetComponent<ReqGiftPage>();
    }

    public PopupTypeAlbaReport CreateAlbaReportPopup(Dictionary<int, List<UserInfo.AlbaResponseInfo>> info)
    {
        // Returns null when a report popup is already held or when the current scene is not Main.
        if (mAlbaReport != null || GlobalSceneController.instance.currentScene != SceneType.Main)
        {
            return null;
        }

        // Turns off world picking while the report is open. GetClickObj is called right after
        // picking is disabled.
        PickController.instance.enabled = false;
        PickController.instance.GetClickObj();

        // Uses Camera.main rather than EZGUIController's camera, and checks that the controller
        // exists before freezing it.
        if (Camera.main != null && Camera.main.GetComponent<CameraController>() != null)
        {
            Camera.main.GetComponent<CameraController>().isFreezed = true;
        }
		
        GameObject obj = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/PopupObject_AlbaRePort");
        mAlbaReport = obj.GetComponent<PopupTypeAlbaReport>();
        mAlbaReport.ListAdd(info);
        return mAlbaReport;
    }

    /// <summary>
    /// 친구 방명록 페이지 생성
    /// </summary>
    /// <param name="uidx"> 방명록 주인의 유저 UIdx </param>
    public void ShowBoardPage(long uidx)
    {
        if (EZGUIController.instance.mainCam != null)
        {
           EZGUIController.instance.mainCam.GetComponent<CameraController>().isFreezed = true;
        }

        // Each call creates a new page and overwrites the mBoardPage reference. BoardPage may sit
        // on a child object, so it is found with GetComponentInChildren.
        mBoardPage = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/BoardPage");

        mBoardPage.GetComponentInChildren<BoardPage>().SetUidx(uidx);
    }

    public void ShowBlogPage(long UIdx, long index, Action <UserInfo.BlogInfo> AfterEvent, bool bModfy ,Texture tex = null, long PicCount = 0, string Contets = "")
    {
        // Finds the camera by the object name "Main Camera" and freezes its MainCameraController.
        // Picking is then turned off while the blog editor is open.
        GameObject.Find("Main Camera").GetComponent<MainCameraController>().isFreezed = true;
        EZGUIController.instance.IsIndiCator(false);
        PickController.instance.enabled = false;
        mBlogWritePage = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/BlogWritePage");
        mBlogWritePage.GetComponentInChildren<BlogWritePage>().SetIndex(UIdx, index, bModfy, AfterEvent, PicCount, Contets, tex);

    }

    public void ShowBoardPageDetail(long mUidx, UserInfo.BlogInfo bloginfo, Material mat, System.Action<UserInfo.BlogInfo> ModifyEvent, System.Action<long> DelEvent, GameObject obj)
    {
        // Same camera, indicator and picking setup as ShowBlogPage, then the page opens on the
        // given post.
        GameObject.Find("Main Camera").GetComponent<MainCameraController>().isFreezed = true;
        EZGUIController.instance.IsIndiCator(false);
        PickController.instance.enabled = false;
        mBoardPageDetail = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/NewBoardPage");

        mBoardPageDetail.GetComponentInChildren<NewBoardPage>().ShowBlogDetail(bloginfo, mUidx, mat, ModifyEvent, DelEvent, obj);
    }

    public void ShowSelectedFriendPage(UserInfo.BlogInfo data, long uidx, GameObject delObj1, GameObject delObj2)
    {
        mBoardSelectedFriendPage = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/ShowSelectedFriendPage");
        // Passes the two objects straight through to the page's showPage.
        mBoardSelectedFriendPage.GetComponentInChildren<showSelectedFriend>().showPage(data, uidx, delObj1, delObj2);
    }
  
    public void ShowSelectFriendPage(Action<string> action, string userlist)
    {
        mBoardSelectFriendPage = (GameObject)GUIControlMgr.instance.SetFullObj("UI_Prefab/SelectfriendPage");
        // The callback is handed to the page along with the current user list string.
        mBoardSelectFriendPage.GetComponentInChildren<SelectFriendPage>().ShowPage(action ,userlist);
    }


    /// <summary>
    /// Destroys every quest popup that still exists and nulls its field. Destroy takes effect at
    /// the end of the frame, but the null checks pass at once, so the next Create can assign
    /// freely.
    /// </summary>
    public void DestoryQuestPopups()
    {
        // 기존 팝업 파괴.
        if (mQuestList != null)
        {
            GameObject.Destroy(mQuestList);
            mQuestList = null;
        }
        if (mQuestStory != null)
        {
            GameObject.Destroy(mQuestStory);
            mQuestStory = null;
        }
        if (mQuestInfo != null)
        {
            GameObject.Destroy(mQuestInfo);
            mQuestInfo = null;
        }
        if (mQuestReward != null)
        {
            GameObject.Destroy(mQuestReward);
            mQuestReward = null;
        }
        if (mQuestBattleStory != null)
        {
            GameObject.Destroy(mQuestBattleStory);
            mQuestBattleStory = null;
        }
    }

    public void CreateQuestList() {
        // Each quest builder clears the other quest popups first, so at most one of them is open
        // at a time.
        DestoryQuestPopups();

        mQuestList = GUIControlMgr.instance.SetFullObj("UI_Prefab/Quest/PopupObject_QuestList");
    }
    public void CreateQuestStory(uint refID, bool isStart)
    {
        DestoryQuestPopups();

        mQuestStory = GUIControlMgr.instance.SetFullObj("UI_Prefab/Quest/PopupObject_QuestStory");
        // The story is started right away, using the quest refID and whether it is the starting
        // story.
        mQuestStory.GetComponent<PopupTypeQuestStory>().StartStory(refID, isStart);
    }
 
    public void CreateQuestInfoPopup(uint RefID)
    {
        DestoryQuestPopups();

        mQuestInfo = GUIControlMgr.instance.SetFullObj("UI_Prefab/Quest/PopupObject_QuestInfo");
        // The info popup is filled immediately from the quest reference ID.
        mQuestInfo.GetComponent<PopupTypeQuestInfo>().SetQuestInfo(RefID);
    }

    public void createQuestReward(KeyValuePair<uint, QuestInfo> data) {
        //  없어졌음. 역할이 자체 전투씬으로 대체이동.
    }

    /// <summary>
    /// 퀘스트 전투 스토리 팝업 생성
    /// </summary>
    public GameObject CreateQuestBattleStory()
    {
        // Clears the other quest popups, then instantiates the prefab directly through ResourceMgr
        // instead of SetFullObj. The popup is placed at (0, 1000, 400).
        DestoryQuestPopups();

        mQuestBattleStory = GameObject.Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/Quest/PopupObject_QuestBattleStory")) as GameObject;
        mQuestBattleStory.transform.position = new Vector3(0f, 1000f, 400f);

        return mQuestBattleStory;
    }

    public GameObject CreateBattleResult()
    {
        // A new result panel is made on every call. mBattleResult keeps only the newest one.
        mBattleResult = GUIControlMgr.instance.SetFullObj("UI_Prefab/BattleResultPanel");
        return mBattleResult;
    }

    public GameObject CreatePausePanel()
    {
        // Pause, help, TStore and Cyronex pages are created once and reused while the cached object
        // is alive.
        if (mPausePanel == null)
        {
            mPausePanel = GUIControlMgr.instance.SetFullObj("UI_Prefab/BattlePausePanel");
        }

        return mPausePanel;
    }

	public GameObject CreateBattleHelpPage()
	{
		if(mBattleHelpPage == null)
        {
            mBattleHelpPage = GUIControlMgr.instance.SetFullObj("UI_Prefab/BattleHelp/BattleHelpPage");
        }

        return mBattleHelpPage;
	}

    public GameObject CreatemTStoreAuth()
    {
        if (mTStoreAuth == null)
        {
            mTStoreAuth = GUIControlMgr.instance.SetFullObj("UI_Prefab/TStoreAuthPage");
        }

        return mTStoreAuth;
    }

    public GameObject CreateRewardPopup(SNSInvitePage.SNSInviteType type, int itemType, int itemCount)
    {
        // SetData runs only when the popup is first built. A later call with a different type or
        // count gets back the existing popup unchanged.
        if (mSNSRewardPage == null)
        {
            mSNSRewardPage = GUIControlMgr.instance.SetFullObj("UI_Prefab/PopupObject_Receiveitem");

			Popup_SNSRewardPage rewardPage = mSNSRewardPage.GetComponent<Popup_SNSRewardPage>();

			rewardPage.SetData(type, itemType, itemCount);
        }

        return mSNSRewardPage;
    }
    
    public GameObject CreateCyronexLoginPage()
    {
        // Logs a fixed message to the console each time this is called.
        Debug.Log("CreateFaceBookLoginPage..........................................");
        if (mCyronexAuth == null)
        {
            mCyronexAuth = GUIControlMgr.instance.SetFullObj("UI_Prefab/JAPAN/CyronexLoginPage");
        }

        return mCyronexAuth;
    }

    public void SetMessageCyronexLoginPage(bool isSuccess)
    {
        // Does nothing when no Cyronex page exists.
        if (mCyronexAuth != null)
        {
            // On failure the start message text is replaced with a localized string before being
            // shown.
            if (!isSuccess)
            {
              mCyronexAuth.transform.GetComponent<CyronexLoginPage>().startingMessage.Text = Singleton<LanguageMgr>.instance.GetEtc(51059).explanation;
            }

            // The StartMessage child and everything under it is activated in both the success and
            // failure cases.
            mCyronexAuth.transform.FindChild("StartMessage").gameObject.SetActiveRecursively(true);
        }
    }

    public void DeleteCyronexLoginPage()
    {
        if (mCyronexAuth != null)
        {
            // The field is not set to null here. Unity's overloaded == makes a destroyed object
            // compare equal to null, so CreateCyronexLoginPage will build a fresh page.
            GameObject.Destroy(mCyronexAuth);
        }
    }


    public CheckAttendance CreateCheckAttendance()
    {
        // Reuses an attendance page that is already open at this path. A new one is built only
        // when the lookup finds none.
        CheckAttendance check = GUIControlMgr.instance.GetFullComponent<CheckAttendance>("NewGUI/FullUINew/CheckAttendance");
        if (check == null)
        {
            GameObject pObj = (GameObject)GUIControlMgr.instance.SetFullObj("NewGUI/FullUINew/CheckAttendance");
            check = pObj.GetComponent<CheckAttendance>();
        }
        return check;
    }
}
