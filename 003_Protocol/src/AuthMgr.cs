/*
 * Gathers device and account data for sign-in through the native bridge EtceteraBindingAndroid and
 * keeps it for the rest of the client. Auth runs SettingUserInfo and then CheckNetworkStatus.
 * SettingUserInfo splits the device-info string into UserInfo, SoundMgr and this manager's fields,
 * then sends the key and, for the None and Kakao targets, the init request. CheckNetworkStatus
 * raises AuthStatus to kSEQ_PLATFORM_LOGINED unless the network check fails. Setting the info
 * status reloads the player's own profile through GetMyInfo, and KakaoFriendListClear empties the
 * friend lists and kakaoDic.
 */
using System;
using System.Collections.Generic;
using ClientFrameWork;
using UnityEngine;
using VK;

public class AuthMgr : ManagerBase<AuthMgr>
{
    /// <summary>
    /// Profile of one account; kkoId starts empty and every other field starts null until GetMyInfo
    /// or SettingUserInfo fills it.
    /// </summary>
    public class KakaoUserInfo
    {
        public string kkoId;
        public string kkoNickname;

        public string image_url;

        public string friend_nickname;

        public string accessToken;

        public string refreshToken;

        public KakaoUserInfo()
        {
            this.kkoId = string.Empty;
        }

    }//KakaoUserInfo

    public bool didRecieveKakaoFrineds = false;
    public System.Action kakaoFriendAfterAction = null;

    public string startId = string.Empty;
    public string startToken = string.Empty;
    public string plusList = string.Empty;

    private string key = "YOUR_KEY";
    public KakaoUserInfo kakaoUserinfo = new KakaoUserInfo();

    public List<KakaoUserInfo> friendsAllList = new List<KakaoUserInfo>();

    public List<KakaoUserInfo> friendsAppList = new List<KakaoUserInfo>();

    public Dictionary<string, KakaoUserInfo> kakaoDic = new Dictionary<string, KakaoUserInfo>();

    /// <summary>
    /// Read and written through AuthStatus; CheckNetworkStatus moves it to kSEQ_PLATFORM_LOGINED
    /// and SetPlatfromStatusClear moves it back to kSEQ_AGENT_ERROR.
    /// </summary>
    int iAuth = AGENT_SEQ.kSEQ_AGENT_ERROR;

    public int AuthStatus { get { return this.iAuth; } set { this.iAuth = value; } }

	public string clientId = "YOUR_CLIENT_ID";
    public string clientSecret = "YOUR_CLIENT_SECRET";
    public string redirectURL = "kakaoYOUR_CLIENT_ID://exec";

	/// <summary>
	/// "-100" means the platform has not reported this status yet. SetPlatfromStatusClear restores
	/// it and resets iAuth to kSEQ_AGENT_ERROR.
	/// </summary>
	private string platformLoginStatus = "-100";
    private string platformInfoStatus = "-100";
    private string platformFriendListStatus = "-100";

    public void SetPlatfromStatusClear()
    {
        platformLoginStatus = "-100";
        platformInfoStatus = "-100";
        platformFriendListStatus = "-100";
        iAuth = AGENT_SEQ.kSEQ_AGENT_ERROR;
    }

    public void SetPlatformLoginStatus(string val)
    {
        platformLoginStatus = val;
        Debug.Log("login status : " + val);
    }

    public void SetPlatformInfoStatus(string val)
    {
        platformInfoStatus = val;
        Debug.Log("Info status : " + val);
        // Storing the info status also reloads the cached profile from the bridge, without asking
        // it to refresh first.
        ManagerBase<AuthMgr>.instance.GetMyInfo(false);
    }

    public void SetPlatformFriendListStatus(string val)
    {
        platformFriendListStatus = val;
        Debug.Log("FriendList status : " + val);
    }

    public string GetPlatformLoginStatus()
    {
        return platformLoginStatus;
    }

    public string GetPlatformInfoStatus()
    {
        return platformInfoStatus;
    }

    public string GetPlatformFriendListStatus()
    {
        return platformFriendListStatus;
    }

    public void SetKey()
    {
        // Passes the key field to the native side; SettingUserInfo calls this before ReqAuth.
        EtceteraBindingAndroid.PlatformSendMsg(this.key);
    }

    public void ReqAutoLogin()
    {
        EtceteraBindingAndroid.PlatformReqAutoLogin();
    }

    public void ReqAuth()
    {
        // The init request is a JSON object holding the client id, secret, redirect URL and the
        // target platform's enum value written as a decimal string.
        JSONObject jSONObject = JSONObject.obj;
        jSONObject.AddField("id", ManagerBase<AuthMgr>.instance.clientId);
        jSONObject.AddField("secret", ManagerBase<AuthMgr>.instance.clientSecret);
        jSONObject.AddField("redirect", ManagerBase<AuthMgr>.instance.redirectURL);
        jSONObject.AddField("platform", ((int)GlobalSceneController.instance.targetAuthPlatform).ToString());
        int iInit = 0;

		Debug.Log(".....................................................");
		Debug.Log(".....................................................");
		Debug.Log(".....................................................");
		Debug.Log(".....................................................");

		iInit = EtceteraBindingAndroid.PlatformInit(jSONObject.ToString());

		// The native init result is only logged; nothing here branches on it.
		Debug.Log("initResult : " + iInit);
	}

    public void ReqLogin1()
    {
        EtceteraBindingAndroid.PlatformLogin01();
    }

