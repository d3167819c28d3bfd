/// <summary>
/// Shared result codes. Result is the battle result sent with BattleProtocol.ReqBattleEnd (an int);
/// the end_result reply (7007) reports a won battle as 2.
/// </summary>
public static class CommonTypes
{
	public static class Result
	{
		public const int GameLose		= 1;
		public const int GameEndSuccess	= 2;
	}
}
