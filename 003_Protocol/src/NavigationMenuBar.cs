/*
 * Runs the main navigation bar: Init gives each assigned button a tap handler and, where a string
 * number is given, a localized label, and each tap then opens a page, loads a scene, shows a popup
 * or opens a web view. Whether the menu is raised lives in isMenuOn, and MenuButtonClick plays the
 * up or down clip for it. The four animation event functions at the end switch the group panel and
 * the collapsed-bar buttons on and off at the start and finish of those clips. Most handlers
 * return early while GameInfo's clickUIObj is set, then play a sound before acting. The battle
 * path checks hero count, inventory space and tutorial state before loading the combat lobby.
 */
using UnityEngine;
using System.Collections.Generic;

public class NavigationMenuBar : GUIControllerBase
{
    public UIButton friend;		//친구
    public UIButton battle;		//모험
    public UIButton valvoto;		//공지사항
    public UIButton setting;		//환경설정
    public UIButton Letter;		//편지
    public UIButton merchant;		//상인
    public UIButton land;   //테이머의토지
    public UIButton StoreButton;    //상점
    public UIButton invenButton;    //인벤토리
    public UIButton redesignButton;   //리디자인
    public UIButton BBSButton;

    public GameObject groupPanel;
    public Animation mAni;
    public BTButton MenuBtn;

    public SimpleSprite niconBase;
    public SimpleSprite nicon;

    private string url = string.Empty;
    /// <summary>
    /// Filled once in Awake from NetworkBase's web view URL and opened by the board button, so
    /// later changes to that URL are not seen here.
    /// </summary>
    private string joinUrl;
    [HideInInspector]
    public GameObject settingPage;

    //메뉴가 켜진 상태인가?
    public bool isMenuOn = false;

    protected override void Awake()
    {
        base.Awake();
        joinUrl = NetworkBase.getInstance().m_szWebViewUrl;
    }
    
    // Use this for initialization
    public void Start()
    {
        Init();
    }

    protected void Init()
    {
        // Needs a scene object named EtceteraManager carrying EtceteraEventCallBack; if either is
        // missing, GetComponent or StopTimeOver is reached through null and throws.
        GameObject.Find("EtceteraManager").GetComponent<EtceteraEventCallBack>().StopTimeOver();

        // SetBtn skips unassigned buttons, and string number 0 (the merchant button) keeps the
        // button's existing text instead of a localized one.
        SetBtn(MenuBtn, 50943, menuButtonClick);
        SetBtn(friend, 50275, FriendClick);
        SetBtn(battle, 50112, battleButtonClick);
        SetBtn(setting, 50235, SettingButtonClick);
        SetBtn(Letter, 50220, LetterBtnClick);
        SetBtn(land, 50277, landButtonClick);
        SetBtn(valvoto, 50763, BoardButtonClilck);
        SetBtn(merchant, 0, MerchantClick);
        SetBtn(StoreButton, 50195, StoreClick);
        SetBtn(invenButton, 50208, InvenClick);
        SetBtn(redesignButton, 50254, RedesignClick);
        SetBtn(BBSButton, 50942, BBSButtonClick);

        // The panel starts hidden; the up animation's start event is what shows it again.
        if (groupPanel != null) groupPanel.SetActiveRecursively(false);

        if (BBSButton != null)
        {
            BBSButton.controlIsEnabled = false; // 홈페이지 정식버전 완료되기전까지 클릭 막아둔다.
        }
        // Syncs the new-letter badge with the current message count once at startup.
        CheckLetter();
    }