    public void GetMyInfo(bool isRefresh)
    {
        // With isRefresh the bridge is asked to refresh its data first; the info is read either
        // way.
        if (isRefresh == true)
        {
            EtceteraBindingAndroid.PlatformRefreshInfo();
        }

        string result = EtceteraBindingAndroid.PlatformGetInfo();
        if (result != string.Empty)
        {
            JSONObject resJson = new JSONObject(result);

            // user_id goes through long.Parse and back to a string, so "0042" is stored as "42",
            // and a non-numeric id throws before any profile field is assigned.
            kakaoUserinfo.kkoId = long.Parse(resJson["user_id"].str).ToString();
            kakaoUserinfo.kkoNickname = resJson["nickname"].str;
            kakaoUserinfo.image_url = resJson["profile_image_url"].str;
            kakaoUserinfo.accessToken = resJson["accessToken"].str;
            kakaoUserinfo.refreshToken = resJson["refreshToken"].str;

            Debug.Log("Platform Myinfo" + kakaoUserinfo.kkoId + "|" + kakaoUserinfo.kkoNickname + "|" + kakaoUserinfo.image_url);
        }
        else
        {
            // An empty info string is treated as fatal: the error box's callback kills the app
            // process.
            GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50074).explanation,
                Singleton<LanguageMgr>.instance.GetEtc(50367).explanation,
                delegate()
                {
                    EtceteraBindingAndroid.killProcess();
                });
        }
    }



	public void KakaoFriendListClear(int n)
    {
		// n picks what to empty: 0 both lists, 1 only friendsAppList, 2 only friendsAllList, any
		// other value neither list; kakaoDic is emptied in every case.
		switch (n)
		{
		case 0:
			if (this.friendsAllList != null && this.friendsAllList.Count > 0)
			{
				this.friendsAllList.Clear();
			}
			if (this.friendsAppList != null && this.friendsAppList.Count > 0)
			{
				this.friendsAppList.Clear();
			}
			break;
		case 1:
			if (this.friendsAppList != null && this.friendsAppList.Count > 0)
			{
				this.friendsAppList.Clear();
			}
			break;
		case 2:
			if (this.friendsAllList != null && this.friendsAllList.Count > 0)
			{
				this.friendsAllList.Clear();
			}
			break;
		}

		if (this.kakaoDic != null && this.kakaoDic.Count > 0)
		{
			this.kakaoDic.Clear();
		}
    }

    public List<KakaoUserInfo> GetMyFriendInfo(int flag, bool isRefresh)
    {
		return null;
    }

    /// <summary>
    /// 유저에게 필요한 정보를 가져와서 세팅하는 함수이다.
    /// </summary>
    private void SettingUserInfo()
    {
#region CLIENT_SEND_SETTING_USERINFO
        // The result is split on '/' and read by position: 0 uuid, 1 device, 2 OS version, 3 ad
        // id, 4 bundle version, 5 and 6 the BGM and effect flags for bool.Parse, 8 plusList, 9
        // kkoId, so it needs at least ten fields. A null or empty result skips all of this,
        // including the key and init requests.
        string strRet = EtceteraBindingAndroid.RequestDeviceInfo();

        if (!string.IsNullOrEmpty(strRet))
        {
            string[] strToken = strRet.Split('/');
            string strUuid = strToken[0];
            Singleton<UserInfo>.instance.SetUuid(strUuid);

            string strDevice = strToken[1];
            Singleton<UserInfo>.instance.SetDevice(strDevice);

            string strVersion = strToken[2];
            Singleton<UserInfo>.instance.SetOSVersion(strVersion);

            string adid = string.Empty;

            // On NewDordemex the uuid is also used as the ad id.
            if (GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.NewWesocial)
            {
                adid = strUuid;
            }
            else
            {
                adid = strToken[3];
            }

            Singleton<UserInfo>.instance.SetMacAddress(adid);

            string strBundleVersion = strToken[4];
            Singleton<UserInfo>.instance.SetBundleVersion(strBundleVersion);

			SoundMgr.instance.playBGM = bool.Parse(strToken[5]);
			SoundMgr.instance.playEffect = bool.Parse(strToken[6]);

			ManagerBase<AuthMgr>.instance.plusList = strToken[8];
			ManagerBase<AuthMgr>.instance.kakaoUserinfo.kkoId = strToken[9];

			// None and Kakao set the key and then start platform init. NewDordemex only sets the
			// key.
			switch (GlobalSceneController.instance.targetAuthPlatform)
			{
			case TargetAuthPlatform.None:
				AuthMgr.instance.SetKey ();
				AuthMgr.instance.ReqAuth ();
				break;
			case TargetAuthPlatform.Kakao:
				AuthMgr.instance.SetKey ();
				AuthMgr.instance.ReqAuth ();
				break;
			case TargetAuthPlatform.NewWesocial:
				AuthMgr.instance.SetKey ();
				break;
			}
        }

#endregion
            
    }

    private void CheckNetworkStatus()
    {
        int iNetworkStatus = 0;

        iNetworkStatus = EtceteraBindingAndroid.NetworkStatus();
        Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!NetWorkStatus = " + iNetworkStatus);

        // A negative status shows the network error box, whose callback kills the process, and
        // returns before iAuth changes; zero or above counts as connected.
        if (iNetworkStatus < 0)
        {
			GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc((int)KeyDataTable.eNotice.networkCheck).explanation,
			Singleton<LanguageMgr>.instance.GetEtc((int)KeyDataTable.eNotice.networkSetting).explanation,
			delegate()
			{
				EtceteraBindingAndroid.killProcess();
			});
            return;
        }
        iAuth = AGENT_SEQ.kSEQ_PLATFORM_LOGINED;
    }


    public void Auth()
    {
		// Because SettingUserInfo runs first, a failed network check still leaves the device
		// fields and the init request in place.
		SettingUserInfo();
		CheckNetworkStatus();
    }
}
