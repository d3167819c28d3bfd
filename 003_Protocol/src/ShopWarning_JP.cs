/*
 * Single-step shop warning popup. Both OK and exit destroy it, and each tap on the
 * don't-show-again toggle writes is_show_warning_popup to PlayerPrefs, 1 for on and 0 for off.
 */
using UnityEngine;

public class ShopWarning_JP : MonoBehaviour {
	/// <summary>
	/// Start overwrites both fields from child objects, so values assigned in the Inspector are
	/// replaced.
	/// </summary>
	public BTButton checkButtonOn;
	public BTButton checkButtonOff;
	
	void Start()
	{
		BTButton okButton = transform.FindChild("Background_memo/Button").GetComponent<BTButton>();
		okButton.SetInputDelegate( okButtonProcess );
		
		BTButton exitButton = transform.FindChild("Background_memo/ExitButton").GetComponent<BTButton>();
		// Exit shares OK's handler, so either one just closes the popup.
		exitButton.SetInputDelegate( okButtonProcess );
		
		checkButtonOn = 	transform.FindChild("Background_memo/DontShowButtonOn").GetComponent<BTButton>();
		checkButtonOff = 	transform.FindChild("Background_memo/DontShowButtonOff").GetComponent<BTButton>();
		
		checkButtonOn.SetInputDelegate( checkEventOff );
		checkButtonOff.SetInputDelegate( checkEventOn );
		
		// Only the On image is hidden here. Off keeps its scene scale until the first toggle tap
		// sets it to 0.5 or 0.
		showButton( checkButtonOn.transform, false );
		
		SetText( LanguageMgr.instance.GetEtc( 50343 ).explanation, transform.FindChild("Background_memo/Title").GetComponent<SpriteText>().transform );
		
		transform.FindChild("mTextField/mEmptyText").GetComponent<SpriteText>().Text = LanguageMgr.instance.GetEtc( 40001 ).explanation;
		okButton.Text = LanguageMgr.instance.GetEtc( EtcData.EtcIdx.ok ).explanation;
		transform.FindChild("dontShowme_text").GetComponent<SpriteText>().Text = LanguageMgr.instance.GetEtc(50954).explanation;
	}
	
	/**
	 *  확인 버튼 처리함수 
	 */
	void okButtonProcess( ref POINTER_INFO ptr )
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP ) return;
		Destroy( this.gameObject );
	}
	
	/**
	 * 콜백함수 : OFF이미지 버튼 켜지면서 ON이미지 버튼 끄기 
	 */
	void checkEventOn( ref POINTER_INFO ptr )
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
		
		showButton( checkButtonOn.transform, true );
		showButton( checkButtonOff.transform, false );
		// Saved at once, so the choice survives even if the popup is then closed with exit.
		PlayerPrefs.SetInt( "is_show_warning_popup", 1 );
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
		PlayerPrefs.SetInt( "is_show_warning_popup", 0 );
		PlayerPrefs.Save();
	}
	
	void showButton(Transform btnObj, bool bShow = true)
	{
		// A scale of 0 hides the button without deactivating it, and 0.5 is the shown size.
		float scale = bShow ? 0.5f : 0.0f;
		btnObj.localScale = new Vector3(scale,scale,scale);
	}
	
	void SetText(string text, Transform obj)
	{
		SpriteText spriteText = obj.GetComponent<SpriteText>();
		spriteText.Text = text;
		Transform shadow = spriteText.transform.FindChild("shadow");
		if( shadow != null )
		{
			SpriteText shadowText = shadow.GetComponent<SpriteText>();
			shadowText.Text = text;
		}
	}
}
