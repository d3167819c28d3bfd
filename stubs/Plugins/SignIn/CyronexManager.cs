// Stand-in for the Cyronex platform SDK's manager component: start hands out the gate info whose
// game server is StandInSettings.GameServer (and the maintenance window and notices of StandInSettings); sign-in state is StandInSettings.PlatformSignedIn
// (the SDK keeps a user signed in across runs on a device). Callbacks come at once with a JSON
// result {"result":"success"|"fail", ...}.
using System;
using UnityEngine;

public class CyronexManager : MonoBehaviour
{
    public static CyronexManager Instance { get; private set; }

    // The authData object of the signed-in user; built from the settings until a login replaces it.
    private static VK.JSONObject signedInAuth;
    private string gateInfoJson;

    public CyronexManager()
    {
        Instance = this;
    }

    public static string Result(bool success, VK.JSONObject authData)
    {
        VK.JSONObject result = VK.JSONObject.obj;
        result.AddField("result", success ? "success" : "fail");
        if (authData != null)
            result.AddField("authData", authData);
        return result.print();
    }

    public static VK.JSONObject AuthData(string provider, string cyronexClientSecret)
    {
        VK.JSONObject auth = VK.JSONObject.obj;
        auth.AddField("authProvider", provider);
        auth.AddField("accessToken", "token-" + StandInSettings.PlatformUserId);
        if (provider == "cyronex")
        {
            auth.AddField("cyronexClientSecret", cyronexClientSecret);
            auth.AddField("cyronexMemberNo", StandInSettings.PlatformUserId);
        }
        return auth;
    }

    public static bool isSuccess(string result)
    {
        VK.JSONObject json = new VK.JSONObject(result);
        return json["result"] != null && json["result"].str == "success";
    }

    public static bool getBoolean(string key, string json)
    {
        VK.JSONObject value = new VK.JSONObject(json)[key];
        return value != null && value.b;
    }

    public void initCyronexManager(string objectName)
    {
    }

    public void start(string serverZone, string gameCode, string domain, string version, string marketCode, Action<string> callback)
    {
        VK.JSONObject client = VK.JSONObject.obj;
        client.AddField("game", gameCode);
        client.AddField("domain", domain);
        VK.JSONObject gameDomain = VK.JSONObject.obj;
        gameDomain.AddField("gameServer", StandInSettings.GameServer);
        VK.JSONObject gate = VK.JSONObject.obj;
        gate.AddField("client", client);
        gate.AddField("game_domain", gameDomain);
        VK.JSONObject notices = VK.JSONObject.obj;
        for (int i = 0; i < StandInSettings.GateNotices.Count; i++)
        {
            VK.JSONObject notice = VK.JSONObject.obj;
            notice.AddField("id", (i + 1).ToString());
            notice.AddField("begin", DateTime.Now.AddDays(-1).ToString("yyyyMMddHHmmss"));
            notice.AddField("end", DateTime.Now.AddDays(1).ToString("yyyyMMddHHmmss"));
            notice.AddField("contents", StandInSettings.GateNotices[i]);
            notice.AddField("domain", domain);
            notice.AddField("showType", "image");
            notice.AddField("detailLink", "");
            notice.AddField("game", gameCode);
            notice.AddField("noticeType", "notice");
            notices.AddField((i + 1).ToString(), notice);
        }
        gate.AddField("notice", notices);
        if (StandInSettings.MaintenanceBegin != null)
        {
            VK.JSONObject maintenance = VK.JSONObject.obj;
            maintenance.AddField("id", "1");
            maintenance.AddField("begin", StandInSettings.MaintenanceBegin.Value.ToString("yyyyMMddHHmmss"));
            maintenance.AddField("end", StandInSettings.MaintenanceEnd.Value.ToString("yyyyMMddHHmmss"));
            maintenance.AddField("maintenanceType", "all");
            maintenance.AddField("domain", domain);
            maintenance.AddField("reason", "null");
            maintenance.AddField("maintenanceStyle", "image");
            maintenance.AddField("game", gameCode);
            gate.AddField("maintenance", maintenance);
        }
        VK.JSONObject info = VK.JSONObject.obj;
        info.AddField("gateInfo", gate);
        gateInfoJson = info.print();
        callback(Result(true, null));
    }

    public string gateInfo()
    {
        return gateInfoJson;
    }

    public string isAuthorized()
    {
        VK.JSONObject json = VK.JSONObject.obj;
        json.AddField("authorized", StandInSettings.PlatformSignedIn);
        return json.print();
    }

    public string authData()
    {
        if (!StandInSettings.PlatformSignedIn)
            return Result(false, null);
        return Result(true, signedInAuth ?? AuthData("cyronex", ""));
    }

    public void login(string authData, Action<string> callback)
    {
        signedInAuth = new VK.JSONObject(authData);
        StandInSettings.PlatformSignedIn = true;
        callback(Result(true, null));
    }

    public void logout(Action<string> callback)
    {
        signedInAuth = null;
        StandInSettings.PlatformSignedIn = false;
        callback(Result(true, null));
    }

    public void suspend(Action<string> callback) { callback(Result(true, null)); }
    public void resume(Action<string> callback) { callback(Result(true, null)); }
    public void requestAllowPushMessage(bool allow, Action<string> callback) { callback(Result(true, null)); }
    public void enableNotification(string name, Action<string> callback) { }
    public void removeCyronexSdkNotification() { }
}
