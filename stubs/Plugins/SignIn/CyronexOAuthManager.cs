// Stand-in for the Cyronex SDK's sign-in dialogs (Facebook, Twitter, Cyronex account): the player
// signs in at once as StandInSettings.PlatformUserId and the callback gets {"result":"success",
// "authData":{...}} with the fields of that provider.
using System;

public class CyronexOAuthManager
{
    public static readonly CyronexOAuthManager Instance = new CyronexOAuthManager();

    public void loginFacebook(string appId, string redirectUri, string[] permissions, Action<string> callback)
    {
        VK.JSONObject auth = CyronexManager.AuthData("facebook", null);
        auth.AddField("fbUserId", StandInSettings.PlatformUserId);
        callback(CyronexManager.Result(true, auth));
    }

    public void loginTwitter(string consumerKey, string consumerSecret, string redirectUri, Action<string> callback)
    {
        VK.JSONObject auth = CyronexManager.AuthData("twitter", null);
        auth.AddField("accessTokenSecret", "secret-" + StandInSettings.PlatformUserId);
        auth.AddField("consumerKey", consumerKey);
        auth.AddField("consumerSecret", consumerSecret);
        callback(CyronexManager.Result(true, auth));
    }

    public void loginCyronex(string clientId, string clientSecret, Action<string> callback)
    {
        VK.JSONObject auth = CyronexManager.AuthData("cyronex", clientSecret);
        callback(CyronexManager.Result(true, auth));
    }
}
