// Jobs of the boss battles: the combat lobby from the HUD, the boss and helper pick that starts a fight
// (7001), the fight simulated on the frame loop to its result (7002 -> 7007, rewards) and back to the lobby, and the
// refusals the code makes (no hero, no potion left). Each class starts the server and the player in-process to the
// Main scene (the seed may change the account's server state before the login), drives the taps the jobs' entries
// reach, runs frames until the replies are handled, and checks the client's and the server's state.
using System;
using System.IO;
using System.Linq;
using StandInPlayer;
using UnityEngine;
using Xunit;

public class BattleStart : IDisposable
{
	public StandInServer.Player Me;

	// hero: the account keeps its hero (false: the account has none). The battle tutorial counts as done (a best
	// time against monster 1), so the lobby opens without the tutorial prompt. usable: the account's usable battle
	// index (2 opens the first boss's Normal).
	public BattleStart() : this(true) { }

	protected BattleStart(bool hero, int usable = 0)
	{
		PlayerHost.Start(new PlayerOptions { WithServer = true, GameServer = "http://127.0.0.1:0", Fresh = true,
			DataRoot = Path.Combine(Path.GetTempPath(), "battle-jobs-" + Guid.NewGuid().ToString("N")) });
		Me = PlayerHost.Server.Data.Find(10001);
		Me.BattleRecords["1"] = 120;
		Me.Battle[0] = usable;
		if (!hero) Me.Heroes.Clear();
		Seed();
		Assert.True(PlayerHost.RunUntil(PlayerHost.MainBuilt, 3000), "the start reaches the island");
		StartTests.CloseAttendance();
		PlayerHost.RunUntil(() => false, 30);
	}

	// What a start of its own changes in the account before the login (BattleBossJobTests.cs).
	protected virtual void Seed() { }

	public void Dispose() { PlayerHost.Stop(); }
}

public class NoHeroStart : BattleStart
{
	public NoHeroStart() : base(false) { }
}

public class NormalOpenStart : BattleStart
{
	public NormalOpenStart() : base(true, 2) { }
}

static class Battle
{
	public static bool Until(Func<bool> cond, int frames = 600) { return PlayerHost.RunUntil(cond, frames); }
	public static void Frames(int n) { PlayerHost.RunUntil(() => false, n); }
	public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType(typeof(T)) as T; }
	public static UserInfo User { get { return Singleton<UserInfo>.instance; } }
	public static SceneType Scene { get { return (SceneType)Application.loadedLevel; } }
	public static bool HelperLocked;

	// The HUD's battle button (NavigationMenuBar.battleButtonClick).
	public static void TapHudBattle()
	{
		NavigationMenuBar hud = null;
		Assert.True(Until(() => (hud = Find<NavigationMenuBar>()) != null, 100), "the HUD is up");
		Assert.True(Singleton<GameInfo>.instance.clickUIObj == null, "no page over the HUD: " + Singleton<GameInfo>.instance.clickUIObj);
		hud.battle.Tap();
	}

	// The boss pick page of the lobby, from the island or from wherever in the lobby the program is.
	public static MonsterSelectPanel Lobby()
	{
		if (Scene == SceneType.Main) TapHudBattle();
		FriendSelectPanel helpers = Find<FriendSelectPanel>();
		if (Scene == SceneType.CombatLobby && helpers != null && Find<MonsterSelectPanel>() == null) helpers.cancelBtn.Tap();
		MonsterSelectPanel page = null;
		Assert.True(Until(() => Scene == SceneType.CombatLobby && (page = Find<MonsterSelectPanel>()) != null, 900), "the boss pick page is open");
		Frames(5);
		return page;
	}

	// The lobby's boss (0: Boss Pig, MonsterInfo row 1) on Easy (mode 1: Normal, its row 2), a friend's hero as helper
	// (Jun's warrior), then the page's battle button (7001).
	public static GameControllerAlvevik Fight(int boss = 0, string helper = "Jun", int mode = 0)
	{
		GameControllerAlvevik game = Find<GameControllerAlvevik>();
		if (game != null && !game.isBattleEnd) return game;
		MonsterSelectPanel bosses = Lobby();
		bosses.monsterBtns[boss].Tap();
		new[] { bosses.easyBtn, bosses.normalBtn }[mode].Tap();
		Frames(1);
		bosses.battleBtn.Tap();
		FriendSelectPanel helpers = null;
		Assert.True(Until(() => (helpers = Find<FriendSelectPanel>()) != null, 100), "the helper pick page is open");
		Frames(30);
		UIListItemContainer jun = UnityEngine.Object.FindObjectsOfType(typeof(UIListItemContainer)).Cast<UIListItemContainer>()
			.First(b => ((UserInfo.FriendInfo)b.data).name == helper);
		HelperLocked = ((UserInfo.FriendInfo)jun.data).didBattleTime + 86400 > Battle.User.timestamp;
		jun.transform.Find("BaseBTN").GetComponent<UIButton>().Tap();
		Frames(1);
		helpers.battleBtn.Tap();
		Assert.True(Until(() => Scene == SceneType.Battle_Pig + boss && (game = Find<GameControllerAlvevik>()) != null, 600), "the boss's scene is loaded");
		return game;
	}

	// The fight to its result page (7002, 7007), a few frames on it.
	public static BattleResultPanel Result(GameControllerAlvevik game)
	{
		Assert.True(Until(() => game.isBattleEnd, 9000), "the fight ends");
		BattleResultPanel result = null;
		Assert.True(Until(() => (result = Find<BattleResultPanel>()) != null, 900), "the result page opens");
		Frames(5);
		return result;
	}

	// The fight to its result page, a result for each hero of the fight, then the page's lobby button.
	public static void RunToResult(GameControllerAlvevik game, StandInServer.Player me)
	{
		BattleResultPanel result = Result(game);
		Assert.Equal(me.Fight.Heroes.Length, User.battles.resultInfoList.herolist.Count);
		result.transform.Find("BattleBtnGroup/BattleMapBtn").GetComponent<UIButton>().Tap();
	}
}

