// Farm jobs from the in-process start (server + player to the Main scene as "farmer"): plant, speed up, harvest,
// collect all, all-immediately, ranch and factory recipes, a work spot, smithy crafting (won or lost by its rate), the
// heart box (with hearts or a key), an auto deco, and the refusals the code makes (planting without the gold,
// harvesting before the finish time).
// The island's pick of a farm is FarmInfo.ClickEvent (what FarmInfo's update calls for a picked building); other
// buildings are picked through PickController (Pick); page buttons are tapped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using StandInPlayer;
using StandInServer;
using UnityEngine;
using Xunit;

public class FarmStart : IDisposable
{
    public Player Me;

    public FarmStart()
    {
        PlayerHost.Start(new PlayerOptions
        {
            WithServer = true, GameServer = "http://127.0.0.1:0", Fresh = true, LoginId = "farmer", LoginPassword = "harvest123",
            DataRoot = Path.Combine(Path.GetTempPath(), "farm-jobs-" + Guid.NewGuid().ToString("N"))
        });
        // The account as the server keeps it before the login: farms 3 and 7 growing corn, farms 4 and 15 ripe wheat, farm 8 empty;
        // a cow ranch (6), a bakery (9), the hero fountain (10), a smithy (11), a tree to cut (12), the heart box (13), a
        // gold statue (14) whose gold is made and a lumber mill (16); milk, iron, wood, a heart box key and hearts for the jobs; five workers (two tend the corn). Its
        // quests are done, so no quest page opens over the island.
        Me = PlayerHost.Server.Data.Find(10001);
        long now = Commands.Now();
        foreach (int[] b in new[] { new[] { 6, 3, 120, 120 }, new[] { 7, 400, 80, 40 }, new[] { 8, 400, 80, 80 }, new[] { 9, 4, 160, 160 },
            new[] { 10, 12, 200, 0 }, new[] { 11, 8, 200, 80 }, new[] { 12, 13, 240, 0 }, new[] { 13, 14, 240, 80 }, new[] { 14, 10, 280, 0 },
            new[] { 15, 400, 280, 80 }, new[] { 16, 9, 320, 0 } })
            Me.Buildings.Add(new Building { Idx = b[0], Type = b[1], X = b[2], Z = b[3] });
        Me.NextBuildingIdx = 17;
        Me.Crops.Add(new Crop { Building = 3, Type = 2, Finish = now + 100, Decay = now + 7300 });
        Me.Crops.Add(new Crop { Building = 7, Type = 2, Finish = now + 100, Decay = now + 7300 });
        Me.Crops.Add(new Crop { Building = 4, Type = 1, Finish = now - 5, Decay = now + 3600 });
        Me.Crops.Add(new Crop { Building = 15, Type = 1, Finish = now - 5, Decay = now + 3600 });
        Me.Made.Add(new Made { Building = 14, Type = 0, Count = 20, Finish = now - 5, Decay = now + 86395 });
        Me.Inventory.Add(new[] { 303, 1 });
        Me.Inventory.Add(new[] { 306, 4 });
        Me.Inventory.Add(new[] { 400, 1 });
        Me.Inventory.Add(new[] { 305, 2 });
        Me.Heart = 150;
        Me.Workers = new List<int[]> { new[] { 1, 5 } };
        Me.Quests.Done.AddRange(new long[] { 1, 2, 3 });
        Seed(now);
        Assert.True(PlayerHost.RunUntil(Built, 6000), "the start reaches the island");
        StartTests.CloseAttendance();
        // The workers walk out to the island before they take jobs (CropsUIPage needs a free one).
        Assert.True(PlayerHost.RunUntil(() => ManagerBase<LandWorkerMgr>.instance.workerCount >= 2, 3000), "the workers are ready");
    }

    // What a start of its own adds to the account before the login (FarmMoreJobTests.cs).
    protected virtual void Seed(long now) { }

    protected virtual bool Built() { return PlayerHost.MainBuilt(); }

    public void Dispose() { PlayerHost.Stop(); }
}

