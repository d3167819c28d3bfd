/*
 * Handles Facebook and social-platform login buttons and the ad banner shown on this screen. A
 * Facebook tap hides the buttons and opens a session, then requests the "me" graph object. Its id
 * goes to ReqLoginWithUUID. Every Facebook failure event brings the buttons back for a retry.
 * OnEnable and OnDisable pair each subscription and also close the banner. The static
 * checkShowBanner is throttled to one pass per 10 seconds. It connects the banner service or, once
 * reconnected, shows the widest banner that fits.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FaceBookLoginPage : MonoBehaviour {
	/// <summary>
	/// Shared by all instances because checkShowBanner is static. It starts at 0, so calls in the
	/// first 10 seconds of play return early.
	/// </summary>
	private static float timeCount = 0;
	private float startTime;
	public BTButton startToFaceBookBtn;
	public BTButton startToDordemexBtn;
	public BTButton startToTwitterBtn;
	
	private string tempMent;
	
	private bool bShowBanner;

	void OnEnable() {
		FacebookManager.sessionOpenedEvent += FBSessionOpenedEvent;
	
		FacebookManager.loginFailedEvent += loginFailedEvent;
		FacebookManager.dialogFailedEvent += dialogFailedEvent;
		
		FacebookManager.graphRequestFailedEvent += facebookCustomRequestFailed;
		FacebookManager.restRequestFailedEvent += restRequestFailedEvent;
		FacebookManager.reauthorizationFailedEvent += reauthorizationFailedEvent;

	}
	
	
	void OnDisable() {
		FacebookManager.sessionOpenedEvent -= FBSessionOpenedEvent;
	
		FacebookManager.loginFailedEvent -= loginFailedEvent;
		FacebookManager.dialogFailedEvent -= dialogFailedEvent;
		
		FacebookManager.graphRequestFailedEvent -= facebookCustomRequestFailed;
		FacebookManager.restRequestFailedEvent -= restRequestFailedEvent;
		FacebookManager.reauthorizationFailedEvent -= reauthorizationFailedEvent;
		
		NoahUnity.Noah.Instance.CloseBanner ();
	}
	
	void Start () {
		gameObject.name = "FaceLoginPage";
		startToFaceBookBtn.Text = "FACEBOOK LOGIN";
		EZGUIController.instance.DestoryPanel();
		startToFaceBookBtn.SetInputDelegate(StartToFaceBook);
		startToDordemexBtn.SetInputDelegate(StartToSocial);
		// The Twitter button is replaced by the child named "StartToTwitterBtn" and gets no tap
		// delegate here. ShowButton still scales it.
		startToTwitterBtn = transform.Find("StartToTwitterBtn").GetComponent<BTButton>();
	}
	
	void StartToFaceBook(ref POINTER_INFO ptr){
		if ((ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)) return;

		GlobalSceneController.instance.childrenAuthPlatform = TargetAuthPlatform.Facebook;

		List<object> perms = FacebookAndroid.getSessionPermissions();
		// The buttons are shrunk first so they cannot be tapped again while the login is pending.
		ShowButton(false);
		FacebookAndroid.init(true);
		// An already valid session goes straight to the graph request. Otherwise login raises
		// sessionOpenedEvent, which leads to the same handler.
		if (FacebookAndroid.isSessionValid())
			FBSessionOpenedEvent();
		else
			FacebookAndroid.login();
	}
	
	void FBSessionOpenedEvent(){

		Debug.Log ("facebook session opened.......");
		
		print( "facebook session opened" );
		// Unsubscribing lets one session run the "me" request only once. OnEnable subscribes again
		// the next time the page is enabled, and the removal in OnDisable is harmless if the
		// handler is already gone.
		FacebookManager.sessionOpenedEvent -= FBSessionOpenedEvent;
		ResultPage();	
	}
	
	void ResultPage() {
		Facebook.instance.graphRequest( "me", LoginIDHandler );
		Debug.Log("-------------------------------------result page-------------------------");
	}
	
	
	void LoginIDHandler( string error, object result )
	{
	    // On a failed graph request the session is logged out and the buttons return, so the user
	    // starts again from a clean state.
	    if( error != null )
	    {
			Debug.LogError( error );
			FacebookAndroid.logout();	
			ShowButton(true);
			return;
	    }
		
		Prime31.Utils.logObject( result );
	
		// The result is expected to be a Hashtable with an "id" entry; a different shape throws
		// here.
		Hashtable dict = result as Hashtable;
		string strFBID = dict["id"].ToString();

		print( "facebook me request success" );
		Debug.Log("-------------------------------------LoginIDHandler-------------------------:" + strFBID);
		ProtocolMgr.instance.userProtocol.ReqLoginWithUUID(strFBID, String.Empty, (int)TargetAuthPlatform.Facebook);

	}
	
	/// <summary>
	/// All five failure handlers do the same thing and ignore the error text: they restore the
	/// buttons.
	/// </summary>
	void loginFailedEvent( string error )
	{
		ShowButton(true);
	}
	
	void dialogFailedEvent( string error )
	{
		ShowButton(true);
	}
	
	void facebookCustomRequestFailed( string error )
	{
		ShowButton(true);
	}
	
	void restRequestFailedEvent( string error )
	{
		ShowButton(true);
	}
	
	void reauthorizationFailedEvent( string error )
	{
		ShowButton(true);
	}
	
	/// <summary>
	/// The certification code chooses the path. Code 1 logs in at once with empty ids. Codes 2 and
	/// 3 open the login page. Code 2003 shows a block message only if the user is blocked. Any
	/// other code does nothing.
	/// </summary>
	void StartToSocial(ref POINTER_INFO ptr){
		if ((ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)) return;

		GlobalSceneController.instance.childrenAuthPlatform = TargetAuthPlatform.NewWesocial;

		switch(Singleton<UserInfo>.instance.certificationCode){
		case 1:
			ProtocolMgr.instance.userProtocol.ReqLoginWithUUID(String.Empty, String.Empty, (int)TargetAuthPlatform.Wesocial);
			break;
		case 2:
			ManagerBase<UIFullController>.instance.CreateLoginPage();
			break;
		case 3:
			ManagerBase<UIFullController>.instance.CreateLoginPage();
			break;
		case 2003:
			if(CheckUserBlock()){
				// Dismissing the message clears the block flag, so the next attempt is not stopped
				// again, and then opens the login page.
				Action okay = () => {
					Singleton<GameInfo>.instance.isUserBlock = false;
					ManagerBase<UIFullController>.instance.CreateLoginPage();
				};
				
				PopupTypeWarning blockMsg;
				blockMsg = GUIPopupController.instance.CreateMessageBox(String.Empty, tempMent);
				blockMsg.SetButtonType(new ButtonType[] {ButtonType.okay});
				blockMsg.button1Click = okay;
			}
			break;
		default:
			break;
		}
	}
	
	private bool CheckUserBlock(){
		if(Singleton<GameInfo>.instance.isUserBlock){
			// The localized text is a format string: {0} receives the suspension value and {1} the
			// suspension message.
			tempMent = String.Format( Singleton<LanguageMgr>.instance.GetEtc((int)KeyDataTable.eNotice.blockMessage).explanation, Singleton<GameInfo>.instance.suspension.ToString() , Singleton<GameInfo>.instance.suspensionMent );
			return true;
		}		
		return false;
	}
	
	/// <summary>
	/// Buttons are hidden by zero scale, not deactivation, so their objects and delegates stay
	/// live.
	/// </summary>
	public void ShowButton( bool bShow = true)
	{
		if( bShow )
		{
			startToFaceBookBtn.transform.localScale = new Vector3( 1.0f, 1.0f,1.0f);
			startToTwitterBtn.transform.localScale = new Vector3( 1.0f, 1.0f,1.0f);
			startToDordemexBtn.transform.localScale = new Vector3( 1.0f, 1.0f,1.0f);
			bShowBanner = false;
		}
		else
		{		
			startToFaceBookBtn.transform.localScale = new Vector3( 0.0f, 0.0f,0.0f);
			startToTwitterBtn.transform.localScale = new Vector3( 0.0f, 0.0f,0.0f);
			startToDordemexBtn.transform.localScale = new Vector3( 0.0f, 0.0f,0.0f);
		}
	}
	
	public static void checkShowBanner()
	{
		// Returns unless 10 seconds have passed since the last pass. With timeCount 12, calls
		// before 22 return; a call at 23 proceeds and stores 23.
		if((timeCount + 10.0f) > Time.time) return;
		Debug.Log("checkshowbanner");
		timeCount = Time.time;
		// Until reconnect is true, each pass only calls Connect. Banners appear on a later pass.
		if(!NoahHandler.reconnect) {

			NoahUnity.Noah.Instance.Connect(NoahHandler.consumer_key, NoahHandler.secret_key, NoahHandler.action_id);
		}
		else if(NoahUnity.Noah.Instance.GetBannerFlag() && NoahHandler.reconnect)
		{
			Vector2 logoSize = NoahUnity.Noah.Instance.GetBannerSize(NoahUnity.Noah.BannerSize.WIDE_LOGO);
			// The widest banner is tried first. For example, on a 960-pixel screen with a
			// 320-pixel logo banner, 960 >= 640, so WIDE_WANNAPANG is shown, centred at 480 minus
			// half its width.
			if(Screen.width >= logoSize.x*2)
			{
				Vector2 wannaPangSize = NoahUnity.Noah.Instance.GetBannerSize(NoahUnity.Noah.BannerSize.WIDE_WANNAPANG);
				float posX = ((Screen.width/2) - (wannaPangSize.x/2));
				
				NoahUnity.Noah.Instance.ShowBannerView(NoahUnity.Noah.BannerSize.WIDE_WANNAPANG, posX, 0);
			}
			else if(Screen.width >= logoSize.x)
			{
				float posXLogo = ((Screen.width/2) - (logoSize.x/2));
				NoahUnity.Noah.Instance.ShowBannerView(NoahUnity.Noah.BannerSize.WIDE_LOGO, posXLogo, 0);
			}
			else
			{
				// Screens narrower than the logo banner fall back to MEDIUM. Its x position can go
				// negative if that banner is wider than the screen.
				Vector2 mediumSize = NoahUnity.Noah.Instance.GetBannerSize(NoahUnity.Noah.BannerSize.MEDIUM);
				float posXMedium = ((Screen.width/2) - (mediumSize.x/2));

				NoahUnity.Noah.Instance.ShowBannerView(NoahUnity.Noah.BannerSize.MEDIUM, posXMedium, 0);
			}
			
		}
		
	}
	
}