public class BattleEntryTests : IClassFixture<BattleStart>
{
	readonly StandInServer.Player me;

	public BattleEntryTests(BattleStart start) { me = start.Me; }

	// The HUD's battle button: 7005 (battle info), the CombatLobby scene and its boss pick page.
	[Fact]
	public void HudBattleButtonOpensTheCombatLobby()
	{
		Battle.TapHudBattle();
		MonsterSelectPanel page = null;
		Assert.True(Battle.Until(() => Battle.Scene == SceneType.CombatLobby && (page = Battle.Find<MonsterSelectPanel>()) != null, 900));
		// The lobby loads without waiting for 7005's reply: its counts are there once the reply is handled.
		Assert.True(Battle.Until(() => Battle.User.battles.maxBattleCount > 0, 300), "the battle info (7005) is handled");
		Assert.Equal(me.Fight.Count, Battle.User.battles.battleCount);
		Assert.Equal(me.Fight.MaxCount, Battle.User.battles.maxBattleCount);
		Assert.Equal(5, page.monsterBtns.Length);
	}
}

public class BattleNoHeroTests : IClassFixture<NoHeroStart>
{
	public BattleNoHeroTests(NoHeroStart start) { }

	// With no hero the battle button opens the hero prompt instead (PopupTypeHero, state None) and stays on the island.
	[Fact]
	public void NoHeroGetsTheHeroPromptAndStaysOnTheIsland()
	{
		Assert.Empty(Battle.User.heros);
		Battle.TapHudBattle();
		Assert.True(Battle.Until(() => Battle.Find<PopupTypeHero>() != null, 30), "the hero prompt opens");
		Battle.Frames(30);
		Assert.Equal(SceneType.Main, Battle.Scene);
		Assert.Null(Battle.Find<MonsterSelectPanel>());
	}
}

public class BattleJobTests : IClassFixture<BattleStart>
{
	readonly StandInServer.Player me;

	public BattleJobTests(BattleStart start) { me = start.Me; }

	// Boss, difficulty and a friend's hero picked in the lobby; 7001 starts the fight in the boss's scene with the
	// team (own hero first) against the boss of the row.
	[Fact]
	public void BossAndHelperPickStartsTheFight()
	{
		Battle.Lobby();
		int left = me.Fight.Count;
		GameControllerAlvevik game = Battle.Fight();
		Assert.Equal(left - 1, me.Fight.Count);
		Assert.Equal(me.Fight.Cur, Battle.User.battles.curIndex);
		Assert.Equal(1, me.Fight.Monster);
		// Jun's hero (9) joins unless a fight earlier in this run set his 24-hour helper lock.
		long[] team = Battle.User.battles.teamInfo.Select(t => t.hero.hIdx).ToArray();
		Assert.Equal(Battle.HelperLocked ? new long[] { 1 } : new long[] { 1, 9 }, team);
		Assert.Equal(team, me.Fight.Heroes);
		Assert.Equal(team.Length, MessageDispatcher.Instance.vikingList.Count);
		Assert.Equal("BossPigActor", game.bossActors[0].GetType().Name);
		Assert.Equal(500, game.bossActors[0].pawnBaseData.maxHp);
	}

