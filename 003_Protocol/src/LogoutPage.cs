/*
 * A logout page with three buttons, and each acts only on a tap whose target is the
 * PickController's firstUI. The join button builds a web view URL from the current user's
 * identifiers and opens it. When that view is dismissed, the page re-runs the user init request,
 * then re-enables picking, unfreezes the camera and destroys itself. The delete button clears the
 * user-block flag, requests logout and, on reply, zeroes the worker counts and loads the Logo
 * scene. The exit button hands control back to the settings page.
 */
using UnityEngine;

public class LogoutPage : GUIControllerBase
{
	public UIButton joinButton;
	public UIButton deleteButton;
    public UIButton exitButton;
	public UIButton background;
	public UIButton ment;
	public SpriteText Ment2Text;
	public SpriteText Ment3Text;

	/// <summary>
	/// Holds the last URL built by SetJoin, which is printed after the web view opens.
	/// </summary>
	private string url = string.Empty;

	// The engine's Start: the texts, then the buttons.
	void Start() { _Start(); Init(); }

	protected void _Start()   
	{
		// The overlay is parented under this page, so destroying the page removes the overlay with
		// it.
		GameObject blockObect = Instantiate(Singleton<ResourceMgr>.instance.Load("Prefab_UI/Common/BlackSkin")) as GameObject;
		blockObect.transform.parent = gameObject.transform;
		blockObect.transform.localPosition = new Vector3(0, 0, 15f);

		background.Text = string.Empty;

		
		// 텍스트
		joinButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50153).explanation;
		deleteButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50168).explanation;
		
		ment.Text = Singleton<LanguageMgr>.instance.GetEtc(50179).explanation;
		Ment2Text.Text = Singleton<LanguageMgr>.instance.GetEtc(50180).explanation;
		Ment3Text.Text = Singleton<LanguageMgr>.instance.GetEtc(50181).explanation;
		
	}

	/// <summary>
	/// Every handler repeats the same firstUI and tap check, so other input events or taps on other
	/// UI do nothing.
	/// </summary>
	void Init()
	{
		joinButton.AddInputDelegate(JoinButtonClick);
		deleteButton.AddInputDelegate(DeleteButtonClick);
        exitButton.AddInputDelegate(ExitButtonClick);
	}

	void SetJoin()
	{
		#region 연동 URL
		// gameCode : 게임코트 
		// userNo : userID
		// appID : uuid
		// deviceID : macaddress
		// osID : osVersion
		// osVersion : osVersion
		// requestType=2로 해주세요.
		#endregion

		url = NetworkBase.getInstance().m_szWebViewUrl + "gameCode=" 
			+ Singleton<UserInfo>.instance.gameCode + "&authToken=&userNo=" 
			+ WWW.EscapeURL(Singleton<UserInfo>.instance.guid.ToString()) + "&appID=" 
			+ WWW.EscapeURL(Singleton<UserInfo>.instance.uuid) + "&deviceID=" 
			+ WWW.EscapeURL(Singleton<UserInfo>.instance.macAddress) + "&osID=" 
			+ WWW.EscapeURL(Singleton<UserInfo>.instance.osVersion) + "&osVersion=" 
			+ WWW.EscapeURL(Singleton<UserInfo>.instance.osVersion) + "&requestType=2"
			+ "&reqMessage=" + "&gameID=";
		EtceteraBindingAndroid.showWebView(url);
	}

	void JoinButtonClick(ref POINTER_INFO ptr)
	{
		if (ptr.targetObj.gameObject == ManagerBase<PickController>.instance.firstUI && ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

			SetJoin();

			// The handler is attached once per tap after any earlier attachment is removed, and it
			// removes itself when the web view is dismissed.
			EtceteraManager.dismissingViewControllerEvent -= OnWebViewDismissed;
			EtceteraManager.dismissingViewControllerEvent += OnWebViewDismissed;
			print (url);
		}
	}

	/// <summary>
	/// Unsubscribing first means a later dismissal cannot run this again. The page is destroyed
	/// only inside the ReqInit callback, so it stays alive, with picking still off, until that
	/// reply arrives.
	/// </summary>
	private void OnWebViewDismissed()
	{
		EtceteraManager.dismissingViewControllerEvent -= OnWebViewDismissed;
		ProtocolMgr.instance.userProtocol.ReqInit(()=>{
			ProtocolMgr.instance.userProtocol.ReqSetPlatformCode(Singleton<UserInfo>.instance.certificationCode);
			
			ManagerBase<PickController>.instance.enabled = true;
			Camera.main.GetComponent<CameraController>().isFreezed = false;
			Destroy(gameObject);
		});
	}
	void DeleteButtonClick(ref POINTER_INFO ptr)
	{
		if (ptr.targetObj.gameObject == ManagerBase<PickController>.instance.firstUI && ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select);

			Singleton<GameInfo>.instance.isUserBlock = false;

			// The callback touches only singletons, so it still works after this page is destroyed
			// just below, before the reply comes back.
			ProtocolMgr.instance.userProtocol.ReqLogout(2, ()=>
			{
				Singleton<UserInfo>.instance.WorkerCount = 0;
				Singleton<UserInfo>.instance.totalWorkerCount = 0;
				ManagerBase<LandMgr>.instance.workingWorkerCount = 0;
				GlobalSceneController.instance.LoadLevel(SceneType.Logo, true);
			});

			Destroy (gameObject);
		}
	}

	void ExitButtonClick(ref POINTER_INFO ptr)
	{
		if (ptr.targetObj.gameObject == ManagerBase<PickController>.instance.firstUI && ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			MainHud.instance.navi.SettingPageClick();
			Destroy (gameObject);
		}
	}
}
