/*
 * Two-step shop confirmation popup with a don't-show-again toggle stored under the PlayerPrefs key
 * is_show_question_popup. Start wires the buttons and shows step 1, where cancel moves on to step
 * 2 instead of closing. OK in either step runs the success callback and destroys the popup. Cancel
 * in step 2, or the exit button, runs the cancel callback. Set the callbacks before the user can
 * tap; a null callback is skipped.
 */
using UnityEngine;

public class ShopQuestion_JP : MonoBehaviour {
	private BTButton okButton;
	private BTButton cancelButton;
	
	/// <summary>
	/// Either callback may be null, since both are checked before they are called.
	/// </summary>
	private System.Action m_cancelProcess;
	private System.Action m_succcessProcess;
	
	private BTButton checkButtonOn;
	private BTButton checkButtonOff;
	
	// Use this for initialization
	void Start () {
		checkButtonOn = transform.FindChild ("DontShowButtonOn").GetComponent<BTButton>();
		checkButtonOff = transform.FindChild ("DontShowButtonOff").GetComponent<BTButton>();
		
		// The buttons are cross-wired, so tapping the visible On image switches to Off and tapping
		// Off switches to On.
		checkButtonOn.SetInputDelegate( checkEventOff );
		checkButtonOff.SetInputDelegate( checkEventOn );
		
		// The toggle always starts at Off, because Start never reads the stored preference.
		showButton( checkButtonOn.transform, false );
		showButton( checkButtonOff.transform, true );
		
		okButton = transform.Find ("Base/OKBtn").GetComponent<BTButton>();
		cancelButton = transform.Find ("Base/CancelBtn").GetComponent<BTButton>();
		BTButton buttonExit = transform.Find ("Base/ExitButton").GetComponent<BTButton>();
		buttonExit.SetInputDelegate( cancelProcess );
		
		okButton.Text = LanguageMgr.instance.GetEtc( EtcData.EtcIdx.ok ).explanation;
		cancelButton.Text = LanguageMgr.instance.GetEtc( EtcData.EtcIdx.cancel ).explanation;
		
		transform.FindChild("dontShowme_text").GetComponent<SpriteText>().Text = LanguageMgr.instance.GetEtc(50954).explanation;
		
		// Step 1 binds okButton and cancelButton, so it must come after they are looked up above.
		makeStep_1();
	}
	
	public void setCancelProcess( System.Action actionProcess )
	{
		m_cancelProcess = actionProcess;
	}
	
	public void setSuccessProcess( System.Action actionProcess )
	{
		m_succcessProcess = actionProcess;
	}
	
	void makeStep_1()
	{
		SetText( LanguageMgr.instance.GetEtc( 50969 ).explanation, transform.Find ("Base/Title").GetComponent<SpriteText>().transform );
		transform.Find ("Base/explanation").GetComponent<SpriteText>().Text = LanguageMgr.instance.GetEtc( 40003 ).explanation;
		
		okButton.SetInputDelegate( successClosePopup );
		// Cancel in step 1 doesn't close the popup; it resets the preference and moves to step 2.
		cancelButton.SetInputDelegate( gotoNextStep );
	}
	
	void makeStep_2()
	{
		SetText( LanguageMgr.instance.GetEtc( 50970 ).explanation, transform.Find ("Base/Title").GetComponent<SpriteText>().transform );
		transform.Find ("Base/explanation").GetComponent<SpriteText>().Text = LanguageMgr.instance.GetEtc( 40004 ).explanation;
		
		okButton.SetInputDelegate( successClosePopup );
		cancelButton.SetInputDelegate( cancelProcess );
		
		showButton( checkButtonOn.transform, false );
		showButton( checkButtonOff.transform, false );
		// The toggle images and their label are hidden, so step 2 offers no don't-show choice.
		transform.FindChild("dontShowme_text").GetComponent<SpriteText>().Hide( true );
	}
	
	void gotoNextStep( ref POINTER_INFO ptr )
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
		
		// Every route into step 2 leaves the preference at 0, even if the toggle had been turned
		// on.
		PlayerPrefs.SetInt( "is_show_question_popup", 0 );
		PlayerPrefs.Save();
		makeStep_2();
	}
	
	/**
	 * 상점 질문 확인창 확인 버튼 클릭했을때의 공통함수 
	 */
	void successClosePopup( ref POINTER_INFO ptr )
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
		
		if( m_succcessProcess != null )
		{
			// The callback runs while the popup still exists, and the object is destroyed only
			// afterwards.
			m_succcessProcess();
		}		
		Destroy( this.gameObject );
	}
	
	/**
	 * 상점 질문 확인창 취소 버튼 클릭했을때의 공통함수 
	 */
	void cancelProcess( ref POINTER_INFO ptr )
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
		
		if( m_cancelProcess != null )
		{
			m_cancelProcess();
		}
		
		// Every cancel route stores 0, so the preference stays at 1 only when OK is pressed after
		// the toggle was turned on.
		PlayerPrefs.SetInt( "is_show_question_popup", 0 );
		PlayerPrefs.Save();
		Destroy( this.gameObject );
	}
	
	void SetText(string text, Transform obj)
	{
		SpriteText spriteText = obj.GetComponent<SpriteText>();
		spriteText.Text = text;
		// The shadow child is optional. When it exists, it gets the same text, so the two stay
		// matched.
		Transform shadow = spriteText.transform.FindChild("shadow");
		if( shadow != null )
		{
			SpriteText shadowText = shadow.GetComponent<SpriteText>();
			shadowText.Text = text;
		}
	}
	
	void checkEventOn( ref POINTER_INFO ptr )
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
		
		showButton( checkButtonOn.transform, true );
		showButton( checkButtonOff.transform, false );
		PlayerPrefs.SetInt( "is_show_question_popup", 1 );
		PlayerPrefs.Save();
	}
	
	/**
	 * 콜백함수 : ON이미지 버튼 켜지면서 OFF이미지 버튼 끄기 
	 */
	void checkEventOff( ref POINTER_INFO ptr )
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
		
		showButton( checkButtonOn.transform, false );
		showButton( checkButtonOff.transform, true );
		PlayerPrefs.SetInt( "is_show_question_popup", 0 );
		PlayerPrefs.Save();
	}
	
	void showButton(Transform btnObj, bool bShow = true)
	{
		// A scale of zero hides the button while its object stays active. 0.5 is the shown size.
		float scale = bShow ? 0.5f : 0.0f;
		btnObj.localScale = new Vector3(scale,scale,scale);
	}
}
