/// <summary>
/// The three story battles, as values of UserInfo.battles.curBattleLevel (BossCowActor).
/// </summary>
public enum EStoryBattle
{
	BATTLE_1 = 0,
	BATTLE_2,
	BATTLE_3
}
