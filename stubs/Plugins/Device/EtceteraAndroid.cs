// Stand-in for the Android native UI helper: the inline web view does nothing on this host.
public static class EtceteraAndroid
{
    public static void inlineWebViewShow(string url, int x, int y, int width, int height) { }
    public static void inlineWebViewSetUrl(string url) { }
    public static void inlineWebViewSetFrame(int x, int y, int width, int height) { }
    public static void inlineWebViewClose() { }
    public static int getScreenDensityValue() { return 1; }
}
