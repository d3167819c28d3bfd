/*
 * Drives the heads-up display shown while visiting another player's land. Start reads the visited
 * player's data from the friend protocol's last visit result. It applies the mini-profile styling,
 * fills the labels, wires the buttons, and then runs the Check methods, which show or enable
 * controls based on the friendship value `info.both`. After a friend request succeeds, that shared
 * visit result is updated and Start plus MakeSign rebuild the HUD and place interaction spots on
 * the land. SetExpMultiple and SetCoinMultiple share the ShowExp flag, so the coin banner is
 * placed relative to the experience banner.
 */
using System.Collections.Generic;
using UnityEngine;

public class OtherLandHUD : GUIControllerBase
{
    private bool isVisitable = false;

    public SimpleSprite nicon;

    public SimpleSprite leftPic;
    public SimpleSprite rightPic;

    public GameObject StstusInfo;
    public GameObject TodayVistObj;
    public GameObject LvObj;
    public GameObject AlbaObj;
    public GameObject newBAlbaObj;
    public GameObject TotalVistObj;
    public GameObject FriendintimacyObj;
    public GameObject MenuGroup;

    /// <summary>
    /// Five clover toggles drawn by SetFriendShipGrade: state 0 is a full clover, 1 a half clover
    /// and 2 an empty one.
    /// </summary>
    public UIStateToggleBtn[] m_Clovers = new UIStateToggleBtn[5];

    /// <summary>
    /// Assigned in Start from the friend protocol's visit result. The Check and Set methods called
    /// after that assignment all read it, so they must not run before Start.
    /// </summary>
    private UserInfo.FriendInfo info;

    public BTButton ExpBase;
    public BTButton CoinBase;
    public BTButton TapBtn;
    /// <summary>
    /// True means the tab is closed; while true, leftPic is shown and rightPic is hidden.
    /// </summary>
    private bool isTapCLose = true;
    /// <summary>
    /// Set by SetExpMultiple whenever the experience timer changes. SetCoinMultiple reads it to
    /// decide whether the coin banner stacks below the experience banner.
    /// </summary>
    private bool ShowExp = false;

    public Animation mAni;

    public SimpleSprite picture; // user picture
    // buttons
    public UIButton button; // friend add btn
    public UIButton giftPearlButton; // gift pearl btn

    public UIButton nextBtn; // next btn
    public UIButton prevBtn; // prev btn

    public UIButton board; // board btn
    public UIButton statusButton;
    public UIButton albaFriendBtn;

    public UIButton Letter; // 쪽지 관련 버튼
    public UIButton land; // 모코 버튼
    public UIButton friend; // 친구 버튼
    public UIButton BBS; // BBS 버튼
    public SimpleSprite badge; // 우편물 관련 배지

    public SimpleSprite mBackground; // Profile background

    private GameObject infinityObj;

    private CameraController mainCameraController;
    private TableInfo.MiniProfileInfo mMiniProfileInfo;
    private Color mTextColor;
    /// <summary>
    /// These fields cache the last hours and minutes shown on each banner, so a repeated call with
    /// the same time can be detected.
    /// </summary>
    private int mExpHoure = 0;
    private int mExpMinutes = 0;
    private int mCoinHoure = 0;
    private int mCoinMinutes = 0;