// Collect-all and all-immediately act on every farm at once, so they run on a start of their own; it holds no milk.
public class FarmWideStart : FarmStart
{
    protected override void Seed(long now) { Me.Inventory.RemoveAll(i => i[0] == 303); }
}

public class FarmWideJobTests : IClassFixture<FarmWideStart>
{
    readonly Player me;

    public FarmWideJobTests(FarmWideStart start) { me = start.Me; }

    // Picking the hero fountain offers to collect everything; OK collects every ripe farm at once (4010).
    [Fact]
    public void CollectAll()
    {
        StructureController fountain = LandMgr.instance.GetObjectFromIndex(10).GetComponent<StructureController>();
        Assert.True(PlayerHost.RunUntil(() => Farm(4).farmInfo.plantsState == FarmBase.EPlantsState.COMPLETE, 60));
        long[] ripe = ManagerBase<FarmMgr, FarmBase>.instance.list.OfType<PlantFarmInfo>()
            .Where(f => f.plantsState == FarmBase.EPlantsState.COMPLETE).Select(f => f.GetComponent<StructureController>().mBldgIdx).ToArray();
        int gold = me.Gold;
        FarmJobTests.Pick(fountain.gameObject);
        PlayerHost.Step();   // the question's Start wires its buttons
        PopupTypeWarning ask = UnityEngine.Object.FindObjectOfType(typeof(PopupTypeWarning)) as PopupTypeWarning;
        ask.button1.Tap();
        Assert.True(PlayerHost.RunUntil(() => ripe.All(i => Farm(i).farmInfo.plantsState == FarmBase.EPlantsState.SELECTPLANT) && ProtocolMgr.instance.collectProtocol.CanCollectAll, 600));

        Assert.Contains(4L, ripe);
        Assert.DoesNotContain(me.Crops, c => ripe.Contains(c.Building));
        Assert.True(me.Gold > gold);
        foreach (int item in new[] { 301, 302 })
            Assert.Equal(me.Inventory.Where(i => i[0] == item).Sum(i => i[1]), InventoryMgr.instance.GetItemCount(item));
    }

    // "All immediately" on a growing farm's progress page ripens every farm growing the same crop, paid together (4012).
    [Fact]
    public void AllImmediately()
    {
        int pearls = me.Pearl + me.BlackPearl;
        Farm(7).farmInfo.ClickEvent();
        Assert.True(PlayerHost.RunUntil(() => FarmJobTests.Page<PopupTypeProgress_Renew>() != null, 60));
        FarmJobTests.Page<PopupTypeProgress_Renew>().allimmediatelyButton.Tap();
        Assert.True(PlayerHost.RunUntil(() => FarmJobTests.Page<Popup_Allimmediate>() != null, 60));
        FarmJobTests.Page<Popup_Allimmediate>().button1.Tap();
        Assert.True(PlayerHost.RunUntil(() => Farm(3).farmInfo.plantsState == FarmBase.EPlantsState.COMPLETE && Farm(7).farmInfo.plantsState == FarmBase.EPlantsState.COMPLETE && Farm(7).enabled, 600));

        Assert.All(me.Crops.Where(c => c.Building == 3 || c.Building == 7), c => Assert.True(c.Finish <= Commands.Now()));
        Assert.Equal(pearls - 2, me.Pearl + me.BlackPearl);
        Assert.Equal(me.Pearl + me.BlackPearl, Singleton<UserInfo>.instance.account.cash + Singleton<UserInfo>.instance.account.blackcash);
    }

    // Picking the idle bakery without milk shows the shortage popup with the wheat and milk held and needed; nothing starts.
    [Fact]
    public void FactoryWithoutIngredientsShowsTheShortage()
    {
        FarmJobTests.Pick(Farm(9).gameObject);
        Popup_FactoryIngredient popup = FarmJobTests.Page<Popup_FactoryIngredient>();
        Assert.Equal(InventoryMgr.instance.GetItemCount(301).ToString(), popup.itemNowCount[0].Text);
        Assert.Equal(new[] { "/2", "0", "/1" }, new[] { popup.itemReqCount[0].Text, popup.itemNowCount[1].Text, popup.itemReqCount[1].Text });
        Assert.DoesNotContain(me.Made, m => m.Building == 9);
        popup.exitButton.Tap();
        Assert.True(PlayerHost.RunUntil(() => FarmJobTests.Page<Popup_FactoryIngredient>() == null, 5));
    }

