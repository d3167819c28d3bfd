/*
 * Drives the Cyronex SDK and the account logins built on it. Init stores server, auth platform,
 * country and purchase type and loads the matching SDK auth row; StartCyronexSDK creates the SDK
 * host object, and CyronexSDKStartCallback forwards gate information and restores an already
 * authorised session. Facebook, Twitter and Cyronex logins go either through
 * CyronexSDKLoginCallback, which stores auth data and logs into the SDK server and then the game
 * server, or through CyronexSNSOauthCallback, which only stores SNS tokens. These callbacks share
 * the three auth parameter fields, mAuthorized, mAuthData and mSNSAuthSession, which Logout resets
 * through Clear.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;
using Boomlagoon;
using Boomlagoon.JSON;
using System.Xml.Serialization;

public class PlatformMgr
{
	public delegate void PlatformAction();
	public delegate void PlatformDelegate(string param);

	private static PlatformMgr s_instance = null;

	// Auth info 
	private CyronexAuthParam cyronexAuth;
	public CyronexAuthParam CyronexAuth { get { return cyronexAuth; } }

	private FacebookAuthParam facebookAuth;
	public FacebookAuthParam FacebookAuth { get { return facebookAuth; } }

	private TwitterAuthParam twitterAuth;
	public TwitterAuthParam TwitterAuth { get { return twitterAuth; } }

	private TargetServer mTargetServer;
	private CountryType mCountryType;
	private PurchaseType mPurchaseType;
		
	private TargetAuthPlatform mAuthPlatform;
	/// <summary>
	/// Tracks which provider the current platform session came from; reset to Cyronex whenever auth
	/// data is cleared or reparsed.
	/// </summary>
	private TargetAuthPlatform mSNSAuthSession = TargetAuthPlatform.Cyronex;

	// CyronexSDK
	private PlatformDelegate mSDKStartFailed;
	private PlatformDelegate mSDKStartSuccess;
	private PlatformDelegate mLogoutHandler;
	
	private PlatformDelegate mSDKNotification;
	
	private TableStructure.CyronexAuthInfo cyronexAuthInfo;
	public TableStructure.CyronexAuthInfo CyronexAuthInfo { get { return cyronexAuthInfo; } }

	private TableStructure.GameServerURL serverInfo;
	public TableStructure.GameServerURL ServerInfo { get { return serverInfo; } }

	private TableStructure.MarketInfo marketInfo;
	public TableStructure.MarketInfo Market { get { return marketInfo; } }
	
	/// <summary>
	/// Public hook run after each successful SNS token login; StartCyronexSDK resets it to null.
	/// </summary>
	public PlatformAction mSNSAuthAction;
	
	private bool mAuthorized = false;
	public bool IsAuthorized { get { return mAuthorized; } }
	
	/// <summary>
	/// Full JSON result stored by the start or login callback, nested authData included; GameLogin
	/// sends it whole and Clear empties it.
	/// </summary>
	private string mAuthData;
	
	public static PlatformMgr instance
	{
		get
		{
			// Created on first access.
			if (s_instance == null)
			{
				s_instance = new PlatformMgr();
			}
			return s_instance;
		}
	}
	
	public static string GetXMLURL(TargetServer _target, CountryType _country)
	{
		string URL = string.Empty;

		// The XMLURLs resource must exist, as its text is read without a null check. No break
		// follows a match, so the last row for the country wins, and string.Empty comes back when
		// none matches. Real maps to Live, Beta to Beta, and any other target to Alpha.
		TextAsset text = Resources.Load("XMLURLs") as TextAsset;
		
		foreach (TableStructure.XMLURL urldata in XMLImporter.ImportTextAssetText<TableStructure.XMLURLs>(text.text).List)
		{
			if (_country.ToString() == urldata.Country)
			{
				switch (_target)
				{
				case TargetServer.Real:
					URL = urldata.Live;
					break;
				case TargetServer.Beta:
					URL = urldata.Beta;
					break;
				default:
					URL = urldata.Alpha;
					break;
				}
			}
		}
		
		return URL;
	}
	
	public bool isCyronex()
	{
		return mAuthPlatform == TargetAuthPlatform.Cyronex;
	}
	
	public bool isCyronexStart()
	{
        // The SDK counts as started when its host GameObject exists, because StartCyronexSDK creates
        // that object and Clear destroys it.
        return (GameObject.Find(cyronexAuthInfo.cyronexObjectName) == null) ? false : true;
	}
	
	public bool isJapan()
	{
		return mCountryType == CountryType.JAPAN;
		
	}
	
	public string MarketUrl()
	{
		return marketInfo.AOS;
	}
	
	//////////////////////////////////////////////////////////// Base ////////////////////////////////////////////////////////////
	
	public PurchaseType MarketCode
	{
		get { return mPurchaseType; }
	}
	
	public int PlatformCode
	{
		get 
		{
			// A fixed 0, sent as the platform code in GameLogin.
			return 0;
		}
	}
	
	public string OSName 
	{
		get 
		{
			return SystemInfo.operatingSystem;
		} 
	}
	
	public string BundleVersion 
	{
		get 
		{
			return EtceteraBindingAndroid.GetBundleVersion();
		}
	}
	
	/// <summary>
	/// Must run before StartCyronexSDK, since the auth table lookup filters on the country and target
	/// stored here.
	/// </summary>
	public void Init(TargetServer _target, TargetAuthPlatform _auth, CountryType _country, PurchaseType _purchase)
	{
		mTargetServer = _target;
		mAuthPlatform = _auth;
		mCountryType = _country;
		mPurchaseType = _purchase;
		
		// Clearing all three auth parameter sets and the session kind means each Init starts with
		// no provider session.
		cyronexAuth.Init();
		facebookAuth.Init();
		twitterAuth.Init();
		
		mSNSAuthSession = TargetAuthPlatform.Cyronex;
		
		// Loads cyronexAuthInfo, which holds the object name, market codes and OAuth keys used by
		// every later SDK call.
		LoadCyronexSDKAuthTable();
	}
	
	//////////////////////////////////////////////////////////// CyronexSDK ////////////////////////////////////////////////////////////
	
	public void StartCyronexSDK(PlatformDelegate notificationCallBack, PlatformDelegate startSuccessCallBack, PlatformDelegate startFailedCallBack)
    {
        // Does nothing for non-Cyronex platforms, and does nothing when the SDK object already
        // exists, so a second call keeps the first set of callbacks.
        if (!instance.isCyronex())
            return;

        GameObject obj = GameObject.Find(cyronexAuthInfo.cyronexObjectName);
        if (obj != null)
            return;

        mSDKStartSuccess = startSuccessCallBack;
        mSDKStartFailed = startFailedCallBack;
        mSDKNotification = notificationCallBack;

        mSNSAuthAction = null;
        string marketCode;
        // App Store and Google Play take their market code from the auth row; any other purchase
        // type falls back to the literal appstore.
        switch(mPurchaseType)
        {
            case PurchaseType.AppStore : marketCode = cyronexAuthInfo.appstore_marketCode; break;
            case PurchaseType.GooglePlay: marketCode = cyronexAuthInfo.google_marketCode; break;
            default:  marketCode = "appstore"; break;
        }
        obj = new GameObject(cyronexAuthInfo.cyronexObjectName);
        // DontDestroyOnLoad keeps the host object across scene loads, so isCyronexStart stays true
        // until Clear destroys it.
        GameObject.DontDestroyOnLoad(obj);
        obj.AddComponent<CyronexManager>();

        CyronexManager.Instance.initCyronexManager(cyronexAuthInfo.cyronexObjectName);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.rotation = Quaternion.identity;
        obj.transform.localScale = Vector3.one;

        string strVer = this.BundleVersion;
        // The start result arrives in CyronexSDKStartCallback, which uses the callbacks stored
        // above.
        CyronexManager.Instance.start(cyronexAuthInfo.serverZone,
                                    cyronexAuthInfo.gameCode,
                                    cyronexAuthInfo.domain,
                                    strVer,
                                    marketCode,
                                    CyronexSDKStartCallback);

        Debug.Log(String.Format("CyronexManager.Instance.start(  {0} , {1},{2}, {3}, {4} , CyronexSDKStartCallback );",
                            cyronexAuthInfo.serverZone,
                            cyronexAuthInfo.gameCode,
                            cyronexAuthInfo.domain,
                            strVer,
                            marketCode));
	}
	
	public void LoadCyronexSDKAuthTable()
	{
		TextAsset text = Resources.Load("CyronexAuths") as TextAsset;
		
		// When several rows match, the last one wins. If none matches, cyronexAuthInfo keeps its
		// previous or default value.
		foreach (TableStructure.CyronexAuthInfo authInfo in XMLImporter.ImportTextAssetText<TableStructure.CyronexAuthInfos>(text.text).List)
		{
			if (authInfo.Country == mCountryType.ToString() && authInfo.Target == mTargetServer.ToString())
			{
				cyronexAuthInfo = authInfo;
				Debug.Log("loading complet CyronexAuth xml...");
			}
		}
	}
	
	public void LoadPlatformTables()
	{
		// Filters on Startup's static country, target and auth platform, not on the values stored
		// by Init. The server loop breaks on the first match, while the market loop does not, so
		// its last match wins; without a match either field keeps its previous value.
		foreach (TableStructure.GameServerURL gameServer in Singleton<TableInfo>.instance.GameServerList)
		{
			if (gameServer.Country == Startup.msCountryType.ToString() && gameServer.Target == Startup.msTargetServer.ToString())
			{
				serverInfo = gameServer;
				break;
			}
		}
		
		foreach (TableStructure.MarketInfo market in Singleton<TableInfo>.instance.MarketInfoList)
		{
			if (market.Country == Startup.msCountryType.ToString() && market.Platform == Startup.msTargetAuthPlatform.ToString())
			{
				marketInfo = market;
			}
		}
	}

	public void GameLogin()
	{
		// Sends the stored auth JSON with OS name, market code as an int, platform code and bundle
		// version; CyronexServerLoginHandler calls it once the SDK server login succeeds.
		ProtocolMgr.instance.userProtocol.ReqLoginWithCyronex(mAuthData, OSName, (int)MarketCode, PlatformCode, BundleVersion);
	}
	
	public void FacebookLogin(bool isCyronexSDKLogin)
	{
		string [] strPermissions = {
				"user_games_activity",
				"publish_actions",
				"read_friendlists",
				"read_stream",
				"publish_stream",
				"email"};
		
		// True routes the result through CyronexSDKLoginCallback, making this the account login
		// that goes on to the game login; false routes it through CyronexSNSOauthCallback, which
		// only stores the Facebook token beside the current session.
		if (isCyronexSDKLogin)
		{
			CyronexOAuthManager.Instance.loginFacebook(instance.CyronexAuthInfo.facebook_appId,
		                                        instance.CyronexAuthInfo.facebook_redirectUri,
		                                        strPermissions,
		                                        CyronexSDKLoginCallback);
		}
		else
		{
			CyronexOAuthManager.Instance.loginFacebook(instance.CyronexAuthInfo.facebook_appId,
			                                        instance.CyronexAuthInfo.facebook_redirectUri,
			                                        strPermissions,
			                                        CyronexSNSOauthCallback);
		}
	}
	
	public void TwitterLogin(bool isCyronexSDKLogin)
	{
		string twitterConsumerKey = CyronexAuthInfo.twitter_consumerKey;
		string twitterConsumerSecret = CyronexAuthInfo.twitter_consumerSecret;
		string twitterRedirectUri = CyronexAuthInfo.twitter_redirectUri;
		
		// Same split as FacebookLogin: the flag decides whether the Twitter login becomes the
		// account session or only adds Twitter tokens.
		if (isCyronexSDKLogin)
		{
			CyronexOAuthManager.Instance.loginTwitter(twitterConsumerKey, twitterConsumerSecret, twitterRedirectUri, CyronexSDKLoginCallback);
		}
		else
		{
			CyronexOAuthManager.Instance.loginTwitter(twitterConsumerKey, twitterConsumerSecret, twitterRedirectUri, CyronexSNSOauthCallback);
		}
	}
	
	public void CyronexLogin()
	{
		string clientId = CyronexAuthInfo.cyronex_clientId;
		string clientSecret = CyronexAuthInfo.cyronex_clientSecret;
		
		// Cyronex login has no token-only variant and always continues through
		// CyronexSDKLoginCallback.
		CyronexOAuthManager.Instance.loginCyronex(clientId, clientSecret, CyronexSDKLoginCallback);
	}
	
	public void CyronexPush(bool isAllow = true)
	{
		// The push-permission result is only logged.
		CyronexManager.Instance.requestAllowPushMessage(isAllow, delegate(string jsonResult) {
			Debug.Log(jsonResult);
		});
	}
	
	public void Logout(PlatformDelegate LogoutHandler)
	{
		// The handler is called only when logout succeeds, after Clear; on failure it is not
		// called and local auth state stays as it was.
		mLogoutHandler = LogoutHandler;
		CyronexManager.Instance.logout(CyronexLogoutHandler);
	}
	
	//////////////////////////////////////////////////////////// CyronexSDK Handler  ////////////////////////////////////////////////////////////
	void CyronexSDKGateNotification(string jsonResult)
	{
		Debug.Log(string.Format("==================== CyronexSDKGateNotification {0}", jsonResult));
		
		GlobalSceneController.instance.UpdateGateMaintenanceStatus(jsonResult);
	}
	
	void CyronexSDKStartCallback(string resultString)
	{
		Debug.Log("CyronexSDKStartCallback( " + resultString + " ) ");
		
		// Gate information is handled before the success check, so it reaches
		// GlobalSceneController even when the start fails. mSDKNotification is cleared after one
		// call; later gate notifications go only to CyronexSDKGateNotification, registered below
		// on success.
		string gateInfo = CyronexManager.Instance.gateInfo ();
		
		if (string.IsNullOrEmpty(gateInfo) == false)
		{
			CyronexSDKGateNotification (gateInfo);
			
			if (mSDKNotification != null)
			{
				mSDKNotification(gateInfo);
				mSDKNotification = null;
			}
		}
		

		// Its authorized flag sets mAuthorized, and on success this result, not resultString, is
		// what mSDKStartSuccess receives; failure passes the raw resultString instead.
		string authResult = CyronexManager.Instance.isAuthorized();

		if (CyronexManager.isSuccess(resultString))
		{
			CyronexManager.Instance.enableNotification("CyronexSDKGateNotification", CyronexSDKGateNotification);
			
			mAuthorized = CyronexManager.getBoolean("authorized", authResult);
			
			if (mAuthorized == true)
			{
				// An existing session is restored: the SDK's auth JSON is kept whole and its
				// nested authData object is parsed into the auth parameters.
				mAuthData = CyronexManager.Instance.authData();
				SerializeCyronexSDKAuthData(JSONObject.Parse(mAuthData).GetObject("authData").ToString());
			}
			
			if (mSDKStartSuccess != null)
			{
				mSDKStartSuccess(authResult);
			}
		}
		else
		{
			if (mSDKStartFailed != null)
			{
				mSDKStartFailed(resultString);
			}
		}
	}
	
	void CyronexLogoutHandler(string resultString)
	{
		Debug.Log("CyronexLogoutHandler( " + resultString + " ) ");
		if (CyronexManager.isSuccess(resultString))
		{
			// Clear runs before the caller's handler, so the handler already sees an unauthorised
			// state.
			Clear();
			if (mLogoutHandler != null)
			{
				mLogoutHandler(resultString);
			}
		}
		
		string outputString = "CyronexLogoutHandler :  result : " + resultString;
	}
	
	void CyronexSDKLoginCallback(string resultString)
	{	
		bool success = CyronexManager.isSuccess(resultString);
		Debug.Log("CyronexSDKLoginCallback( " + (success ? "success" : resultString) + " ) ");
		// On success the full result becomes mAuthData, the nested authData is parsed into the
		// auth parameters and passed to the SDK login, whose result goes to
		// CyronexServerLoginHandler. A failed result is only logged.
		if (success)
		{
			ManagerBase<UIFullController>.instance.SetMessageCyronexLoginPage(true);
			
			mAuthorized = true;
			string authData = JSONObject.Parse(resultString).GetObject("authData").ToString();
			mAuthData = resultString;
			
			SerializeCyronexSDKAuthData(authData);
			
			CyronexManager.Instance.login(authData, CyronexServerLoginHandler);
			string outputString = "CyronexSDKLoginCallback :  result : success";
			Debug.Log(outputString);
		}
	}
	
	private void SerializeCyronexSDKAuthData(string authData)
	{
		// Each call starts from cleared parameters and a Cyronex session kind, so only the
		// provider named in this payload ends with bSession set; a provider other than twitter,
		// facebook or cyronex leaves all three cleared.
		cyronexAuth.Init();
		facebookAuth.Init();
		twitterAuth.Init();
		
		
		mSNSAuthSession = TargetAuthPlatform.Cyronex;
		
		// The saved provider is what GetAuthProvider reads back later.
		string authProvider = JSONObject.Parse(authData).GetString("authProvider").ToString();
		
		//Auth Provider Save
		PlayerPrefs.SetString("authProvider", authProvider);
		
		string accessToken = JSONObject.Parse(authData).GetString("accessToken").ToString();
		// Twitter and Facebook set mSNSAuthSession to their own kind; a cyronex provider keeps the
		// Cyronex value set above.
		if (authProvider == "twitter") 
		{
			mSNSAuthSession = TargetAuthPlatform.Twitter;
			twitterAuth.bSession = true;
			twitterAuth.accessToken = accessToken;
			twitterAuth.accessTokenSecret = JSONObject.Parse(authData).GetString("accessTokenSecret").ToString();
			twitterAuth.consumerKey = JSONObject.Parse(authData).GetString("consumerKey").ToString();
			twitterAuth.consumerSecret = JSONObject.Parse(authData).GetString("consumerSecret").ToString();
		} 
		else if (authProvider == "facebook") 
		{
			mSNSAuthSession = TargetAuthPlatform.Facebook;
			facebookAuth.bSession = true;
			facebookAuth.accessToken = accessToken;
			facebookAuth.userID = JSONObject.Parse(authData).GetString("fbUserId").ToString();
		} 
		else if (authProvider == "cyronex") 
		{
			cyronexAuth.bSession = true;
			cyronexAuth.accessToken = accessToken;
			cyronexAuth.clientSecret = JSONObject.Parse(authData).GetString("cyronexClientSecret").ToString();
			cyronexAuth.userID = JSONObject.Parse(authData).GetString("cyronexMemberNo").ToString();
		}
		
		Debug.Log(" Serialize CyronexSDK AuthDatas : " + authProvider);
	}
	
	void CyronexSNSOauthCallback(string resultString)
	{
		bool success = CyronexManager.isSuccess(resultString);
		Debug.Log("CyronexSNSOauthCallback( " + (success ? "success" : resultString) + " ) ");
		
		if (success)
		{
			
			string authData = JSONObject.Parse(resultString).GetObject("authData").ToString();
			SerializeSNSAuthData(authData);
			
			// The action runs only after the tokens are stored, so it can read them through
			// FacebookAuth or TwitterAuth.
			if (mSNSAuthAction != null)
			{
				mSNSAuthAction();
			}
			
			string outputString = "CyronexSNSOauthCallback :  result : success";
			Debug.Log(outputString);
		}
	}
	
	private void SerializeSNSAuthData(string authData)
	{
		// Unlike SerializeCyronexSDKAuthData, nothing is reset and neither mSNSAuthSession nor the
		// saved provider changes, so the token is added beside the existing session; a provider
		// other than twitter or facebook changes nothing.
		string authProvider = JSONObject.Parse(authData).GetString("authProvider").ToString();
		string accessToken = JSONObject.Parse(authData).GetString("accessToken").ToString();
		
		if (authProvider == "twitter") 
		{
			twitterAuth.bSession = true;
			twitterAuth.accessToken = accessToken;
			twitterAuth.accessTokenSecret = JSONObject.Parse(authData).GetString("accessTokenSecret").ToString();
			twitterAuth.consumerKey = JSONObject.Parse(authData).GetString("consumerKey").ToString();
			twitterAuth.consumerSecret = JSONObject.Parse(authData).GetString("consumerSecret").ToString();
		} 
		else if (authProvider == "facebook") 
		{
			facebookAuth.bSession = true;
			facebookAuth.accessToken = accessToken;
			facebookAuth.userID = JSONObject.Parse(authData).GetString("fbUserId").ToString();
		}
		
		Debug.Log(" Serialize SNS AuthDatas : " + authProvider);
	}
	
	void CyronexServerLoginHandler(string resultString)
	{
		Debug.Log("CyronexServerLoginHandler( " + resultString + " ) ");
		// Success continues to the game server login; failure sets back to false the login page
		// message that CyronexSDKLoginCallback set to true.
		if (CyronexManager.isSuccess(resultString))
		{
			GameLogin();
		}
		else
		{
			ManagerBase<UIFullController>.instance.SetMessageCyronexLoginPage(false);
		}
	}
	
	void CyronexSDKResumeHandler(string resultString)
	{
		Debug.Log("CyronexSDKResumeHandler( " + resultString + " ) ");
		
		string outputString = "CyronexSDKResumeHandler :  result : " + resultString;
		Debug.Log(outputString);
	}
	
	void CyronexSDKSuspendHandler(string resultString)
	{
		string outputString = "CyronexSDKSuspendHandler :  result : " + resultString;
		Debug.Log(outputString);
	}
	
	/// <summary>
	/// Suspend and resume are sent only for an authorised Cyronex session.
	/// </summary>
	public void OnApplicationPause (bool pauseStatus)
	{
		if(!isCyronex()) return;
		
		if (pauseStatus == true)
		{
			if(IsAuthorized == true)
			{
				CyronexManager.Instance.suspend(CyronexSDKSuspendHandler);
			}
		}
		else
		{
			if(IsAuthorized == true)
			{
				CyronexManager.Instance.resume(CyronexSDKResumeHandler);
			}
		}
	}
	
	public void OnApplicationQuit()
	{
		if (!isCyronex()) return;
		CyronexManager.Instance.removeCyronexSdkNotification();
	}
	
	/// <summary>
	/// Destroys the SDK object, so isCyronexStart turns false and StartCyronexSDK can create it again.
	/// </summary>
	private void Clear()
	{
		mAuthData = string.Empty;
		
		mAuthorized = false;
		cyronexAuth.Init();
		facebookAuth.Init();
		twitterAuth.Init();
		
		mSNSAuthSession = TargetAuthPlatform.Cyronex;
		
		// Unity defers Object.Destroy until after the current frame's update, so a StartCyronexSDK
		// call in the same frame can still find the old object and return early.
		GameObject obj = GameObject.Find(cyronexAuthInfo.cyronexObjectName);
		GameObject.Destroy(obj);
	}

	
	public static string GetAuthProvider()
	{
		// Returns NULL when no provider was ever saved; Clear leaves the key in place, so the last
		// provider survives logout.
		return PlayerPrefs.GetString("authProvider", "NULL");
	}
}
