/// <summary>
/// Line counts after which GameInfo.CheckString cuts a text. A friend's memo shows two lines, as in
/// the friend search list.
/// </summary>
public static class StringStatus
{
	public const int FriendsMemo = 2;
}
