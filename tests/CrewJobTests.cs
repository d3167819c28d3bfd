// Jobs of the island's crew: workers, heroes, island monsters, level-up, part-time help (alba). Each class
// starts the server and the player in-process to the Main scene once (its seed sets the account's server state before
// the login); each test drives the tap the job's entry reaches, runs frames until the reply is handled, and checks the
// client's and the server's state.
// The engine stand-in has no touch input or ray casts, so a pick on the island is given the way PickController
// reports one (its clickObj) and the script that reads the pick runs its handler.
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandInPlayer;
using StandInServer;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

// One start for the class. The account as the server keeps it before the login: level 10 (3 workers allowed) with
// 2 workers and a worker house, exp enough for level 11, 700 gold, no hero yet, an iron sword in the inventory and two
// island monsters (one paying 50 gold, one a black pearl).
// The tests run in the order they are written: the hero jobs need the hired hero, and the hero upgrades spend the
// gold that is left after the worker hire.
public class CrewStart : IDisposable
{
	public StandInServer.Player Me;

	public CrewStart()
	{
		PlayerHost.Start(new PlayerOptions { WithServer = true, GameServer = "http://127.0.0.1:0", Fresh = true,
			DataRoot = Path.Combine(Path.GetTempPath(), "crew-jobs-" + Guid.NewGuid().ToString("N")) });
		Me = PlayerHost.Server.Data.Find(10001);
		Me.Level = 10;
		Me.Exp = 1000;
		Me.Gold = 700;
		Me.Buildings.Add(new Building { Idx = Me.NextBuildingIdx++, Type = 6, X = 120, Z = 0 });
		Me.Workers = new List<int[]> { new[] { 1, 2 } };
		Me.Heroes.Clear();
		Me.Inventory.Add(new[] { 113, 1 });
		Me.LandMobs = new List<int> { 2, 3 };
		Assert.True(PlayerHost.RunUntil(PlayerHost.MainBuilt, 3000), "the start reaches the island");
		PlayerHost.RunUntil(() => false, 30);
	}

	public void Dispose() { PlayerHost.Stop(); }
}

public class CrewDeclarationOrder : ITestCaseOrderer
{
	public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> cases) where T : ITestCase
	{
		return cases.OrderBy(c => c.TestMethod.Method.ToRuntimeMethod().MetadataToken);
	}
}

[TestCaseOrderer("CrewDeclarationOrder", "Tests")]
public class CrewJobTests : IClassFixture<CrewStart>
{
	readonly StandInServer.Player me;

	public CrewJobTests(CrewStart start) { me = start.Me; }

