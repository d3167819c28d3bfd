/*
 * Receives Noah SDK callbacks and drives the SDK's lifetime from Unity events. Start fills shared
 * static keys per platform, and OnApplicationPause and OnConnect reuse them for every Connect
 * call. Each callback decodes a JSON string into a Hashtable, reads "result" and maps it to
 * Noah.ResultState; most then log the state. Only OnConnect, OnGUID, OnGetPoint and OnOffer do
 * more than log. OnConnect retries connection against a static counter and, on a suspend result,
 * re-sends the GUID when the player's nickname changed, clearing onGUID until OnGUID sees a
 * suspend result.
 */
using System;
using System.Collections;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

using UnityEngine;
using NoahUnity;

public class NoahHandler : MonoBehaviour, NoahHandlerInterface
{
    private static Action pendingAction;
    /// <summary>
    /// Counts success or error results in OnConnect; retries stop once it reaches 4, and nothing
    /// shown resets it.
    /// </summary>
    public static int mConnectCount;
    /// <summary>
    /// Set to true by a suspend result in OnConnect; nothing here clears it.
    /// </summary>
    public static bool reconnect;
    /// <summary>
    /// False while a SetGUID call awaits its result; OnGUID sets it true when that result maps to
    /// OnSuspend.
    /// </summary>
    public static bool onGUID;
    public static int ID_PartyTrack;
    public static string Key_PartyTrack;
    public static int siteID_appdriver;
    public static int mRefreshTime;
    public static string mRefreshURL;
    /// <summary>
    /// Read once, when Start passes it to SetDebugMode; later changes to this static field are not
    /// forwarded.
    /// </summary>
    public static bool noahDebug;
    //----------------------------------------------------------------
    public static string siteKey_appdriver = string.Empty;
    /// <summary>
    /// These keys stay empty unless Start sets them for Android or iOS, and every Connect call in
    /// this class sends them as they stand.
    /// </summary>
    public static string consumer_key = string.Empty;
    public static string secret_key = string.Empty;
    public static string action_id = string.Empty;
    //----------------------------------------------------------------

    //====================================================================
    // MonoBehaviour Method
    //====================================================================

    public void Awake()
    {
        // Keeps this object across scene loads, so the SDK shutdown in OnDestroy runs only when
        // the object itself is destroyed.
        GameObject.DontDestroyOnLoad(transform.gameObject);
    }

    // Update is called once per frame
    public void Update()
    {
        // Holding the middle mouse button saves one screenshot per frame, each named with
        // Time.time so successive frames write distinct files.
        if (Input.GetMouseButton(2))
        {
            Application.CaptureScreenshot("Screenshot" + Time.time + ".png");
            Debug.Log("Screenshot" + System.DateTime.Now);
        }
    }

    public void Start()
    {
        // Each platform gets its own PartyTrack ID and key, SDK keys, appdriver site and refresh
        // URL; on any other platform the fields keep their defaults.
        if (Application.platform == RuntimePlatform.Android)
        {
            ID_PartyTrack = 622;
            Key_PartyTrack = "YOUR_ANDROID_PARTYTRACK_KEY";
            consumer_key = "YOUR_ANDROID_CONSUMER_KEY";
            secret_key = "YOUR_ANDROID_SECRET_KEY";
            action_id = "YOUR_ANDROID_ACTION_ID";
            siteID_appdriver = 7954;
            siteKey_appdriver = "YOUR_ANDROID_APPDRIVER_SITE_KEY";
            mRefreshURL = "appdriver-7954://net.adways.app";
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ID_PartyTrack = 603;
            Key_PartyTrack = "YOUR_IOS_PARTYTRACK_KEY";
            consumer_key = "YOUR_IOS_CONSUMER_KEY";
            secret_key = "YOUR_IOS_SECRET_KEY";
            action_id = "YOUR_IOS_SECRET_KEY";
            siteID_appdriver = 7953;
            siteKey_appdriver = "YOUR_IOS_APPDRIVER_SITE_KEY";
            mRefreshURL = "appdriver-7953://net.adways.app";
        }

        Screen.sleepTimeout = 0;
        // Debug mode is applied here after the platform keys are set.
        Noah.Instance.SetDebugMode(noahDebug);
    }


