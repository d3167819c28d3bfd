/*
 * Boot scene that copies inspector build settings into statics and starts the platform SDK, or
 * falls back to a configured version server. It then keeps the local XML data current before
 * loading level 1. DoCheckXmlVersion asks the server whether the stored XMLVer is current, and
 * DoDownloadData saves a new zip and version. DoXMLParsing unzips the data into a version folder,
 * initialises the managers from it, deletes the folder and loads the next level. Failed checks and
 * failed parsing both restart the version check, and the splash covers the screen unless
 * maintenance is active.
 */
using UnityEngine;
using System.IO;
using System.Collections;

using VK;

public class Startup : MonoBehaviour {

    [SerializeField]
    public TargetServer     mTargetServer;
    [SerializeField]
    public TargetAuthPlatform     mAuthPlatform;
    [SerializeField]
    public CountryType     mCountryType;
    [SerializeField]
    public PurchaseType     mPurchaseType;
    
	public static TargetServer msTargetServer;
	public static TargetAuthPlatform msTargetAuthPlatform;
    public static PurchaseType msPurchaseType;
    public static CountryType msCountryType;
	
    private Texture2D mBackImage;

	void Start () 
    {
		msTargetServer = mTargetServer;
		msTargetAuthPlatform = mAuthPlatform;
        msPurchaseType = mPurchaseType;
        msCountryType = mCountryType;

        // 일본은 CyroNex 고정
        if( msCountryType == CountryType.JAPAN )
        {
            // Japan forces the auth platform in the static copy only. PlatformMgr.Init below is
            // still passed the inspector fields.
            msTargetAuthPlatform = TargetAuthPlatform.Cyronex;
        }

        // GetInt returns 0 for a missing key, so the sound plays whenever neither setting is
        // stored as 1, first run included.
        if (PlayerPrefs.GetInt("playBGM") != 1 && PlayerPrefs.GetInt("playEffect") != 1)
        {
            gameObject.GetComponent<AudioSource>().Play();
        }

        mBackImage = Resources.Load("Intro/cyronex") as Texture2D;
        
        StartCyronexSDK( );
	}

    private void StartCyronexSDK ()
    {
        PlatformMgr.instance.Init( mTargetServer, mAuthPlatform, mCountryType, mPurchaseType );

        // Either way DoCheckXmlVersion runs next: after the SDK reports success or failure, or at
        // once with the URL from GetXMLURL.
        if( PlatformMgr.instance.isCyronex( ) == true )
        {
            PlatformMgr.instance.StartCyronexSDK( this.CyronexGateNotificationCallBack, this.CyronexSDKStartSuccessCallBack, this.CyronexSDKStartFailedCallBack );
        }
        else
        {   // no platform gate: the version server comes from Resources/XMLURLs
            GlobalSceneController.instance.mGameServer = PlatformMgr.GetXMLURL( mTargetServer, mCountryType );
            StartCoroutine( DoCheckXmlVersion( ) );
        }
    }

    // 최초 게이트 통신에서 받은 noticeInfo 는 여기서 들어온다.
    private void CyronexGateNotificationCallBack (string jsonResult)
    {
        string debugString = "CyronexSdk GateNotification  : " + jsonResult;
        Debug.Log( debugString );

        GlobalSceneController.instance.UpdateGateNoticInfo( jsonResult );
    }

	void CyronexSDKStartSuccessCallBack(string jsonResult)
    {
        Debug.Log ( " CyronexSdk StartSuccess  : " + jsonResult );

        // 메인테니스 상황이 아니라면
        if( GlobalSceneController.instance.CheckMaintenanceStatus( ) == false )
        {
            // During maintenance nothing further starts, so loading stops here.
            StartCoroutine( DoCheckXmlVersion( ) );
        }
    }

    void CyronexSDKStartFailedCallBack(string jsonResult)
    {
        Debug.Log ( " CyronexSDK StartFailed : " + jsonResult );
        // fallback to the version server from Resources/XMLURLs, as without a platform gate
        GlobalSceneController.instance.mGameServer = PlatformMgr.GetXMLURL( mTargetServer, mCountryType );
        StartCoroutine( DoCheckXmlVersion( ) );
    }
	
