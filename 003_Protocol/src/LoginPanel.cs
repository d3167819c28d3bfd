/*
 * Lets the user log in with an ID and password, or find an ID or sign up through web views, and
 * restores the last used ID from PlayerPrefs. Start labels the buttons and sets the render cameras
 * and validation. It then wires the password field's commit to LoginRequest, and Init binds the
 * buttons. A login tap disables the button, checks for a blocked account and then calls
 * LoginRequest. LoginRequest re-enables the button on each validation error and otherwise hides
 * the panel and sends the request. Closing the sign-up web view triggers DismissingWejoinView.
 */
using System;
using UnityEngine;

public class LoginPanel : GUIControllerBase
{
	public UITextField idText;
	public UITextField passText;
	public UIButton findButton;
	public UIButton valvotoSocialButton;
	public UIButton JoinButton;
	public BTButton loginButton;
    private const int LoginIDMaxLenth = 50;             // 로그인 ID 최대 길이
    private const int PassWordMaxLenth = 14;            // 비밀번호 최대 길이
	
	private IUIObject targetObject;
	
	/// <summary>
	/// Suspension message filled by CheckUserBlock and shown by the login tap handler.
	/// </summary>
	private string tempMent;

	private float timeCount = 0f;

	private void Init ()
	{
		loginButton.AddInputDelegate(loginbuttonClick);
		findButton.AddInputDelegate(FindbuttonClick);
		valvotoSocialButton.SetInputDelegate(ValvotoSocialButtonClick);
		
		// Restores the ID that a successful LoginRequest saved under the same key; it is empty on
		// first run.
		idText.Text = PlayerPrefs.GetString("ID", string.Empty);
	}
	
