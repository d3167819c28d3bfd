// Stand-in for the Twitter plug-in's Android bridge: no Twitter session exists on this host.
public static class TwitterAndroid
{
    public static bool isLoggedIn() { return false; }
    public static void logout() { }
}
