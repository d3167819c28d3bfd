/*
 * Shared enumerations covering actor kinds and states, animation names, UI and button kinds, game
 * events, quests, scenes, devices and platform settings. Most members take implicit values
 * counting up from 0, so inserting a member mid-list shifts every later value. A few enums pin
 * explicit numbers instead. Several end with a Max or Count member whose value equals the number
 * of members declared before it.
 */
using UnityEngine;

/// <summary>
/// Values are pinned in steps of ten, with 60 and 70 unused, so a member added between others needs
/// its own explicit number.
/// </summary>
public enum ATTACHTYPE
{
    Exclamation = 0,
    Harvest = 10,
    Board = 20,
    PlayerTooltip = 30,
    StandBy = 40,
    DropItem = 50,
    BuildControll = 80,
    MiddleTop = 90,
}

/// <summary>
/// Max is 4, the count of kinds declared before it.
/// </summary>
public enum ActorType
{
    Npc = 0,
    Viking,
    Enemy,
    Boss,
    Max
}

/// <summary>
/// Max is 6, one past Other.
/// </summary>
public enum AnimNotifyEventType
{
    StartAttack = 0,
    EndAnim,
    DoSkillAction,
    SpawnEffect,
    EndEffect,
    Other,
    Max
}

public enum BattleMode
{
    Easy = 0,
    Normal,
    Hard,
    Always
}

public enum Brightness
{
    Fog = 0,
    None
}

public enum BundleDownloadState
{
    None = 0,
    InProgress,
    Failure,
    Success
}

/// <summary>
/// none sits at 19, so default(ButtonType) is buy (0), not none.
/// </summary>
public enum ButtonType
{
    buy = 0,
    dismiss,
    food,
    create,
    immediately,
    charge,
    okay,
    sell,
    upgrade,
    cancel,
    add,
    visit,
    gift,
    join,
    delete,
    allimmediately,
    letter,
    dropOut,
    fireHero,
    none,
    deletePost,
    addFriend,
    deleteFriend,
    FriendOfFriend,
    blockUserDateDelete,
    buyMiniProfile
}

public enum ChannelType
{
    None = 0,
    BattleLobby,
    BattleReportFail,
    BattleReportWin
}

/// <summary>
/// MaxClass is 6 and counts NotClass too, so the values strictly between NotClass and MaxClass run
/// from 1 to 5.
/// </summary>
public enum CharClass
{
    NotClass = 0,
    Warrior,
    Archer,
    Wizard,
    Sorcerer,
    Berserker,
    MaxClass
}

public enum CountryType
{
    KOREA = 0,
    JAPAN
}

/// <summary>
/// MaxState is 28, one past MoveToPoint; inserting a state anywhere shifts every later value and
/// MaxState with it.
/// </summary>
public enum EActorState
{
    Default = 0,
    Start,
    Idle,
    MoveToUsePathNode,
    Patrol,
    MoveToAttack,
    MoveToTarget,
    Attack,
    RangeAttack,
    Damaged,
    SkillAction,
    Die,
    Resurrection,
    Stun,
    GoToIsland,
    farm0,
    farm1,
    build0,
    build1,
    EndGame,
    Other,
    Stretch,
    FastBuild,
    Teleport,
    Discharge,
    PickUp,
    CallUp,
    MoveToPoint,
    MaxState
}

/// <summary>
/// MaxAnimNames is 36. Enum.ToString() returns the member name as spelled here, so renaming a
/// member changes any string built from it.
/// </summary>
public enum EAnimNames
{
    idle01 = 0,
    idle02,
    walk,
    run,
    attack01,
    attack02,
    range01,
    skill01,
    skill02,
    damaged01,
    damaged02,
    die,
    resurrection,
    stun,
    farm0,
    farm1,
    build0,
    build1,
    build2,
    ranch0,
    product0,
    other,
    winning,
    appear,
    appear1,
    jump,
    goOut,
    goIn,
    stretch,
    start,
    cutwood,
    discharge,
    fishingStart,
    fishing,
    fishingEnd,
    artifact,
    MaxAnimNames
}

public enum EDamageType
{
    Physical = 0,
    Magical
}

public enum EReactType
{
    None = 0,
    Damaged,
    Miss,
    Dodge,
    Immune,
    Absorption,
    Died
}