	void Start ()
	{
		loginButton.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.ID.Login).explanation;
		findButton.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.ID.FindId).explanation;
		JoinButton.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.ID.Join).explanation;
		
		idText.RenderCamera = GameObject.Find("EZ_GUI_Group").transform.FindChild("UICamera").camera;
		idText.spriteText.RenderCamera = GameObject.Find("EZ_GUI_Group").transform.FindChild("UICamera").camera;
		passText.RenderCamera = GameObject.Find("EZ_GUI_Group").transform.FindChild("UICamera").camera;
		passText.spriteText.RenderCamera = GameObject.Find("EZ_GUI_Group").transform.FindChild("UICamera").camera;
		
		idText.SetValidationDelegate(this.LoginWordWrite);
		passText.SetValidationDelegate(this.PassWordWrite);
		
		// Committing the password field sends the login just as the button does, but without the
		// block check or the button disable.
		passText.SetCommitDelegate(delegate(IKeyFocusable field)
		{
			LoginRequest();
		});
		
		Init();
		
		EZGUIController.instance.DestoryPanel();
		
		if(GlobalSceneController.instance.countryType == CountryType.JAPAN || 
			GlobalSceneController.instance.originalAuthPlatform == TargetAuthPlatform.Facebook || 
			GlobalSceneController.instance.originalAuthPlatform == TargetAuthPlatform.Twitter)
		{
			UIButton backButton = base.transform.Find("ExitButton").GetComponent<UIButton>();
			backButton.SetInputDelegate(backProcess);
		}
		else
		{
			// Without a back handler, the exit button is moved to (0, 0, 100) rather than
			// disabled.
			base.transform.Find("ExitButton").GetComponent<UIButton>().transform.position = new Vector3(0f,0f,100f);
		}
		
		// From here on the login is treated as the NewDordemex flow.
		GlobalSceneController.instance.childrenAuthPlatform = TargetAuthPlatform.NewWesocial;
	}
	
	protected override void OnDestroy ()
	{
		base.OnDestroy();
		// The static dismiss event may still hold the handler if a sign-up view was opened and not
		// closed, so it is removed here.
		EtceteraManager.dismissingViewControllerEvent -= DismissingWejoinView;
	}
	
	protected void LateUpdate ()
	{
		
	}
	
	#region Login Request
	
	public void LoginRequest()
	{
		// Uses the platform type from UserInfo as the platform code.
		LoginRequest((int)Singleton<UserInfo>.instance.GetPlatformType());
	}
	
	/// <summary>
	/// 로그인 시도
	/// 아이디와 패스워드 길이 최대한도 체크 후 로그인 시도.
	/// </summary>
	public void LoginRequest(int platformCode)
	{
		// 아이디나 비밀번호가 없을 때
		if(idText.Text.Trim().Length == 0)
		{
			// Each failed check shows an error and re-enables the login button, which the tap
			// handler disabled before calling here.
			GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(EtcData.ID.Error).explanation, Singleton<LanguageMgr>.instance.GetEtc(EtcData.ID.EnterId).explanation);	
			SetLoginButtonEnable(true);
		}
		else if(passText.Text.Trim().Length == 0)
		{
			GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(EtcData.ID.Error).explanation, Singleton<LanguageMgr>.instance.GetEtc(EtcData.ID.EnterPassword).explanation);			
			SetLoginButtonEnable(true);
		}
		else if(idText.spriteText.Text.Length > LoginIDMaxLenth)
		{
			GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(EtcData.ID.Error).explanation, string.Format(Singleton<LanguageMgr>.instance.GetEtc(EtcData.ID.IdTooLong).explanation, LoginIDMaxLenth));			
			SetLoginButtonEnable(true);
		}
		else if(passText.spriteText.Text.Length > PassWordMaxLenth)
		{
			GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(EtcData.ID.Error).explanation, Singleton<LanguageMgr>.instance.GetEtc(EtcData.ID.PasswordTooLong).explanation);
			SetLoginButtonEnable(true);
		}
		else
		{
			// Scaling to zero over 0 seconds hides the panel at once; the login button is left
			// disabled while the request is out.
			iTween.ScaleTo(base.gameObject, Vector3.zero, 0f);
			TempUtil.Wlog("LoginPanel - LoginRequest() : "+idText.spriteText.Text + " / " + platformCode);
			
			// The ID is saved before the request, whatever its result, and sent in lower case,
			// while the password is sent as typed.
			PlayerPrefs.SetString("ID", idText.spriteText.Text);
			PlayerPrefs.Save();
			
			ProtocolMgr.instance.userProtocol.ReqLoginWithUUID(idText.spriteText.Text.ToLower(), passText.spriteText.Text, platformCode);
		}
		
		// Runs after every branch: when either sprite text is empty, both fields are cleared.
		if(idText.spriteText.Text == null || idText.spriteText.Text == string.Empty
		|| passText.spriteText.Text == null || passText.spriteText.Text == string.Empty)
		{
			idText.Text = string.Empty;
			passText.Text = string.Empty;
		}
	}
	
	#endregion
		
	void loginbuttonClick (ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Disabled first so repeated taps cannot send a second request; the block branch
			// re-enables it before returning.
			SetLoginButtonEnable(false);
			
			// 계정 유저에 블럭이 걸렸을 경우, 경고창을 다시 한 번 띄워준다
			if(CheckUserBlock())
			{
				// tempMent holds the right message here only because CheckUserBlock has just
				// filled it.
				PopupTypeWarning popupType = GUIPopupController.instance.CreateMessageBox(string.Empty, tempMent);
				popupType.SetButtonType(ButtonType.okay);
				
				SetLoginButtonEnable(true);

				return;
			}
			
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select, false);
			
			LoginRequest();
		}
	}
	
	/// <summary>
	/// 아이디 찾기.
	/// 인앱으로 웹뷰를 띄움 (웹뷰 밖의 외부브라우저로 웹뷰 열기)
	/// </summary>
	void FindbuttonClick (ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select, false);

			string url = URLMgr.FindIDURL();
			Debug.Log(url);
			EtceteraBindingAndroid.showWebView(url);

			// 외부브라우저로 인하여 앱이 정지되었을 때 플러그인을 초기화
			if(GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.NewWesocial)
			{
				EtceteraBindingAndroid.InitZalraniaPlugin();
			}			
		}
	}

	/// <summary>
	/// 회원가입
	/// 인앱으로 웹뷰를 띄움 (웹뷰 밖의 외부브라우저로 웹뷰 열기)
	/// </summary>
	public void ValvotoSocialButtonClick (ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip(SoundMgr.instance.soundName.select, false);

			string url = URLMgr.JoinURL();
			Debug.Log(url);
			EtceteraBindingAndroid.showWebView(url);	
			
			// 외부브라우저로 인하여 앱이 정지되었을 때 플러그인을 초기화
			if(GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.NewWesocial)
			{
				EtceteraBindingAndroid.InitZalraniaPlugin();
			}
			
		// Removed before adding, so only one dismiss handler stays subscribed however often this
		// is tapped.
		EtceteraManager.dismissingViewControllerEvent -= DismissingWejoinView;
		EtceteraManager.dismissingViewControllerEvent += DismissingWejoinView;
		}
	}
	
	void DismissingWejoinView ()
	{
		// Removes itself first, so one dismissal runs this only once until the sign-up button
		// subscribes again.
		EtceteraManager.dismissingViewControllerEvent -= DismissingWejoinView;
		
		// 인앱브라우저(웹뷰)에서 나가기버튼으로 나간 이벤트처리
		ProtocolMgr.instance.userProtocol.ReqInit(delegate()
		{
			// 이미 무매아이디(memberNo)가 있을 때(본인인증된)에만 로그인요청.
			if(Singleton<UserInfo>.instance.certificationCode == 1)
			{
				// Sends an empty ID, an empty password and platform 0 once ReqInit's callback
				// reports certification code 1.
				ProtocolMgr.instance.userProtocol.ReqLoginWithUUID(string.Empty, string.Empty, 0);
				
				EZGUIController.instance.IsIndiCator(false);

				// 웹뷰에서 전환되서 앱이 정지되었던 플러그인을 초기화
				EtceteraBindingAndroid.EndZalraniaPlugin();
			}			
		});	
	}
	
	public void SetLoginButtonEnable(bool enable)
	{
		// Unity's null checks keep a destroyed button from throwing.
		if(loginButton != null && loginButton.gameObject != null)
			loginButton.gameObject.GetComponent<BTButton>().controlIsEnabled = enable;
	}
	
	private bool CheckUserBlock()
	{
		if(Singleton<GameInfo>.instance.isUserBlock)
		{
			tempMent = string.Format(Singleton<LanguageMgr>.instance.GetEtc(EtcData.ID.AccountSuspended).explanation, Singleton<GameInfo>.instance.suspension.ToString(), Singleton<GameInfo>.instance.suspensionMent);
			return true;
		}
		
		return false;
	}
	
	string PassWordWrite (UITextField field, string text, ref int insertionPoint)
	{
		// Returning the field's current text rejects the edit. A password that is 15 characters
		// after trimming keeps the previous text. In both branches, spaces at either end are
		// dropped.
		if (text.Trim().Length > PassWordMaxLenth)
		{	
			return field.Text.Trim();
		}
		
		return text.Trim();
	}

	string LoginWordWrite (UITextField field, string text, ref int insertionPoint)
	{
		// Same rule as the password validator, with the 50-character ID limit.
		if (text.Trim().Length > LoginIDMaxLenth)
		{	
			return field.Text.Trim();
		}
		
		return text.Trim();
	}
	

	
	void backProcess (ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
	}
}