	static bool Until(Func<bool> cond, int frames = 600) { return PlayerHost.RunUntil(cond, frames); }
	static void Frames(int n) { PlayerHost.RunUntil(() => false, n); }
	static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType(typeof(T)) as T; }
	static UserInfo User { get { return Singleton<UserInfo>.instance; } }

	// The island pick: PickController reports obj as clicked, then the script that reads the pick handles it.
	static void Pick(GameObject obj, object reader, string handler)
	{
		typeof(PickController).GetField("<clickObj>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ManagerBase<PickController>.instance, obj);
		reader.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(reader, null);
	}

	// Taps the worker house and the worker01 row of the hire page it opens.
	static void TapHireWorker01()
	{
		GameObject house = ManagerBase<LandMgr>.instance.CheckWorkerEmployPage();
		Pick(house, house.GetComponent<StructureController>(), "Update");
		WorkerEmployPage page = null;
		Assert.True(Until(() => (page = Find<WorkerEmployPage>()) != null && page.scrollList.Count > 0, 10));
		Frames(1);
		IUIListObject row = page.scrollList.items.First(i => ((TableInfo.WorkerInfo)((UIListItemContainer)i).Data).keyString == "worker01");
		row.transform.FindChild("Background").GetComponent<UIButton>().Tap();
	}

	static void CloseHirePage()
	{
		WorkerEmployPage page = Find<WorkerEmployPage>();
		if (page != null) page.exitButton.Tap();
		Frames(1);
	}

	// Hires worker01 (100 gold) from the worker house until the level's limit, then the next hire is refused.
	[Fact]
	public void HireWorkers_UpToTheLevelsLimit()
	{
		int limit = ((TableInfo.FarmsInfo)Singleton<TableInfo>.instance.farmTable[User.account.level]).workerLevel;
		Assert.True(User.totalWorkerCount < limit);
		while (User.totalWorkerCount < limit)
		{
			int count = User.WorkerCount, gold = User.account.gold;
			TapHireWorker01();
			PopupTypeWarning confirm = null;
			Assert.True(Until(() => (confirm = Find<PopupTypeWarning>()) != null, 10));
			Frames(1);
			confirm.button1.Tap();
			Assert.True(Until(() => User.WorkerCount == count + 1));
			Assert.Equal(gold - 100, User.account.gold);
			Assert.Equal(count + 1, GameObject.FindGameObjectsWithTag("worker").Length);
			Assert.Equal(count + 1, me.Workers.Single(w => w[0] == 1)[1]);
			Assert.Equal(gold - 100, me.Gold);
			Frames(10);
		}
		// At the limit the row is locked and the page takes no action: no confirmation, no request.
		int atLimit = User.WorkerCount, goldNow = User.account.gold;
		TapHireWorker01();
		Frames(30);
		Assert.Null(Find<PopupTypeWarning>());
		Assert.Equal(atLimit, User.WorkerCount);
		Assert.Equal(goldNow, User.account.gold);
		Assert.Equal(atLimit, me.Workers.Single(w => w[0] == 1)[1]);
		Assert.Equal(goldNow, me.Gold);
		CloseHirePage();
	}

	// Tapping a worker opens its page; Sell and the confirmation dismiss it (9005 with -1).
	[Fact]
	public void FireWorker_FromItsPage()
	{
		int count = User.WorkerCount;
		WorkerActor worker = null;
		Assert.True(Until(() => (worker = GameObject.FindGameObjectsWithTag("worker").Select(w => w.GetComponent<PawnBaseData>().ActorOwner as WorkerActor)
			.FirstOrDefault(w => w.IsClickAbleState())) != null));
		Pick(worker.gameObject, ManagerBase<LandMgr>.instance, "LandUpdate");
		WorkerControllPage page = null;
		Assert.True(Until(() => (page = Find<WorkerControllPage>()) != null, 10));
		Frames(1);
		page.transform.FindChild("SellButton").GetComponent<UIButton>().Tap();
		PopupTypeWarning confirm = null;
		Assert.True(Until(() => (confirm = Find<PopupTypeWarning>()) != null, 10));
		Frames(1);
		confirm.button1.Tap();
		Assert.True(Until(() => User.WorkerCount == count - 1));
		Assert.Equal(count - 1, User.totalWorkerCount);
		Assert.Equal(count - 1, me.Workers.Single(w => w[0] == 1)[1]);
		Frames(10);
	}

	// With no hero, the hero altar's pick (LandMgr.OpenHeroSelectPage) offers to hire one; Warrior and OK on the
	// hire page send 6001 and the hero comes to the island wearing its base pieces.
	[Fact]
	public void HireHero()
	{
		Assert.Empty(User.heros);
		ManagerBase<LandMgr>.instance.OpenHeroSelectPage();
		PopupTypeHero offer = null;
		Assert.True(Until(() => (offer = Find<PopupTypeHero>()) != null, 10));
		Frames(1);
		offer.button1.Tap();
		HeroSelectPanel page = null;
		Assert.True(Until(() => (page = Find<HeroSelectPanel>()) != null, 10));
		Frames(1);
		page.charRadioBtns.First(b => b.name == "Warrior").Tap();
		page.okBtn.Tap();
		Assert.True(Until(() => User.heros.Count == 1));
		UserInfo.HeroInfo hero = User.heros[0];
		Hero kept = me.Heroes.Single();
		Assert.Equal(kept.Idx, hero.hIdx);
		Assert.Equal(1, hero.type);
		Assert.NotNull(hero.obj.GetComponent<WarriorActor>());
		Assert.Equal(new[] { 110, 111, 112 }, new[] { hero.helmetType, hero.armorType, hero.weaponType });
		Assert.Equal(new[] { 1, 110, 111, 112 }, new[] { kept.Type, kept.Helmet, kept.Armor, kept.Weapon });
		// The hero's entrance plays, then it walks the island.
		Assert.True(Until(() => hero.obj.GetComponent<WarriorActor>().StateMachine.currentState is BaseActor.PatrolState));
	}

	static TemplePage OpenTemple()
	{
		ManagerBase<LandMgr>.instance.OpenHeroSelectPage();
		TemplePage page = null;
		Assert.True(Until(() => (page = Find<TemplePage>()) != null, 10));
		Frames(1);
		return page;
	}

	static void CloseTemple(TemplePage page)
	{
		page.mExitBtn.Tap();
		Frames(1);
	}

	// In the temple the attack upgrade goes through its confirmation (6003) while the gold covers the next level's
	// price (100, 200, 300 ...); when it does not, the upgrade button stays off and nothing is asked or charged.
	[Fact]
	public void UpgradeHero_UntilThePriceIsMoreThanTheGold()
	{
		TemplePage page = OpenTemple();
		UIRadioBtn attack = page.mUpgradeBtns.First(b => b.name == "ATKUpgrade");
		BTButton upgrade = page.mUpgradeBtn.transform.FindChild("Btn").GetComponent<BTButton>();
		int atk = User.heros[0].atk, gold = User.account.gold, price;
		Assert.True(NextAttackPrice() <= gold);
		while ((price = NextAttackPrice()) <= gold)
		{
			attack.Tap();
			upgrade.Tap();
			PopupTypeWarning confirm = null;
			Assert.True(Until(() => (confirm = Find<PopupTypeWarning>()) != null, 10));
			Frames(1);
			confirm.button1.Tap();
			Assert.True(Until(() => me.Heroes[0].Atk == atk + 1));
			Frames(2);
			Assert.Equal(++atk, User.heros[0].atk);
			Assert.Equal(gold -= price, User.account.gold);
			Assert.Equal(gold, me.Gold);
		}
		attack.Tap();
		upgrade.Tap();
		Frames(30);
		Assert.Null(Find<PopupTypeWarning>());
		Assert.Equal(atk, User.heros[0].atk);
		Assert.Equal(gold, User.account.gold);
		Assert.Equal(atk, me.Heroes[0].Atk);
		Assert.Equal(gold, me.Gold);
		CloseTemple(page);
	}

	static int NextAttackPrice()
	{
		return ((TableInfo.HeroUpgradeDataInfo)Singleton<TableInfo>.instance.heroUpgradeDataTable[User.heros[0].atk + 1]).atk;
	}

	// In the temple's equipment tab the iron sword is picked and equipped (6004): the hero wears it and the
	// wooden sword goes back to the inventory.
	[Fact]
	public void EquipHero()
	{
		TemplePage page = OpenTemple();
		page.mStateBtns.First(b => b.name == "1001").Tap();
		UIStateToggleBtn box = page.mEquipObj.GetComponentsInChildren<UIStateToggleBtn>().First(b => b.Data != null && ((TableInfo.EquipItemInfo)b.Data).type == 113);
		box.Tap();
		page.mEquipBtn.transform.FindChild("Btn").GetComponent<BTButton>().Tap();
		Assert.True(Until(() => User.heros[0].weaponType == 113));
		Assert.True(User.heros[0].obj.transform.FindChild("sword02").renderer.enabled);
		Assert.False(User.heros[0].obj.transform.FindChild("sword01").renderer.enabled);
		Assert.Equal(113, me.Heroes[0].Weapon);
		Assert.DoesNotContain(me.Inventory, i => i[0] == 113);
		Assert.Contains(me.Inventory, i => i[0] == 112 && i[1] == 1);
		Assert.Equal(0, InventoryMgr.instance.GetEquipmentList(1).Count(e => e.Value.type == 113));
		Assert.Equal(1, InventoryMgr.instance.GetEquipmentList(1).Count(e => e.Value.type == 112));
		CloseTemple(page);
	}

	// Tapping an island monster: each tap hits it for 15 and sends the hero at it; once it dies the kill is reported
	// (9003) and it is removed from the island. Two monsters of different rows of the monster rewards: each pays its
	// row's gold and black pearls on the server, and the client adds the same for the reward type the server names.
	[Fact]
	public void KillIslandMonster()
	{
		LandMonManager mgr = LandMonManager.Instance;
		foreach (int type in new[] { 2, 3 })
		{
			int[] row = PlayerHost.Server.Data.LandMobRewards.Single(r => r[0] == type);
			Assert.True(mgr.landMonList.Count > 0);
			int count = mgr.landMonList.Count, alive = me.LandMobs.Count, gold = User.account.gold, serverGold = me.Gold;
			int black = User.account.blackcash, serverBlack = me.BlackPearl;
			LandMonActor actor = mgr.landMonList[0].monsterObj.GetComponent<LandMonActor>();
			Assert.True(Until(() =>
			{
				if (!actor.IsDie()) Pick(actor.gameObject, mgr, "CheckPick");
				return mgr.landMonList.Count == count - 1;
			}, 1200));
			Assert.Equal(gold + row[1], User.account.gold);
			Assert.Equal(serverGold + row[1], me.Gold);
			Assert.Equal(black + row[2], User.account.blackcash);
			Assert.Equal(serverBlack + row[2], me.BlackPearl);
			Assert.Equal(alive - 1, me.LandMobs.Count);
		}
	}

	// The level-up report (1014): the server moves the account to the next level and the client takes the level, the
	// exp and the next level's limits.
	[Fact]
	public void LevelUpReport()
	{
		int level = User.account.level;
		ManagerBase<LandMgr>.instance.SendLevelUpInfo();
		int nextExp = Singleton<TableInfo>.instance.userExpDataTable[level + 1].nextExp;
		Assert.True(Until(() => User.config.nextExp == nextExp));
		Assert.Equal(level + 1, User.account.level);
		Assert.Equal(level + 1, me.Level);
		Assert.Equal(me.Exp, User.account.exp);
		Assert.Equal(((TableInfo.FarmsInfo)Singleton<TableInfo>.instance.farmTable[level + 1]).workerLevel, User.config.maxWorkerCount);
	}
}