/// <summary>
/// Count is 11, the number of spot kinds declared before it.
/// </summary>
public enum ESpotType
{
    Revival = 0,
    Immediately,
    Frost,
    Cook,
    Stamp,
    Treasure,
    TimeLeap,
    Etc,
    CloudStamp,
    Alba,
    OldDrum,
    Count
}

public enum EaseType
{
    linear = 0,
    spring,
    easeInBounce,
    easeOutBounce,
    easeInOutBounce,
    easeInElastic,
    easeOutElastic,
    easeInOutElastic,
    easeInQuart,
    easeOutQuart,
    easeInOutQuart,
    easeInQuint,
    easeOutQuint,
    easeInOutQuint,
    easeInExpo,
    easeOutExpo,
    easeInOutExpo
}

public enum ExplainState
{
    none = 0,
    shop,
    store,
    smithy,
    lumbermill
}

public enum FactoryControll
{
    Candy = 0,
    Cloud
}

/// <summary>
/// UI_Show_friend_Panel is declared after End_GameEventID, so its value is one higher and it falls
/// outside any range that stops at End_GameEventID.
/// </summary>
public enum GameEventID
{
    None = 0,
    StateExit,
    StateEnter,
    UI_Clk_Build,
    UI_Clk_BuildToggle,
    UI_Clk_StartBuild,
    UI_Clk_ImmediatelyBuild,
    UI_Clk_BuildGUI_StartRedesign,
    UI_Clk_InventoryCategory,
    UI_Clk_Inventory_Sell,
    UI_Clk_Inventory_SelectedItem,
    UI_Show_ImmediatelyPage,
    UI_Show_InventoryPage,
    UI_Show_HeroSelectPage,
    UI_Show_InvitePage,
    UI_Show_HeartBoxPage,
    ItemCreated,
    ItemUpgrade,
    SellStructure,
    Kill_IslandMonster,
    CompletedHarvesting,
    CollectItem,
    EnterIsland,
    EnterBattle,
    EnterFriends,
    UpdateMoney,
    CargoUpdated,
    QuestEnd,
    QuestUI_NoticeClose,
    QuestUI_CompleteClose,
    UI_Clk_SailToggle,
    UI_Clk_HeartBox,
    UI_Show_WorkerSelectPage,
    UI_Show_BuildPage,
    UI_Show_DifficulyPage,
    UI_Show_RecipePage,
    UI_Show_FriendSelPage,
    UI_Close_BattleReport,
    CombatLobby_SetHeroListCategory,
    CombatLobby_AddVikingSlot,
    CombatLobby_SubtractVikingSlot,
    StartBattle,
    ImmediatelyBuilding,
    CompletedSimulatItem,
    QuestUI_ViewClose,
    QuestUI_MessageClose,
    QuestUI_GStarMsgClose,
    QuestUI_HeroSelClose,
    Clk_TreasureChest,
    UIReady,
    ChangedScene,
    ChangeNickName,
    InviteHero,
    UpgradeHero,
    UpgradeCityHall,
    TouchMonster,
    KillMonster,
    WorkerCreated,
    AddItem,
    SaleItem,
    CollectUnion,
    OpenHeartBox,
    EquipChange,
    Friend_Steal,
    Friend_Revival,
    Friend_AcceptRequest,
    Friend_ReceiveGift,
    WriteGuestBook,
    RequestGift,
    AddFriend,
    RegisterPicture,
    StartedBuilding,
    StartedBuildingByWorker,
    CompletedBuilding,
    CombatLobby_Clk_BossMonster,
    CombatLobby_Clk_InviteHero,
    Use_Skill,
    Battle_GameReady,
    Battle_DieViking,
    Battle_GameEnd,
    UI_Click_Button,
    UI_Show_Panel,
    UI_Show_Button,
    UI_Close_Panel,
    Call_MySelf,
    End_GameEventID,
    UI_Show_friend_Panel
}

public enum Joins
{
    Fill = 0,
    Weld,
    None
}

/// <summary>
/// Without the public modifier this enum is internal; numbering starts at 1, so
/// default(LOGOUT_TYPE) is 0, which has no name.
/// </summary>
enum LOGOUT_TYPE
{
    LOGOUT = 1,
    DELETE_GUID = 2
}

/// <summary>
/// Numbering starts at 1, so a zero-initialised LandMonType holds 0, which is none of Land, Social
/// or None.
/// </summary>
public enum LandMonType
{
    Land = 1,
    Social = 2,
    None = 3
}