    void OnGUI()
    {
        // 게이트 이전 혹은 메인테넌스 상황이 아닌 경우
        if( GlobalSceneController.instance.IsMaintenanceStatus == false )
        {
            GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), mBackImage);
        }
    }

	/**
	 * 버전 체크하고 XML 바쥬을 최신으로 유지하기
	 */
	private IEnumerator DoCheckXmlVersion( )
	{
		yield return new WaitForEndOfFrame();
		
		string osCode = string.Empty;
		string Version = string.Empty;
		string country = string.Empty;
        int maketCode = (int)msPurchaseType;
		if( ( int )mCountryType == ( int )CountryType.KOREA )
        { // 한국
            country = "ko";
        }
        else if( mCountryType == CountryType.JAPAN )
        { // 일본: CyroNex
            country = "jp";
        }
		else
		{	// 서구권
            country = "world";
        }
		osCode = "20";
		Version = EtceteraBindingAndroid.GetBundleVersion();
			
		string XmlVersionUrl = GlobalSceneController.instance.mGameServer + "/xmlversion.php";
		// Example: a stored XMLVer of 12 and Korea give the query Version set to the bundle
		// version, XMLVer=12, osCode=20, marketCode set to the purchase type number, and lo=ko. A
		// missing XMLVer is sent as 0.
		string XmlRequestUrl = string.Format( "{0}?Version={1}&XMLVer={2}&osCode={3}&marketCode={4}&lo={5}", XmlVersionUrl, Version, PlayerPrefs.GetString("XMLVer", "0"), osCode, maketCode, country);
		
		Debug.Log (XmlRequestUrl);
		
		bool IsSuccess = false;
		
		WWW www = new WWW (XmlRequestUrl);
		yield return www;
		
		// Any response carrying a status field counts as success. A network error or a missing
		// status restarts the whole check after the next frame end, with no retry limit.
		if (www.isDone && www.error == null) 
		{
			JSONObject json = new JSONObject (www.text);
			Debug.Log(www.text);
			if(json["status"] != null)
			{
				IsSuccess = true;
				string path = string.Format("{0}/Documents/{1}", SavePath(), GetDataFileName());
				bool bDataExist = File.Exists(path);
				
				Debug.Log("XML already exist in : " + path + " " + bDataExist);
				
				// The cached file is parsed only when the server says OK and the file exists;
				// otherwise the zip is downloaded again.
				if(json["status"].str == "OK" && bDataExist)
				{
					StartCoroutine(DoXMLParsing());
				}
				else
				{
					StartCoroutine(DoDownloadData(json));
				}
			}			
			
			www.Dispose();
			www = null;
		}
		
		if(false == IsSuccess)
		{
			StartCoroutine(DoCheckXmlVersion());
		}
	}
	
	private IEnumerator DoDownloadData(JSONObject jsonObject)
	{
		yield return new WaitForEndOfFrame();
		
		WWW www = new WWW(jsonObject["XMLUrl"].str);
		
		Debug.Log("Request URL: " + jsonObject["XMLUrl"].str);
		
		yield return www;
		
		string path = SavePath();
		
		if (www.isDone && www.error == null) 
		{
			Debug.Log("Request Success: " + path);
			
			if(!Directory.Exists(path + "/Documents"))
			{
				Directory.CreateDirectory(path + "/Documents");
			}
			
			// GetDataFileName already starts with a slash, giving the same path that
			// DoCheckXmlVersion tests.
			File.WriteAllBytes(path + "/Documents" + GetDataFileName(), www.bytes);
				
			// remote xml version save
			PlayerPrefs.SetString("XMLVer", jsonObject["XMLVer"].str);	
			// The version is saved only after the file is written, so an interrupted download
			// leaves the old XMLVer in place.
			PlayerPrefs.Save();
              
			StartCoroutine(DoXMLParsing());
        }
		else
		{		
			// On failure this coroutine only logs; no retry or next step starts from here.
			Debug.Log("Xml Version Request Fail: " + path);
			Debug.Log("Xml Version Request error : " + www.error);
		}	
			
		
		www.Dispose();
		www = null;	
	}

	
	private IEnumerator DoXMLParsing()
	{
		yield return new WaitForEndOfFrame();
		
		try{
			Debug.Log("XML Parsing Start");
			// Order matters: the zip is unzipped into XMLPath first, the managers read from that
			// folder, and CompleteXML deletes it only afterwards.
			if(!Directory.Exists(XMLPath()))
			{
				Directory.CreateDirectory(XMLPath());
			}	
			
			PrepareXMl();
			
			Singleton<OptionMgr>.instance.Init();
			Singleton<TableInfo>.instance.Init(XMLPath());
			Singleton<LanguageMgr>.instance.Init(XMLPath());
			Singleton<ResourceMgr>.instance.Init(XMLPath());
            Singleton<PictureManager>.instance.Init();

			Singleton<UIImageResourceMgr>.instance.Init();			
			
			PlatformMgr.instance.LoadPlatformTables( );
			NetworkBase.getInstance().ServerUrlsSync();

			CompleteXML();
			
			Debug.Log("XML Parsing End");
			
            if( Startup.msCountryType == CountryType.JAPAN )
            {   // 퍼스트 : 일본은 파티 트랙 사용
				Partytrack.start( NoahHandler.ID_PartyTrack, NoahHandler.Key_PartyTrack );
			}
			
			Application.LoadLevelAsync(1);
			
			
		}
		catch( System.Exception e )
		{
			// Any failure in unzipping or init wipes the cached Documents folder and resets XMLVer
			// to 0. The restarted check then finds no file and downloads fresh data.
			Debug.Log(e.Message);
			Debug.Log(e.StackTrace);
			
			string path = SavePath();
			
			if(Directory.Exists(path + "/Documents"))
			{
				Directory.Delete(path + "/Documents", true);
			}				
			
			PlayerPrefs.SetString("XMLVer", "0");
			StartCoroutine(DoCheckXmlVersion( ));
		}	
		
	}	
	
	public static string SavePath() 
	{
		return Application.temporaryCachePath;
	}
	
	public string XMLPath() 
	{
		string path = SavePath();
		return path + "/Documents/" + PlayerPrefs.GetString("XMLVer", "0");
	}
	
	public void PrepareXMl()
	{
		string path = SavePath();
		
		// Substring(1) drops the leading slash, because the folder and the file name are passed
		// separately.
		EtceteraBindingAndroid.unzip(path + "/Documents", GetDataFileName().Substring(1), PlayerPrefs.GetString("XMLVer", "0"));
	}
	
	public void CompleteXML()
	{
		
		string path = SavePath();
	
		Directory.Delete(path + "/Documents/" + PlayerPrefs.GetString("XMLVer", "0"), true);
		
		EtceteraBinding.showLoading(false);
		
	}	

	public string GetDataFileName()
	{
		// Takes the first half of the device's unique identifier: a 40-character identifier gives
		// its first 20 characters. The shift rounds an odd length down.
		return "/" + SystemInfo.deviceUniqueIdentifier.Substring(0, SystemInfo.deviceUniqueIdentifier.Length >> 1);
	}
}
