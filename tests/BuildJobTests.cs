// Jobs of the buildings: place a building from the shop, let it finish or finish it with pearls, move,
// sell, upgrade, store it and build it from the item. Each runs from the in-process start (server and player to the
// Main scene), drives the handler a tap reaches, runs frames until the reply is handled, and checks the client's
// state and the server's. The engine stand-in has no touch input and no physics, so PickController never sees a
// control or the ground under a finger: a tap on a control sets PickController.firstUI to it first (what the UI ray
// gives for a finger on it), and a drag of the build preview sets the preview's position.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using StandInPlayer;
using UnityEngine;
using Xunit;

public class BuildStart : IDisposable
{
	public BuildStart()
	{
		PlayerHost.Start(new PlayerOptions { WithServer = true, GameServer = "http://127.0.0.1:0", Fresh = true, DataRoot = Path.Combine(Path.GetTempPath(), "build-jobs-" + Guid.NewGuid().ToString("N")) });
		// Players past the quests (QuestTable 1-3): no quest story page opens over the island and holds its camera.
		foreach (StandInServer.Player p in PlayerHost.Server.Data.Players) p.Quests.Done.AddRange(new long[] { 1, 2, 3 });
		Assert.True(PlayerHost.RunUntil(PlayerHost.MainBuilt, 3000), "the start reaches the island");
		StartTests.CloseAttendance();
	}

	public void Dispose() { PlayerHost.Stop(); }
}

