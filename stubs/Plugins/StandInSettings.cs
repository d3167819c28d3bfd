// Stand-in settings of a run: what the device, the platform SDK and the store stand-ins answer.
// Tests and the console player may change them before the game starts.
using System;

public static class StandInSettings
{
    // Base URL of the game server that the platform gate hands out (game_domain.gameServer).
    public static string GameServer = Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:8777";

    // What the device reports as the app's bundle version.
    public static string BundleVersion = "1.0.0";

    // Network state the device reports: negative means no network.
    public static int NetworkStatus = 1;

    // A purchase completes only when a test sets this.
    public static bool BillingPays = false;

    // Whether the platform SDK already holds a signed-in user when the game starts (as on a
    // device where the player signed in before); its sign-in and sign-out change it.
    public static bool PlatformSignedIn = true;

    // The signed-in platform user (Cyronex member / Kakao user id) and the device's ad id.
    public static string PlatformUserId = "1000001";
    public static string AdId = "standin-adid";
    public static string GoogleAccount = "player@example.com";

    // The sound switches the device keeps (the bridge's SetSound changes them; the device info reports them).
    public static bool Bgm = true, Effect = true;

    // The maintenance window the platform gate reports (local time); none while unset.
    public static DateTime? MaintenanceBegin, MaintenanceEnd;

    // The notices the platform gate reports: the image URL of each, shown from yesterday to tomorrow.
    public static System.Collections.Generic.List<string> GateNotices = new System.Collections.Generic.List<string>();

    // The '/'-separated device string AuthMgr splits: uuid/device/os version/ad id/bundle version/
    // bgm/effect/(unused)/plus list/user id. Unless set, it is built from the values above.
    private static string deviceInfo;
    public static string DeviceInfo
    {
        get
        {
            return deviceInfo ?? string.Join("/", UnityEngine.SystemInfo.deviceUniqueIdentifier, "StandInDevice", "10",
                AdId, BundleVersion, Bgm.ToString(), Effect.ToString(), "0", "", PlatformUserId);
        }
        set { deviceInfo = value; }
    }
}
