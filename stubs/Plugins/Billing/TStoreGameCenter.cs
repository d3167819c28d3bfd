// Stand-in for the T store game-center bridge: the player has no T store friends on this host.
public class TStoreGameCenter
{
    public static readonly TStoreGameCenter instance = new TStoreGameCenter();

    public int GetFriendCount() { return 0; }
    public string GetFriendList(int index) { return string.Empty; }
}