public class BuildJobTests : IClassFixture<BuildStart>
{
	static StandInServer.Player Me { get { return PlayerHost.Server.Data.Find(Singleton<UserInfo>.instance.account.uidx); } }
	static UserInfo.UserAccountInfo Account { get { return Singleton<UserInfo>.instance.account; } }
	static LandMgr Land { get { return ManagerBase<LandMgr>.instance; } }
	static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }
	static void Frames(int n) { for (int i = 0; i < n; i++) PlayerHost.Step(); }
	static bool Until(Func<bool> cond) { return PlayerHost.RunUntil(cond, 600); }

	// A finger on the control: the UI ray's first hit, then the tap.
	static void Tap(AutoSpriteControlBase control)
	{
		typeof(PickController).GetProperty("firstUI").GetSetMethod(true).Invoke(ManagerBase<PickController>.instance, new object[] { control.gameObject });
		control.Tap();
	}

	// A finger on a building of the island: the pick's click object (PickController is off while the island is idle,
	// LandUpdater; it keeps the click for LandMgr's update).
	static BuildControllPage PickOnIsland(StructureBase building)
	{
		PickController pick = ManagerBase<PickController>.instance;
		bool was = pick.enabled;
		pick.enabled = false;
		typeof(PickController).GetProperty("clickObj").GetSetMethod(true).Invoke(pick, new object[] { building.gameObject });
		Frames(3);
		pick.enabled = was;
		return Land.bcPage;
	}

	// The HUD's redesign button turns redesign mode on; the HUD is hidden then, and the cancel page's button turns it off.
	static void ToggleRedesign()
	{
		if (Land.state == LandMgr.EBuildState.BuildState_Redesign) Tap(Find<RedesignCancelPage>().closeButton);
		else Tap(MainHud.instance.navi.redesignButton);
		Frames(2);
	}

	static StructureController Building(long idx)
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(StructureController)).Cast<StructureController>().FirstOrDefault(s => s.mBldgIdx == idx);
	}

	// The construction dummy of a building kind.
	static DummyInfo Dummy(string key)
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(DummyInfo)).Cast<DummyInfo>().FirstOrDefault(d => d.structureInfo.keyString == key);
	}

	// The finish-now popup's pearl button (DummyInfo.ClickDelegate -> Popup_Allimmediate), until the dummy is gone.
	static void FinishNow(DummyInfo dummy)
	{
		string key = dummy.structureInfo.keyString;
		dummy.ClickDelegate();
		Frames(1);
		Tap(Find<Popup_Allimmediate>().button1);
		Assert.True(Until(() => Dummy(key) == null));
	}

	static UIButton Button(BuildControllPage page, string name) { return page.transform.FindChild(name).GetComponent<UIButton>(); }

	// The HUD's store button and the shop's category tab, until its list is up (the shop's list pool holds one item per
	// entry of decoList2, MainSceneState: Shop_Deco2s has as many rows as the longest tab).
	static ShopPage OpenShop(int category)
	{
		Tap(MainHud.instance.navi.StoreButton);
		Frames(2);
		ShopPage shop = Find<ShopPage>();
		Tap(shop.mBtnObj.GetComponent<ShopBtns>().mbtns.First(b => b.name == category.ToString()));
		Assert.True(Until(() => shop.mScrolllist.Count > 0));
		Frames(1);
		return shop;
	}

	static BTButton Listed(ShopPage shop, int item) { return (BTButton)shop.mScrolllist.GetItem(item).transform.FindChild("Base").GetComponent<BTButton>(); }

	// The buildings that a tab lists.
	static string[] Tab(int category)
	{
		ShopPage shop = OpenShop(category);
		string[] keys = Enumerable.Range(0, shop.mScrolllist.Count).Select(i => ((DATAINFO)Listed(shop, i).data).keyString).ToArray();
		CloseShop(shop);
		return keys;
	}

	// The building picked in the shop (ShopPage.SelectedBuilditem -> LandMgr.StartBuild), its preview dragged to
	// (x, z); the placing page comes up over it.
	static BuildControllPage Place(int category, float x, float z, int item = 0)
	{
		Tap(Listed(OpenShop(category), item));
		Land.makingObj.transform.position = new Vector3(x, 0.04f, z);
		Frames(2);
		return Land.bcPage;
	}

	[Fact]
	public void PlaceOnAFreeCellBuildsItAndPaysForIt()
	{
		int gold = Me.Gold, count = Me.Buildings.Count;
		BuildControllPage page = Place((int)ShopPage.Btn.farming, -6, -6);
		Tap(Button(page, "OkButton"));
		StructureController placed = null;
		Assert.True(Until(() => (placed = Land.structureList.FirstOrDefault(s => s.mBldgIdx > 0 && s.structureInfo.keyString == "farm01" && s.transform.position.x == -6)) != null));

		StandInServer.Building built = Me.Buildings.First(b => b.Idx == placed.mBldgIdx);
		Assert.Equal(count + 1, Me.Buildings.Count);
		Assert.Equal(placed.structureInfo.buildingType, built.Type);
		Assert.Equal(-60, built.X);
		Assert.Equal(-60, built.Z);
		Assert.Equal(gold - placed.structureInfo.price, Me.Gold);
		Assert.True(Until(() => Account.gold == Me.Gold));
	}

	[Fact]
	public void PlaceOnAnOccupiedCellIsRefused()
	{
		int gold = Me.Gold, count = Me.Buildings.Count;
		// The town hall stands at the island's centre.
		BuildControllPage page = Place((int)ShopPage.Btn.farming, 0, 0);
		Assert.False(Button(page, "OkButton").controlIsEnabled);
		Tap(Button(page, "OkButton"));
		Frames(30);
		Assert.Equal(count, Me.Buildings.Count);
		Assert.Equal(gold, Me.Gold);
		Tap(Button(page, "CancelButton"));
		Frames(2);
		Assert.True(Land.IsNoneState());
	}

	static void CloseShop(ShopPage shop)
	{
		Tap(shop.mBtnObj.GetComponent<ShopBtns>().mbtns.First(b => b.name == "0"));
		Frames(2);
	}

	[Fact]
	public void BuyWithoutEnoughGoldIsRefused()
	{
		// A player with 10 gold (a field costs 50).
		int gold = Me.Gold, count = Me.Buildings.Count;
		Me.Gold = Account.gold = 10;
		try
		{
			ShopPage shop = OpenShop((int)ShopPage.Btn.farming);
			Tap(Listed(shop, 0));
			Frames(2);
			Assert.True(Land.makingObj == null);
			Popup_LackOfMoney popup = Find<Popup_LackOfMoney>();
			Assert.NotNull(popup);
			Assert.Equal(count, Me.Buildings.Count);
			Assert.Equal(10, Me.Gold);
			Tap(popup.exitButton);
			Frames(1);
			CloseShop(shop);

			// The client still counts 2000 gold, the server 10: the server refuses the field (3001), and the placed
			// field is taken away with the one build count it took when its stand-by (20 s) fails, with the refusal in a
			// message box.
			int fields = Singleton<LimitBuildMgr>.instance.GetCount("farm01");
			Account.gold = 2000;
			Tap(Button(Place((int)ShopPage.Btn.farming, -12, -8), "OkButton"));
			Assert.True(PlayerHost.RunUntil(() => Account.gold == 10 && Land.IsNoneState(), 1200));
			Tap(Find<PopupTypeWarning>().button1);
			Frames(3);
			Assert.Equal(fields, Singleton<LimitBuildMgr>.instance.GetCount("farm01"));
			Assert.Equal(count, Me.Buildings.Count);
		}
		finally { Me.Gold = Account.gold = gold; }
	}

	[Fact]
	public void BuyOverTheBuildLimitIsRefused()
	{
		// The blacksmith may stand once (Shop_Industry_Gs LimitBuilding 1): the first is placed, the second refused.
		// (A player who can pay for it: 800 gold.)
		Me.Gold = Account.gold = Math.Max(Me.Gold, 2000);
		if (Singleton<LimitBuildMgr>.instance.GetCount("smith01") == 0)
		{
			Tap(Button(Place((int)ShopPage.Btn.industry, -6, 6), "OkButton"));
			Assert.True(Until(() => Dummy("smith01") != null && Dummy("smith01").mBldgIdx > 0));
			FinishNow(Dummy("smith01"));   // its worker is free again for the other jobs
		}
		int gold = Me.Gold, count = Me.Buildings.Count;
		// The shop greys the blacksmith out (ShopPage.CheckBuyLevel: limit reached): its tap starts no build.
		ShopPage shop = OpenShop((int)ShopPage.Btn.industry);
		BTButton item = Listed(shop, 0);
		Assert.False(item.controlIsEnabled);
		Tap(item);
		Frames(30);
		Assert.True(Land.makingObj == null);
		Assert.True(Land.IsNoneState());
		Assert.Equal(count, Me.Buildings.Count);
		Assert.Equal(gold, Me.Gold);
		CloseShop(shop);
	}

	[Fact]
	public void FinishWithPearlsEndsTheBuildNow()
	{
		// The bakery takes 30 s to build: it stands as a construction dummy with its timer.
		int pearls = Me.Pearl + Me.BlackPearl;
		Tap(Button(Place((int)ShopPage.Btn.factory, 6, -6), "OkButton"));
		DummyInfo dummy = null;
		Assert.True(Until(() => (dummy = Dummy("factory01")) != null && dummy.mBldgIdx > 0));
		StandInServer.Building b = Me.Buildings.First(x => x.Idx == dummy.mBldgIdx);
		Assert.True(b.Finish > StandInServer.Commands.Now());

		FinishNow(dummy);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType(typeof(StructureController)).Cast<StructureController>(), s => s.mBldgIdx == b.Idx && s.structureInfo.keyString == "factory01");
		Assert.Equal(0, b.Finish);
		Assert.Equal(pearls - 1, Me.Pearl + Me.BlackPearl);
		Assert.True(Until(() => Account.cash + Account.blackcash == Me.Pearl + Me.BlackPearl));
	}

	[Fact]
	public void UpgradeTheTownHallPaysAndRaisesTheTech()
	{
		// A player who can pay the next hall's price (base02, 5000 gold).
		Me.Gold = Account.gold = 6000;
		StructureController hall = Land.MainCastleStrCon;
		long idx = hall.mBldgIdx;
		// The hall's pick opens the upgrade popup (StructureController.ClickObj); its upgrade button upgrades it.
		FarmJobTests.Pick(hall.gameObject);
		Tap(Find<PopupTypeUpgrade>().button);
		Assert.True(Until(() => Account.tech == 2 && Account.gold == 1000));
		Assert.Equal(2, Me.Tech);
		Assert.Equal(1000, Me.Gold);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType(typeof(StructureController)).Cast<StructureController>(), s => s.mBldgIdx == idx && s.structureInfo.keyString == "base02");
	}

	[Fact]
	public void BuildFromAnInventoryItemUsesTheItem()
	{
		// A field kept in the inventory (as storing one puts it there): its slot on the buildings tab, then the page's
		// Use button (InventoryPage.UseButtonClick -> LandMgr.StartBuild with the item), dragged to a free cell and
		// confirmed (3008).
		Me.Inventory.Add(new[] { 201, 1 });
		Singleton<InventoryMgr>.instance.AddItem(201, 1);
		int count = Me.Buildings.Count, held = Singleton<InventoryMgr>.instance.GetItemCount(201), serverHeld = Me.Inventory.Where(i => i[0] == 201).Sum(i => i[1]);
		UIStateToggleBtn slot;
		InventoryPage page = ShopJobTests.OpenInventory((int)InventoryMgr.ItemGroup.Deco, 201, out slot);
		ShopJobTests.Press(slot);
		Assert.True(page.mUseBtn.controlIsEnabled);
		page.mUseBtn.Tap();
		Land.makingObj.transform.position = new Vector3(-9, 0.04f, -9);
		Frames(2);
		Tap(Button(Land.bcPage, "OkButton"));
		StructureController placed = null;
		Assert.True(Until(() => (placed = UnityEngine.Object.FindObjectsOfType(typeof(StructureController)).Cast<StructureController>().FirstOrDefault(s => s.mBldgIdx > 0 && s.transform.position.x == -9)) != null));

		StandInServer.Building built = Me.Buildings.First(b => b.Idx == placed.mBldgIdx);
		Assert.Equal(count + 1, Me.Buildings.Count);
		Assert.Equal("farm01", placed.structureInfo.keyString);
		Assert.Equal(placed.structureInfo.buildingType, built.Type);
		Assert.Equal(-90, built.X);
		Assert.Equal(serverHeld - 1, Me.Inventory.Where(i => i[0] == 201).Sum(i => i[1]));
		Assert.Equal(held - 1, Singleton<InventoryMgr>.instance.GetItemCount(201));
	}

	[Fact]
	public void MoveInRedesignModeKeepsTheNewPlace()
	{
		// The field at (8, 0) (server index 3) is picked in redesign mode, dragged to (10, 8) and confirmed.
		StructureController farm = Building(3);
		ToggleRedesign();
		Assert.Equal(LandMgr.EBuildState.BuildState_Redesign, Land.state);
		BuildControllPage page = PickOnIsland(farm);
		Land.makingObj.transform.position = new Vector3(10, 0.04f, 8);
		Frames(1);
		Tap(Button(page, "OkButton"));
		Assert.True(Until(() => Me.Buildings.First(b => b.Idx == 3).X == 100 && ManagerBase<StandByMgr>.instance.Find(3005, 3) == null));
		Assert.Equal(80, Me.Buildings.First(b => b.Idx == 3).Z);
		Assert.Equal(new Vector3(10, 0.04f, 8), farm.transform.position);
		ToggleRedesign();
		Assert.True(Land.IsNoneState());
	}

	[Fact]
	public void RedesignCancelPageLeavesRedesignMode()
	{
		ToggleRedesign();
		Assert.NotNull(Find<RedesignCancelPage>());
		Assert.False(MainHud.instance.navi.gameObject.activeSelf);
		ToggleRedesign();
		Assert.True(Land.IsNoneState());
		Assert.Null(Find<RedesignCancelPage>());
		Assert.True(MainHud.instance.navi.gameObject.activeSelf);
	}

	[Fact]
	public void SellInRedesignModePaysTheSellCost()
	{
		// The flower bed (server index 5, sells for 10 gold): its sell button, then the sell popup's confirm.
		int gold = Me.Gold;
		StructureController bed = Building(5);
		ToggleRedesign();
		BuildControllPage page = PickOnIsland(bed);
		Tap(Button(page, "SellButton"));
		Frames(1);
		PopupTypeBuildSell popup = Find<PopupTypeBuildSell>();
		// PopupController.CreateBuildSellPopup labels button1 "cancel" and button2 "sell", but BuildControllPage binds
		// the sale to button1.
		Tap(popup.button1);
		Assert.True(Until(() => !Me.Buildings.Any(b => b.Idx == 5) && Building(5) == null));
		Assert.Equal(gold + 10, Me.Gold);
		Assert.True(Until(() => Account.gold == Me.Gold));
		ToggleRedesign();
	}

	[Fact]
	public void StoreInRedesignModePutsItInTheInventory()
	{
		// The field at (4, 4) (server index 4) goes into the inventory as one field item (201).
		int held = Me.Inventory.Where(i => i[0] == 201).Sum(i => i[1]), count = Singleton<InventoryMgr>.instance.GetItemCount(201);
		StructureController farm = Building(4);
		ToggleRedesign();
		BuildControllPage page = PickOnIsland(farm);
		Tap(Button(page, "InvenButton"));
		Assert.True(Until(() => !Me.Buildings.Any(b => b.Idx == 4) && Building(4) == null));
		Assert.Equal(held + 1, Me.Inventory.Where(i => i[0] == 201).Sum(i => i[1]));
		Assert.Equal(count + 1, Singleton<InventoryMgr>.instance.GetItemCount(201));
		ToggleRedesign();
	}

	[Fact]
	public void LetTheBuildFinishOnItsTimer()
	{
		// The farming and factory tabs list each of their buildings; the cow ranch, the farming tab's second, takes 10 s.
		// A worker builds it on the dummy's timer; when the time is over the dummy asks the server to end it (3002).
		// Frames are paced to the wall clock here, because the server keeps real time.
		Assert.Equal(new[] { "farm01", "ranch01" }, Tab((int)ShopPage.Btn.farming));
		Assert.Equal(new[] { "factory01", "job01" }, Tab((int)ShopPage.Btn.factory));
		int gold = Me.Gold;
		Tap(Button(Place((int)ShopPage.Btn.farming, -12, 2, 1), "OkButton"));
		DummyInfo dummy = null;
		Assert.True(Until(() => (dummy = Dummy("ranch01")) != null && dummy.mBldgIdx > 0));
		Assert.Equal(gold - 200, Me.Gold);
		long idx = dummy.mBldgIdx;
		Assert.True(Me.Buildings.First(b => b.Idx == idx).Finish > 0);
		DateTime end = DateTime.UtcNow.AddSeconds(30);
		while (Building(idx) == null && DateTime.UtcNow < end)
		{
			PlayerHost.Step();
			System.Threading.Thread.Sleep((int)(EngineHost.FrameStep * 1000) + 1);
		}
		Assert.Equal("ranch01", Building(idx).structureInfo.keyString);
		Assert.Equal(0, Me.Buildings.First(b => b.Idx == idx).Finish);
	}
}
