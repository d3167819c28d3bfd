/*
 * Shows a URL in an Android inline web view placed over the popup's background. InitUI creates the
 * view with an empty frame and keeps the popup at zero scale. One second later, ShowUI sizes the
 * view to the background and reveals the popup. Destroying the popup through either exit button
 * reaches OnDisable, which closes the web view, re-enables UI input and may unfreeze the camera.
 */
using UnityEngine;
using System;

public class PopupTypeInlineWebView : GUIControllerBase
{
	// 큰스크린에서 한글 폰트 이슈생김 스케일 조정
	private const int	mHeightScreen = 768;
	public BTButton	m_BackGround;
	public BTButton	m_WebExitButton;
	public BTButton	m_WebExitButton2;
	// 오늘 하루 보지 않기
	public UIStateToggleBtn	mShowBtn;
	public SimpleSprite mCheckPic;
	public SpriteText mShowTitle;
	public SpriteText mShowTitleBase;
	
	private string m_Url = string.Empty;

	// Use this for initialization
	void Start ()
	{

	}

	void OnDisable()
	{
		CloseInlineWebView();
		UIManager.instance.enabled = true;
		// If another popup is still open, the camera stays frozen. Otherwise it unfreezes only
		// when fewer than two full-screen UI objects remain.
		if (ManagerBase<GUIControlMgr>.instance.mPopUpObj != null)
			return;
		
		if (Camera.main != null && Camera.main.GetComponent<CameraController>() != null && ManagerBase<GUIControlMgr>.instance.mUIFullObjList.Count < 2)
			Camera.main.GetComponent<CameraController>().isFreezed = false;
	}

	public void InitUI(string url, bool IsNotice)
	{
		m_WebExitButton.SetInputDelegate(ExitWebView);
		m_WebExitButton2.SetInputDelegate(ExitWebView);
		if (IsNotice)
		{
			mShowBtn.gameObject.SetActiveRecursively(false);
		}
		else
		{
			mShowBtn.gameObject.SetActiveRecursively(true);
			mShowBtn.SetInputDelegate(ToDayShowClick);	
		}
		mCheckPic.gameObject.SetActiveRecursively(false);
		mShowTitle.Text = Singleton<LanguageMgr>.instance.GetEtc(50750).explanation;	
		mShowTitleBase.Text = Singleton<LanguageMgr>.instance.GetEtc(50750).explanation;
		// Zero scale hides the popup until ShowUI restores it once the web view has its frame.
		base.gameObject.transform.localScale = Vector3.zero;
		InitInlineWebView(url);	
		Invoke ("ShowUI", 1.0f);
	}
	
	void ShowUI()
	{
		ShowInlineWebView();
		base.gameObject.transform.localScale = Vector3.one;
	}
		
	private void InitInlineWebView(string url)
	{
		EtceteraAndroid.inlineWebViewShow(url, 0, 0, 0, 0);
	}
	
	private void ShowInlineWebView()
	{
		var Density = 0;
		Density = EtceteraAndroid.getScreenDensityValue();
		// A density of 0 is replaced by 1 so the divisions below cannot divide by zero. The
		// divisions are integer, so they truncate.
		if (Density == 0)
		{
			Density = 1;
		}
	
		// Example: a 1536-pixel-high screen gives 2.0, so a 600-wide background becomes 1200
		// pixels wide. On a 2048-wide screen it starts at x 424, and with density 2 the frame is
		// passed as x 212 and width 600.
		float Heightmagn = (float)Screen.height / (float) mHeightScreen;
		int TempWidth = Mathf.CeilToInt(m_BackGround.width * Heightmagn);
		int TempHeight = Mathf.CeilToInt(m_BackGround.height * Heightmagn);
		int yDelta = Mathf.CeilToInt(m_BackGround.transform.localPosition.y * Heightmagn);
		
		int webViewX = Mathf.CeilToInt((Screen.width - TempWidth) * 0.5f);
		int webViewY = Mathf.CeilToInt((Screen.height - TempHeight) * 0.5f - yDelta);
		EtceteraAndroid.inlineWebViewSetFrame(webViewX/Density, webViewY/Density, TempWidth/Density , TempHeight/Density);
	}
	
	private void CloseInlineWebView()
	{
		EtceteraAndroid.inlineWebViewClose();
		GUIPopupController.instance.SetWebView(false);
	}

	public void SetInlineWebViewUrl(string url)
	{
		EtceteraAndroid.inlineWebViewSetUrl(url);
	}
	
	private void ExitWebView(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");
			Destroy(gameObject);
		}
	}
	
	private void ToDayShowClick(ref POINTER_INFO ptr)
	{
		if (ptr.evt ==POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIStateToggleBtn Ctoggle = ptr.targetObj.transform.GetComponent<UIStateToggleBtn>();
			// State 0 turns the marketing-popup option on and shows the check; state 1 turns it
			// off and hides the check.
			if (Ctoggle.StateNum == 0)
			{
				Singleton<OptionMgr>.instance.SetMarketingPopup(true);
				mCheckPic.gameObject.SetActiveRecursively(true);
			}
			if (Ctoggle.StateNum == 1)
			{
				Singleton<OptionMgr>.instance.SetMarketingPopup(false);
				mCheckPic.gameObject.SetActiveRecursively(false);
			}
		}
	}
}
