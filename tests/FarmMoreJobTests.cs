// More farm jobs from the in-process start as "farmer", on a start of their own (FarmStart with more seed):
// writing on a signboard and finishing a product at once with pearls.
using System;
using System.Linq;
using StandInPlayer;
using StandInServer;
using UnityEngine;
using Xunit;

// Besides FarmStart's account: two signboards (17 written "Welcome" before, 18 blank), a cow ranch (19) making milk and
// two old drums with eight friends' stamps each (20 holding drum reward row 1, 24 row 4), the cloud (21) with sixteen, a
// fishing hole (22) and an artifact (23), a second cloud (25) without stamps and 450 hearts, and a beaver (fishes) and a dragon (digs) among the workers.
public class FarmMoreStart : FarmStart
{
    protected override void Seed(long now)
    {
        foreach (int[] b in new[] { new[] { 17, 15, 0, 120 }, new[] { 18, 15, 0, 160 }, new[] { 19, 3, 0, 200 }, new[] { 20, 16, 0, 240 }, new[] { 21, 17, 0, 280 }, new[] { 22, 18, 40, 280 }, new[] { 23, 19, 80, 280 }, new[] { 24, 16, 40, 240 }, new[] { 25, 17, 80, 240 } })
            Me.Buildings.Add(new Building { Idx = b[0], Type = b[1], X = b[2], Z = b[3] });
        Me.Buildings.Single(b => b.Idx == 17).Board = "Welcome";
        Me.Buildings.Single(b => b.Idx == 20).Reward = 1;
        Me.Buildings.Single(b => b.Idx == 24).Reward = 4;
        Me.NextBuildingIdx = 26;
        Me.Heart = 450;
        Me.Workers.Add(new[] { 2, 1 });
        Me.Workers.Add(new[] { 3, 1 });
        for (long f = 10002; f < 10010; f++) { Me.Stamps.Add(new[] { 20, f }); Me.Stamps.Add(new[] { 24, f }); }
        for (long f = 10002; f < 10018; f++) Me.Stamps.Add(new[] { 21, f });
        Me.Made.Add(new Made { Building = 19, Type = 1, Count = 1, Finish = now + 100, Decay = now + 3700 });
    }

    // The old drums are signs, not structures (LoadMgr): the island is built when every other building is.
    protected override bool Built()
    {
        return Application.loadedLevel == (int)SceneType.Main && LandMgr.instance.isSceneLoaded
            && LandMgr.instance.structureList.Count >= Singleton<UserInfo>.instance.building.Count - 2;
    }
}

public class FarmMoreJobTests : IClassFixture<FarmMoreStart>
{
    readonly Player me;

    public FarmMoreJobTests(FarmMoreStart start) { me = start.Me; }

    static T Page<T>() where T : UnityEngine.Object { return FarmJobTests.Page<T>(); }

    static StructureController Building(long idx) { return LandMgr.instance.GetObjectFromIndex(idx).GetComponent<StructureController>(); }

    static void Run(Func<bool> cond) { Assert.True(PlayerHost.RunUntil(cond, 600)); }

    // A blank signboard's tooltip opens the writing page; the text typed, sent and confirmed is on the board (3011). The
    // board written before shows its text from the login (sboard_msg).
    [Fact]
    public void WriteOnASignboard()
    {
        BoardInfo written = Building(17).GetComponent<BoardInfo>(), board = Building(18).GetComponent<BoardInfo>();
        Assert.Equal("Welcome", written.boardTooltip.GetTooltipText());
        board.boardTooltip.backgroundButton.Tap();
        Run(() => Page<BoardInform>() != null);
        BoardInform page = Page<BoardInform>();
        PlayerHost.Step();   // its Start wires the buttons
        page.contentText.Type("Fresh eggs");
        page.sendButton.Tap();
        Run(() => Page<PopupTypeMakeWarning_BoardConfirm>() != null);
        PlayerHost.Step();
        Page<PopupTypeMakeWarning_BoardConfirm>().button1.Tap();
        Run(() => board.boardTooltip.GetTooltipText() == "Fresh eggs");

        Assert.Equal("Fresh eggs", me.Buildings.Single(b => b.Idx == 18).Board);
        Assert.Null(Page<BoardInform>());
    }