/// <summary>
/// Max is 2, the count of page types before it.
/// </summary>
public enum LatterPageType
{
    GroupLatterPage = 0,
    TalkLatterPage,
    Max
}

public enum LineType
{
    Continuous = 0,
    Discrete
}

public enum LocaleType
{
    Korean = 0,
    Jepan,
    World
}

public enum LoginType
{
    IPad = 0,
    IPhone,
    HD,
    None
}

public enum PartsType
{
    Head = 0,
    Chest,
    Weapon
}

public enum PopUpBoardNameType
{
    Notice = 0,
    GuestBoard,
    Reply
}

public enum PopUpBoardType
{
    Add = 0,
    Okay
}

public enum ProductType
{
    crop = 0,
    etc,
    oldDrum
}

public enum ProgressType_R
{
    progress2D = 0,
    progress3D,
    slider
}

public enum PurchaseType
{
    GooglePlay = 0,
    AppStore,
    TStore
}

/// <summary>
/// MaxStatus is 6, one past Failed.
/// </summary>
public enum QuestState
{
    None = 0,
    Started,
    Canceled,
    Complete,
    Complete_End,
    Failed,
    MaxStatus
}

/// <summary>
/// Max is 11, one past SellBuilding.
/// </summary>
public enum QuestType
{
    Tutorial = 0,
    BuildStructure,
    Hire,
    Making,
    MakingNow,
    Hunting,
    UpgradeHero,
    UpgradeCityHall,
    AddFriend,
    SellItem,
    SellBuilding,
    Max
}

/// <summary>
/// Same-named members differ from LoginType: IPad is 1 here but 0 there. Converting between the two
/// enums through their numbers therefore swaps IPhone and IPad.
/// </summary>
public enum ResolutionType
{
    IPhone = 0,
    IPad,
    HD,
    NewIPad,
    None
}

public enum SceneType
{
    Loading = 0,
    Logo,
    Login,
    Menu,
    Main,
    CombatLobby,
    Battle_Pig,
    Battle_Bear,
    Battle_Cow,
    Battle_Crab,
    Battle_Dragon,
    AnotherLand,
    Maintenance,
    Empty
}

/// <summary>
/// None sits at 33 with Purchase and SpecialPurchase after it, so default(StandByType) is Harvest,
/// not None.
/// </summary>
public enum StandByType
{
    Harvest = 0,
    Collect,
    Build,
    StructureSell,
    InviteWorker,
    Dead,
    RanchHarvest,
    FactoryMake,
    RecipeMake,
    HeartBoxOpen,
    Upgrade,
    FarmImmediately,
    BuildImmediately,
    FactoryImmediately,
    RanchImmediately,
    Revival,
    Frost,
    Stamp,
    AutoMade,
    Quest,
    CollectHelp,
    ItemInfo,
    BoxItemOpen,
    CloudStamp,
    CandyStamp,
    TimeLeap,
    MaxHeart,
    Alba,
    FriendAdd,
    Lotto,
    StructureInvenMove,
    AlbaAccept,
    AlbaReject,
    None,
    Purchase,
    SpecialPurchase
}

/// <summary>
/// MAX is 3, the count of performance levels before it.
/// </summary>
public enum SystemPerformance
{
    LOW = 0,
    GOOD,
    BEST,
    MAX
}

public enum TargetAuthPlatform
{
    Wesocial = 0,
    Kakao,
    Facebook,
    NewWesocial,
    Twitter,
    Cyronex,
    None
}

/// <summary>
/// Each server value is pinned, so Beta keeps 2 even if the members are reordered.
/// </summary>
public enum TargetServer
{
    Alpha = 0,
    Real = 1,
    Beta = 2
}

/// <summary>
/// Declared without public, so it is internal to its assembly.
/// </summary>
enum TextType
{
    UIBtn = 0,
    BTBtn,
    SText,
    UITField
}

/// <summary>
/// None is last, so a zero value means Full rather than None.
/// </summary>
public enum UITYPE
{
    Full = 0,
    PopUp,
    Attach,
    Effect,
    None
}

/// <summary>
/// None is last, so a zero value means Dynamic rather than None.
/// </summary>
public enum Visibility
{
    Dynamic = 0,
    Static,
    Always,
    None
}