	// The potion button with no potion left is disabled (BattlePagePanel.Update), so a tap sends no 7003.
	[Fact]
	public void PotionWithNoneLeftIsRefused()
	{
		GameControllerAlvevik game = Battle.Fight();
		Assert.True(Battle.Until(() => game.currentState == GameControllerAlvevik.GameState.Update, 600));
		Battle.Frames(2);
		BattlePagePanel panel = game.battlePanel;
		Assert.Equal(0, Battle.User.battles.numPotion);
		Assert.False(panel.potionBtn.controlIsEnabled);
		int[] hp = MessageDispatcher.Instance.vikingList.Select(v => v.pawnBaseData.hp).ToArray();
		panel.potionBtn.Tap();
		Battle.Frames(1);
		Assert.Equal(hp, MessageDispatcher.Instance.vikingList.Select(v => v.pawnBaseData.hp).ToArray());
		Assert.Equal(0, Battle.User.battles.numPotion);
		Assert.DoesNotContain(me.Inventory, i => i[0] == 107 && i[1] != 0);
	}

	// The fight runs on the frame loop until the boss or the team falls (or time runs out); 7002 reports the
	// simulation's outcome, 7007 brings the result and rewards (the result page), and its lobby button leads back.
	[Fact]
	public void FightRunsToItsResultAndTheLobbyComesBack()
	{
		GameControllerAlvevik game = Battle.Fight();
		int gold = me.Gold, exp = me.Exp, iron = me.Inventory.Where(i => i[0] == 306).Sum(i => i[1]);
		Assert.True(Battle.Until(() => game.isBattleEnd, 9000), "the fight ends");
		bool bossDown = game.bossActors[0].IsDie();
		Assert.True(bossDown || MessageDispatcher.Instance.vikingList.All(v => v.IsDie()) || game.remainingGameTime < 0);
		BattleResultPanel result = null;
		Assert.True(Battle.Until(() => (result = Battle.Find<BattleResultPanel>()) != null, 900), "the result page opens");

		UserInfo.BattleResultInfo mine = Battle.User.battles.resultInfoList.herolist[0];
		Assert.Equal(bossDown, mine.isWin);
		Assert.Equal(bossDown ? 2 : 1, me.Fight.Win);
		Assert.Equal(me.Fight.Heroes.Length, Battle.User.battles.resultInfoList.herolist.Count);
		Assert.Equal(gold + mine.gold, me.Gold);
		Assert.Equal(exp + mine.exp, me.Exp);
		Assert.Equal(me.Gold, Battle.User.account.gold);
		if (bossDown)
		{
			Assert.True(mine.gold > 0 && mine.exp > 0);
			Assert.Equal(iron + 1, me.Inventory.Where(i => i[0] == 306).Sum(i => i[1]));
			Assert.Equal(1, Battle.User.battles.resultInfoList.itemlist[306]);
			Assert.Equal(2, Battle.User.battles.usableBattleIndex);
			Assert.Equal(2, me.Battle[0]);
		}

		Battle.Frames(5);
		result.transform.Find("BattleBtnGroup/BattleMapBtn").GetComponent<UIButton>().Tap();
		Assert.True(Battle.Until(() => Battle.Scene == SceneType.CombatLobby && Battle.Find<MonsterSelectPanel>() != null, 900), "the lobby comes back");
	}
}

public class BattleModeTests : IClassFixture<NormalOpenStart>
{
	readonly StandInServer.Player me;

	public BattleModeTests(NormalOpenStart start) { me = start.Me; }

	// The lobby's Normal button (its method to invoke, ClickNormalButton) picks the Normal row: 7001 starts MonsterInfo
	// row 2 and its boss has that row's hit points.
	[Fact]
	public void NormalStartsTheNormalRow()
	{
		GameControllerAlvevik game = Battle.Fight(mode: 1);
		Assert.Equal(2, me.Fight.Monster);
		Assert.Equal(StandInServer.Tables.Int(PlayerHost.Server.Commands.Tables.Row("MonsterInfo.xml", "Monster", 2), "Hp"), game.bossActors[0].pawnBaseData.maxHp);
	}
}
