using UnityEngine;

public class AOSPushNotification
{
    private static AndroidJavaObject _plugin;
    public AOSPushNotification()
    {

    }
    /// <summary>
    /// The plugin is fetched only on Android. Elsewhere _plugin stays null, so every method must
    /// keep its platform check before using it.
    /// </summary>
    static AOSPushNotification()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.quarevan.pushnotification.Manager"))
        {
            _plugin = jc.CallStatic<AndroidJavaObject>("instance");
        }

    }

    public static void _RegisterMethod(string cls, string method)
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        _plugin.Call("RegisterMethod", cls, method);
    }

    public static void NotificationInit(string kSenderID)
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        _plugin.Call("NotificationInit", kSenderID);
    }
    public static string GetToken()
    {
        if (Application.platform != RuntimePlatform.Android)
            return string.Empty;

        return _plugin.Call<string>("GetToken");
    }

    public static void ClearPushMessage()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        _plugin.Call("ClearPushMessage");
    }

    public static void SetRunning(bool val)
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        _plugin.Call("SetRunning", val);
   }

    public static string GetPushMessage()
    {
        // Off Android this returns the text "null", not a null reference.
        if (Application.platform != RuntimePlatform.Android)
            return "null";

        return _plugin.Call<string>("GetPushMessage");
    }

}
