/*
 * A confirmation popup for a pearl gift. Start localizes the labels, limits the memo field to 30
 * characters with placeholder text and freezes the main camera. Set must be called next: it stores
 * the target, amount and user index, fills the explanation text and registers the tap handlers.
 * Confirming sends ReqGiftPearl with the memo and the completion callback and then destroys the
 * popup; exiting re-enables the HUD gift button and destroys it.
 */
using UnityEngine;

public class GiftPearl_Message : GUIControllerBase
{
	public UITextField memoField;
	
	public BTButton background;
    public BTButton btn1;
	public BTButton exitBtn;
	private string otherName;
	private int pearlCount;
	private long fidx;

	private CameraController camController;
	
	public SpriteText mExplanation;
	
	/// <summary>
	/// Makes FocusDelegate wipe the placeholder only on the first focus, so later focus keeps what
	/// the user typed.
	/// </summary>
	private bool isFirstEdit = true;
	
	void Start()
    {
		// 50240 "선물하기"
		SpriteText tempTxt = ( ( AutoSpriteControlBase )background ).spriteText.transform.FindChild("shadow").GetComponent<SpriteText>();
		
		string changeStr = Singleton<LanguageMgr>.instance.GetEtc( 50240 ).explanation;
		
		((UIButton)background).Text = changeStr;
		tempTxt.Text = changeStr;
		
		// 50324 "구입하기"
		( ( UIButton )btn1 ).Text = Singleton<LanguageMgr>.instance.GetEtc( 50324 ).explanation;
		
        memoField.maxLength = 30;
		memoField.spriteText.Text = Singleton<LanguageMgr>.instance.GetEtc( 50225 ).explanation;
        memoField.AddFocusDelegate(FocusDelegate);
        memoField.controlIsEnabled = true;
		
		if (Camera.main != null)
		{
			camController = Camera.main.GetComponent<CameraController>();
		}
		else
		{
			camController = null;
		}
		
		if (camController != null)
		{
			camController.isFreezed = true;
		}
    }

	// OtherName	= 선물 대상자
	// PearlCount 
	// Fidx = 유저 관련 값
	// completePopup = 액션 
    public void Set(string OtherName, int PearlCount, long Fidx, System.Action CompletePopup)
    {
        otherName = OtherName;
        pearlCount = PearlCount;
        fidx = Fidx;
		
		btn1.SetInputDelegate((ref POINTER_INFO x) => {
			if (x.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				// The button is disabled before the request is sent, so a second tap cannot send
				// the gift twice.
				btn1.controlIsEnabled = false;
                // The camera is released only when picking is disabled, a camera controller was
                // found and the scene is not Login.
                if( ManagerBase< PickController >.instance.enabled == false && camController != null && GlobalSceneController.instance.currentScene != SceneType.Login )
                {
					camController.isFreezed = false;	
				}
				
                ProtocolMgr.instance.friendProtocol.ReqGiftPearl(fidx, pearlCount, memoField.Content, CompletePopup);
                Destroy(gameObject);
			}
		});
		
		exitBtn.SetInputDelegate((ref POINTER_INFO x) => {
			if (x.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				if( ManagerBase< PickController >.instance.enabled == false && camController != null && GlobalSceneController.instance.currentScene != SceneType.Login )
                {
					camController.isFreezed = false;	
				}
				
                Singleton<GameInfo>.instance.otherLandHud.giftPearlButton.controlIsEnabled = true;
                Destroy(gameObject);
			}
		});
		
		string mTmpStr =Singleton<LanguageMgr>.instance.GetEtc( 50767 ).explanation;
		
		// The localized template gets the target name as argument 0 and the pearl amount as
		// argument 1.
		mExplanation.Text = string.Format( mTmpStr, otherName, pearlCount );
    }
	
	private void FocusDelegate( UITextField field )
	{
		if( isFirstEdit == true )
		{
			field.Text = string.Empty;
			isFirstEdit = false;
		}
	}
}
