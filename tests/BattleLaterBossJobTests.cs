// The later bosses on the battle field's other places: a junior that lives when the fight ends walks off
// along the Exit places, and the Dragon King's flight follows the NPCBoss places 1 to 4. The seed unlocks the later
// bosses (usable battle index 37) and makes the own hero strong enough to bring the dragon below 95% of its HP, where
// it takes off; BattleJobTests.cs has the start and Battle helpers.
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleLaterBossStart : BattleStart
{
	protected override void Seed() { Me.Battle[0] = 37; Me.Heroes[0].Atk = 20; Me.Heroes[0].Def = 60; }
}

public class BattleLaterBossJobTests : IClassFixture<BattleLaterBossStart>
{
	readonly StandInServer.Player me;

	public BattleLaterBossJobTests(BattleLaterBossStart start) { me = start.Me; }

	// The Bear King's fight, given up from the pause page while a junior lives: the junior walks off and the result
	// page opens.
	[Fact]
	public void BearKingGivenUpWhileAJuniorLives()
	{
		GameControllerAlvevik game = Battle.Fight(1, "Jun");
		Assert.True(Battle.Until(() => Object.FindObjectsOfType(typeof(BearJuniorActor)).Length > 0, 6000), "a junior comes");
		game.battlePanel.pauseBtn.Tap();
		Battle.Frames(1);
		Battle.Find<BattlePausePagePanel>().mGiveupBtn.Tap();
		BearJuniorActor junior = (BearJuniorActor)Object.FindObjectsOfType(typeof(BearJuniorActor)).First();
		Assert.Equal(3, junior.nodeList.Length);
		Battle.RunToResult(game, me);
	}

	// The Dragon King (slot 4) uses its flight (skill 0) once hit, flies the path, lands, breathes fire, flies back and
	// leaves the skill's state: it takes no damage meanwhile, and its collisions are back on afterwards.
	[Fact]
	public void DragonKingFliesAndLands()
	{
		GameControllerAlvevik game = Battle.Fight(4, "Jun");
		BattleActor dragon = game.bossActors[0];
		BattleActor.BattleSkillActionState Flight() { return dragon.StateMachine.currentState as BattleActor.BattleSkillActionState; }
		Assert.True(Battle.Until(() => Flight() != null && Flight().skillIndex == 0, 6000), "the dragon takes off");
		var hp = dragon.pawnBaseData.hp;
		Assert.True(Battle.Until(() => dragon.transform.position.y > 0, 900), "the dragon flies its path off the ground");
		Assert.True(Battle.Until(() => Flight() == null, 3000), "the dragon lands and leaves its flight");
		Assert.True(dragon.pawnBaseData.hp > 0 && !game.isBattleEnd, "alive, before the fight's end");
		Assert.Equal(hp, dragon.pawnBaseData.hp);                 // no damage taken during the skill
		Assert.True(dragon.rigidbody.detectCollisions, "collisions back on after the flight");
	}
}