    /// <summary>
    /// Attaches the handler first, then overwrites the label with the localized explanation for
    /// stringNum unless stringNum is 0.
    /// </summary>
    void SetBtn(UIButton btn, int stringNum, EZInputDelegate action)
    {
        if (btn == null)
            return;

        btn.SetInputDelegate(action);

        if (stringNum != 0)
            btn.Text = Singleton<LanguageMgr>.instance.GetEtc(stringNum).explanation;
    }
    /// <summary>
    /// Show = true , Hide = false
    /// </summary>
    /// <param name="IsShow"></param>
    public void MenuButtonClick(bool IsShow)
    {
        // Returning here keeps a repeated request from replaying the sail sound, the clip and the
        // notification.
        if (isMenuOn == IsShow)
            return;

        SoundMgr.instance.StopClip();
        SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.sail);

        isMenuOn = IsShow;

        if (isMenuOn)
        {
            mAni.Play("MainUI_UP_Ani");
        }
        else
        {
            mAni.Play("MainUI_Down_Ani");
        }
        // Carries the inverse of the new state, so opening the menu sends false and closing it
        // sends true.
        EventSystem.instance.Notify(GameEventID.UI_Click_Button, "NavigationMenuBar_Sail", MenuBtn, !isMenuOn);
    }

    /// <summary>
    /// 친구
    /// </summary>
    private void FriendClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        if (Singleton<GameInfo>.instance.clickUIObj != null)
            return;

        SoundMgr.instance.StopClip();
        SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");

        // Refreshes the follower list before the friend page is built.
        Singleton<UserInfo>.instance.SetFollowerList();
        ShowFriendPage();
    }

    void ShowFriendPage()
    {
        ManagerBase<UIFullController>.instance.CreateFriendList();
    }

    /// <summary>
    /// Zero new messages hides both badge sprites; any other count, negative included, shows them.
    /// </summary>
    public void CheckLetter()
    {
        if (Singleton<UserInfo>.instance.newMessageCount == 0)
        {
            if (niconBase != null) niconBase.Hide(true);
            if (nicon != null) nicon.Hide(true);
        }
        else
        {
            if (niconBase != null) niconBase.Hide(false);
            if (nicon != null) nicon.Hide(false);
        }
    }

    /// <summary>
    /// 편지함
    /// </summary>
    void LetterBtnClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (Singleton<GameInfo>.instance.clickUIObj != null)
                return;

            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

            // Opens the group letter page keyed to the player's own uidx and nickname.
            ManagerBase<UIFullController>.instance.CreateLatterBox(LatterPageType.GroupLatterPage, Singleton<UserInfo>.instance.account.uidx, Singleton<UserInfo>.instance.account.nickname);
        }
    }

    #region 버튼 함수
    /// <summary>
    /// Flips the menu either way, unlike the on-screen menu button which only raises it;
    /// MenuButtonClick sends its own notification before the one below, and both carry the same
    /// value.
    /// </summary>
    public void AndroidMenuClick()
    {
        SoundMgr.instance.StopClip();
        SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.sail);
        MenuButtonClick(!isMenuOn);
        EventSystem.instance.Notify(GameEventID.UI_Click_Button, "NavigationMenuBar_Sail", MenuBtn, !isMenuOn);
    }

    void menuButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        // This button only ever asks to raise the menu; it is hidden again by the up animation's
        // finish event.
        MenuButtonClick(true);
    }

    /// <summary>
    /// 토지
    /// </summary>
    void landButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        SoundMgr.instance.StopClip();
        SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

        // Reloads the Main scene; unlike most handlers here it does not check clickUIObj.
        GlobalSceneController.instance.LoadLevel(SceneType.Main, true);
    }

    /// <summary>
    /// 전투
    /// </summary>
    void battleButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        if (Singleton<GameInfo>.instance.clickUIObj != null)
            return;

        // Already in the combat lobby, so the tap does nothing at all, not even the sound.
        if (GlobalSceneController.instance.currentScene == SceneType.CombatLobby)
            return;

        SoundMgr.instance.StopClip();
        SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

        if (Singleton<UserInfo>.instance.heros.Count != 0)
        {
            bool didBattleTuto = true;
            // A TutorialbattleTime of 0 is read as the combat tutorial not yet done.
            if (Singleton<UserInfo>.instance.TutorialbattleTime == 0)//전투튜토리얼 여부.
            {
                didBattleTuto = false;
            }

            //인벤이 차서 에픽급들어올수도있습니다 묻고 할래? 체크
            if (!Singleton<InventoryMgr>.instance.GetSlotBattleItemCheck() && GlobalSceneController.instance.currentScene != SceneType.CombatLobby)
            {
                PopupTypeWarning tmp = GUIPopupController.instance.CreateMessageBox(string.Empty, Singleton<LanguageMgr>.instance.GetEtc(50081).explanation);
                tmp.SetButtonType(new ButtonType[] { ButtonType.okay, ButtonType.cancel });
                tmp.SetButtonClick(() =>
                {
                    Singleton<GameInfo>.instance.invenFullCheck = true;
                    MoveToBattlePage(didBattleTuto);
                });
            }
            else
                MoveToBattlePage(didBattleTuto);
        }
        else if (Singleton<UserInfo>.instance.heros.Count == 0)//영웅이 하나도 없을 경우 영입하러 이동시키기.
        {
            GUIPopupController.instance.CreateHeroPopup(PopupTypeHero.PopupHeroState.None, null, null, null);
        }
    }

    /// <summary>
    /// Sets isSceneAction and sends the battle info request before any tutorial popup, so the
    /// request goes out whichever button the player then picks.
    /// </summary>
    void MoveToBattlePage(bool didBattleTuto)
    {
        GlobalSceneController.instance.isSceneAction = true;
        ProtocolMgr.instance.battleProtocol.ReqGetBattleInfo();
        if (!didBattleTuto)
        {
            PopupTypeWarning tmp = GUIPopupController.instance.CreateMessageBox(string.Empty, Singleton<LanguageMgr>.instance.GetEtc(50532).explanation);
            tmp.SetButtonType(new ButtonType[] { ButtonType.okay, ButtonType.cancel });
            tmp.SetButtonClick(() =>
            {
                // Okay starts the combat tutorial quest from part 0, event 0, then loads the
                // lobby.
                EventSystem.instance.LoadQuest((int)E_Tutorial.TutorialType.Combat, 0, 0, -1); //튜토리얼 타입: combat(3), 파트 0, 이벤트 0: 이벤트전
                LoadCombatLobby();
            });
            tmp.SetButton2Click(() =>
            {
                // The second button marks the combat tutorial as cancelled and still loads the
                // lobby, so both choices end in the combat lobby.
                EventSystem.instance.BattleCancelTutorial((int)E_Tutorial.TutorialType.Combat); // 스텝진행을 강제로 마지막을 만들어준다.
                LoadCombatLobby();
            });
        }
        else
        {
            LoadCombatLobby();
        }
    }

    void LoadCombatLobby()
    {
        // After the load request, the follower page count is reset to -1 and entry 1 of
        // mFriendListPage to 1.
        GlobalSceneController.instance.LoadLevel(SceneType.CombatLobby, true);
        Singleton<GameInfo>.instance.mFollowerPageCount = -1;
        Singleton<GameInfo>.instance.mFriendListPage[1] = 1;
    }

    /// <summary>
    /// 상인
    /// </summary>
    void MerchantClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        if (Singleton<GameInfo>.instance.clickUIObj != null)
            return;

        SoundMgr.instance.StopClip();
        SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

        // The indicator stays up until the merchant info reply arrives; the callback only hides it
        // and does not use the returned list here.
        EZGUIController.instance.IsIndiCator(true);
        ProtocolMgr.instance.userProtocol.ReqMerchantinfo((List<UserInfo.MerchantInfo> infos) =>
        {
            EZGUIController.instance.IsIndiCator(false);
        });

        return;
    }

    /// <summary>
    /// Clears the flag alone; no animation plays and no panel or button is switched.
    /// </summary>
    private void HideMenu()
    {
        isMenuOn = false;
    }

    void SettingButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        SoundMgr.instance.StopClip();
        SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.popup);

        // Only opens the page when none is cached, so a second tap while it exists only plays the
        // sound.
        if (settingPage == null)
            settingPage = ManagerBase<GUIControlMgr>.instance.SetFullObj("UI_Prefab/SettingPage");
    }

    /// <summary>
    /// Same creation as the tap handler but with no tap check or sound, for callers outside the
    /// input system.
    /// </summary>
    public void SettingPageClick()
    {
        if (settingPage == null)
            settingPage = ManagerBase<GUIControlMgr>.instance.SetFullObj("UI_Prefab/SettingPage");

    }

    void BoardButtonClilck(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        if (Singleton<GameInfo>.instance.clickUIObj != null)
            return;

        SoundMgr.instance.StopClip();
        SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

        // Opens the URL read in Awake through the Android web view.
        OpenWebPage(joinUrl);
    }

    void OpenWebPage(string url)
    {
        // Encoding to UTF-8 and decoding back returns the same text for a well-formed string, so
        // the web view is given url as it stands.
        byte[] messages = System.Text.Encoding.UTF8.GetBytes(url);

        string joinedMessages = System.Text.Encoding.UTF8.GetString(messages);

        EtceteraBindingAndroid.showWebView(joinedMessages);
    }

    void InvenClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        if (Singleton<GameInfo>.instance.clickUIObj != null)
            return;

        SoundMgr.instance.StopClip();
        SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

        // The page opens only when PickController's firstUI is this button's GameObject; otherwise
        // the sound plays and nothing opens.
        if (PickController.instance.firstUI == invenButton.gameObject)
        {
            ManagerBase<UIFullController>.instance.CreateInvenPage();
        }
    }

    void StoreClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        if (Singleton<GameInfo>.instance.clickUIObj != null)
            return;

        SoundMgr.instance.StopClip();
        SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

        if (PickController.instance.firstUI == StoreButton.gameObject)
        {
            ManagerBase<UIFullController>.instance.CreateBuildPage(ShopPage.BtnsState.shop);
        }
    }

    void RedesignClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        if (Singleton<GameInfo>.instance.clickUIObj != null)
            return;

        SoundMgr.instance.StopClip();
        SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

        if (PickController.instance.firstUI == redesignButton.gameObject)
        {
            ManagerBase<LandMgr>.instance.ToggleRedesign();
        }
    }

    private void BBSButtonClick(ref POINTER_INFO ptr)
    {

    }
    #endregion

    /// <summary>
    /// No code in this class calls these four; their names pair them with the start and finish of
    /// the two clips played in MenuButtonClick.
    /// </summary>
    void MainUI_UP_Ani_StartEventFunc() //네비게이션 메뉴가 올라갈때
    {
        // Shown as the rise begins so the panel is visible for the whole upward motion.
        groupPanel.SetActiveRecursively(true);
    }

    void MainUI_UP_Ani_FinishEventFunc() //네비게이션 메뉴가 다 올라갔을때
    {
        // Once the menu is fully up, the friend, store and menu buttons of the collapsed bar are
        // hidden.
        friend.gameObject.SetActiveRecursively(false);
        StoreButton.gameObject.SetActiveRecursively(false);
        MenuBtn.gameObject.SetActiveRecursively(false);
    }

    void MainUI_Down_Ani_StartEventFunc() //내려갈때
    {
        // Brought back before the downward motion so they are already visible while the menu
        // lowers.
        friend.gameObject.SetActiveRecursively(true);
        StoreButton.gameObject.SetActiveRecursively(true);
        MenuBtn.gameObject.SetActiveRecursively(true);
    }

    void MainUI_Down_Ani_FinishEventFunc() //완전히 내려갔을때
    {
        // Hidden only after the downward motion ends, so it does not vanish mid-animation.
        groupPanel.SetActiveRecursively(false);
    }
}