    static StructureController Farm(long idx) { return LandMgr.instance.GetObjectFromIndex(idx).GetComponent<StructureController>(); }
}

public class FarmJobTests : IClassFixture<FarmStart>
{
    readonly Player me;

    public FarmJobTests(FarmStart start) { me = start.Me; }

    public static T Page<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType(typeof(T)) as T; }

    static StructureController Building(long idx) { return LandMgr.instance.GetObjectFromIndex(idx).GetComponent<StructureController>(); }

    static void Run(Func<bool> cond) { Assert.True(PlayerHost.RunUntil(cond, 600)); }

    // The island's pick of a building: what PickController reports for one frame after a tap on it (the stand-in
    // engine has no touch screen to ray-cast from, so the picked object is set while the picker itself is held).
    public static void Pick(GameObject go)
    {
        PickController pick = ManagerBase<PickController>.instance;
        pick.enabled = false;
        typeof(PickController).GetProperty("clickObj").SetValue(pick, go);
        PlayerHost.Step();
        pick.GetClickObj();
        pick.enabled = true;
    }

    // Tapping the plant marker over an empty farm opens the crop list; tapping wheat plants it (4001).
    [Fact]
    public void PlantACrop()
    {
        StructureController farm = Building(2);
        int gold = Singleton<UserInfo>.instance.account.gold;
        farm.exclamation.markButton.Tap();
        Run(() => Page<CropsUIPage>() != null && Page<CropsUIPage>().scrollList.Count > 0);
        ((UIListItemContainer)Page<CropsUIPage>().scrollList.GetItem(0)).transform.Find("Background").GetComponent<BTButton>().Tap();
        Run(() => farm.farmInfo.plantsState == FarmBase.EPlantsState.SPROUT && farm.enabled);

        Crop crop = me.Crops.Single(c => c.Building == 2);
        Assert.Equal(1, crop.Type);
        Assert.True(crop.Finish > Commands.Now());
        Assert.Equal(gold - 5, Singleton<UserInfo>.instance.account.gold);
        Assert.Equal(me.Gold, Singleton<UserInfo>.instance.account.gold);
        // The island stays in planting mode for the other empty farms until its cancel button is tapped.
        Page<FarmingCancelPage>().closeButton.Tap();
        Assert.True(LandMgr.instance.IsNoneState());
    }

    // With less gold than the seed price the crop list shows the lack-of-money popup and nothing is sent.
    [Fact]
    public void PlantWithoutGoldIsRefused()
    {
        StructureController farm = Building(8);
        int gold = Singleton<UserInfo>.instance.account.gold;
        Singleton<UserInfo>.instance.account.gold = 3;
        me.Gold = 3;
        try
        {
            LandMgr.instance.selectedFarmObj = farm;
            farm.farmInfo.ClickEvent();
            Run(() => Page<CropsUIPage>() != null && Page<CropsUIPage>().scrollList.Count > 0);
            int crops = me.Crops.Count;
            ((UIListItemContainer)Page<CropsUIPage>().scrollList.GetItem(0)).transform.Find("Background").GetComponent<BTButton>().Tap();
            PlayerHost.RunUntil(() => false, 30);
            Assert.NotNull(Page<Popup_LackOfMoney>());
            Assert.Equal(crops, me.Crops.Count);
            Assert.Equal(3, me.Gold);
            Page<Popup_LackOfMoney>().exitButton.Tap();
            Page<CropsUIPage>().exitButton.Tap();
            PlayerHost.RunUntil(() => false, 5);
        }
        finally { Singleton<UserInfo>.instance.account.gold = gold; me.Gold = gold; }
    }

    // A harvest the server finds early (its clock says the crop still grows) is refused (451); the farm then asks for
    // its state again (3010) and shows the crop growing, with nothing added.
    [Fact]
    public void HarvestTheServerFindsEarlyIsRefused()
    {
        StructureController farm = Building(15);
        Run(() => farm.farmInfo.plantsState == FarmBase.EPlantsState.COMPLETE);
        Crop crop = me.Crops.Single(c => c.Building == 15);
        crop.Finish = Commands.Now() + 20;
        int wheat = InventoryMgr.instance.GetItemCount(301), serverWheat = me.Inventory.Where(i => i[0] == 301).Sum(i => i[1]);
        farm.harverst.harvestButton.Tap();
        // The refused harvest waits out its stand-by (20 s) before it fails and asks again.
        Assert.True(PlayerHost.RunUntil(() => farm.farmInfo.plantsState == FarmBase.EPlantsState.SPROUT && farm.enabled, 1200));

        Assert.Contains(crop, me.Crops);
        Assert.Equal(serverWheat, me.Inventory.Where(i => i[0] == 301).Sum(i => i[1]));
        Assert.Equal(wheat, InventoryMgr.instance.GetItemCount(301));
    }

    // Picking a growing farm opens its progress page; "immediately" and OK pay the pearls and ripen it (4002).
    [Fact]
    public void SpeedUpWithPearls()
    {
        StructureController farm = Building(3);
        int pearls = me.Pearl + me.BlackPearl;
        farm.farmInfo.ClickEvent();
        Run(() => Page<PopupTypeProgress_Renew>() != null);
        Page<PopupTypeProgress_Renew>().immediatelyButton.Tap();
        Run(() => Page<Popup_Allimmediate>() != null);
        Page<Popup_Allimmediate>().button1.Tap();
        Run(() => farm.farmInfo.plantsState == FarmBase.EPlantsState.COMPLETE && farm.enabled);

        Assert.True(me.Crops.Single(c => c.Building == 3).Finish <= Commands.Now());
        Assert.Equal(pearls - 1, me.Pearl + me.BlackPearl);
        Assert.Equal(me.Pearl + me.BlackPearl, Singleton<UserInfo>.instance.account.cash + Singleton<UserInfo>.instance.account.blackcash);
    }

    // The harvest marker over a ripe farm collects it (4005): the wheat goes into the inventory, with its gold and exp.
    [Fact]
    public void HarvestARipeCrop()
    {
        StructureController farm = Building(4);
        int wheat = InventoryMgr.instance.GetItemCount(301), serverWheat = me.Inventory.Single(i => i[0] == 301)[1], gold = me.Gold;
        Run(() => farm.farmInfo.plantsState == FarmBase.EPlantsState.COMPLETE);
        farm.harverst.harvestButton.Tap();
        Run(() => farm.farmInfo.plantsState == FarmBase.EPlantsState.SELECTPLANT && farm.enabled);

        Assert.DoesNotContain(me.Crops, c => c.Building == 4);
        Assert.Equal(wheat + 1, InventoryMgr.instance.GetItemCount(301));
        Assert.Equal(serverWheat + 1, me.Inventory.Single(i => i[0] == 301)[1]);
        Assert.Equal(gold + 10, me.Gold);
    }

    // Before the finish time a picked farm only shows its progress page; no harvest is asked for.
    [Fact]
    public void HarvestBeforeFinishIsNotSent()
    {
        StructureController farm = Building(7);
        farm.farmInfo.ClickEvent();
        Run(() => Page<PopupTypeProgress_Renew>() != null);
        PlayerHost.RunUntil(() => false, 30);
        Assert.True(farm.farmInfo.plantsState == FarmBase.EPlantsState.SPROUT || farm.farmInfo.plantsState == FarmBase.EPlantsState.INTERMEDIATE);
        Assert.Contains(me.Crops, c => c.Building == 7 && c.Finish > Commands.Now());
        Page<PopupTypeProgress_Renew>().exitButton.Tap();
        PlayerHost.RunUntil(() => false, 5);
    }

    // Picking an idle ranch with its feed in the inventory starts the milk (4006): the corn is used up.
    [Fact]
    public void StartARanchProduct()
    {
        StructureController ranch = Building(6);
        int corn = InventoryMgr.instance.GetItemCount(302), serverCorn = me.Inventory.Where(i => i[0] == 302).Sum(i => i[1]);
        ranch.farmInfo.ClickEvent();
        Run(() => ranch.farmInfo.plantsState == FarmBase.EPlantsState.SPROUT && ranch.enabled);

        Made made = me.Made.Single(m => m.Building == 6);
        Assert.Equal(1, made.Type);
        Assert.Equal(corn - 1, InventoryMgr.instance.GetItemCount(302));
        Assert.Equal(serverCorn - 1, me.Inventory.Where(i => i[0] == 302).Sum(i => i[1]));
    }

    // The server's dice fixed to one roll: 0 wins at any rate above 0, 99 loses at any rate under 100.
    class Dice : System.Random
    {
        readonly int roll;
        public Dice(int roll) { this.roll = roll; }
        public override int Next(int max) { return Math.Min(roll, max - 1); }
    }

    // Sets the server's dice: one fixed roll, or (null) random again.
    internal static void SetDice(int? roll)
    {
        typeof(Commands).GetField("random", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(PlayerHost.Server.Commands, roll == null ? new System.Random() : new Dice(roll.Value));
    }

    // Picking the smithy or mill opens its recipe list; "make" on the first crafts it (5005) with the server's dice
    // fixed: the bars race to the server's result, then its OK and the shop's X.
    static PopupTypeMakeProgress Craft(StructureController building, string kind, int roll)
    {
        SetDice(roll);
        try
        {
            LandMgr.instance.selectedFarmObj = building;
            building.farmInfo.ClickEvent();
            GameObject row = null;
            Run(() => (row = GameObject.Find(kind + "ListItem(Clone)")) != null);
            row.transform.Find("MakeBtn").GetComponent<BTButton>().Tap();
            Run(() => Page<PopupTypeMakeProgress>() != null);
            PopupTypeMakeProgress progress = Page<PopupTypeMakeProgress>();
            Assert.True(PlayerHost.RunUntil(() => (progress.successbar.Value >= 1f || progress.failbar.Value >= 1f) && progress.button1.controlIsEnabled, 3000));
            progress.button1.Tap();
            GameObject.Find(kind + "Btns(Clone)").transform.Find("0").GetComponent<UIRadioBtn>().Tap();
            Run(() => GUIControlMgr.instance.GetFullComponent<ShopPage>("UI_Prefab/Shop") == null);
            return progress;
        }
        finally { SetDice(null); }
    }

    // The sword (SuccessRate 80) on a winning roll: the iron is used up and the sword is in the inventory.
    [Fact]
    public void CraftAtTheSmithy()
    {
        int iron = InventoryMgr.instance.GetItemCount(306), serverIron = me.Inventory.Where(i => i[0] == 306).Sum(i => i[1]);
        PopupTypeMakeProgress progress = Craft(Building(11), "Smithy", 0);

        Assert.Equal(1f, progress.successbar.Value);
        Assert.Equal(1, InventoryMgr.instance.GetItemCount(113));
        Assert.Equal(iron - 2, InventoryMgr.instance.GetItemCount(306));
        Assert.Contains(me.Inventory, i => i[0] == 113 && i[1] == 1);
        Assert.Equal(serverIron - 2, me.Inventory.Where(i => i[0] == 306).Sum(i => i[1]));
    }

    // The same sword on a roll above its rate fails: the fail bar wins, the iron is used up and no sword is made.
    [Fact]
    public void CraftFailsByItsRate()
    {
        int iron = InventoryMgr.instance.GetItemCount(306), swords = InventoryMgr.instance.GetItemCount(113);
        PopupTypeMakeProgress progress = Craft(Building(11), "Smithy", 99);

        Assert.Equal(1f, progress.failbar.Value);
        Assert.True(progress.successbar.Value < 1f);
        Assert.Equal(swords, InventoryMgr.instance.GetItemCount(113));
        Assert.Equal(swords, me.Inventory.Where(i => i[0] == 113).Sum(i => i[1]));
        Assert.Equal(iron - 2, InventoryMgr.instance.GetItemCount(306));
        Assert.Equal(iron - 2, me.Inventory.Where(i => i[0] == 306).Sum(i => i[1]));
    }

    // The lumber mill's flower bed from two wood (a building item) is in the inventory.
    [Fact]
    public void CraftAtTheLumberMill()
    {
        Func<int, int> held = item => me.Inventory.Where(i => i[0] == item).Sum(i => i[1]);
        int wood = InventoryMgr.instance.GetItemCount(305), serverWood = held(305), beds = held(204);
        Craft(Building(16), "Lumbermill", 0);

        Assert.Equal(beds + 1, held(204));
        Assert.Equal(held(204), InventoryMgr.instance.GetItemCount(204));
        Assert.Equal(serverWood - 2, held(305));
        Assert.Equal(wood - 2, InventoryMgr.instance.GetItemCount(305));
    }

    // Picking the tree opens its work-spot page; tapping it sends a free woodcutter there (4006): the tree is being cut.
    [Fact]
    public void CutWoodAtAWorkSpot()
    {
        StructureController tree = Building(12);
        tree.farmInfo.ClickEvent();
        Run(() => Page<WorkFarmControllerPage>() != null);
        Page<WorkFarmControllerPage>().background_BTB.Tap();
        Run(() => tree.farmInfo.plantsState == FarmBase.EPlantsState.SPROUT);

        Made made = me.Made.Single(m => m.Building == 12);
        Assert.Equal(2, made.Type);
        Assert.True(made.Finish > Commands.Now());
        Assert.NotNull(ManagerBase<LandWorkerMgr>.instance.FindWorkingWorker(tree.gameObject));
    }

    // Picking the heart box opens it; a choice and OK open the box (4007), and OK again closes it. A finger pressed on
    // the other option without a tap chooses nothing.
    static void OpenHeartBox(Func<HeartBoxControllPage, UIButton> choice)
    {
        Pick(Building(13).gameObject);
        Run(() => Page<HeartBoxControllPage>() != null);
        HeartBoxControllPage box = Page<HeartBoxControllPage>();
        choice(box).Tap();
        UIButton other = choice(box) == box.Button1 ? box.Button2 : box.Button1;
        POINTER_INFO press = new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.PRESS, targetObj = other };
        other.OnInput(ref press);
        box.mOkButton.Tap();
        Run(() => box.selectedIndex == 3);
        box.mOkButton.Tap();
        Run(() => Page<HeartBoxControllPage>() == null);
    }

    // Hearts: 100 hearts are paid and what the box held is in the inventory.
    [Fact]
    public void OpenTheHeartBox()
    {
        int[] products = { 301, 302, 303, 304, 305, 306 };
        Func<int> held = () => me.Inventory.Where(i => products.Contains(i[0])).Sum(i => i[1]);
        int hearts = me.Heart, before = held();
        OpenHeartBox(box => box.Button1);

        Assert.Equal(hearts - 100, me.Heart);
        Assert.Equal(me.Heart, Singleton<UserInfo>.instance.account.heart);
        Assert.Equal(before + 1, held());
        foreach (int item in products) Assert.Equal(me.Inventory.Where(i => i[0] == item).Sum(i => i[1]), InventoryMgr.instance.GetItemCount(item));
    }

    // The key (item 400, held since the login): it is used up on both sides instead of hearts.
    [Fact]
    public void OpenTheHeartBoxWithAKey()
    {
        int hearts = me.Heart;
        Assert.Equal(1, InventoryMgr.instance.GetItemCount(400));
        OpenHeartBox(box => box.Button2);

        Assert.Equal(0, InventoryMgr.instance.GetItemCount(400));
        Assert.DoesNotContain(me.Inventory, i => i[0] == 400);
        Assert.Equal(hearts, me.Heart);
    }

    // The harvest marker over the gold statue collects the gold it made and starts its next round (4005, collect type 3).
    [Fact]
    public void CollectAnAutoDeco()
    {
        StructureController statue = Building(14);
        AutoFarmInfo auto = (AutoFarmInfo)statue.farmInfo;
        int gold = me.Gold;
        Run(() => auto.plantsState == FarmBase.EPlantsState.COMPLETE);
        statue.harverst.harvestButton.Tap();
        Run(() => auto.plantsState == FarmBase.EPlantsState.SPROUT && statue.enabled);

        Assert.Equal(gold + 20, me.Gold);
        Assert.Equal(me.Gold, Singleton<UserInfo>.instance.account.gold);
        Made next = me.Made.Single(m => m.Building == 14);
        Assert.True(next.Finish > Commands.Now());
        Assert.Equal(20, next.Count);
    }

    // Picking the idle bakery with wheat and milk in the inventory starts its bread recipe (4006); both are used up.
    [Fact]
    public void StartAFactoryRecipe()
    {
        StructureController bakery = Building(9);
        Func<int, int> held = item => me.Inventory.Where(i => i[0] == item).Sum(i => i[1]);
        int wheat = InventoryMgr.instance.GetItemCount(301), milk = InventoryMgr.instance.GetItemCount(303), serverWheat = held(301), serverMilk = held(303);
        bakery.farmInfo.ClickEvent();
        Run(() => bakery.farmInfo.plantsState == FarmBase.EPlantsState.SPROUT && bakery.enabled);

        Assert.Equal(2, me.Made.Single(m => m.Building == 9).Type);
        Assert.Equal(wheat - 2, InventoryMgr.instance.GetItemCount(301));
        Assert.Equal(milk - 1, InventoryMgr.instance.GetItemCount(303));
        Assert.Equal(serverWheat - 2, held(301));
        Assert.Equal(serverMilk - 1, held(303));
    }
}