    // Picking a ranch while it makes milk opens its progress page; "immediately" and OK pay the pearls and the milk is
    // ready (4008).
    [Fact]
    public void FinishAProductAtOnce()
    {
        StructureController ranch = Building(19);
        int pearls = me.Pearl + me.BlackPearl;
        ranch.farmInfo.ClickEvent();
        Run(() => Page<PopupTypeProgress_Renew>() != null);
        PlayerHost.Step();   // the page's Start wires its buttons
        Page<PopupTypeProgress_Renew>().immediatelyButton.Tap();
        Run(() => Page<Popup_Allimmediate>() != null);
        PlayerHost.Step();
        Page<Popup_Allimmediate>().button1.Tap();
        Run(() => ranch.farmInfo.plantsState == FarmBase.EPlantsState.COMPLETE && ranch.enabled);

        Assert.True(me.Made.Single(m => m.Building == 19).Finish <= Commands.Now());
        Assert.Equal(pearls - 1, me.Pearl + me.BlackPearl);
        Assert.Equal(me.Pearl + me.BlackPearl, Singleton<UserInfo>.instance.account.cash + Singleton<UserInfo>.instance.account.blackcash);
    }

    // Picking an old drum with eight stamps opens its page; "open" opens it (4009): the drum rewards row it holds is in
    // both inventories (drum 20's two corn, drum 24's two black pearls), its stamps are used up and it waits for its next
    // day.
    [Fact]
    public void OpenTheOldDrums()
    {
        foreach (long idx in new long[] { 20, 24 })
        {
            DrumController drum = LandMgr.instance.GetSignObjFromIndex(idx).GetComponent<DrumController>();
            Building b = me.Buildings.Single(x => x.Idx == idx);
            int[] row = PlayerHost.Server.Data.DrumRewards.Single(r => r[0] == b.Reward);   // [row, item (0: black pearls), count, rate]
            Func<int> server = () => row[1] == 0 ? me.BlackPearl : me.Inventory.Where(i => i[0] == row[1]).Sum(i => i[1]);
            Func<int> client = () => row[1] == 0 ? Singleton<UserInfo>.instance.account.blackcash : InventoryMgr.instance.GetItemCount(row[1]);
            int held = client(), serverHeld = server();
            Assert.Equal(8, drum.GetSignCount());
            FarmJobTests.Pick(drum.gameObject);
            Run(() => Page<OldDrumControllPage>() != null);
            Page<OldDrumControllPage>().OpenBut.Tap();
            Run(() => drum.toggleMode == DrumController.ToggleMode.Immediately);

            Assert.Equal(held + row[2], client());
            Assert.Equal(serverHeld + row[2], server());
            Assert.DoesNotContain(me.Stamps, t => t[0] == idx);
            Assert.True(b.Finish > Commands.Now());
        }
    }

    // A ripe crop the server no longer holds (harvested elsewhere, its wheat already in the server's inventory): the
    // harvest is refused (4005, nothing planted), the farm is cleared and its product's count is asked for (5007), so the
    // client holds the wheat the server holds.
    [Fact]
    public void HarvestOfACropTheServerNoLongerHolds()
    {
        StructureController farm = Building(15);
        Run(() => farm.farmInfo.plantsState == FarmBase.EPlantsState.COMPLETE);
        me.Crops.RemoveAll(c => c.Building == 15);
        me.Inventory.Single(i => i[0] == 301)[1]++;
        farm.harverst.harvestButton.Tap();
        Run(() => farm.farmInfo.plantsState == FarmBase.EPlantsState.SELECTPLANT && InventoryMgr.instance.GetItemCount(301) == me.Inventory.Single(i => i[0] == 301)[1]);
    }