    /// <summary>
    /// Unity calls this once, and MakeFriendShip, FriendAddClick and ReStart call it again to
    /// rebuild the HUD. Because of that, every run re-reads the visit result, re-requests the visit
    /// count and re-registers all button delegates.
    /// </summary>
    void Start()
    {
        // Must run first, because it computes mTextColor, which the name and memo labels below
        // use.
        SetMiniProfile();
        info = ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info;

        // The counts arrive asynchronously; SetVisitCount fills the labels when the reply comes
        // in.
        ProtocolMgr.instance.userProtocol.ReqGetVisitCount(info.fIdx, SetVisitCount);

        TempUtil.addVisitArray(info.fIdx);

        // Both multiplier banners start hidden and only become visible through SetExpMultiple or
        // SetCoinMultiple.
        ExpBase.gameObject.SetActiveRecursively(false);
        CoinBase.gameObject.SetActiveRecursively(false);
        SetTextAndColor(StstusInfo, "NameText", info.name, mTextColor);
        SetText<SpriteText>(LvObj, "LevelLabel", Singleton<LanguageMgr>.instance.GetEtc(50434).explanation);
        SetText<SpriteText>(LvObj, "LevelText", info.level.ToString());

        SetText<SpriteText>(TodayVistObj, "todayText", Singleton<LanguageMgr>.instance.GetEtc(50246).explanation);
        SetText<SpriteText>(TotalVistObj, "accumulateText", Singleton<LanguageMgr>.instance.GetEtc(50247).explanation);
        SetText<SpriteText>(FriendintimacyObj, "FriendintimacyText", Singleton<LanguageMgr>.instance.GetEtc(50319).explanation);

        board.Text = Singleton<LanguageMgr>.instance.GetEtc(50245).explanation;
        button.Text = Singleton<LanguageMgr>.instance.GetEtc(50239).explanation;
        Letter.Text = Singleton<LanguageMgr>.instance.GetEtc(50220).explanation;
        land.Text = Singleton<LanguageMgr>.instance.GetEtc(50277).explanation;
        friend.Text = Singleton<LanguageMgr>.instance.GetEtc(50275).explanation;
        BBS.Text = Singleton<LanguageMgr>.instance.GetEtc(50942).explanation;
        albaFriendBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(50964).explanation;

        statusButton.SetInputDelegate(StatusButtonClick);
        nextBtn.SetInputDelegate(nextBtnClick);
        prevBtn.SetInputDelegate(PreBtnClick);
        board.SetInputDelegate(boardClick);
        button.SetInputDelegate(FriendAddClick); // friend add btn
        albaFriendBtn.SetInputDelegate(albaFriendBtnClick); // alba friend select btn

        Letter.SetInputDelegate(LetterBtnClick);
        land.SetInputDelegate(landButtonClick);
        friend.SetInputDelegate(FriendClick);
        TapBtn.SetInputDelegate(TapButtonClick);

        // With isTapCLose true, Hide(false) shows leftPic and Hide(true) hides rightPic, which
        // matches the closed-tab state.
        leftPic.Hide(!isTapCLose);
        rightPic.Hide(isTapCLose);
        SetMemo();
        CheckFriend();
        SetUserPicture();
        CheckShip();
        CheckAvailableAlba();
        CheckLetter();

        // The intimacy panel and the gift button appear only for a visited user other than the
        // npc, and only while gift pearls are in use. Both branches set the text and the delegate,
        // so the button is ready whenever it is shown.
        if (info.fIdx != Singleton<UserInfo>.instance.npc.fIdx && Singleton<UserInfo>.instance.IsUseGiftPearl)
        {
            FriendintimacyObj.gameObject.SetActiveRecursively(true);
            giftPearlButton.gameObject.SetActiveRecursively(true);
            giftPearlButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50240).explanation;
            giftPearlButton.SetInputDelegate(GiftPearlClick);
        }
        else
        {
            FriendintimacyObj.gameObject.SetActiveRecursively(false);
            giftPearlButton.gameObject.SetActiveRecursively(false);
            giftPearlButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50240).explanation;
            giftPearlButton.SetInputDelegate(GiftPearlClick);
        }

        CheckGiftPearPresent();

        EventSystem.instance.InvokeQuest();

        BBS.controlIsEnabled = false;
        // This runs after CheckFriend, so the newbie alba panel ends up hidden in every case.
        newBAlbaObj.SetActiveRecursively(false);
    }

    /// <summary>
    /// The offsets are added to the current local position rather than assigned. For example,
    /// pearlX = 30 moves the object 30 units right of wherever it already is, so every call shifts
    /// it again.
    /// </summary>
    private void SetObjPos(Transform tr, int posX, int posY)
    {
        tr.localPosition += Vector3.right * posX;
        tr.localPosition += Vector3.up * posY;
    }

    private void SetMiniProfile()
    {
        mMiniProfileInfo = Singleton<TableInfo>.instance.GetMiniProfileInfo(ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.miniProfilePicIndex);

        // The table stores colour channels as 0–255, while Unity's Color expects 0–1. For example,
        // fontR = 255 becomes 1.0 and fontR = 128 becomes about 0.502.
        mTextColor = new Color(mMiniProfileInfo.fontR / 255.0f, mMiniProfileInfo.fontG / 255.0f, mMiniProfileInfo.fontB / 255.0f);

        Singleton<GameInfo>.instance.SetMiniProfile(mMiniProfileInfo.index, mMiniProfileInfo.keyString, mBackground.transform);
        SetObjPos(giftPearlButton.transform, mMiniProfileInfo.pearlX, 0);
        SetObjPos(FriendintimacyObj.transform, 0, mMiniProfileInfo.intimateY);
    }

    /// <summary>
    /// Looks up the child named objName under obj and applies the text and colour to its
    /// SpriteText. A missing child leaves a null transform, and the GetComponent call on it throws.
    /// </summary>
    private void SetTextAndColor(GameObject obj, string objName, string str, Color color)
    {
        SpriteText text = obj.transform.FindChild(objName).GetComponent<SpriteText>();
        SetTextAndColor(text, str, color);
    }

    private void SetTextAndColor(SpriteText text, string str, Color color)
    {
        text.Text = str;
        text.SetColor(color);
    }

    private void CheckGiftPearPresent()
    {
    }

    /// <summary>
    /// Initialises the object's GUI controller before moving it under this HUD. Its local x and y
    /// are kept, but its local z is forced to 40.
    /// </summary>
    public void SetParent(GameObject obj)
    {
        obj.GetComponent<GUIControllerBase>().Obj_Init();

        obj.transform.parent = this.transform;
        var vec = obj.transform.localPosition;
        vec.z = 40.0f;
        obj.transform.localPosition = vec;

        obj = null;
    }

    private void SetMemo()
    {
        SpriteText text = StstusInfo.transform.FindChild("MemoText").GetComponent<SpriteText>();
        SetTextAndColor(text, info.memo, mTextColor);
        Singleton<GameInfo>.instance.CheckString(StringStatus.FriendsMemo, text);
    }

    /// <summary>
    /// Callback for ReqGetVisitCount. It stores both counts globally in GameInfo and also writes
    /// them into the today and total labels.
    /// </summary>
    public void SetVisitCount(int totalCount, int todayCount)
    {
        Singleton<GameInfo>.instance.friendVisitTotal = totalCount;
        Singleton<GameInfo>.instance.friendVisitToday = todayCount;

        SetText<SpriteText>(TodayVistObj, "TodayCount", todayCount.ToString());
        SetText<SpriteText>(TotalVistObj, "TotalCount", totalCount.ToString());
    }

    /// <summary>
    /// Resets navigation and the badge to their off state, then re-enables them depending on
    /// info.both. A value below 1 shows the add button and hides the alba panels. A positive value
    /// enables next and previous, hides the add button and refreshes the alba count. A value of
    /// exactly 2 also shows the badge.
    /// </summary>
    private void CheckFriend()
    {
        nextBtn.controlIsEnabled = false;
        prevBtn.controlIsEnabled = false;
        badge.Hide(true); // friend request badge

        if (info.both < 1)
        {
            FriendAddBtnHide(true);
            AlbaObj.SetActiveRecursively(false);
            newBAlbaObj.SetActiveRecursively(false);
        }
        else
        {
            if (info.both > 0)
            {
                nextBtn.controlIsEnabled = true;
                prevBtn.controlIsEnabled = true;
            }

            if (info.both == 2) // friendship request got someone
            {
                badge.Hide(false);
            }
            FriendAddBtnHide(false);
            AlbaObj.SetActiveRecursively(true);
            RefreshAlbaCount();
        }
    }

    /// <summary>
    /// Counts the visitor's followed users who also appear in Alba_MasterList, using a dictionary
    /// as a set so repeated fIdx entries count once. It then compares that count with
    /// followingList.Count - 1 to decide whether the alba-friend button is enabled. When info.both
    /// is below 1, the button simply stays disabled.
    /// </summary>
    public void CheckAvailableAlba()
    {
        Dictionary<long, int> dic = new Dictionary<long, int>();

        albaFriendBtn.controlIsEnabled = false;

        if (info.both > 0)
        {
            int albaAcceptCount = 0;

            foreach (UserInfo.FriendInfo userInfo in Singleton<UserInfo>.instance.followingList)
            {
                if (dic.ContainsKey(userInfo.fIdx))
                    continue;
                else
                    dic.Add(userInfo.fIdx, 0);
            }

            foreach (UserInfo.AlbaMasterInfo masterInfo in Singleton<UserInfo>.instance.Alba_MasterList)
            {
                if (dic.ContainsKey(masterInfo.UserIdx))
                    albaAcceptCount++;
            }

            // For example, with 5 followed users and 3 of them in the master list, 4 > 3 enables
            // the button. With 4 of them, the counts are equal and the result depends on whether
            // the visited user is a master. With 5 of them, the button is disabled.
            if (Singleton<UserInfo>.instance.followingList.Count - 1 > albaAcceptCount)
            {
                albaFriendBtn.controlIsEnabled = true;
            }
            else if (Singleton<UserInfo>.instance.followingList.Count - 1 == albaAcceptCount)
            {
                bool duplist = false;
                foreach (UserInfo.AlbaMasterInfo masterInfo in Singleton<UserInfo>.instance.Alba_MasterList)
                {
                    if (info.fIdx == masterInfo.UserIdx)
                        duplist = true;
                }

                if (duplist)
                {
                    albaFriendBtn.controlIsEnabled = true;
                }
                else
                {
                    albaFriendBtn.controlIsEnabled = false;
                }
            }
            else
            {
                albaFriendBtn.controlIsEnabled = false;
            }
        }
    }

    /// <summary>
    /// Passes the argument straight to SetActiveRecursively, so true shows the friend-add button
    /// and false hides it.
    /// </summary>
    public void FriendAddBtnHide(bool tf)
    {
        button.gameObject.SetActiveRecursively(tf);
    }

    /// <summary>
    /// The newbie label and image are always refreshed. The main label shows the alba count when at
    /// least one normal alba remains. Otherwise it shows the coupon count, drawn in the shop orange
    /// colour.
    /// </summary>
    public void RefreshAlbaCount()
    {
        int count = 0;

        UserInfo.AlbaCounter ac = Singleton<UserInfo>.instance.mAlbaCounter;

        SetText<SpriteText>(newBAlbaObj, "AlbaText", Singleton<UserInfo>.instance.mAlbaCounter.GetNewbAlbaCountString());
        SetNewbAlbaImage(Singleton<UserInfo>.instance.mAlbaCounter.GetNewbAlbaCount());

        if (ac.normal >= 1) // 알바
        {
            SetText<SpriteText>(AlbaObj, "AlbaText", Singleton<UserInfo>.instance.mAlbaCounter.GetAlbaCountString());
            SetAlbaImage(Singleton<UserInfo>.instance.mAlbaCounter.GetAlbaCount());
        }
        else // 쿠폰
        {
            SetText<SpriteText>(AlbaObj, "AlbaText", Singleton<UserInfo>.instance.mAlbaCounter.GetCouponCountString());
            SetAlbaImage(Singleton<UserInfo>.instance.mAlbaCounter.GetCouponCount());
            SpriteText couponString = AlbaObj.transform.FindChild("AlbaText").GetComponent<SpriteText>();
            if (couponString != null)
            {
                couponString.Color = Singleton<UIColorMgr>.instance.mShopOrange;
            }
        }
    }

    /// <summary>
    /// Passes every active SimpleSprite named "AlbaPic" under AlbaObj to CheckAlbaPic.
    /// GetComponentsInChildren without arguments skips inactive children.
    /// </summary>
    private void SetAlbaImage(int count)
    {
        SimpleSprite[] obj = AlbaObj.GetComponentsInChildren<SimpleSprite>();

        foreach (SimpleSprite pic in obj)
        {
            if (pic.name == "AlbaPic")
            {
                CheckAlbaPic(pic, count);
            }
        }
    }

    private void SetNewbAlbaImage(int count)
    {
        SimpleSprite[] obj = newBAlbaObj.GetComponentsInChildren<SimpleSprite>();

        foreach (SimpleSprite pic in obj)
        {
            if (pic.name == "AlbaPic")
            {
            }
        }
    }

    /// <summary>
    /// Compares today's alba count with the daily maximum. At or under the maximum, the sprite
    /// switches to the 46x44 region, except when the maximum is exactly reached and count &gt; 0.
    /// Over the maximum, or when exactly at it with count &gt; 0, only a newbie sprite gets the
    /// alternate region. SetAlbaImage never passes IsNewb, so its sprites stay unchanged in those
    /// cases. For example, with max 5 and today 3, the sprite gets the 46x44 region; with today 5
    /// and count 2, it is left as is.
    /// </summary>
    private void CheckAlbaPic(SimpleSprite pic, int count, bool IsNewb = false)
    {
        int todayCount = Singleton<UserInfo>.instance.GetTodayAlbaCount();

        if (todayCount <= Singleton<UserInfo>.instance.GetMyAlbaMaxCount())
        {
            if (todayCount == Singleton<UserInfo>.instance.GetMyAlbaMaxCount() && count > 0)
            {
                if (IsNewb)
                {
                    SetExAlbaPic(pic);
                }
            }
            else
            {
                pic.SetSize(46.0f, 44.0f);
                pic.SetPixelDimensions(46, 44);
                pic.SetLowerLeftPixel(462, 509);
            }
        }
        else if (IsNewb)
        {
            SetExAlbaPic(pic);
        }
    }

    private void SetExAlbaPic(SimpleSprite pic)
    {
        pic.SetSize(59.0f, 41.0f);
        pic.SetPixelDimensions(59, 41);
        pic.SetLowerLeftPixel(284, 460);
    }

    private void CheckAlbaStatePic(SimpleSprite pic, int count)
    {
        if (count > 0)
        {
            pic.SetLowerLeftPixel(451, -51);
        }
        else
        {
            pic.SetLowerLeftPixel(390, -51);
        }
    }

    /// <summary>
    /// Requests the visited user's picture by fIdx and loads it onto the picture object's
    /// transform.
    /// </summary>
    public void SetUserPicture()
    {
        NetworkBase.getInstance().LoadImage(info.fIdx, picture.transform, false, 0);
    }

    /// <summary>
    /// Taps on the npc are ignored. A positive info.both opens the profile page, reusing the
    /// already loaded picture material. Any other value sends a friend request instead.
    /// </summary>
    private void StatusButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (info.fIdx == Singleton<UserInfo>.instance.npc.fIdx)
                return;

            if (0 < info.both)
            {
                ManagerBase<UIFullController>.instance.CreateProfilePage(info, picture.renderer.sharedMaterial);
            }
            else
            {
                MakeFriendShip();
            }
        }
    }

    /// <summary>
    /// The loading indicator is cleared as soon as the reply popup is created. The HUD itself
    /// changes only when the player presses OK. At that point info.both in the shared visit result
    /// is raised by 2 before Start re-reads it. For example, 0 becomes 2, so CheckFriend enables
    /// navigation and shows the badge.
    /// </summary>
    private void MakeFriendShip()
    {
        EZGUIController.instance.IsIndiCator(true);

        ProtocolMgr.instance.friendProtocol.ReqSetFriendAdd(info.fIdx, () =>
            {
                PopupTypeWarning messageBox = GUIPopupController.instance.CreateMessageBox(string.Empty, Singleton<LanguageMgr>.instance.GetEtc(50561).explanation);
                messageBox.SetButtonType(new ButtonType[] { ButtonType.okay });
                messageBox.button1Click = () =>
                {
                    ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.both += 2;
                    Start();
                    MakeSign();

                };
                EZGUIController.instance.IsIndiCator(false);
            });
    }

    /// <summary>
    /// Accounts below level 10 only get a warning popup. Otherwise the gift page opens with this
    /// button, and the button is disabled here; nothing in this class turns it back on.
    /// </summary>
    private void GiftPearlClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (Singleton<UserInfo>.instance.account.level < 10)
            {
                PopupTypeWarning warning = GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50074).explanation, Singleton<LanguageMgr>.instance.GetEtc(50622).explanation);
                warning.SetButtonType(new ButtonType[] { ButtonType.okay });
            }
            else
            {
                ManagerBase<UIFullController>.instance.ShowPearlGiftPage(giftPearlButton);

                giftPearlButton.controlIsEnabled = false;
            }
        }
    }

    /// <summary>
    /// Same request as MakeFriendShip, but here the +2 update and the rebuild happen immediately in
    /// the reply callback, without waiting for the popup's OK.
    /// </summary>
    private void FriendAddClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            EZGUIController.instance.IsIndiCator(true);

            ProtocolMgr.instance.friendProtocol.ReqSetFriendAdd(info.fIdx, () =>
            {
                PopupTypeWarning message = GUIPopupController.instance.CreateMessageBox(string.Empty, Singleton<LanguageMgr>.instance.GetEtc(50561).explanation);
                message.SetButtonType(new ButtonType[] { ButtonType.okay });

                EZGUIController.instance.IsIndiCator(false);

                ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.both += 2;
                Start();
                MakeSign();
            }
            );
        }
    }

    /// <summary>
    /// Runs only for a positive fIdx. The grade comes from the visitor's own following entry, and
    /// grade 0 is used when the returned entry has no positive fIdx.
    /// </summary>
    private void CheckShip()
    {
        if (0 < info.fIdx)
        {
            UserInfo.FriendInfo userInfo = Singleton<UserInfo>.instance.GetFollowingByIdx(info.fIdx);
            if (0 < userInfo.fIdx)
            {
                SetFriendShipGrade(userInfo.u_grade);
            }
            else
            {
                SetFriendShipGrade(0);
            }
        }
    }

    /// <summary>
    /// Each two grade points make one full clover, and an odd remainder adds a half clover. For
    /// example, grade 7 gives cloverCount 3 and a remainder of 1, so clovers 0–2 are full, clover 3
    /// is half and clover 4 is empty. Any grade of 10 or more fills all five clovers. A negative
    /// grade leaves all five empty.
    /// </summary>
    private void SetFriendShipGrade(int friendGrade)
    {
        int cloverCount = friendGrade / 2;
        int leftCloverCount = friendGrade % 2;

        for (int i = 0; i < 5; ++i)
        {
            if (cloverCount > i)
            {
                m_Clovers[i].SetToggleState(0);
            }
            else
            {
                if (cloverCount == i && leftCloverCount > 0)
                {
                    m_Clovers[i].SetToggleState(1);
                }
                else
                {
                    m_Clovers[i].SetToggleState(2);
                }
            }
        }
    }

    /// <summary>
    /// Only false has an effect: it refreshes both alba images with a count of 0. Passing true does
    /// nothing.
    /// </summary>
    public void SetAlbaBox(bool tf)
    {
        if (!tf)
        {
            SetNewbAlbaImage(0);
            SetAlbaImage(0);
        }
    }

    private void CloseUI(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            Singleton<ResourceMgr>.instance.UnloadUnusedAssets(ptr.targetObj.transform.parent.parent.gameObject, null);
        }
    }

    /// <summary>
    /// Registers interaction spots for every farm, then refreshes each one. Dead farms get Revival.
    /// Growing farms that are not AutoFarmInfo get Immediately. Finished auto or random auto farms
    /// get Frost. Growing AutoFarmInfo farms can get an Alba spot. Afterwards the drum, the stamp
    /// board and the treasure object are handled if they are found in the scene.
    /// </summary>
    private void MakeSign()
    {
        // Autofarm

        foreach (FarmBase farm in ManagerBase<FarmMgr, FarmBase>.instance.list)
        {
            if (farm.plantsState == FarmBase.EPlantsState.DEAD)
            {
                ManagerBase<SpotMgr>.instance.Add(ESpotType.Revival, farm.gameObject);
            }

            if ((farm.plantsState == FarmBase.EPlantsState.INTERMEDIATE || farm.plantsState == FarmBase.EPlantsState.SPROUT) && !(farm is AutoFarmInfo))
            {
                ManagerBase<SpotMgr>.instance.Add(ESpotType.Immediately, farm.gameObject);
            }

            if (farm is AutoFarmInfo || farm is RandAutoFarmInfo)
            {
                if (farm.plantsState == FarmBase.EPlantsState.COMPLETE)
                {
                    ManagerBase<SpotMgr>.instance.Add(ESpotType.Frost, farm.gameObject);
                }
                else if (farm.plantsState == FarmBase.EPlantsState.SPROUT || farm.plantsState == FarmBase.EPlantsState.INTERMEDIATE)
                {
                    if (!(farm is RandAutoFarmInfo))
                    {
                        // For example, with a daily maximum of 5 and 5 already used today, 0
                        // remains and no Alba spot is added.
                        int remainingAlbaCount = Singleton<UserInfo>.instance.GetMyAlbaMaxCount() - Singleton<UserInfo>.instance.GetTodayAlbaCount();
                        bool duplist = false;

                        // The visited user counts as already helped if they appear anywhere in
                        // Alba_MasterList.
                        for (int i = 0; i < Singleton<UserInfo>.instance.Alba_MasterList.Count; i++)
                        {
                            if (ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.fIdx == Singleton<UserInfo>.instance.Alba_MasterList[i].UserIdx)
                            {
                                duplist = true;
                            }
                        }

                        StructureController c = farm.GetComponent<StructureController>();
                        // An Alba spot needs a StructureController with no player tooltip, at
                        // least one remaining alba, and a visited user who is not already a
                        // master.
                        if (c != null && c.playerTooltip == null)
                        {
                            if (remainingAlbaCount > 0 && !duplist)
                            {
                                ManagerBase<SpotMgr>.instance.Add(ESpotType.Alba, farm.gameObject);
                            }
                        }
                    }
                }
            }

            // Auto farms and factories use their other-land refresh; all other farms use the plain
            // Refresh.
            if (farm is AutoFarmInfo)
            {
                AutoFarmInfo autoFarm = farm as AutoFarmInfo;
                autoFarm.OtherLandRefresh();
            }
            else if (farm is FactoryInfo)
            {
                FactoryInfo factory = farm as FactoryInfo;
                factory.OtherLandRefresh();
            }
            else
            {
                farm.Refresh();
            }
        }

        //Old Drum sign
        GameObject drum = GameObject.Find("bg_social_old_drum(Clone)");
        if (drum != null)
        {
            DrumController controller = drum.GetComponent<DrumController>();
            // The drum spot is added only inside the AnotherLand scene. It also requires that the
            // viewer has not signed yet and that fewer than 8 signs exist.
            if (GlobalSceneController.instance.currentScene == SceneType.AnotherLand && !controller.HasSign(Singleton<UserInfo>.instance.account.uidx) && controller.GetSignCount() < 8)
            {
                ManagerBase<SpotMgr>.instance.Add(ESpotType.OldDrum, drum);
            }
        }

        // Stamp flow board
        GameObject obj = GameObject.Find("building_flow_Cloud_001(Clone)");
        Debug.Log("obj = " + obj);
        if (obj != null)
        {
            ManagerBase<LandMgr>.instance.SendStampList(obj, null, null);
        }

        // Treasure signreset
        GameObject treasureObj = GameObject.Find("building_social_treasure_001(Clone)");
        if (treasureObj != null)
        {
            TreasureChest c = treasureObj.GetComponent<TreasureChest>();
            if (c != null) c.ShowEffect();
            else Debug.Log("chest is null");
        }
        ManagerBase<SpotMgr>.instance.Add(ESpotType.Treasure, treasureObj);
    }

    /// <summary>
    /// Public entry point that performs the same full rebuild that follows a successful friend
    /// request.
    /// </summary>
    public void ReStart()
    {
        Start();
        MakeSign();
    }

    /// <summary>
    /// Opens the board for the viewer's own account uidx, not for the visited user.
    /// </summary>
    private void boardClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            long uIdx = Singleton<UserInfo>.instance.account.uidx;
            ManagerBase<UIFullController>.instance.ShowBoardPage(uIdx);

            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
        }
    }

    /// <summary>
    /// Both navigation handlers pass the current visited fIdx to visit; false means previous and
    /// true means next. CheckFriend only enables them while info.both is positive.
    /// </summary>
    private void PreBtnClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            ProtocolMgr.instance.friendProtocol.visit(false, ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.fIdx);
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
        }
    }

    private void nextBtnClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            ProtocolMgr.instance.friendProtocol.visit(true, ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.fIdx);
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
        }
    }

    private void albaFriendBtnClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            ProtocolMgr.instance.friendProtocol.visitAvailableAlba(ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.fIdx);
        }
    }

    /// <summary>
    /// The banner is visible only while the experience multiplier is above 1. A changed time
    /// updates the cache and sets ShowExp. The icon region depends on whether the multiplier equals
    /// double_exp, and the label is built from the cached hours and minutes.
    /// </summary>
    public void SetExpMultiple(int Hours, int Minutes)
    {

        if (Singleton<UserInfo>.instance.account.expMultiple > 1)
        {
            ExpBase.gameObject.SetActiveRecursively(true);

            if (mExpHoure != Hours || mExpMinutes != Minutes)
            {
                mExpHoure = Hours;
                mExpMinutes = Minutes;

                ShowExp = true;
            }

            SimpleSprite icon = ExpBase.transform.FindChild("Pic").GetComponent<SimpleSprite>();

            if (Singleton<UserInfo>.instance.account.expMultiple == (int)MultipleType.double_exp)
            {
                icon.SetLowerLeftPixel(new Vector3(384, 384));
            }
            else
            {
                icon.SetLowerLeftPixel(new Vector3(384, 448));
            }

            ExpBase.GetComponent<BTButton>().Text = string.Format(string.Format(Singleton<LanguageMgr>.instance.GetEtc(50766).explanation, mExpHoure, mExpMinutes));
        }
        else
        {
            ExpBase.gameObject.SetActiveRecursively(false);
        }

    }
    /// <summary>
    /// Returns early when the time matches the cached one, so position, icon and text are updated
    /// only when the time changes. If ShowExp is set, the banner sits 42 units below the experience
    /// banner; otherwise it takes that banner's position. A multiplier of exactly 2 selects one
    /// icon region, and any other value above 1 selects the other.
    /// </summary>
    public void SetCoinMultiple(int Hours, int Minutes)
    {
        if (Singleton<UserInfo>.instance.account.coinMultiple > 1)
        {
            CoinBase.gameObject.SetActiveRecursively(true);

            if (mCoinHoure != Hours || mCoinMinutes != Minutes)
            {
                mCoinHoure = Hours;
                mCoinMinutes = Minutes;
            }
            else
            {
                return;
            }

            if (!ShowExp) // 경험치 배너가 없을 경우
            {
                CoinBase.transform.position = ExpBase.transform.position;
            }
            else
            {
                CoinBase.transform.position = ExpBase.transform.position + (Vector3.down * 42);
            }
            SimpleSprite icon = CoinBase.transform.FindChild("Pic").GetComponent<SimpleSprite>();

            if (Singleton<UserInfo>.instance.account.coinMultiple == 2)
            {
                icon.SetLowerLeftPixel(new Vector3(384, -256));
            }
            else
            {
                icon.SetLowerLeftPixel(new Vector3(384, -192));
            }

            CoinBase.GetComponent<BTButton>().Text = string.Format(string.Format(Singleton<LanguageMgr>.instance.GetEtc(50766).explanation, mCoinHoure, mCoinMinutes));

        }
        else
        {
            CoinBase.gameObject.SetActiveRecursively(false);
        }
    }
    /// <summary>
    /// The new-message icon is hidden when there are no new messages and shown otherwise. Each step
    /// is skipped if the icon is not assigned.
    /// </summary>
    public void CheckLetter()
    {
        if (Singleton<UserInfo>.instance.newMessageCount == 0)
        {
            if (null != nicon)
            {
                nicon.Hide(true);
            }
            return;
        }
        if (null != nicon)
        {
            nicon.Hide(false);
        }
    }

    /// <summary>
    /// Opens the group letter page for the viewer's own account, not for the visited user.
    /// </summary>
    private void LetterBtnClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

            ManagerBase<UIFullController>.instance.CreateLatterBox(LatterPageType.GroupLatterPage, Singleton<UserInfo>.instance.account.uidx, Singleton<UserInfo>.instance.account.nickname);
        }
    }

    private void landButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);
            // Leaves the visited land by loading the Main scene.
            GlobalSceneController.instance.LoadLevel(SceneType.Main, true, false);
        }
    }

    private void FriendClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SoundMgr.instance.StopClip();
            SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");

            // The follower list is rebuilt before the friend list page is created.
            Singleton<UserInfo>.instance.SetFollowerList();
            ManagerBase<UIFullController>.instance.CreateFriendList();
        }
    }

    /// <summary>
    /// Toggles the tab and then syncs the two pictures with the new state. Each close plays the
    /// down animation and moves leftPic 1 unit lower in world z, so repeated closes keep lowering
    /// it. Opening plays the up animation only.
    /// </summary>
    private void TapButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (!isTapCLose)
            {
                isTapCLose = true;
                mAni.Play("FriendButton_Left_Down_Ani");
                Vector3 vec = new Vector3(leftPic.transform.position.x, leftPic.transform.position.y, leftPic.transform.position.z - 1);
                leftPic.transform.position = vec;
            }
            else
            {
                isTapCLose = false;
                mAni.Play("FriendButton_Left_UP_Ani");
            }
            leftPic.Hide(!isTapCLose);
            rightPic.Hide(isTapCLose);
        }
    }
}