    public void OnApplicationPause(bool flag)
    {
        // Pausing closes any banner before suspending; resuming restarts the SDK and connects
        // again, and that connection's result arrives in OnConnect.
        if (flag)
        {
            Noah.Instance.CloseBanner();
            Noah.Instance.Suspend();
        }
        else
        {
            Noah.Instance.Resume();
            Noah.Instance.Connect(consumer_key, secret_key, action_id);
        }
    }

    public void OnDestroy()
    {
        Noah.Instance.Suspend();
        Noah.Instance.Close();
    }

    //----------------------------------------------------------------

    public void On15minutes()
    {

    }

    //====================================================================
    // NoahHandlerInterface - Callback
    //====================================================================

    public void OnCommit(string arg)
    {
        string message = string.Empty;
        // The argument must decode to a JSON object; anything else makes the callback return
        // without logging.
        Hashtable root = NewJSON.JsonDecode(arg) as Hashtable;

        if (root == null)
        {
            return;
        }

        // Both keys are required: a missing one makes ToString throw, and a non-numeric result
        // makes int.Parse throw.
        string strResult = root["result"].ToString();
        string strActionID = root["action_id"].ToString();

        // Every case is empty, so the state only feeds the log line.
        switch (Noah.ConvertResultState(int.Parse(strResult)))
        {
            case Noah.ResultState.OnSuccess:
                break;
            case Noah.ResultState.OnError:
                break;
            case Noah.ResultState.OnSuspend:
                break;
            case Noah.ResultState.OnRecover:
                break;
        }
        // Derive the generic part of the message.
        message = "OnCommit\n" + Noah.ConvertResultState(int.Parse(strResult));
        // Create and append the unique part of the message depending on which
        // signal handler type called it.
        message += "\n" + strActionID;
        // The log has three lines, e.g. "OnCommit", then "OnSuccess" when the result maps to that
        // state, then the action id.
        Debug.Log(message);
    }

    public void OnConnect(string arg)
    {
        string message = string.Empty;
        Hashtable root = NewJSON.JsonDecode(arg) as Hashtable;

        if (root == null)
        {
            return;
        }

        // Only "result" is read here; the state alone picks the branch.
        string strResult = root["result"].ToString();

        // Success and error both count toward the limit and trigger another Connect. Starting from
        // 0, the first three results each reconnect; the fourth raises the counter to 4 and
        // returns before reconnecting and before logging.
        switch (Noah.ConvertResultState(int.Parse(strResult)))
        {
            case Noah.ResultState.OnSuccess:
            case Noah.ResultState.OnError:
                mConnectCount++;
                if (mConnectCount >= 4) return;
                Noah.Instance.Connect(consumer_key, secret_key, action_id);
                break;
            case Noah.ResultState.OnSuspend:
                // A suspend result flags reconnect and re-sends the GUID only when the nickname
                // differs from the one last sent, caching the new nickname before the call.
                reconnect = true;
                if (GlobalSceneController.instance.mUserNickName_Noah != Singleton<UserInfo>.instance.account.nickname)
                {
                    GlobalSceneController.instance.mUserNickName_Noah = Singleton<UserInfo>.instance.account.nickname;
                    // onGUID stays false until OnGUID reports a suspend result for this SetGUID.
                    onGUID = false;
                    Noah.Instance.SetGUID(GlobalSceneController.instance.mUserNickName_Noah);
                    Debug.Log("UnityNoah Wait SetGUID()");
                }
                break;
        }
        // Derive the generic part of the message.
        message = "OnConnect\n" + Noah.ConvertResultState(int.Parse(strResult));

        Debug.Log(message);
    }

    public void OnDelete(string arg)
    {
        string message = string.Empty;
        Hashtable root = NewJSON.JsonDecode(arg) as Hashtable;

        if (root == null)
        {
            return;
        }

        string strResult = root["result"].ToString();
        // The matched states carry no action, so the method only logs.
        switch (Noah.ConvertResultState(int.Parse(strResult)))
        {
            case Noah.ResultState.OnSuccess:
                break;
            case Noah.ResultState.OnError:
                break;
            case Noah.ResultState.OnSuspend:
                break;
        }
        // Derive the generic part of the message.
        message = "OnDelete\n" + Noah.ConvertResultState(int.Parse(strResult));

        Debug.Log(message);
    }

