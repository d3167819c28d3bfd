// Stand-in for the iOS side of the native bridge: native UI does nothing; there is no LINE app.
public static class EtceteraBinding
{
    public static void showLoading(bool show) { }
    public static bool callLineApp(string contextKey) { return false; }
}