    // A gold statue kept in the inventory, placed on a free cell and confirmed, is built from the item (3008) and starts
    // what it makes (3007): the server makes its gold and the statue shows it growing.
    [Fact]
    public void StartAnAutoDecoPlacedFromTheInventory()
    {
        me.Inventory.Add(new[] { 208, 1 });
        InventoryMgr.instance.AddItem(208, 1);
        LandMgr.instance.StartBuild("deco02", 0, true);
        LandMgr.instance.makingObj.transform.position = new Vector3(-9, 0.04f, -9);
        PlayerHost.Step();
        PlayerHost.Step();
        UIButton ok = LandMgr.instance.bcPage.transform.FindChild("OkButton").GetComponent<UIButton>();
        typeof(PickController).GetProperty("firstUI").GetSetMethod(true).Invoke(ManagerBase<PickController>.instance, new object[] { ok.gameObject });   // the finger on it
        ok.Tap();
        AutoFarmInfo statue = null;
        Run(() => (statue = UnityEngine.Object.FindObjectsOfType(typeof(AutoFarmInfo)).Cast<AutoFarmInfo>()
            .FirstOrDefault(a => a.strCon.mBldgIdx > 0 && a.transform.position.x == -9)) != null && statue.plantsState == FarmBase.EPlantsState.SPROUT);

        Made made = me.Made.Single(m => m.Building == statue.strCon.mBldgIdx);
        Assert.Equal(20, made.Count);
        Assert.True(made.Finish > Commands.Now());
        Assert.DoesNotContain(me.Inventory, i => i[0] == 208);
    }

