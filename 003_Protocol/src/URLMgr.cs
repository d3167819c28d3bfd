/*
 * Builds the URL strings the client opens or downloads from. It reads server, platform and
 * purchase settings from GlobalSceneController and user fields from UserInfo. The web-view URLs
 * append query parameters directly to NetworkBase's m_szWebViewUrl, so that base must already end
 * where a parameter can follow. The notice and marketing file URLs add a random number as the
 * final query value, so repeated calls usually give different strings.
 */
using UnityEngine;

public class URLMgr
{
	public static string GetOSID()
	{
		// This same OS id string goes into every web-view URL built below.
		return "20";
	}
	
	/// <summary>
	/// Removes the lowercase text "android" and reparses the rest as an int, so "android19" gives
	/// "19" and "android019" also gives "19". Anything that is not a whole integer after the
	/// removal, such as a capitalized prefix or a dotted version, makes int.Parse throw
	/// FormatException out of every URL builder that calls this.
	/// </summary>
	public static string ParsingOSVersion(string osVersion)
	{
		string osName = string.Empty;
		osName = osVersion.Replace("android", string.Empty);
		
		return int.Parse(osName).ToString();
	}
	
	public static string FindIDURL()
	{
		string webUrl = NetworkBase.getInstance().m_szWebViewUrl;
		
		// Only appID, osID and osVersion are escaped. authToken, userNo, deviceID and reqMessage
		// are sent as empty values.
		string targetUrl = webUrl +
							"GameCode=" + Singleton<UserInfo>.instance.gameCode +
							"&authToken=" +
							"&userNo=" +
							"&appID=" + WWW.EscapeURL(Singleton<UserInfo>.instance.uuid) +
							"&deviceID=" +
							"&osID=" + WWW.EscapeURL(GetOSID()) +
							"&osVersion=" + WWW.EscapeURL(ParsingOSVersion(Singleton<UserInfo>.instance.osVersion)) +
							"&requestType=7" +
							"&reqMessage=";
		
		Debug.Log("valvoto FindIDURL : " + targetUrl);
		
		return targetUrl;
	}
	
	/// <summary>
	/// Builds a separate query for each of the two social auth platforms. Any other platform
	/// returns an empty string.
	/// </summary>
	public static string JoinURL()
	{
		string webUrl = NetworkBase.getInstance().m_szWebViewUrl;
		string targetUrl = string.Empty;
		
		if(GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.Wesocial)
		{
			// userNo carries the escaped guid here, whereas FindIDURL leaves it empty.
			targetUrl = webUrl +
						"gameCode=" + Singleton<UserInfo>.instance.gameCode +
						"&authToken=" +
						"&userNo=" + WWW.EscapeURL(Singleton<UserInfo>.instance.guid.ToString()) +
						"&appID=" + WWW.EscapeURL(Singleton<UserInfo>.instance.uuid) +
						"&deviceID=" +
						"&osID=" + WWW.EscapeURL(GetOSID()) +
						"&osVersion=" + WWW.EscapeURL(ParsingOSVersion(Singleton<UserInfo>.instance.osVersion)) +
						"&requestType=2" +
						"&reqMessage=" +
						"&gameID=";
		}
		else if(GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.NewWesocial)
		{
			// This branch places requestType second and adds the platformCode, nick and smsCode
			// fields.
			targetUrl = webUrl +
						"GameCode=" + Singleton<UserInfo>.instance.gameCode +
						"&requestType=201" +
						"&authToken=" +
						"&userNo=" + WWW.EscapeURL(Singleton<UserInfo>.instance.guid.ToString()) +
						"&appID=" + WWW.EscapeURL(Singleton<UserInfo>.instance.uuid) +
						"&deviceID=" +
						"&osID=" + WWW.EscapeURL(GetOSID()) +
						"&osVersion=" + WWW.EscapeURL(ParsingOSVersion(Singleton<UserInfo>.instance.osVersion)) +
						"&platformCode=9" +
						"&reqMessage=" +
						"&nick=" +
						"&&smsCode=";
		}
		
		return targetUrl;
	}
	
	/// <summary>
	/// Returns a store link for each of the three purchase types, and an empty string for any
	/// other.
	/// </summary>
	public static string StoreURL()
	{
		if(GlobalSceneController.instance.purchaseType == PurchaseType.AppStore)
		{
			return "https://itunes.apple.com/app/idYOUR_APP_ID?mt=8";
		}
		else if(GlobalSceneController.instance.purchaseType == PurchaseType.GooglePlay)
		{
			return "market://details?id=com.example.app";
		}
		else if(GlobalSceneController.instance.purchaseType == PurchaseType.TStore)
		{
			return "tstore://PRODUCT_VIEW/YOUR_PRODUCT_ID/0";
		}
		
		return string.Empty;
	}
	
	public static string NoticeURL()
	{
		return "http://m.platform.example/platform/Emergency?gameCode=" + Singleton<UserInfo>.instance.gameCode;
	}
	
	public static string GetGameServerName()
	{
		// Any value other than Real or Beta maps to Alpha, which also picks the folder in the file
		// URLs below.
		if(GlobalSceneController.instance.targetServer == TargetServer.Real) return "Real";
		else if(GlobalSceneController.instance.targetServer == TargetServer.Beta) return "Beta";
		else return "Alpha";
	}
	
	public static string GetPlatformName()
	{
		// Every result starts with the AOS_ prefix. The two social platforms share one suffix, and
		// an unlisted platform gets the bare prefix.
		string store = string.Empty;
		store = "AOS_";
		
		if(GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.Kakao)
		{
			return string.Format("{0}Kakao", store);
		}
		else if(GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.Wesocial || GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.NewWesocial)
		{
			return string.Format("{0}Wesocial", store);			
		}
		else if(GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.Facebook)
		{
			return string.Format("{0}facebook", store);
		}
		
		return store;
	}
	
	public static string GetMarketingURL()
	{
		string defaultUrl = "http://viking-image.example/Marketing/";
		// The server name picks the folder, and Random.Range(0, 100000) adds a value from 0 to
		// 99999. On Beta with a draw of 4271, the result is the base followed by
		// "Beta/Marketing.txt?4271".
		string targetPath = string.Format("{0}{1}/Marketing.txt?{2}", defaultUrl, GetGameServerName(), Random.Range(0, 100000));
		
		Debug.Log(targetPath);
		
		return targetPath;
	}
	
	public static string GetNoticeURL()
	{
		string defaultUrl = "http://viking-image.example/notice/";
		// Uses the same layout as GetMarketingURL under its own base path and file name.
		string targetPath = string.Format("{0}{1}/Notice.txt?{2}", defaultUrl, GetGameServerName(), Random.Range(0, 100000));
		
		Debug.Log(targetPath);
		
		return targetPath;
	}
	
	public static string GetNoticeImageUrl(string imgUrl)
	{
		// imgUrl is inserted unescaped as a path segment between the server folder and the random
		// query value.
		string defaultUrl = "http://viking-image.example/notice-jp/";
		string targetPath = string.Format("{0}{1}/{2}?{3}", defaultUrl, GetGameServerName(), imgUrl, Random.Range(0, 100000));
		
		Debug.Log(targetPath);
		
		return targetPath;
	}
}
