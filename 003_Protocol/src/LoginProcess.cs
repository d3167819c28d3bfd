using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Drives the first login step: either the Cyronex SDK path or polling each frame until a
/// certification code arrives.
/// </summary>
public class LoginProcess : MonoBehaviour
{	
	public float waitTime;
	public bool isSetCertCode;
	public bool showError;
	public SimpleSprite pic;
	
	private string tempMent;

	/// <summary>
	/// Kakao and Cyronex are handled separately from the certification-code switch.
	/// </summary>
	bool hasTempNick = false;

	bool isKakaoLoginShown = false;

	// Use this for initialization
	void Start ()
	{
		StartCyronexAuthLogin ();
	}

	void StartCyronexAuthLogin ()
	{
		// Non-Cyronex platforms are handled from Update instead.
		if( !PlatformMgr.instance.isCyronex() )
			return;
		
		if(PlatformMgr.instance.IsAuthorized)
		{
			PlatformMgr.instance.GameLogin();
		}
		else
		    StartCoroutine(DoShowCyronexLoginPage());
	}

    IEnumerator DoShowCyronexLoginPage ()
	{
		// Fills the loading bar and waits one frame so it draws before the login page covers it.
		EZGUIController.instance.SetLoadingProgress (1f);
		yield return new WaitForEndOfFrame ();
        ManagerBase<UIFullController>.instance.CreateCyronexLoginPage ();
	}
	
	IEnumerator ShowKakaoLogin ()
	{
		// Slower devices get a longer wait, 3 seconds instead of 1.5, before the Kakao page
		// appears.
		if (StructureController.GetSystemPerformance () == SystemPerformance.BEST)
			
			yield return new WaitForSeconds (1.5f);
		
		else
			
			yield return new WaitForSeconds (3f);

		ManagerBase<UIFullController>.instance.CreateKaKaoLoginPage ();	
	}

	// Update is called once per frame
	void Update ()
	{
		if(PlatformMgr.instance.isCyronex())
			return;
		
		// While the Kakao status is not "0" this shows the Kakao login page once.
		if(GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.Kakao)
		{
			if (isSetCertCode == false && ManagerBase<AuthMgr>.instance.GetPlatformLoginStatus() == "0")
			{
				// The flag is set before ProcessLogin so it runs only once.
				isSetCertCode = true;
				ProcessLogin();
			}
			else if (!isKakaoLoginShown)
			{
				isKakaoLoginShown = true;
				StartCoroutine(ShowKakaoLogin());
			}
		}
		else
		{
			// Waits until the server has set a positive certification code with no error.
			if(isSetCertCode == false && Singleton<UserInfo>.instance.certificationCode > 0
			&& Singleton<UserInfo>.instance.errorNo == 0)
			{
				isSetCertCode = true;
				ProcessLogin();
			}
		}
	}

	void ProcessLogin ()
	{
		if (GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.Wesocial ||
			GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.NewWesocial)
		{
			// 1 logs in automatically; 2 and 3 open the login page; 2003 is a blocked account;
			// other codes do nothing.
			switch (Singleton<UserInfo>.instance.certificationCode)
			{
			case 1:
				// 자동로그인 기능 사용
				ProtocolMgr.instance.userProtocol.ReqLoginWithUUID(string.Empty, string.Empty, 0);
				
				break;			
			case 2: // 회원가입 페이지로 이동
				ManagerBase<UIFullController>.instance.CreateLoginPage();
				
				break;			
			case 3: // 회원가입 페이지로 이동
				ManagerBase<UIFullController>.instance.CreateLoginPage();
				
				break;
				
			case 2003: // 차단된 계정
				if(CheckUserBlock())
				{
					// Closing the warning clears the block flag, so the warning is not repeated in
					// this session.
					Action okAction = delegate() {
						Singleton<GameInfo>.instance.isUserBlock = false;
						ManagerBase<UIFullController>.instance.CreateLoginPage();
					};
					
					PopupTypeWarning popupType = GUIPopupController.instance.CreateMessageBox(string.Empty, tempMent);				
					popupType.SetButtonType(ButtonType.okay);
					popupType.button1Click = okAction;
				}				
				break;	
			default : break;
			}
		}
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
}
