/// <summary>
/// Battle level numbers as UserInfo.battles.curBattleLevel holds them (an int switched on by the boss
/// actors); BattleMgr also uses the level as the column of the level sprite (168 px each).
/// </summary>
public static class BattleLevel
{
	public const int Lv0 = 0;
	public const int Lv1 = 1;
	public const int Lv2 = 2;
}
