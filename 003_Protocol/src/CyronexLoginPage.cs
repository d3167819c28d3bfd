/*
 * Login screen with three buttons. Start clears the current panel, hooks each button's tap to a
 * PlatformMgr login call, and prepares a localized starting message. SetLoginMessage widens the
 * message to fit loginText plus a margin, then deactivates it.
 */
using UnityEngine;

public class CyronexLoginPage : MonoBehaviour {
	/// <summary>
	/// Padding in sprite width units added to loginText's width when sizing the starting message.
	/// </summary>
	private const int mExtraSpace = 40;
	
	public BTButton startToFaceBookBtn;
	public BTButton startToTwitterBtn;
	public BTButton startToDordemexBtn;
	
	public BTButton startingMessage;
	public SpriteText loginText;

	void Start () {
		EZGUIController.instance.DestoryPanel();
		startToFaceBookBtn.AddInputDelegate(StartToFacebook);
		startToTwitterBtn.AddInputDelegate(StartToTwitter);
		startToDordemexBtn.AddInputDelegate(StartToDordemex);
		SetLoginMessage();
	}
	
	void StartToFacebook(ref POINTER_INFO ptr){
		if ((ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)) return;
		Debug.Log("StartToFacebook");
		PlatformMgr.instance.FacebookLogin(true);
	}
	void StartToTwitter(ref POINTER_INFO ptr){
		if ((ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)) return;
		Debug.Log("StartToTwitter");
		PlatformMgr.instance.TwitterLogin(true);
	}
	/// <summary>
	/// This handler belongs to the Dordemex button, yet it calls CyronexLogin.
	/// </summary>
	void StartToDordemex(ref POINTER_INFO ptr){
		if ((ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)) return;
		Debug.Log("StartToDordemex");
		
		PlatformMgr.instance.CyronexLogin();
	}
		
	private void SetLoginMessage(){
		startingMessage.Text = Singleton<LanguageMgr>.instance.GetEtc((int)KeyDataTable.eHotTime.startingMessage).explanation;
		
		// The width is compared against loginText, not the message's own text. If loginText is 300
		// wide and the message 320, then 340 > 320 and the message grows to 340, keeping its
		// height.
		if(loginText.TotalWidth + mExtraSpace > startingMessage.width){
			startingMessage.SetSize(loginText.TotalWidth + mExtraSpace, startingMessage.height);
		}
		
		// The message is sized now but stays inactive until something else turns it on.
		startingMessage.gameObject.SetActiveRecursively(false);
	}
}