    // Picking the cloud opens its page and its stamp list (2033); with sixteen stamps "open" makes it rain (4011): the
    // growing corn is 30% of its grow time (36 s) nearer its harvest on the client and the server, with one rain sound,
    // the stamps are used up and the cloud rests.
    [Fact]
    public void OpenTheCloud()
    {
        CloudController cloud = LandMgr.instance.GetSignObjFromIndex(21).GetComponent<CloudController>();
        FarmInfo corn = Building(3).farmInfo;
        Crop crop = me.Crops.Single(c => c.Building == 3);
        long finish = crop.Finish;
        double left = corn.timer.totalTime;
        FarmJobTests.Pick(cloud.gameObject);
        Run(() => Page<CloudFactoryPage>() != null && cloud.GetSignCount() == 16);
        Page<CloudFactoryPage>().OpenBtn.Tap();
        Run(() => cloud.reuseTime > 0);
        PlayerHost.Step();

        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>(), s => s.transform.parent != null && s.transform.parent.name.StartsWith("Fx_Rain_Drop"));
        Assert.True(corn.timer.totalTime < left - 30);
        Assert.Equal(finish - 36, crop.Finish);
        Assert.DoesNotContain(me.Stamps, t => t[0] == 21);
        Assert.Equal(0, cloud.GetSignCount());
    }

    // An empty slot of the own cloud's page offers the owner's heart stamp for 200 hearts; OK stamps it (2035): the hearts
    // are paid on both sides, and the stamp is in the cloud's list (2033) when its page opens again.
    [Fact]
    public void HeartStampOnTheOwnCloud()
    {
        CloudController cloud = LandMgr.instance.GetSignObjFromIndex(25).GetComponent<CloudController>();
        FarmJobTests.Pick(cloud.gameObject);
        Run(() => Page<CloudFactoryPage>() != null);
        Page<CloudFactoryPage>().transform.FindChild("Button1").GetComponent<UIButton>().Tap();
        PopupTypeWarning ask = null;
        Run(() => (ask = Page<PopupTypeWarning>()) != null);
        PlayerHost.Step();   // its Start wires the buttons
        ask.button1.Tap();
        Run(() => cloud.GetSignCount() == 1 && Singleton<UserInfo>.instance.account.heart == 250);
        Assert.Equal(250, me.Heart);
        Assert.Single(me.Stamps, t => t[0] == 25);

        Page<CloudFactoryPage>().Close();
        PlayerHost.Step();
        FarmJobTests.Pick(cloud.gameObject);
        Run(() => Page<CloudFactoryPage>() != null);
        PlayerHost.RunUntil(() => false, 30);
        Assert.Equal(1, cloud.GetSignCount());
        Page<CloudFactoryPage>().Close();
        PlayerHost.Step();
    }

    // Picking the fishing hole opens its work-spot page; tapping it sends the beaver there (LandMgr.SendFishing, 4006):
    // the hole is being fished.
    [Fact]
    public void FishAtTheFishingHole() { SendToWork(22, 3, w => w.GetComponent<BeaverData>() != null); }

    // Picking the artifact opens its work-spot page; tapping it sends the dragon there (LandMgr.SendArtifact, 4006).
    [Fact]
    public void DigAtTheArtifact() { SendToWork(23, 4, w => w.GetComponent<WorkerDragonData>() != null); }

    static void SendToWork(long idx, int recipe, Func<WorkerActor, bool> kind)
    {
        StructureController spot = Building(idx);
        WorkerActor worker = null;
        Run(() => (worker = LandMgr.instance.workerActorList.FirstOrDefault(w => w != null && kind(w) && w.IsWorkAbleState())) != null);
        spot.farmInfo.ClickEvent();
        Run(() => Page<WorkFarmControllerPage>() != null);
        Page<WorkFarmControllerPage>().background_BTB.Tap();
        Run(() => spot.farmInfo.plantsState == FarmBase.EPlantsState.SPROUT);

        Made made = PlayerHost.Server.Data.Find(10001).Made.Single(m => m.Building == idx);
        Assert.Equal(recipe, made.Type);
        Assert.True(made.Finish > Commands.Now());
        Assert.Same(worker, ManagerBase<LandWorkerMgr>.instance.FindWorkingWorker(spot.gameObject));
    }

    // The smithy's "make at once" on the sword asks to pay the recipe's pearls (PopupTypeMakeWarning); OK crafts it
    // (5005 paid in pearls) on a winning roll: the pearls are paid, the sword is in the inventory and the iron is untouched.
    [Fact]
    public void CraftAtOnceWithPearls()
    {
        Func<int, int> held = item => me.Inventory.Where(i => i[0] == item).Sum(i => i[1]);
        int pearls = me.Pearl + me.BlackPearl, iron = held(306), swords = held(113);
        int cash = Tables.Int(PlayerHost.Server.Commands.Tables.Row("RecipeData.xml", "BlackSmith_Product", 1), "cash");
        FarmJobTests.SetDice(0);   // a winning roll
        FarmJobTests.Pick(Building(11).gameObject);
        GameObject row = null;
        Run(() => (row = GameObject.Find("SmithyListItem(Clone)")) != null);
        row.transform.Find("MakeImmediateBtn").GetComponent<BTButton>().Tap();
        Run(() => Page<PopupTypeMakeWarning>() != null);
        PlayerHost.Step();   // its Start wires the buttons
        Page<PopupTypeMakeWarning>().button1.Tap();
        Run(() => Page<PopupTypeMakeProgress>() != null);
        PopupTypeMakeProgress progress = Page<PopupTypeMakeProgress>();
        Assert.True(PlayerHost.RunUntil(() => progress.successbar.Value >= 1f && progress.button1.controlIsEnabled, 3000));
        progress.button1.Tap();
        GameObject.Find("SmithyBtns(Clone)").transform.Find("0").GetComponent<UIRadioBtn>().Tap();   // the shop's X

        Assert.Equal(pearls - cash, me.Pearl + me.BlackPearl);
        Assert.Equal(swords + 1, held(113));
        Assert.Equal(held(113), InventoryMgr.instance.GetItemCount(113));
        Assert.Equal(iron, held(306));
        FarmJobTests.SetDice(null);
    }
}
