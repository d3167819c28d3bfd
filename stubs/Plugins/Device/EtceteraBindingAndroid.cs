// Stand-in for the game's Android bridge (native plug-in): device answers come from StandInSettings,
// unzip extracts the data zip for real, native UI calls are recorded in Calls, and the platform's
// login, info, logout, unregister and sent messages answer through the receiver's callbacks as the device does.
// A T store purchase never completes unless StandInSettings.BillingPays is set.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

public static class EtceteraBindingAndroid
{
    // Every call that reaches the bridge, by method name (with its first argument when it has one).
    public static List<string> Calls = new List<string>();

    private static void Record(string call)
    {
        Calls.Add(call);
    }

    // What the native layer sends back to the "EtceteraManager" object (method, argument), as the device does on a
    // later frame; the receiver component delivers them (EtceteraManager.Update).
    public static Queue<string[]> Callbacks = new Queue<string[]>();
    private static void CallBack(string method, string param) { Callbacks.Enqueue(new[] { method, param }); }

    // Extracts dir/fileName (a zip) into dir/version, replacing files already there.
    public static void unzip(string dir, string fileName, string version)
    {
        Record("unzip " + fileName);
        ZipFile.ExtractToDirectory(Path.Combine(dir, fileName), Path.Combine(dir, version), true);
    }

    public static string GetBundleVersion() { return StandInSettings.BundleVersion; }
    public static string RequestDeviceInfo() { Record("RequestDeviceInfo"); return StandInSettings.DeviceInfo; }
    public static int NetworkStatus() { return StandInSettings.NetworkStatus; }
    public static string GetGoogleAccount(string type) { Record("GetGoogleAccount " + type); return StandInSettings.GoogleAccount; }

    // The signed-in platform user, as the platform reports it.
    public static string PlatformGetInfo()
    {
        Record("PlatformGetInfo");
        VK.JSONObject info = VK.JSONObject.obj;
        info.AddField("user_id", StandInSettings.PlatformUserId);
        info.AddField("nickname", "player" + StandInSettings.PlatformUserId);
        info.AddField("profile_image_url", "");
        info.AddField("accessToken", "token-" + StandInSettings.PlatformUserId);
        info.AddField("refreshToken", "refresh-" + StandInSettings.PlatformUserId);
        return info.print();
    }

    public static int PlatformInit(string param) { Record("PlatformInit " + param); return 0; }
    // The platform user's friends in the platform's two lists (state 0, 1), each [user_id, nickname]; a test fills them.
    public static List<string[]>[] PlatformFriends = { new List<string[]>(), new List<string[]>() };
    public static int PlatformFriendListCount(int state) { Record("PlatformFriendListCount " + state); return PlatformFriends[state].Count; }
    public static string PlatformGetFriendList(int state, int index)
    {
        Record("PlatformGetFriendList " + state);
        VK.JSONObject f = VK.JSONObject.obj;
        f.AddField("user_id", long.Parse(PlatformFriends[state][index][0]));
        f.AddField("nickname", PlatformFriends[state][index][1]);
        f.AddField("profile_image_url", "");
        f.AddField("message_blocked", false);
        return f.print();
    }
    public static bool OpenLineApp(string scheme) { Record("OpenLineApp " + scheme); return false; }
    public static bool sendKakaoPlusFriend(string id) { Record("sendKakaoPlusFriend " + id); return false; }

    public static void RequestItemBuy(double uidx, string productId, string tid)
    {
        Record("RequestItemBuy " + productId);
        if (StandInSettings.BillingPays)
            UnityEngine.GameObject.Find("EtceteraManager").SendMessage("OnRequestPurchaseTStoreCallback", tid);
    }

    public static void showWebView(string url) { Record("showWebView " + url); }
    public static void killProcess() { Record("killProcess"); }
    public static void Resume(int state) { Record("Resume " + state); }
    public static void PlatformRefreshInfo() { Record("PlatformRefreshInfo"); CallBack("OnInfoCallback", StandInSettings.PlatformSignedIn ? "0" : "-1"); }
    public static void OpenPhotoPicker(string param, string title, string camera, string album) { Record("OpenPhotoPicker " + param); }
    public static void InitZalraniaPlugin() { Record("InitZalraniaPlugin"); }
    public static void EndZalraniaPlugin() { Record("EndZalraniaPlugin"); }
    public static void PlatformLogout() { Record("PlatformLogout"); StandInSettings.PlatformSignedIn = false; CallBack("OnLogoutCallback", "0"); }
    public static void SendPaymentInfo(string store, float price, string currency) { Record("SendPaymentInfo " + store); }
    public static void PlatformSendMsg(string key) { Record("PlatformSendMsg " + key); }
    public static void PlatformReqAutoLogin() { Record("PlatformReqAutoLogin"); }
    // The platform's login: the player signs in on its page (or is signed in already).
    public static void PlatformLogin01() { Record("PlatformLogin01"); StandInSettings.PlatformSignedIn = true; CallBack("OnLoginCallback", "0"); }
    public static void OpenNetworkManager() { Record("OpenNetworkManager"); }
    public static void AddScheduls(string schedules) { Record("AddScheduls " + schedules); }
    public static void SetPersistentDataPath(string path) { Record("SetPersistentDataPath " + path); }
    public static void SetSound(bool push, bool bgm, bool effect) { Record("SetSound"); StandInSettings.Bgm = bgm; StandInSettings.Effect = effect; }
    public static void PlatformUnRegister() { Record("PlatformUnRegister"); StandInSettings.PlatformSignedIn = false; CallBack("KakaoUnregister", "Successed"); }
    // The platform sends the message to the friend and reports it sent.
    public static void PlatformSendMassge(string id, string message) { Record("PlatformSendMassge " + id); CallBack("kakaoSendMessageCallback", "0"); }
}
