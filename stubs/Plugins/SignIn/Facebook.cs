// Stand-in for the Facebook plug-in (Android bridge, its events and the cross-platform Graph
// client). There is no Facebook on this host: no session is ever valid, login reports a failure
// through loginFailedEvent, and Graph requests answer with an error.
using System;
using System.Collections.Generic;

public static class FacebookAndroid
{
    public static void init(bool printDebug) { }
    public static bool isSessionValid() { return false; }
    public static string getAccessToken() { return string.Empty; }
    public static List<object> getSessionPermissions() { return new List<object>(); }
    public static void logout() { }

    public static void login()
    {
        FacebookManager.RaiseLoginFailed("Facebook is not available");
    }
}

public static class FacebookManager
{
    public static event Action sessionOpenedEvent;
    public static event Action<string> loginFailedEvent;
    public static event Action<string> dialogFailedEvent;
    public static event Action<string> graphRequestFailedEvent;
    public static event Action<string> restRequestFailedEvent;
    public static event Action<string> reauthorizationFailedEvent;

    internal static void RaiseLoginFailed(string error)
    {
        if (loginFailedEvent != null)
            loginFailedEvent(error);
    }
}

public class Facebook
{
    public static readonly Facebook instance = new Facebook();

    public string accessToken;

    public void graphRequest(string path, Action<string, object> completionHandler)
    {
        completionHandler("Facebook is not available", null);
    }
}