// Part-time help (alba) on the farmer's own island. The account as the server keeps it before the login: the bakery
// with Mina's name on it and a loaf in the oven, Mina's request to help there still waiting (status 0), and two replies to
// show (Mina's finished help, Jun's reply that waits for an answer).
public class CrewAlbaStart : IDisposable
{
	public StandInServer.Player Me, Mina;
	public long Bakery;

	public CrewAlbaStart()
	{
		PlayerHost.Start(new PlayerOptions { WithServer = true, GameServer = "http://127.0.0.1:0", Fresh = true,
			DataRoot = Path.Combine(Path.GetTempPath(), "crew-alba-" + Guid.NewGuid().ToString("N")) });
		Me = PlayerHost.Server.Data.Find(10001);
		Mina = PlayerHost.Server.Data.Find(10002);
		long now = Commands.Now();
		Bakery = Me.NextBuildingIdx++;
		Me.Buildings.Add(new Building { Idx = Bakery, Type = 4, X = 160, Z = 0, Fidx = Mina.Uidx, FriendName = Mina.Nickname });
		Me.Made.Add(new Made { Building = Bakery, Type = 2, Finish = now + 60, Count = 1, Decay = now + 3660 });   // 120 s bread, half baked
		Me.AlbaSlaves.Add(new long[] { Bakery, Mina.Uidx, 0 });
		Mina.AlbaMasters.Add(new long[] { Me.Uidx, 0, Bakery, now - 100 });
		Me.AlbaReports.Add(new long[] { 3, 101, Mina.Uidx, 5, 20, 1 });   // Mina's help is done: 5 exp, 20 gold, 1 heart
		Me.AlbaReports.Add(new long[] { 4, 102, 10003, 0, 0, 0 });        // Jun's reply still waits for an answer
		Assert.True(PlayerHost.RunUntil(PlayerHost.MainBuilt, 3000), "the start reaches the island");
		PlayerHost.RunUntil(() => false, 30);
	}