// The level-up loads the next level's quests, so it runs on a start of its own.
public class FarmLevelStart : FarmStart { }

public class FarmLevelJobTests : IClassFixture<FarmLevelStart>
{
    readonly Player me;

    public FarmLevelJobTests(FarmLevelStart start) { me = start.Me; }

    // A harvest that brings the exp to the level's need (UserData NextExp) sends the level-up (1014) once: the server
    // and the HUD show the next level, and the farm and worker limits are the next level's (UserData FarmInfo).
    [Fact]
    public void HarvestReachingTheLevelsExpLevelsUp()
    {
        StructureController farm = LandMgr.instance.GetObjectFromIndex(4).GetComponent<StructureController>();
        Assert.True(PlayerHost.RunUntil(() => farm.farmInfo.plantsState == FarmBase.EPlantsState.COMPLETE, 600));
        UserInfo user = Singleton<UserInfo>.instance;
        int level = me.Level, sent = 0;
        me.Exp = user.config.nextExp - 1;
        PlayerHost.Server.Log = l => { if (l.Contains("\"cmd\":1014")) sent++; };
        farm.harverst.harvestButton.Tap();
        Assert.True(PlayerHost.RunUntil(() => user.account.level == level + 1, 600));
        PlayerHost.RunUntil(() => false, 60);

        Assert.Equal(1, sent);
        Assert.Equal(level + 1, me.Level);
        Assert.Equal(me.Exp, user.account.exp);
        Assert.Equal((level + 1).ToString(), MainHud.instance.statusInfo.LvObj.transform.Find("LevelText").GetComponent<SpriteText>().Text);
        Dictionary<string, string> row = PlayerHost.Server.Commands.Tables.Row("UserData.xml", "FarmInfo", level + 1, "level");
        Assert.Equal(Tables.Int(row, "available"), user.config.maxFarmCount);
        Assert.Equal(Tables.Int(row, "worker"), user.config.maxWorkerCount);
    }
}