    public void OnGetPoint(string arg)
    {
        string message = string.Empty;
        Hashtable root = NewJSON.JsonDecode(arg) as Hashtable;

        if (root == null)
        {
            return;
        }

        string strResult = root["result"].ToString();
        // The point value is kept as text and shown without parsing.
        string strPoint = root["point"].ToString();

        switch (Noah.ConvertResultState(int.Parse(strResult)))
        {
            case Noah.ResultState.OnSuccess:
                break;
            case Noah.ResultState.OnError:
                break;
            case Noah.ResultState.OnSuspend:
                break;
        }
        // Derive the generic part of the message.
        message = "OnGetPoint\n" + Noah.ConvertResultState(int.Parse(strResult));
        // Create and append the unique part of the message depending on which
        // signal handler type called it.
        message += "\n" + strPoint;
        // The result and point reach the player as an Android toast or an iOS alert for any state,
        // not only success; other platforms only log.
        if (Application.platform == RuntimePlatform.Android)
        {
            NoahAndroid.Toast(message);
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            NoahiOS.Alert("OnGetPoint", message);
        }
        Debug.Log(message);
    }

    public void OnGUID(string arg)
    {
        string message = string.Empty;
        Hashtable root = NewJSON.JsonDecode(arg) as Hashtable;

        if (root == null)
        {
            return;
        }

        string strResult = root["result"].ToString();
        switch (Noah.ConvertResultState(int.Parse(strResult)))
        {
            case Noah.ResultState.OnSuccess:
                break;
            case Noah.ResultState.OnError:
                break;
            case Noah.ResultState.OnSuspend:
                // Only a suspend result marks the GUID as set; success and error leave onGUID as
                // it was.
                onGUID = true;
                break;
        }
        // Derive the generic part of the message.
        message = "OnGUID\n" + Noah.ConvertResultState(int.Parse(strResult));

        Debug.Log(message);
    }

    public void OnPurchased(string arg)
    {
        string message = string.Empty;
        Hashtable root = NewJSON.JsonDecode(arg) as Hashtable;

        if (root == null)
        {
            return;
        }

        string strResult = root["result"].ToString();
        string strGoodsCount = root["goods_count"].ToString();

        // Unlike the other callbacks, this one ends after the switch without building or logging a
        // message.
        switch (Noah.ConvertResultState(int.Parse(strResult)))
        {
            case Noah.ResultState.OnSuccess:
                break;
            case Noah.ResultState.OnError:
                break;
            case Noah.ResultState.OnSuspend:
                break;
        }
    }

    public void OnUsedPoint(string arg)
    {
        string message = string.Empty;
        Hashtable root = NewJSON.JsonDecode(arg) as Hashtable;

        if (root == null)
        {
            return;
        }

        string strResult = root["result"].ToString();
        string strPoint = root["point"].ToString();

        // This callback also matches OnRunUpdate and OnStatusUnexpected, but every case is empty;
        // the point text ends the log line.
        switch (Noah.ConvertResultState(int.Parse(strResult)))
        {
            case Noah.ResultState.OnSuccess:
                break;
            case Noah.ResultState.OnError:
                break;
            case Noah.ResultState.OnSuspend:
                break;
            case Noah.ResultState.OnRunUpdate:
                break;
            case Noah.ResultState.OnStatusUnexpected:
                break;
        }
        // Derive the generic part of the message.
        message = "OnUsedPoint\n" + Noah.ConvertResultState(int.Parse(strResult));
        // Create and append the unique part of the message depending on which
        // signal handler type called it.
        message += "\n" + strPoint;

        Debug.Log(message);
    }

    public void OnBannerView(string arg)
    {
        string message = string.Empty;
        Hashtable root = NewJSON.JsonDecode(arg) as Hashtable;

        if (root == null)
        {
            return;
        }

        string strResult = root["result"].ToString();

        // Banner states such as OnBannerZero and OnBannerDisplayFinish are matched with no action,
        // so only the log records them.
        switch (Noah.ConvertResultState(int.Parse(strResult)))
        {
            case Noah.ResultState.OnSuccess:
                break;
            case Noah.ResultState.OnError:
                break;
            case Noah.ResultState.OnSuspend:
                break;
            case Noah.ResultState.OnBannerZero:
                break;
            case Noah.ResultState.OnBannerLookUrl:
                break;
            case Noah.ResultState.OnBannerDisplayFinish:
                break;
        }
        // Derive the generic part of the message.
        message = "OnBannerView\n" + Noah.ConvertResultState(int.Parse(strResult));

        Debug.Log(message);
    }

