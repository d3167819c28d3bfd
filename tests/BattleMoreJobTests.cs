// More boss-battle jobs: a potion used in the fight (7003 with 107), the special skill once the points fill
// its three grades (7004), a resurrection (7003 with 108), and the result page's re-battle and home buttons. One start
// for the class, from the in-process start (BattleJobTests.cs's Battle helpers); the seed gives the account one potion,
// one resurrection and a full skill gauge. The tests run in the order they are written, in one fight until the last.
using System;
using System.IO;
using System.Linq;
using StandInPlayer;
using UnityEngine;
using Xunit;

public class BattleItemsStart : IDisposable
{
	public StandInServer.Player Me;

	public BattleItemsStart()
	{
		PlayerHost.Start(new PlayerOptions { WithServer = true, GameServer = "http://127.0.0.1:0", Fresh = true,
			DataRoot = Path.Combine(Path.GetTempPath(), "battle-items-" + Guid.NewGuid().ToString("N")) });
		Me = PlayerHost.Server.Data.Find(10001);
		Me.BattleRecords["1"] = 120;
		Me.Inventory.RemoveAll(i => i[0] == 107);
		Me.Inventory.RemoveAll(i => i[0] == 108);
		Me.Inventory.Add(new[] { 107, 1 });
		Me.Inventory.Add(new[] { 108, 1 });
		Me.Fight.SkillPoint = 99;
		Assert.True(PlayerHost.RunUntil(PlayerHost.MainBuilt, 3000), "the start reaches the island");
		StartTests.CloseAttendance();
		PlayerHost.RunUntil(() => false, 30);
	}

	public void Dispose() { PlayerHost.Stop(); }
}

[TestCaseOrderer("CrewDeclarationOrder", "Tests")]
public class BattleMoreJobTests : IClassFixture<BattleItemsStart>
{
	readonly StandInServer.Player me;

	public BattleMoreJobTests(BattleItemsStart start) { me = start.Me; }

	static GameControllerAlvevik FightUnderWay()
	{
		GameControllerAlvevik game = Battle.Fight();
		Assert.True(Battle.Until(() => game.currentState == GameControllerAlvevik.GameState.Update, 600));
		Battle.Frames(2);
		return game;
	}

	// With one potion held the button is on; its tap (7003 with 107) heals each living hero by 40% of the maximum and
	// the potion is gone on both sides.
	[Fact]
	public void PotionHealsTheTeam()
	{
		GameControllerAlvevik game = FightUnderWay();
		BattlePagePanel panel = game.battlePanel;
		Assert.Equal(1, Battle.User.battles.numPotion);
		Assert.True(panel.potionBtn.controlIsEnabled);
		BaseActor hero = MessageDispatcher.Instance.vikingList[0];
		hero.pawnBaseData.hp = hero.pawnBaseData.maxHp / 4;
		panel.potionBtn.Tap();
		Assert.True(Battle.Until(() => Battle.User.battles.numPotion == 0, 100));
		Assert.True(hero.pawnBaseData.hp > hero.pawnBaseData.maxHp / 2, "healed: " + hero.pawnBaseData.hp);
		Assert.Equal(0, Singleton<InventoryMgr>.instance.GetItemCount(107));
		Assert.Equal(0, me.Inventory.Single(i => i[0] == 107)[1]);
		Battle.Frames(2);
		Assert.False(panel.potionBtn.controlIsEnabled);
	}

	// The full gauge (99 points, 7005) lights the special skill at its third grade; its tap (7004) spends the points on
	// both sides and the strike takes 20% of the boss's maximum HP.
	[Fact]
	public void SpecialSkillAtTheThirdGrade()
	{
		GameControllerAlvevik game = FightUnderWay();
		BattlePagePanel panel = game.battlePanel;
		Assert.True(Battle.Until(() => panel.specialToggleBtn.controlIsEnabled && panel.specialToggleBtn.StateNum == 2, 30));
		PawnBaseData boss = game.bossActors[0].pawnBaseData;
		int hp = boss.hp;
		panel.specialToggleBtn.Tap();
		Assert.True(Battle.Until(() => me.Fight.SkillPoint < 33 && Battle.User.battles.skillPoint < 33, 100));
		Assert.True(Battle.Until(() => boss.hp <= hp - boss.maxHp / 5, 300), "the strike lands: " + boss.hp);
		Assert.False(panel.specialToggleBtn.controlIsEnabled);
	}

