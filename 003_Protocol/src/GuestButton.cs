/*
 * Handles the guest account's join and logout buttons. A join tap builds a query URL from the
 * user's codes and device values, opens it in the Android web view and listens for the view
 * closing. When it closes, the handler removes itself, reinitializes the user through ReqInit and,
 * in that callback, sends the platform code, turns picking back on, unfreezes the camera and
 * destroys the settings page found at tap time. A logout tap clears the user-block flag, creates
 * the logout page from its prefab and destroys the settings page.
 */
using UnityEngine;

public class GuestButton : GUIControllerBase 
{
    public BTButton joinButton;
    public BTButton logoutButton;
    string url=string.Empty;
    SettingPage dismissPage;
    // Use this for initialization
    private void Start()
    {
        joinButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50153).explanation;
        logoutButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50152).explanation;

        joinButton.AddInputDelegate(JoinButtonClick);
        logoutButton.AddInputDelegate(LogoutButtonClick);
    }

    private void SetJoin( )
    {
		url = NetworkBase.getInstance().m_szWebViewUrl
				+ "gameCode=" + Singleton<UserInfo>.instance.gameCode
				+ "&authToken=" 
				+ "&userNo=" + WWW.EscapeURL(Singleton<UserInfo>.instance.guid.ToString()) 
				+ "&appID=" + WWW.EscapeURL(Singleton<UserInfo>.instance.uuid)
				+ "&deviceID=" + WWW.EscapeURL(Singleton<UserInfo>.instance.macAddress)
				+ "&osID=" + WWW.EscapeURL(Singleton<UserInfo>.instance.osVersion)
				+ "&osVersion=" + WWW.EscapeURL(Singleton<UserInfo>.instance.osVersion)
				+ "&requestType=2&reqMessage="
				+ "&gameID=";

		Debug.Log( url );
		
		EtceteraBindingAndroid.showWebView( url );
    }

    private void JoinButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			SoundMgr.instance.StopClip( );
			SoundMgr.instance.PlayClip( SoundMgr.instance.soundName.select );
            SettingPage cpage= FindObjectOfType(typeof(SettingPage)) as SettingPage;
            SetJoin();
            // A single handler is kept registered, and it removes itself when the view closes.
            dismissPage = cpage;
            // Removing first has no effect when not yet subscribed and otherwise stops repeated
            // taps from adding the handler twice.
            EtceteraManager.dismissingViewControllerEvent -= OnDismissingViewController;
            EtceteraManager.dismissingViewControllerEvent += OnDismissingViewController;
            Debug.Log(url);
        }
    }

    private void OnDismissingViewController()
    {
        EtceteraManager.dismissingViewControllerEvent -= OnDismissingViewController;
        // The page is copied into a local so the ReqInit callback, which runs later, destroys the
        // page that was current when the view closed.
        SettingPage cpage = dismissPage;
        ProtocolMgr.instance.userProtocol.ReqInit(() =>
        {
            ProtocolMgr.instance.userProtocol.ReqSetPlatformCode(Singleton<UserInfo>.instance.certificationCode);
            ManagerBase<PickController>.instance.enabled = true;
            Camera.main.GetComponent<CameraController>().isFreezed = false;
            // FindObjectOfType returns null when no SettingPage exists, so the page is destroyed
            // only if one was found.
            if (cpage != null)
            {
                Destroy(cpage.gameObject);
            }
        });
    }

    private void LogoutButtonClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			SoundMgr.instance.StopClip( );
			SoundMgr.instance.PlayClip( SoundMgr.instance.soundName.select );
			// The user-block flag is cleared before the logout page is created.
			Singleton<GameInfo>.instance.isUserBlock=false;
            SettingPage cpage = FindObjectOfType(typeof(SettingPage)) as SettingPage;
            GameObject backObj = Instantiate(Singleton<ResourceMgr>.instance.Load("Prefab_UI/Login/LogOutPage")) as GameObject;
			
            Destroy(cpage.gameObject);
        }
    }
}