    public void OnReview(string arg)
    {
        string message = string.Empty;
        Hashtable root = NewJSON.JsonDecode(arg) as Hashtable;

        if (root == null)
        {
            return;
        }

        string strResult = root["result"].ToString();

        // As in OnBannerView, every matched state is empty and the result is only logged.
        switch (Noah.ConvertResultState(int.Parse(strResult)))
        {
            case Noah.ResultState.OnSuccess:
                break;
            case Noah.ResultState.OnError:
                break;
            case Noah.ResultState.OnSuspend:
                break;
            case Noah.ResultState.OnBannerZero:
                break;
            case Noah.ResultState.OnBannerLookUrl:
                break;
        }
        // Derive the generic part of the message.
        message = "OnReview\n" + Noah.ConvertResultState(int.Parse(strResult));

        Debug.Log(message);
    }

    public void OnRewardView(string arg)
    {
        string message = string.Empty;
        Hashtable root = NewJSON.JsonDecode(arg) as Hashtable;

        if (root == null)
        {
            return;
        }

        string strResult = root["result"].ToString();

        switch (Noah.ConvertResultState(int.Parse(strResult)))
        {
            case Noah.ResultState.OnSuccess:
                break;
            case Noah.ResultState.OnError:
                break;
            case Noah.ResultState.OnSuspend:
                break;
        }
        // Derive the generic part of the message.
        message = "OnRewardView\n" + Noah.ConvertResultState(int.Parse(strResult));

        Debug.Log(message);
    }

    public void OnOffer(string arg)
    {
        string message = string.Empty;
        Hashtable root = NewJSON.JsonDecode(arg) as Hashtable;

        if (root == null)
        {
            return;
        }

        string strResult = root["result"].ToString();

        // OnBannerLookUrl is the one state with an effect: it tags the gift type on the shared
        // UserInfo, then calls ReqGiftPeart with ShowOfferPresent as its callback. Other states,
        // including OnSuspend, only log.
        switch (Noah.ConvertResultState(int.Parse(strResult)))
        {
            case Noah.ResultState.OnSuspend:
                break;
            case Noah.ResultState.OnBannerLookUrl:
                Singleton<UserInfo>.instance.mToReceiveGiftType = (int)UserInfo.eReceiveGiftType.noah;
                ProtocolMgr.instance.userProtocol.ReqGiftPeart(ShowOfferPresent);
                break;
        }
        // Derive the generic part of the message.
        message = "OnOffer\n" + Noah.ConvertResultState(int.Parse(strResult));

        Debug.Log(message);
    }

    /// <summary>
    /// Checks the present popup at once, then requests asset info; the coin displays refresh only
    /// inside that request's callback, after the request returns.
    /// </summary>
    public static void ShowOfferPresent()
    {
        Singleton<UserInfo>.instance.CheckPresentPopup();
        ProtocolMgr.instance.userProtocol.ReqInfo(UserProtocol.UserInfoOption.Asset, () => {
            // The HUD or its coin view may not exist when the callback runs, so both are checked
            // before Start is rerun on the coin view.
            if (MainHud.instance != null && MainHud.instance.coinInfo != null)
            {
                MainHud.instance.coinInfo.Start();
            }
            // 상점에 오픈되어 있는 경우도 있습니다.
            ShopPage shopPage = ManagerBase<UIFullController>.instance.GetPage<ShopPage>("UI_Prefab/Shop");
            // The HUD and shop are refreshed independently, so a missing one does not block the
            // other.
            if (shopPage != null)
            {
                shopPage.SetCoinInfo();
            }
        });
    }

    public void OnShop(string arg)
    {
        string message = string.Empty;
        Hashtable root = NewJSON.JsonDecode(arg) as Hashtable;

        if (root == null)
        {
            return;
        }

        string strResult = root["result"].ToString();

        // Both matched states are empty, so this callback only logs.
        switch (Noah.ConvertResultState(int.Parse(strResult)))
        {
            case Noah.ResultState.OnSuspend:
                break;
            case Noah.ResultState.OnBannerLookUrl:
                break;
        }
        // Derive the generic part of the message.
        message = "OnShop\n" + Noah.ConvertResultState(int.Parse(strResult));

        Debug.Log(message);
    }

    /// <summary>
    /// Unlike the other callbacks, this one decodes no JSON; the argument is ignored and a fixed
    /// line is logged.
    /// </summary>
    public void NoahBannerWallViewControllerDidFnish(string arg)
    {
        string message = string.Empty;
        message = "NoahBannerWallViewControllerDidFnish" + "\n";
        Debug.Log(message);
    }
}