	// A hero falls to the boss's blow (an AttackEvent through the dispatcher, as the boss's attacks reach it); the
	// resurrection button then shows, its tap offers the revive on the fallen hero, and that tap (7003 with 108) brings
	// the hero back and spends the resurrection on both sides.
	[Fact]
	public void ResurrectionBringsAFallenHeroBack()
	{
		GameControllerAlvevik game = FightUnderWay();
		BattlePagePanel panel = game.battlePanel;
		Assert.Equal(1, Battle.User.battles.numResurrection);
		Assert.True(MessageDispatcher.Instance.vikingList.Count > 1, "a second hero keeps the fight going");
		BattleActor hero = (BattleActor)MessageDispatcher.Instance.vikingList[0];
		MessageDispatcher.Instance.Discharge(hero, game.bossActors[0], new AttackEvent(hero.pawnBaseData.maxHp * 10, EDamageType.Physical));
		Assert.True(Battle.Until(() => hero.IsDie(), 60), "the hero falls");
		Assert.True(Battle.Until(() => panel.resurrectionBtn.gameObject.activeSelf && panel.resurrectionBtn.controlIsEnabled, 10));
		panel.resurrectionBtn.Tap();
		Assert.True(Battle.Until(() => hero.regenButton.controlState == UIButton.CONTROL_STATE.NORMAL, 10), "the revive is offered");
		hero.regenButton.Tap();
		Assert.True(Battle.Until(() => !hero.IsDie(), 300), "the hero is back");
		Assert.Equal(0, Battle.User.battles.numResurrection);
		Assert.Equal(0, Singleton<InventoryMgr>.instance.GetItemCount(108));
		Assert.Equal(0, me.Inventory.Single(i => i[0] == 108)[1]);
	}

	// The fight runs to its result page; re-battle opens the lobby's helper pick for the same boss (7001 starts the
	// rematch from there), and after it the home button leads back to the island.
	[Fact]
	public void ResultPageReBattleAndHome()
	{
		GameControllerAlvevik game = Battle.Fight();
		BattleResultPanel result = Battle.Result(game);
		result.transform.Find("BattleBtnGroup/ReBattleBtn").GetComponent<UIButton>().Tap();
		FriendSelectPanel helpers = null;
		Assert.True(Battle.Until(() => Battle.Scene == SceneType.CombatLobby && (helpers = Battle.Find<FriendSelectPanel>()) != null, 900), "the helper pick opens");
		Assert.Null(Battle.Find<MonsterSelectPanel>());
		Assert.Equal(Singleton<BattleMgr>.instance.m_ReBattleMonsterIdx, helpers.monsterIndex);

		// The same boss again from the helper pick: Jun's hero (or none, while his helper lock lasts) and the battle button.
		Battle.Frames(30);
		UIListItemContainer jun = UnityEngine.Object.FindObjectsOfType(typeof(UIListItemContainer)).Cast<UIListItemContainer>()
			.First(b => ((UserInfo.FriendInfo)b.data).name == "Jun");
		jun.transform.Find("BaseBTN").GetComponent<UIButton>().Tap();
		Battle.Frames(1);
		helpers.battleBtn.Tap();
		Assert.True(Battle.Until(() => Battle.Scene == SceneType.Battle_Pig && (game = Battle.Find<GameControllerAlvevik>()) != null && !game.isBattleEnd, 600), "the rematch starts");
		Assert.Equal(1, me.Fight.Monster);
		Battle.Result(game).transform.Find("BattleBtnGroup/MyHomeBtn").GetComponent<UIButton>().Tap();
		Assert.True(Battle.Until(() => Battle.Scene == SceneType.Main && PlayerHost.MainBuilt(), 900), "the island comes back");
	}
}
