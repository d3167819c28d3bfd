/*
 * Runs the helper-selection screen shown before a boss battle: the player picks up to four other
 * players' heroes from tabbed lists to fight beside their own hero. Start sets up the tabs,
 * buttons and per-category lists, then OnEnable shows the boss, the battle count and the player's
 * own hero. A tab change goes SetHeroListCategory, then ReqHeroListData, then RefreshHeroListData,
 * which fills currentFriendHeroList and builds one list box per entry through SetBoxData. Tapping
 * a box (SelectedItem) fills a heroSlotInfos entry and spawns a model; tapping that box again or
 * the model (PickPlayer) frees it through SubtractViking. Update turns overscroll into paging, and
 * the battle button packs the filled slots into the team sent with the battle-start request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FriendSelectPanel : GUIControllerBase
{
    /// <summary>
    /// Boss model made by CreateBoss; CancelAction destroys it.
    /// </summary>
    private GameObject bossGO;
    /// <summary>
    /// Spawned hero models, one per heroTransArray entry at the same index; the last entry holds
    /// the player's own hero, created once in OnEnable.
    /// </summary>
    private GameObject[] heroGOArray;
    public SimpleSprite background;
    public SimpleSprite versusImage;
    public UIButton battleBtn;
    public BTButton battleCountBase;
    public UIButton cancelBtn;
    public SpriteText characterOccupiedText;
    public SpriteText bgBarNameText;
    /// <summary>
    /// Tab buttons, each named with the int value of its HeroListCategory; code reaches them as
    /// mCategoryBtn[(int)category - 1] and by fixed indices 0 to 4, so the array must be ordered
    /// Friend, Follower, Favorite1, Favorite2, Random.
    /// </summary>
    public UIRadioBtn[] mCategoryBtn;
    public UIButton mHelpBtn;
    /// <summary>
    /// Page size for follower requests; in RefreshFriendListByPull a reply with exactly this many
    /// entries is taken to mean more pages exist.
    /// </summary>
    private const int mMaxFollower = 0x4c;
    public BTButton ModeBase;

    public GameObject friendItemPrefab;
    public UIScrollList friendList;
    public BTButton HelpBtn;
    /// <summary>
    /// Model anchors; indices below the last match heroSlotInfos slots, and the last one holds the
    /// player's own hero, which PickPlayer never removes.
    /// </summary>
    public Transform[] heroTransArray;
    public GameObject inUseItemPrefab;
    /// <summary>
    /// Row of the boss in the monster table; -1 means no boss is set yet, and OnEnable then stops
    /// after the item check.
    /// </summary>
    public int monsterIndex = -1;

    /// <summary>
    /// Set to the free slot while SelectedItem fills it, then to the new slot count after a hero is
    /// added or removed.
    /// </summary>
    public int heroSlotCurrentIdx;
    /// <summary>
    /// Starts as NotCategory so the first SetHeroListCategory(Friend) in Start is not rejected as
    /// an unchanged tab.
    /// </summary>
    private HeroListCategory currentHeroCategory = HeroListCategory.NotCategory;
    /// <summary>
    /// Indexed directly by (int)HeroListCategory, so Start gives it six lists and index 0 is not
    /// used.
    /// </summary>
    private List<UserInfo.FriendInfo>[] currentFriendHeroList;
    /// <summary>
    /// Paging cursors indexed by curPageNo: lastFidx is the cursor saved when a page is full, and
    /// lastPrevFidx is the cursor to go back to from that page.
    /// </summary>
    private FriendPageInfo[] friendPageInfos = new FriendPageInfo[10];
    /// <summary>
    /// Cleared by FillListForTutorial, which turns off pull paging in Update for the rest of the
    /// panel's life.
    /// </summary>
    private bool canForceRefresh = true;
    /// <summary>
    /// Pull detection in Update only runs while this is true; RefreshFriendListByPull clears it
    /// while a request is running, and the follower callback sets it back only when a full page
    /// arrives.
    /// </summary>
    private bool canRefreshFriend = true;
    private long lastFidx = 0;
    private int curPageNo = 0;
    /// <summary>
    /// The three pull flags are captured while one finger is down and acted on when all touches
    /// end.
    /// </summary>
    private bool doRefreshFriend;
    private bool isRefreshNext;
    private bool isRefreshPrev;
    /// <summary>
    /// Number of filled helper slots; the team array in ClickBattleButton has this many entries
    /// plus one for the player.
    /// </summary>
    private int heroSlotCount;

    /// <summary>
    /// An index of -1 marks an empty slot; Start sets all four slots empty.
    /// </summary>
    public HeroSlotInfo[] heroSlotInfos = new HeroSlotInfo[4];

    private ParseXmlTable monsterTable;

    /// <summary>
    /// Filled from followingList by DivideFavorite; a friend whose favorite value is 3 is in both
    /// lists.
    /// </summary>
    private List<UserInfo.FriendInfo> favorite1 = new List<UserInfo.FriendInfo>();
    private List<UserInfo.FriendInfo> favorite2 = new List<UserInfo.FriendInfo>();

    public Transform bossTrans;

    /// <summary>
    /// Lower-left pixel in the class icon sheet for each hero type; SetBoxData indexes it by
    /// info.type, so types must be 0 to 5.
    /// </summary>
    private Vector2[] mClassImagePos = new Vector2[6]
    {
        new Vector2(156f, 156f),
        new Vector2(0f, 78f),
        new Vector2(156f, 78f),
        new Vector2(78f, 156f),
        new Vector2(0f, 156f),
        new Vector2(78f, 78f)
    };

    private struct FriendPageInfo
    {
        public long lastFidx;
        public long lastPrevFidx;
    }

    public enum HeroListCategory
    {
        Friend = 1,
        Follower = 2,
        Favorite1 = 3,
        Favorite2 = 4,
        Random = 5,
        NotCategory = 6
    }

    public struct HeroSlotInfo
    {
        public int index;
        public GameObject gameGO;
        public BattleTeamInfo info;
    }

    /// <summary>
    /// Order matters here: the tabs must be wired before SetHeroListCategory, because
    /// RefreshHeroListData sets tab values, and currentFriendHeroList and heroGOArray must exist
    /// before the list fills and before OnEnable. Unity calls OnEnable before Start, when
    /// monsterTable is still null, so the explicit call at the end runs the part past the guard now
    /// that the table is loaded.
    /// </summary>
    private void Start()
    {
        // Emptying the follower cache makes ReqHeroListData request the first follower page again
        // instead of reusing old data.
        if (Singleton<UserInfo>.instance.followerList != null)
        {
            Singleton<UserInfo>.instance.followerList.Clear();
            Singleton<UserInfo>.instance.tempFollowerlist.Clear();
        }

        mHelpBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(0xc61e).explanation;
        mHelpBtn.SetInputDelegate(HelpBtnClick);

        SetFavoriteList();
        SetRadioBtn();
        CheckPos();
        InitBtn();
        CheckInUseItem();

        monsterTable = Singleton<TableInfo>.instance.monsterTable;
        currentFriendHeroList = new List<UserInfo.FriendInfo>[6];
        for (int i = 0; i < currentFriendHeroList.Length; ++i)
        {
            currentFriendHeroList[i] = new List<UserInfo.FriendInfo>();
        }

        for (int i = 0; i < heroSlotInfos.Length; ++i)
        {
            heroSlotInfos[i].index = -1;
            heroSlotInfos[i].gameGO = null;
        }

        heroGOArray = new GameObject[heroTransArray.Length];

        SetHeroListCategory(HeroListCategory.Friend);

        for (int i = 0; i < friendPageInfos.Length; i++)
        {
            friendPageInfos[i].lastFidx = 0L;
            friendPageInfos[i].lastPrevFidx = 0L;
        }
        OnEnable();
    }

    private void SetRadioBtn()
    {
        foreach (UIRadioBtn btn in mCategoryBtn)
        {
            // The tab's GameObject name must parse as an int; a name that is not a number makes
            // int.Parse throw.
            HeroListCategory type = (HeroListCategory)(int.Parse(btn.gameObject.name));
            btn.SetValueChangedDelegate(ChangedFriendTabButtons);
            btn.SetInputDelegate(CategoryBtnClick);
            SetCategoryName(type, btn);

            // Setting Value selects the Friend tab, which also runs ChangedFriendTabButtons
            // through the delegate set just above.
            if (type == HeroListCategory.Friend)
            {
                btn.Value = true;
            }
        }
    }

    /// <summary>
    /// Only taps count; tapping the tab already shown does nothing, because SetHeroListCategory
    /// returns false for an unchanged category.
    /// </summary>
    private void CategoryBtnClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SetHeroListCategory((HeroListCategory)(int.Parse(ptr.targetObj.name)));
        }
    }

    /// <summary>
    /// Labels each tab from the language table; NotCategory has no case and keeps its label.
    /// </summary>
    private void SetCategoryName(HeroListCategory type, UIRadioBtn btn)
    {
        switch (type)
        {
            case HeroListCategory.Friend:
                btn.Text = Singleton<LanguageMgr>.instance.GetEtc(0xc3c6).explanation;
                break;

            case HeroListCategory.Follower:
                btn.Text = Singleton<LanguageMgr>.instance.GetEtc(0xc3c7).explanation;
                break;

            case HeroListCategory.Favorite1:
                btn.Text = Singleton<LanguageMgr>.instance.GetEtc(0xc4cf).explanation;
                break;

            case HeroListCategory.Favorite2:
                btn.Text = Singleton<LanguageMgr>.instance.GetEtc(0xc4d0).explanation;
                break;

            case HeroListCategory.Random:
                btn.Text = Singleton<LanguageMgr>.instance.GetEtc(0xc3c8).explanation;
                break;
        }
    }

    /// <summary>
    /// Moves the boss left by half of differWidth and each hero right by a fraction of it. With
    /// five anchors the factor 0.125 * ((i + 1) % 5) gives 0.125, 0.25, 0.375 and 0.5 for i = 0 to
    /// 3, and 0 for the last anchor, so the player's own hero does not move.
    /// </summary>
    private void CheckPos()
    {
        bossTrans.position += (Vector3.left * ManagerBase<GUIControlMgr>.instance.differWidth) * 0.5f;

        for (int i = 0; i < heroTransArray.Length; ++i)
        {
            heroTransArray[i].position += (Vector3.right * ManagerBase<GUIControlMgr>.instance.differWidth) * (0.125f * ((i + 1) % heroTransArray.Length));

            //non activing setting
            heroTransArray[i].FindChild("explain").gameObject.SetActiveRecursively(false);
        }
    }

    private void SetFavoriteList()
    {
        foreach (UserInfo.FriendInfo info in Singleton<UserInfo>.instance.followingList)
        {
            DivideFavorite(info);
        }
    }

    /// <summary>
    /// A favorite value of 1 goes to favorite1, 2 to favorite2 and 3 to both; any other value is
    /// ignored. The Contains checks keep an entry from being added twice if this runs again.
    /// </summary>
    private void DivideFavorite(UserInfo.FriendInfo info)
    {
        switch (info.favorite)
        {
            case 1:
                {
                    if (!favorite1.Contains(info))
                    {
                        favorite1.Add(info);
                    }

                    break;
                }

            case 2:
                {
                    if (!favorite2.Contains(info))
                    {
                        favorite2.Add(info);
                    }

                    break;
                }

            case 3:
                {
                    if (!favorite1.Contains(info))
                    {
                        favorite1.Add(info);
                    }

                    if (!favorite2.Contains(info))
                    {
                        favorite2.Add(info);
                    }

                    break;
                }
        }
    }

    private void InitBtn()
    {
        battleBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(0xc3c0).explanation;
        cancelBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(0xc3c5).explanation;
        cancelBtn.SetInputDelegate(ClickCancelButton);
        battleBtn.SetInputDelegate(ClickBattleButton);
        // The battle button stays off until OnEnable checks the battle count after a boss is set.
        battleBtn.controlIsEnabled = false;
    }

    /// <summary>
    /// The button is enabled only while at least one battle remains; a count of 0 or below disables
    /// it.
    /// </summary>
    private void AssignBattleBtnControlIsEnable()
    {
        if (Singleton<UserInfo>.instance.battles.battleCount < 1)
        {
            battleBtn.controlIsEnabled = false;
        }
        else
        {
            battleBtn.controlIsEnabled = true;
        }
    }

    /// <summary>
    /// Runs on every enable: it refreshes the item timer, battle counts, boss name, mode and boss
    /// model. The player's hero is spawned only on the first pass; later passes put every existing
    /// hero model back into Idle.
    /// </summary>
    private void OnEnable()
    {
        CheckInUseItem();

        if ((monsterIndex == -1) || (monsterTable == null))
        {
            return;
        }

        battleCountBase.Text = Singleton<LanguageMgr>.instance.GetEtc(0xc491).explanation;
        battleCountBase.transform.Find("Total").GetComponent<SpriteText>().Text =
                                string.Format(Singleton<LanguageMgr>.instance.GetEtc(0xc50b).explanation,
                                Singleton<UserInfo>.instance.battles.maxBattleCount.ToString());
        battleCountBase.transform.Find("Count").GetComponent<SpriteText>().Text =
                                Singleton<UserInfo>.instance.battles.battleCount.ToString();

        AssignBattleBtnControlIsEnable();

        string redata = "Monster";
        string ResourceName = monsterTable.GetStringFromTable(redata, "CharResName", monsterIndex);
        string ActorName = monsterTable.GetStringFromTable(redata, "ActorName", monsterIndex);

        // The boss name comes from monsterIndex / 9 and the mode from monsterIndex % 3; for
        // monsterIndex 20 that is name index 2 and mode case 2.
        BattlePagePanel.SetBossName(ModeBase.transform.FindChild("Name").GetComponent<SpriteText>(), monsterIndex / 9);
        SetMode(ModeBase.transform.FindChild("ModeText").GetComponent<SpriteText>(), monsterIndex);
        CreateBoss(ResourceName, ActorName);

        // The last anchor belongs to the player, so an empty last entry means the player's hero
        // has not been spawned yet.
        if (heroGOArray[heroGOArray.Length - 1] == null)
        {
            heroGOArray[heroGOArray.Length - 1] = SpawnHero(heroTransArray[heroTransArray.Length - 1],
                                                            Singleton<UserInfo>.instance.heros[0],
                                                            Singleton<UserInfo>.instance.account.nickname);
        }
        else
        {
            for (int i = 0; i < heroGOArray.Length; ++i)
            {
                GameObject heroGO = heroGOArray[i];
                if (!heroGO)
                {
                    continue;
                }

                BattleActor battleActor = heroGO.GetComponent<BattleActor>();

                if (battleActor)
                {
                    battleActor.StateMachine.ChangeState(battleActor.GetNewState(EActorState.Idle));
                }
            }
        }

        EventSystem.instance.Notify(GameEventID.UI_Show_Panel, this.GetType().ToString());
    }

    /// <summary>
    /// Picks one of three mode labels by index % 3, so consecutive monster rows cycle through the
    /// three modes.
    /// </summary>
    private void SetMode(SpriteText text, int index)
    {
        switch (index % 3)
        {
            case 0:
                {
                    text.Text = Singleton<LanguageMgr>.instance.GetEtc(0xc602).explanation;

                    break;
                }

            case 1:
                {
                    text.Text = Singleton<LanguageMgr>.instance.GetEtc(0xc600).explanation;

                    break;
                }

            case 2:
                {
                    text.Text = Singleton<LanguageMgr>.instance.GetEtc(0xc601).explanation;

                    break;
                }
        }
    }

    /// <summary>
    /// Loads "Prefab/" + resourceName, places it under bossTrans on the EzGui layer, then applies
    /// the placement and background strip for the known boss names; any other name keeps scale 1 at
    /// the local origin. The Data and Actor components are added by name, so types named actorName
    /// + "Data" and actorName + "Actor" must exist; the data is set up before the actor because the
    /// actor's Init takes it.
    /// </summary>
    private void CreateBoss(string resourceName, string actorName)
    {
        GameObject go = Instantiate(Singleton<ResourceMgr>.instance.Load("Prefab/" + resourceName)) as GameObject;

        go.transform.parent = bossTrans;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;

        UIPanelManager.SetLayerRecursively(go, LayerMask.NameToLayer("EzGui"));
       
        Vector3 scale = Vector3.one;
        switch (actorName)
        {
            case "BossPig":
                scale = new Vector3(60, 60, 60);
                go.transform.localPosition = new Vector3(-7, 0, 0);
                background.SetLowerLeftPixel(new Vector2(0, 202));
                break;

            case "BossBear":
                scale = new Vector3(45, 45, 45);
                go.transform.localPosition = new Vector3(-60, 0, 0);
                background.SetLowerLeftPixel(new Vector2(0, 609));
                break;

            case "BossCow":
                scale = new Vector3(50, 50, 50);
                go.transform.localPosition = new Vector3(-50, 0, 0);
                background.SetLowerLeftPixel(new Vector2(0, 405));
                break;

            case "BossCrab":
                scale = new Vector3(66, 66, 66);
                go.transform.localPosition = new Vector3(-82, 48, -25);
                go.transform.localRotation = (Quaternion.Euler(new Vector3(24, -4, -16)));
                background.SetLowerLeftPixel(new Vector2(0, 814));
                break;

            case "BossDragon":
                scale = new Vector3(69, 69, 69);
                go.transform.localPosition = new Vector3(-70, 0, 0);
                background.SetLowerLeftPixel(new Vector2(0, -6));
                break;
        }

        go.transform.localScale = scale;

        PawnBaseData data = go.AddComponent(actorName + "Data") as PawnBaseData;
        data.Init(go);

        BaseActor actor = go.AddComponent(actorName + "Actor") as BaseActor;
        actor.Init(data, null);
        actor.StateMachine.ChangeState(actor.GetNewState(EActorState.Idle));

        bossGO = go;
    }

    /// <summary>
    /// Time left on the active item is inUseItemStamp minus the current timestamp; with a stamp of
    /// 1000 and a timestamp of 940, the panel shows 60 seconds left, and at 0 or below the panel is
    /// hidden.
    /// </summary>
    private void CheckInUseItem()
    {
        int remainTime = Singleton<UserInfo>.instance.battles.inUseItemStamp - (int)Singleton<UserInfo>.instance.timestamp;

        if (remainTime > 0)
        {
            inUseItemPrefab.SetActiveRecursively(true);     

            inUseItemPrefab.transform.FindChild("remainTime").GetComponent<SpriteText>().Text =
                                                                        CustomTimer.GetStringTime(Mathf.Abs(remainTime),
                                                                        CustomTimer.ResultStringType.Shop);
            inUseItemPrefab.transform.FindChild("name").GetComponent<SpriteText>().Text =
                                                                        Singleton<LanguageMgr>.instance.GetEtc(0xc3bf).explanation;
        }
        else if (inUseItemPrefab != null)
        {
            inUseItemPrefab.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// ScrollPosition above 1 means the list was dragged past its end (next page), and below 0 past
    /// its start (previous page). The flags follow the single finger, and the refresh only fires on
    /// release, so a drag back inside the range before letting go cancels it.
    /// </summary>
    protected override void Update()
    {
        if (!canForceRefresh)
        {
            return;
        }

        if (Input.touchCount == 1 && canRefreshFriend)
        {
            doRefreshFriend = (friendList.ScrollPosition > 1f) || (friendList.ScrollPosition < 0f);
            isRefreshNext = friendList.ScrollPosition > 1f;
            isRefreshPrev = friendList.ScrollPosition < 0f;
        }
        else if ((Input.touchCount == 0) && doRefreshFriend)
        {
            doRefreshFriend = false;
            if (isRefreshPrev == true)
            {
                RefreshFriendListByPull(false);
            }
            else if (isRefreshNext == true)
            {
                RefreshFriendListByPull(true);
            }
        }
    }

    //check GameObject
    private void LateUpdate()
    {
        PickPlayer();
    }

    /// <summary>
    /// Going forward needs a cursor saved for the current page (lastFidx not 0): it stores the
    /// first entry's fIdx and the cursor, moves up one page and starts the new page with no cursor.
    /// Going back stops at page 0; otherwise it steps down and restores lastFidx. A forward pull
    /// with no cursor still goes on for Random and Follower only.
    /// </summary>
    private void RefreshFriendListByPull(bool isNext) // 이전/다음페이지로 넘어가기
    {
        if (isNext == true && friendPageInfos[curPageNo].lastFidx != 0)
        {
            // Needs the current list to hold at least one entry, because it reads element 0.
            friendPageInfos[curPageNo].lastPrevFidx = currentFriendHeroList[(int)currentHeroCategory][0].fIdx;
            friendPageInfos[curPageNo].lastFidx = lastFidx;
            curPageNo++;
            friendPageInfos[curPageNo].lastPrevFidx = lastFidx;
            friendPageInfos[curPageNo].lastFidx = 0;
        }
        else if (isNext == false)
        {
            if ((curPageNo - 1) < 0)
            {
                return;
            }
            curPageNo = curPageNo - 1;
            lastFidx = friendPageInfos[curPageNo].lastPrevFidx;
        }
        else if (currentHeroCategory != HeroListCategory.Random && currentHeroCategory != HeroListCategory.Follower)
        {
            return;
        }
        // Captured before canRefreshFriend is cleared, so the Follower case can tell whether
        // pulling was already disabled when this was called.
        bool wasRefreshEnabled = canRefreshFriend;
        canRefreshFriend = false;
        StopAllCoroutines();
        switch (currentHeroCategory)
        {
            case HeroListCategory.Friend:
            case HeroListCategory.Favorite1:
            case HeroListCategory.Favorite2:
                {
                    // Friend and favorite lists are local, so the page is rebuilt from cached data
                    // through the per-frame coroutine; with no following entries the cursors are
                    // reset instead.
                    if (Singleton<UserInfo>.instance.followingList.Count > 0)
                    {
                        friendList.ClearList(true);
                        RefreshHeroListData(true);
                    }
                    else
                    {
                        lastFidx = 0L;
                        friendPageInfos[curPageNo].lastFidx = 0L;
                    }
                    break;
                }

            case HeroListCategory.Follower:
                {
                    EZGUIController.instance.IsIndiCator(true);
                    // Skips the follower request when pull refreshing was already disabled
                    // before this call.
                    if (!wasRefreshEnabled)
                    {
                        EZGUIController.instance.IsIndiCator(false);
                        return;
                    }
                    // Uses the last cached follower's fIdx as the request cursor, so followerList
                    // must hold at least one entry here.
                    lastFidx = Singleton<UserInfo>.instance.followerList[Singleton<UserInfo>.instance.followerList.Count - 1].fIdx;
                    ProtocolMgr.instance.friendProtocol.ReqFriendListByFollower(lastFidx, mMaxFollower,
                     delegate
                     {
                         // A full page adds all but its last entry and keeps pulling enabled; a
                         // shorter page adds every entry and turns pulling off. InsertItem puts
                         // the new boxes at the top of the list.
                         if (ProtocolMgr.instance.friendProtocol.recievedFriendListResult.Count == mMaxFollower)
                         {
                             InsertItem(ProtocolMgr.instance.friendProtocol.recievedFriendListResult, false);
                             canRefreshFriend = true;
                         }
                         else
                         {
                             canRefreshFriend = false;
                             InsertItem(ProtocolMgr.instance.friendProtocol.recievedFriendListResult, true);
                         }
                         EZGUIController.instance.IsIndiCator(false);
                     });
                    mCategoryBtn[1].Value = true;

                    break;
                }

            case HeroListCategory.Random:
                {
                    EZGUIController.instance.IsIndiCator(true);
                    ProtocolMgr.instance.friendProtocol.ReqFriendListByRandom(20,
                    delegate
                    {
                        // A new random batch replaces the whole list, so paging starts again from
                        // page 0 with every cursor cleared.
                        friendList.ClearList(true);
                        RefreshHeroListData(false);

                        curPageNo = 0;
                        for (int i = 0; i < friendPageInfos.Length; i++)
                        {
                            friendPageInfos[i].lastFidx = 0L;
                            friendPageInfos[i].lastPrevFidx = 0L;
                        }
                    }
                    );
                    mCategoryBtn[4].Value = true;

                    break;
                }
        }
    }

    /// <summary>
    /// Moves the tab label to y 0 in orange when selected and to y -5 in brown when not, for each
    /// tab whose value changes.
    /// </summary>
    private void ChangedFriendTabButtons(IUIObject obj)
    {
        UIRadioBtn radio = (UIRadioBtn)obj;

        SpriteText text = obj.transform.FindChild("name").GetComponent<SpriteText>();
        Vector3 pos = text.transform.localPosition;

        if (radio.Value)
        {
            pos.y = 0f;
            text.SetColor(Singleton<UIColorMgr>.instance.mShopOrange);
        }
        else
        {
            pos.y = -5f;
            text.SetColor(Singleton<UIColorMgr>.instance.mFriendListbrown);
        }
        text.transform.localPosition = pos;
    }

    private void ClickBattleButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            UnityEngine.Debug.Log("ClickBattleButton() : MonIndex[" + monsterIndex + "] : " + heroSlotCount + " : " + heroSlotCurrentIdx + " : " + heroSlotInfos.Length);
            // Index 0 is always the player, and helpers follow in slot order. For example, with
            // slots 0 and 2 filled and heroSlotCount 2, the array has length 3: player, slot 0,
            // slot 2. The idx check stops writes past the array's end.
            BattleTeamInfo[] info = new BattleTeamInfo[heroSlotCount + 1];

            info[0] = new BattleTeamInfo();
            info[0].uidx = Singleton<UserInfo>.instance.account.uidx;
            info[0].name = Singleton<UserInfo>.instance.account.nickname;
            info[0].level = Singleton<UserInfo>.instance.account.level;
            info[0].hero = Singleton<UserInfo>.instance.heros[0];

            int idx = 1;
            for (int i = 0; i < heroSlotInfos.Length; i++)
            {
                if ((heroSlotInfos[i].index == -1) || (idx > heroSlotCount))
                {
                    continue;
                }

                info[idx] = new BattleTeamInfo();
                info[idx].uidx = heroSlotInfos[i].info.uidx;
                info[idx].level = heroSlotInfos[i].info.level;
                info[idx].name = heroSlotInfos[i].info.name;
                info[idx].hero = heroSlotInfos[i].info.hero;

                // Each chosen helper's uidx gets a battle time set, before the battle request goes
                // out.
                Singleton<UserInfo>.instance.SetUserBattleTime(info[idx].uidx);

                ++idx;

                UnityEngine.Debug.Log("BattleButtonClick() : " + info[idx - 1].uidx + " : " + info[idx - 1].name + " : " + info[idx - 1].level + " : " + info[idx - 1].hero.hIdx);
            }

            Singleton<UserInfo>.instance.SetTeamInfo(info);

            StartBattle(monsterIndex);

            // Sends the close event after the team is stored and the battle request is sent.
            Exit();
        }
    }

    private void ClickCancelButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            Exit();
            StartCoroutine(CancelAction());
        }
    }

    /// <summary>
    /// Shows the busy indicator, creates the monster-select page at z 2000, moves this panel back
    /// by 200, and one second later sets the page to z 400. It then destroys the boss model,
    /// unloads unused assets and hides the indicator.
    /// </summary>
    private IEnumerator CancelAction()
    {
        EZGUIController.instance.IsIndiCator(true);
        GameObject obj = ManagerBase<UIFullController>.instance.CreateMonSelectPage();
        Vector3 pos = obj.transform.position;
        pos.z = 2000;
        obj.transform.position = pos;
        gameObject.transform.position += Vector3.back * 200;
        yield return new WaitForSeconds(1.0f);
        pos.z = 400;
        obj.transform.position = pos;
        Destroy(bossGO);
        Singleton<ResourceMgr>.instance.UnloadUnusedAssets(gameObject, null);

        EZGUIController.instance.IsIndiCator(false);
    }

    private void Exit()
    {
        EventSystem.instance.Notify(GameEventID.UI_Close_Panel, this.GetType().ToString());
    }

    /// <summary>
    /// Returns the first slot whose index is -1, or -1 when all four are taken.
    /// </summary>
    private int GetEmptySlotIndex()
    {
        for (int i = 0; i < heroSlotInfos.Length; i++)
        {
            if (heroSlotInfos[i].index == -1)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Compares each slot's stored uidx with a friend's fIdx, since SelectedItem stores fIdx as the
    /// slot's uidx.
    /// </summary>
    private bool CheckExistIdx(long uidx)
    {
        for (int i = 0; i < heroSlotInfos.Length; i++)
        {
            if (heroSlotInfos[i].info.uidx == uidx)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns false and does nothing for the category already shown; otherwise it resets paging to
    /// page 0 and reloads the list.
    /// </summary>
    public bool SetHeroListCategory(HeroListCategory selCategory)
    {
        if (selCategory == currentHeroCategory)
        {
            return false;
        }
        currentHeroCategory = selCategory;
        curPageNo = 0;

        for (int i = 0; i < friendPageInfos.Length; i++)
        {
            friendPageInfos[i].lastFidx = 0L;
            friendPageInfos[i].lastPrevFidx = 0L;
        }

        ReqHeroListData();

        return true;
    }

    /// <summary>
    /// Clears the list and scrolls to the top first. Friend groups use local data; Follower
    /// requests the first page (cursor 0) only when the cache is empty; Random always requests 20
    /// entries. The indicator shown here is hidden when RefreshHeroList or FollowingRefresh
    /// finishes.
    /// </summary>
    public void ReqHeroListData()
    {
        StopAllCoroutines();
        friendList.ClearList(true);
        friendList.ScrollPosition = 0f;

        switch (currentHeroCategory)
        {
            case HeroListCategory.Friend:
            case HeroListCategory.Favorite1:
            case HeroListCategory.Favorite2:
                RefreshHeroListData(true);
                break;

            case HeroListCategory.Follower:
                {
                    EZGUIController.instance.IsIndiCator(true);
                    if (Singleton<UserInfo>.instance.followerList == null || Singleton<UserInfo>.instance.followerList.Count < 1)
                    {
                        ProtocolMgr.instance.friendProtocol.ReqFriendListByFollower(0L, mMaxFollower, delegate { RefreshHeroListData(); });
                    }
                    else
                    {
                        RefreshHeroListData();
                    }

                    mCategoryBtn[1].Value = true;

                    break;
                }

            case HeroListCategory.Random:
                {
                    EZGUIController.instance.IsIndiCator(true);
                    ProtocolMgr.instance.friendProtocol.ReqFriendListByRandom(20, delegate { RefreshHeroListData(); });

                    mCategoryBtn[4].Value = true;

                    break;
                }
        }
    }

    /// <summary>
    /// Friend and favorite lists are sorted by battle ability; Follower and Random take the cached
    /// follower list or the last protocol result as they are. With IsFollowering true, boxes are
    /// added one per frame by FollowingRefresh instead of all at once.
    /// </summary>
    public void RefreshHeroListData(bool IsFollowering = false)
    {
        if (currentHeroCategory == HeroListCategory.Friend)
        {
            currentFriendHeroList[(int)currentHeroCategory] =
                Singleton<SortMgr>.instance.FriendInfoListSortByBattleAbillty(Singleton<UserInfo>.instance.followingList);
        }
        else if (currentHeroCategory == HeroListCategory.Favorite1)
        {
            currentFriendHeroList[(int)currentHeroCategory] =
                    Singleton<SortMgr>.instance.FriendInfoListSortByBattleAbillty(favorite1);
        }
        else if (currentHeroCategory == HeroListCategory.Favorite2)
        {
            currentFriendHeroList[(int)currentHeroCategory] =
                    Singleton<SortMgr>.instance.FriendInfoListSortByBattleAbillty(favorite2);
        }
        else if (currentHeroCategory == HeroListCategory.Follower)
        {
            currentFriendHeroList[(int)currentHeroCategory] = Singleton<UserInfo>.instance.followerList;
        }
        else if (currentHeroCategory == HeroListCategory.Random)
        {
            currentFriendHeroList[(int)currentHeroCategory] = ProtocolMgr.instance.friendProtocol.recievedFriendListResult;
        }

        // Uses the enum value minus one as the tab index, so Friend (1) selects mCategoryBtn[0].
        mCategoryBtn[(int)currentHeroCategory - 1].Value = true;

        if (!IsFollowering)
        {
            RefreshHeroList();
        }
        else
        {
            StartCoroutine(FollowingRefresh());
        }

        EventSystem.instance.Notify(GameEventID.CombatLobby_SetHeroListCategory, currentHeroCategory);
    }

    /// <summary>
    /// Adds one BattleFriendBox per entry, skipping entries with type 0. The page cursor is saved
    /// only when the list has 20 or more entries, which is what lets a forward pull move to a next
    /// page.
    /// </summary>
    private void RefreshHeroList()           //친구 이미지 가져오기
    {
        if (currentFriendHeroList[(int)currentHeroCategory] != null)
        {
            foreach (UserInfo.FriendInfo friendHeroData in currentFriendHeroList[(int)currentHeroCategory])
            {
                if (friendHeroData.type == 0)
                {
                    continue;
                }
                
                GameObject obj = Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/BattleFriendBox")) as GameObject;
                SetBoxData(obj, friendHeroData);
                friendList.AddItem(obj);
            }
            if (currentFriendHeroList[(int)currentHeroCategory].Count >= 20)
            {
                friendPageInfos[curPageNo].lastFidx = lastFidx;
            }
        }
        EZGUIController.instance.IsIndiCator(false);
    }

    /// <summary>
    /// Same fill as RefreshHeroList but it yields after each box. StopAllCoroutines in the callers
    /// stops a fill still in progress before a new one starts.
    /// </summary>
    private IEnumerator FollowingRefresh()
    {
        if (currentFriendHeroList[(int)currentHeroCategory] != null)
        {
            foreach (UserInfo.FriendInfo friendHeroData in currentFriendHeroList[(int)currentHeroCategory])
            {
                if (friendHeroData.type == 0)
                {
                    continue;
                }
                
                GameObject obj = 
                    Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/BattleFriendBox")) as GameObject;
                SetBoxData(obj, friendHeroData);
                friendList.AddItem(obj);
                yield return 0;
            }
            if (currentFriendHeroList[(int)currentHeroCategory].Count >= 20)
            {
                friendPageInfos[curPageNo].lastFidx = lastFidx;
            }
        }
        EZGUIController.instance.IsIndiCator(false);
    }

    /// <summary>
    /// With Istf false the last entry is left out; each box goes in at position i, so the new
    /// entries end up above the existing ones in their own order.
    /// </summary>
    private void InsertItem(List<UserInfo.FriendInfo> friendlist, bool Istf)
    {
        int Count;

        if (Istf)
        {
            Count = friendlist.Count;
        }
        else
        {
            Count = friendlist.Count - 1;
        }

        for (int i = 0; i < Count; ++i)
        {
            GameObject obj = 
                Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/BattleFriendBox")) as GameObject;
            SetBoxData(obj, friendlist[i]);
            friendList.InsertItem(obj.GetComponent<UIListItemContainer>(), i);
        }
    }

    /// <summary>
    /// Fills a list box from one friend: name, level, class icon, stats, photo, the chosen overlay
    /// and the battle lock. The info is stored as the container's data so SelectedItem and
    /// SubtractViking can read it back later.
    /// </summary>
    private void SetBoxData(GameObject obj, UserInfo.FriendInfo info)
    {
        SetText<SpriteText>(obj, "Name", info.name);
        SetText<SpriteText>(obj, "LVText", Singleton<LanguageMgr>.instance.GetEtc(0xc502).explanation);
        SetText<SpriteText>(obj, "UserLevelText", info.level.ToString());

        SimpleSprite classImage = obj.transform.FindChild("JobIcon").GetComponent<SimpleSprite>();
        classImage.SetLowerLeftPixel(mClassImagePos[info.type]);

        int hp = 0;	//total characteristic hp
        int atk = 0;	//total characteristic atk
        int def = 0;    //total characteristic def

        // Box stats come from GameInfo using the hero type and equipment; the slot label in
        // SetHeroData adds up its totals from TableInfo instead.
        hp = Singleton<GameInfo>.instance.GetHeroHp(info.type, info.helmetType);
        def = Singleton<GameInfo>.instance.GetHeroDef(info.type, info.def, info.armorType);
        atk = Singleton<GameInfo>.instance.GetHeroAtk(info.type, info.atk, info.weaponType);

        SetText<SpriteText>(obj, "HPText", hp.ToString());
        SetText<SpriteText>(obj, "ATKText", atk.ToString());
        SetText<SpriteText>(obj, "DEFText", def.ToString());

        SetText<BTButton>(obj, "HP", Singleton<LanguageMgr>.instance.GetEtc(0xc4af).explanation);
        SetText<BTButton>(obj, "ATK", Singleton<LanguageMgr>.instance.GetEtc(0xc4ad).explanation);
        SetText<BTButton>(obj, "DEF", Singleton<LanguageMgr>.instance.GetEtc(0xc4ae).explanation);

        SimpleSprite photo = obj.transform.FindChild("Photo").GetComponent<SimpleSprite>();

        if (photo)
        {
            NetworkBase.getInstance().LoadImage(info.fIdx, photo.transform, false, 0);
        }

        UIButton baseBTN = obj.transform.FindChild("BaseBTN").GetComponent<UIButton>();
        BTButton lockBTN = obj.transform.FindChild("LockBGBase").GetComponent<BTButton>();

        BTButton selectBTN = obj.transform.FindChild("BGBase").GetComponent<BTButton>();
        selectBTN.Text = Singleton<LanguageMgr>.instance.GetEtc(0xc67c).explanation;
        CheckClick(selectBTN, info.fIdx);

        CheckTime(baseBTN, lockBTN, info.didBattleTime);

        obj.GetComponent<UIListItemContainer>().data = info;
    }

    /// <summary>
    /// Time since the 24-hour cooldown ended is now minus (didBattleTime + 86400). A battle 3600
    /// seconds ago gives -82800, so the lock shows 82800 seconds left and the box gets no tap
    /// handler. While the item panel is active, the lock is skipped.
    /// </summary>
    private void CheckTime(UIButton btn, BTButton btnBT, int didBattleTime)
    {
        int remainTime = (int)Singleton<UserInfo>.instance.timestamp - (didBattleTime + (60 * 60 * 24));
        if ((remainTime < 0) && (!inUseItemPrefab.active))
        {
            BoxActiveCheck(btnBT, false);
            btnBT.transform.FindChild("Time").GetComponent<SpriteText>().Text =
                                                CustomTimer.GetStringTime(Mathf.Abs(remainTime), CustomTimer.ResultStringType.Battle);
        }
        else
        {
            BoxActiveCheck(btnBT, true);
            btn.SetInputDelegate(SelectedItem);
        }
    }

    /// <summary>
    /// Friends already placed in a slot get their BGBase overlay set to the chosen state when their
    /// box is built.
    /// </summary>
    private void CheckClick(BTButton btn, long fidx)
    {
        if (CheckExistIdx(fidx))
        {
            BoxActiveCheck(btn, false);
        }
        else
        {
            BoxActiveCheck(btn, true);
        }
    }

    /// <summary>
    /// Waits two frames before calling action; a null action is skipped.
    /// </summary>
    private IEnumerator CallNextFrame(Action action)
    {
        yield return null;
        yield return null;

        if (action != null)
        {
            action();
        }
    }

    /// <summary>
    /// A tap on a friend who is already placed removes that hero. Otherwise the friend goes into
    /// the first empty slot, unless all slots are full. The box is the parent of the tapped object,
    /// so taps on anything else are ignored.
    /// </summary>
    private void SelectedItem(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (ptr.targetObj == null)
            {
                return;
            }

            UIListItemContainer con = ptr.targetObj.transform.parent.GetComponent<UIListItemContainer>();

            if (con == null)
            {
                return;
            }

            UserInfo.FriendInfo info = (UserInfo.FriendInfo)con.Data;

            if (CheckExistIdx(info.fIdx))
            {
                for (int i = 0; i < heroSlotInfos.Length; i++)
                {
                    if (heroSlotInfos[i].info.uidx == info.fIdx)
                    {
                        if (heroSlotInfos[i].gameGO != null)
                        {
                            SubtractViking(heroSlotInfos[i].gameGO);
                        }
                    }
                }
                return;
            }

            heroSlotCurrentIdx = GetEmptySlotIndex();

            if (heroSlotCount >= heroSlotInfos.Length || heroSlotCurrentIdx == -1)
            {
                return;
            }

            Singleton<GameInfo>.instance.partyInfoList.Add(info);
            heroSlotInfos[heroSlotCurrentIdx].info.uidx = info.fIdx;
            heroSlotInfos[heroSlotCurrentIdx].info.level = info.level;
            heroSlotInfos[heroSlotCurrentIdx].info.name = info.name;
            // Builds the slot's hero from the friend's class and equipment, so the team sent by
            // ClickBattleButton has the same gear as the spawned model.
            heroSlotInfos[heroSlotCurrentIdx].info.hero = new UserInfo.HeroInfo(info.hIdx, info.type, info.atk, info.def, info.helmetType, info.armorType, info.weaponType);
            heroGOArray[heroSlotCurrentIdx] = SpawnHero(heroTransArray[heroSlotCurrentIdx], info);

            heroSlotInfos[heroSlotCurrentIdx].index = heroSlotCurrentIdx;
            heroSlotInfos[heroSlotCurrentIdx].gameGO = heroGOArray[heroSlotCurrentIdx];
            // The new slot's index is stored so GetEmptySlotIndex skips it, then the count goes up
            // and heroSlotCurrentIdx takes the new count.
            heroSlotCurrentIdx = ++heroSlotCount;

            BTButton selectBTN = con.GetElement("BGBase") as BTButton;
            BoxActiveCheck(selectBTN, false);

            SoundMgr.instance.PlayClip("Sound/Char/se_party_select_001");

            // The event carrying the container and the new count goes out two frames later,
            // through CallNextFrame.
            StartCoroutine(CallNextFrame(delegate
            {
                EventSystem.instance.Notify(GameEventID.Call_MySelf, con, heroSlotCount);
            }));
        }
    }

    /// <summary>
    /// The two overlay states differ only in z: 10 when state is true and -10 when it is false.
    /// </summary>
    private void BoxActiveCheck(BTButton btnBT, bool state)
    {
        Vector3 poz = btnBT.transform.localPosition;
        if (state)
        {
            poz.z = 10;
        }
        else
        {
            poz.z = -10;
        }
        btnBT.transform.localPosition = poz;
    }

    /// <summary>
    /// Sets up the player's own hero from a HeroInfo, with the nickname passed in as its label.
    /// </summary>
    private GameObject SpawnHero(Transform parent, UserInfo.HeroInfo info, string name)
    {
        SetHeroData(parent,
                info.type,
                info.atk,
                info.def,
                info.helmetType,
                info.weaponType,
                info.armorType,
                name
            );

        return SpawnHero(info.type,
                    parent,
                    info.weaponType,
                    info.armorType,
                    info.helmetType
                );
    }

    /// <summary>
    /// Sets up a helper hero from a friend entry, labelled with the friend's name.
    /// </summary>
    private GameObject SpawnHero(Transform parent, UserInfo.FriendInfo info)
    {
        SetHeroData(parent,
            info.type,
            info.atk,
            info.def,
            info.helmetType,
            info.weaponType,
            info.armorType,
            info.name
        );

        return SpawnHero(info.type,
            parent,
            info.weaponType,
            info.armorType,
            info.helmetType
        );
    }

    /// <summary>
    /// Each total adds the class base from TableInfo, the hero's own atk or def, and one equipment
    /// effect: the helmet's hp, the weapon's atk or the armor's def. For example, a base hp of 100
    /// and a helmet effectHp of 20 show 120. The anchor's explain label is then shown with these
    /// totals.
    /// </summary>
    private void SetHeroData(Transform parent, int type, int atk, int def, int helmetType, int weaponType, int armorType, string name)
    {
        int totalhp = 0;	//total characteristic hp
        int totalatk = 0;	//total characteristic atk
        int totaldef = 0;   //total characteristic def

        //Character
        TableInfo.HeroDataInfo heroData = Singleton<TableInfo>.instance.GetHeroDataInfo(type);

        totalhp += heroData.hp;
        totalatk += heroData.damage;
        totaldef += heroData.defence;

        totalatk += atk;
        totaldef += def;

        //equipment
        totalhp += Singleton<TableInfo>.instance.GetEquipmentItemInfo(helmetType).effectHp;
        totalatk += Singleton<TableInfo>.instance.GetEquipmentItemInfo(weaponType).effectAtk;
        totaldef += Singleton<TableInfo>.instance.GetEquipmentItemInfo(armorType).effectDef;

        BTButton explainBT = parent.FindChild("explain").GetComponent<BTButton>();
        explainBT.gameObject.SetActiveRecursively(true);

        explainBT.Text = name;
        SetText<SpriteText>(explainBT.gameObject, "ATKText", totalatk.ToString());
        SetText<SpriteText>(explainBT.gameObject, "HPText", totalhp.ToString());
        SetText<SpriteText>(explainBT.gameObject, "DEFText", totaldef.ToString());
    }

    /// <summary>
    /// Creates the class model under the anchor at scale 70 on the EzGui layer, shows only the
    /// three given parts and starts it in Idle. Any existing collider is swapped for a 1x2x1
    /// BoxCollider so PickPlayer's raycast can hit the model. Class 3 is moved down 60 and gets its
    /// box centre raised to 2.
    /// </summary>
    private GameObject SpawnHero(int heroClass, Transform parent, int weaponType, int armorType, int helmetType)
    {
        GameObject go = CommonData.CreateViking(heroClass);

        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = new Vector3(70, 70, 70);

        UIPanelManager.SetLayerRecursively(go, LayerMask.NameToLayer("EzGui"));

        BattleActor battleActor = go.GetComponent<BattleActor>();
        battleActor.HideAllParts();
        battleActor.ChangeParts(weaponType);
        battleActor.ChangeParts(armorType);
        battleActor.ChangeParts(helmetType);
        battleActor.StateMachine.ChangeState(battleActor.GetNewState(EActorState.Idle));

        if (go.collider != null)
        {
            DestroyImmediate(go.collider);
        }
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(1f, 2f, 1f);
        if (heroClass == 3)
        {
            Vector3 pos = go.transform.localPosition;
            pos.y -= 60;
            go.transform.localPosition = pos;

            box.center = new Vector3(0, 2f, 0);
        }
        else
        {
            box.center = new Vector3(0, 1, 0);
        }

        return go;
    }

    /// <summary>
    /// Replaces the Random list with one made-up entry for each class 1 to 5 except the player's
    /// own class, using the class number as fIdx and text[i - 1] as the name. It then turns off
    /// every tab and pull paging, so the list stays fixed.
    /// </summary>
    public void FillListForTutorial()
    {
        StopAllCoroutines();
        friendList.ClearList(true);
        friendList.ScrollPosition = 0f;
        currentHeroCategory = HeroListCategory.Random;
        currentFriendHeroList[(int)currentHeroCategory].Clear();

        List<string> text = new List<string>();
        text.Add(Singleton<LanguageMgr>.instance.GetEtc(0xc3d9).explanation);
        text.Add(Singleton<LanguageMgr>.instance.GetEtc(0xc3ca).explanation);
        text.Add(Singleton<LanguageMgr>.instance.GetEtc(0xc3de).explanation);
        text.Add(Singleton<LanguageMgr>.instance.GetEtc(0xc3d4).explanation);
        text.Add(Singleton<LanguageMgr>.instance.GetEtc(0xc3cf).explanation);

        for (int i = 1; i < 6; i++)
        {
            if (Singleton<UserInfo>.instance.heros[0].type == i)
            {
                continue;
            }
            TableInfo.HeroDataInfo info = Singleton<TableInfo>.instance.GetHeroDataInfo(i);
            UserInfo.FriendInfo heroData = new UserInfo.FriendInfo();

            heroData.fIdx = i;
            heroData.name = text[i - 1];
            heroData.level = 1;
            heroData.picture = i;
            heroData.hIdx = i;
            heroData.type = i;
            heroData.atk = 1;
            heroData.def = 1;
            heroData.helmetType = info.helmetIndex;
            heroData.armorType = info.armorIndex;
            heroData.weaponType = info.weaponIndex;

            currentFriendHeroList[(int)currentHeroCategory].Add(heroData);
        }

        RefreshHeroList();
        
        lastFidx = 0L;

        canForceRefresh = false;

        mCategoryBtn[0].controlIsEnabled = false; 
        mCategoryBtn[1].controlIsEnabled = false;
        mCategoryBtn[2].controlIsEnabled = false; 
        mCategoryBtn[3].controlIsEnabled = false; 
        mCategoryBtn[4].controlIsEnabled = false;

        EventSystem.instance.Notify(GameEventID.CombatLobby_SetHeroListCategory, currentHeroCategory);
    }

    /// <summary>
    /// Casts from the first touch through the UI camera; with no touch it returns a default Ray.
    /// </summary>
    private Ray GetDefaultRay()
    {
        if (Input.touchCount > 0)
        {
            return EZGUIController.instance.ui2DCamera.ScreenPointToRay(Input.touches[0].position);
        }
        else
        {
            return (new Ray());
        }
    }

    /// <summary>
    /// Runs only with exactly one touch or while TempUtil reports a touch down. Hits are sorted by
    /// RaycastSorter and only hits[0] is used. That hit must be a direct child of an anchor whose
    /// name contains "charPosition". The last anchor is skipped, so the player's own hero can never
    /// be removed.
    /// </summary>
    private void PickPlayer()
    {
        if (Input.touchCount != 1 && !TempUtil.GetTouchDown(0))
        {
            return;
        }

        if (EZGUIController.instance.ui2DCamera == null)
        {
            return;
        }

        Ray ray = GetDefaultRay();

        Vector2 pos = Camera.main.WorldToScreenPoint(ray.origin);
        pos.y = Screen.height - pos.y;

        RaycastHit[] hits = Physics.RaycastAll(ray);

        // 거리순 정렬
        System.Array.Sort(hits, new RaycastSorter());

        // Player 뽑기
        int nCount = hits.Length;
        if (nCount == 0)
        {
            return;
        }

        GameObject gameObj = hits[0].transform.gameObject;
        if (gameObj.transform.parent == null)
        {
            return;
        }

        if (gameObj.transform.parent.name.Contains("charPosition") == false)
        {
            return;
        }

        GameObject addObj = null;

        for (int k = 0; k < heroTransArray.Length; ++k)
        {
            if (k == heroTransArray.Length - 1)
            {
                continue;
            }

            if (heroTransArray[k] == gameObj.transform.parent)
            {
                addObj = gameObj;
            }
        }

        if (addObj != null)
        {
            SubtractViking(addObj);
        }
    }

    /// <summary>
    /// Finds the slot holding obj, hides its label and destroys the model, then switches the
    /// matching list box's overlay back to the unchosen state. Finally it clears the slot, lowers
    /// the count and sends the removal event.
    /// </summary>
    private void SubtractViking(GameObject obj)
    {
        for (int i = 0; i < heroSlotInfos.Length; i++)
        {
            if ((heroSlotInfos[i].gameGO != null) && (heroSlotInfos[i].gameGO == obj))
            {
                heroSlotInfos[i].gameGO.transform.parent.FindChild("explain").gameObject.SetActiveRecursively(false);

                DestroyImmediate(heroSlotInfos[i].gameGO);

                UIListItemContainer uicon = null;
                for (int k = 0; k < friendList.Count; ++k)
                {
                    UIListItemContainer conta = friendList.GetItem(k) as UIListItemContainer;

                    if (conta.Data == null)
                    {
                        continue;
                    }

                    UserInfo.FriendInfo tempInfo = (UserInfo.FriendInfo)conta.Data;

                    if (heroSlotInfos[i].info.uidx == tempInfo.fIdx)
                    {
                        BTButton selectBTN = conta.GetElement("BGBase") as BTButton;
                        BoxActiveCheck(selectBTN, true);
                    }
                }

                heroSlotInfos[i].index = -1;
                heroSlotInfos[i].gameGO = null;
                heroSlotInfos[i].info.uidx = 0L;
                heroSlotCurrentIdx = --heroSlotCount;

                EventSystem.instance.Notify(GameEventID.CombatLobby_SubtractVikingSlot, uicon, heroSlotCount);

                Debug.Log("Fire : " + heroSlotCurrentIdx + " : " + heroSlotCount);
            }
        }
    }

    /// <summary>
    /// Stops any running list fill, sends the battle-start request for bossIndex and shows the busy
    /// indicator.
    /// </summary>
    public void StartBattle(int bossIndex)
    {
        StopAllCoroutines();
        ProtocolMgr.instance.battleProtocol.ReqBattleStart(bossIndex);
        EZGUIController.instance.IsIndiCator(true);
    }

    /// <summary>
    /// Only a tap opens the battle help page.
    /// </summary>
    private void HelpBtnClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            ManagerBase<UIFullController>.instance.CreateBattleHelpPage();
        }
    }
}