	public void Dispose() { PlayerHost.Stop(); }
}

[TestCaseOrderer("CrewDeclarationOrder", "Tests")]
public class CrewAlbaTests : IClassFixture<CrewAlbaStart>
{
	readonly CrewAlbaStart start;

	public CrewAlbaTests(CrewAlbaStart start) { this.start = start; }

	// When the island is up the replies are shown (alba_response_list); OK marks them read (1056): the finished help
	// leaves the list on both sides, the reply that still waits for an answer stays.
	[Fact]
	public void AlbaReport_ReadAll()
	{
		PopupTypeAlbaReport report = UnityEngine.Object.FindObjectOfType(typeof(PopupTypeAlbaReport)) as PopupTypeAlbaReport;
		Assert.NotNull(report);
		AlbaReportItem done = report.scroll.items.OfType<AlbaReportItem>().Single(i => ((UserInfo.AlbaResponseInfo)i.data).Status == 3);
		Assert.Equal(start.Mina.Nickname, done.mName.Text);
		Assert.Equal("20", done.reward2.Text);
		report.btn.Tap();
		Assert.True(PlayerHost.RunUntil(() => start.Me.AlbaReports.Count == 1, 600));
		Assert.Equal(4, start.Me.AlbaReports[0][0]);
		Assert.Equal(4, Singleton<UserInfo>.instance.AlbaResponseList.Single().Status);
		PlayerHost.RunUntil(() => false, 2);
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(PopupTypeAlbaReport)));
	}

	// The helper's badge on the bakery shows Mina's waiting request; a tap on it (the UI pick is the badge's button)
	// opens her request, and taking her on sends 2037 with 2: she stays on the bakery on both sides.
	[Fact]
	public void AnswerAlba_TakeTheHelperOn()
	{
		StructureController bakery = ManagerBase<LandMgr>.instance.GetObjectFromIndex(start.Bakery).GetComponent<StructureController>();
		Assert.Equal(0, Singleton<UserInfo>.instance.Alba_SlaveList[start.Bakery]);
		PlayerTooltipPage badge = bakery.playerTooltip;
		Assert.Equal(start.Mina.Uidx, badge.fidx);
		typeof(PickController).GetField("<firstUI>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ManagerBase<PickController>.instance, badge.mimageButton.gameObject);
		badge.mimageButton.Tap();
		PopupTypeAlba_Renew ask = null;
		Assert.True(PlayerHost.RunUntil(() => (ask = UnityEngine.Object.FindObjectOfType(typeof(PopupTypeAlba_Renew)) as PopupTypeAlba_Renew) != null, 10));
		Assert.Equal(start.Mina.Nickname, ask.mFriendName.Text);
		PlayerHost.RunUntil(() => false, 1);
		ask.button1.Tap();
		int status = -1;
		Assert.True(PlayerHost.RunUntil(() => Singleton<UserInfo>.instance.Alba_SlaveList.TryGetValue(start.Bakery, out status) && status == 2, 600));
		Assert.Equal(2, start.Me.AlbaSlaves.Single(a => a[0] == start.Bakery)[2]);
		Assert.Equal(2, start.Mina.AlbaMasters.Single(m => m[2] == start.Bakery)[1]);
		Assert.Equal(start.Mina.Uidx, start.Me.Buildings.Single(b => b.Idx == start.Bakery).Fidx);
	}

	// Mina taken on (the test before): a tap on her badge shows her help under way (PopupTypeProgressSocial) with her
	// name and the loaf's time on its bar; OK closes it.
	[Fact]
	public void AlbaAtWork_ShowsItsProgress()
	{
		StructureController bakery = ManagerBase<LandMgr>.instance.GetObjectFromIndex(start.Bakery).GetComponent<StructureController>();
		Assert.Equal(2, Singleton<UserInfo>.instance.Alba_SlaveList[start.Bakery]);
		PlayerTooltipPage badge = bakery.playerTooltip;
		typeof(PickController).GetField("<firstUI>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ManagerBase<PickController>.instance, badge.mimageButton.gameObject);
		badge.mimageButton.Tap();
		PopupTypeProgressSocial work = null;
		Assert.True(PlayerHost.RunUntil(() => (work = UnityEngine.Object.FindObjectOfType(typeof(PopupTypeProgressSocial)) as PopupTypeProgressSocial) != null, 10));
		PlayerHost.RunUntil(() => false, 2);
		Assert.Equal(start.Mina.Nickname, work.mName.Text);
		Assert.InRange(work.progressBar.Value, 0.01f, 0.99f);
		work.button1.Tap();
		Assert.True(PlayerHost.RunUntil(() => UnityEngine.Object.FindObjectOfType(typeof(PopupTypeProgressSocial)) == null, 5));
	}
}
