// Boss battles with the other hero classes and bosses: the player's own Wizard with the friend Mina's Archer
// as helper, the lobby's second boss once a first win has unlocked it, and a fight paused and given up. One start
// (BattleJobTests.cs's start and Battle helpers); the seed makes the account's hero a Wizard and unlocks the Bear King
// (usable battle index 10).
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleBossStart : BattleStart
{
	protected override void Seed()
	{
		Me.Heroes[0].Type = (int)CharClass.Wizard;
		Me.Battle[0] = 10;
	}
}

public class BattleBossJobTests : IClassFixture<BattleBossStart>
{
	readonly StandInServer.Player me;

	public BattleBossJobTests(BattleBossStart start) { me = start.Me; }

	// The own Wizard and Mina's Archer (hero 7) fight Boss Pig, hit it, and reach the result page.
	[Fact]
	public void WizardAndArcherHelperFightToTheResult()
	{
		GameControllerAlvevik game = Battle.Fight(0, "Mina");
		Assert.Equal(new[] { CharClass.Wizard, CharClass.Archer }, MessageDispatcher.Instance.vikingList.Select(v => v.pawnBaseData.charClass).ToArray());
		Assert.Equal(new long[] { 1, 7 }, me.Fight.Heroes);
		Battle.RunToResult(game, me);
		Assert.True(game.bossActors[0].pawnBaseData.hp < game.bossActors[0].pawnBaseData.maxHp, "the heroes hit the boss");
	}

	// The lobby's second boss (the Bear King, MonsterInfo row 10) is fought in its scene to the result page.
	[Fact]
	public void SecondBossIsFoughtToTheResult()
	{
		GameControllerAlvevik game = Battle.Fight(1, "Jun");
		Assert.Equal("BossBearActor", game.bossActors[0].GetType().Name);
		Assert.Equal(10, me.Fight.Monster);
		Battle.RunToResult(game, me);
	}

	// The pause button of a fight under way opens the pause page (the game stops); its help opens the battle help,
	// whose hero tab lists the five hero pages, and closes; give up ends the fight as lost and the result page opens.
	[Fact]
	public void PauseHelpAndGiveUp()
	{
		GameControllerAlvevik game = Battle.Fight(0, "Jun");
		Assert.True(Battle.Until(() => game.currentState == GameControllerAlvevik.GameState.Update, 600));
		game.battlePanel.pauseBtn.Tap();
		Battle.Frames(1);   // the kit invokes the button's method later in the frame
		BattlePausePagePanel pause = Battle.Find<BattlePausePagePanel>();
		Assert.Equal(0f, Time.timeScale);
		pause.mHelpBtn.Tap();
		Battle.Frames(2);
		BattleHelpPage help = Battle.Find<BattleHelpPage>();
		Assert.True(help.mHelpScroll.Count > 0);
		help.mCategoryBtn[1].Tap();
		Assert.Equal(5, help.mHelpScroll.Count);
		help.mExtiButton.Tap();
		pause.mGiveupBtn.Tap();
		Assert.True(game.isBattleEnd);
		Battle.RunToResult(game, me);
		Assert.False(Battle.User.battles.resultInfoList.herolist[0].isWin);
	}
}
