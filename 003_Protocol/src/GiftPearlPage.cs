/*
 * A page for gifting pearls to the friend from the last visit result. Awake labels five amount
 * buttons and the purchase and exit buttons and shows the player's cash. OnClick highlights the
 * tapped button and records its amount. Purchase passes that amount to BuyPopup, which either
 * shows a not-enough-cash popup or opens GiftPearl_Message with CompletePopup as the callback for
 * when the gift request finishes. CompletePopup shows the result, destroys this page and refreshes
 * the cash text. The camera is frozen in Start and released in DestoryPage after the exit button
 * unloads the page.
 */
using UnityEngine;
using System;
public class GiftPearlPage : GUIControllerBase 
{
    private GameObject mThisGameObject;

    public SpriteText mTitle;
    public UIButton exitButton;
	public UIButton purchaseButton;
	
    private long fidx;
	private string objName;
    /// <summary>
    /// Pearl amount for each button by index; after Awake, index 4 holds 2000 and index 5 is no
    /// longer read.
    /// </summary>
    private int[] pearlNumber = new int[6] {37, 65 , 141, 450, 880, 2000};
    public UIStateToggleBtn[] button = new UIStateToggleBtn[6];
	
	/// <summary>
	/// Stays -1 until the first amount is tapped, and Purchase ignores taps while it is -1.
	/// </summary>
	private int selectedIndex = -1;
	private string result;
    private Action completeAction;
    private int pearlCount;
    private int itemCount;
    public SpriteText mHavePearlCountTxt;
	
	protected override void Awake()
	{
		base.Awake();
	
		SetText_shadow( mTitle, Singleton<LanguageMgr>.instance.GetEtc(50205).explanation );
		
		itemCount = 6;

		// Only five buttons are used: the sixth is hidden and its amount is copied into slot 4, so
		// the fifth button offers 2000 and 880 is not offered.
		itemCount = 5;
		pearlNumber[4] = pearlNumber[5];
		button[5].gameObject.SetActiveRecursively(false);

		for( int i = 0; i < itemCount; ++i )
		{
			SpriteText tempTxt = button[i].transform.FindChild("Pearl").GetComponent<SpriteText>();
			SetText_shadow( tempTxt, string.Format( Singleton<LanguageMgr>.instance.GetEtc( EtcData.EtcIdx.coinshop_common ).explanation, pearlNumber[i] ) );
            

			// The 1-based name is what OnClick parses to find the amount, so these names must keep
			// the button_N form.
			button[i].name = "button_" + (i+1) ;
			button[i].SetInputDelegate(OnClick);
		}

        purchaseButton.SetInputDelegate(Purchase);
		SetText_shadow( purchaseButton.spriteText, Singleton<LanguageMgr>.instance.GetEtc( 50324 ).explanation );
        exitButton.SetInputDelegate(ExitbuttonClick);
        AssignPearlText();
		
        mThisGameObject = gameObject;
	}
	
	private void AssignPearlText( )
	{
        // The localized format receives the account's cash as its only argument; this is rerun
        // after a gift so the shown count stays current.
        mHavePearlCountTxt.Text = string.Format( Singleton< LanguageMgr >.instance.GetEtc( 50149 ).explanation, Singleton< UserInfo >.instance.account.cash );
	}
	
    void Start()
    {
        fidx = ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.fIdx;
		objName = ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.name;
        if (Camera.main != null && Camera.main.GetComponent<CameraController>() != null)
        {
            Camera.main.GetComponent<CameraController>().isFreezed = true;
        }
    }
    private void Purchase(ref POINTER_INFO ptr)
    {
        if (selectedIndex == -1)
        {
            return;
        }

        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            BuyPopup(pearlCount);
        }
    }

    private void ExitbuttonClick(ref POINTER_INFO ptr)
    {
        // Taps count only when the touched object is the PickController's firstUI; any other
        // pointer event on this button is ignored.
        if (ptr.targetObj.gameObject == ManagerBase<PickController>.instance.firstUI)
        {
            if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
            {
                Singleton<ResourceMgr>.instance.UnloadUnusedAssets(this.gameObject,DestoryPage);
            }
        }
    }

    private void DestoryPage()
    {
        Singleton< GameInfo >.instance.otherLandHud.giftPearlButton.controlIsEnabled = true;
        
		if( Camera.main != null && Camera.main.GetComponent< CameraController >( ) != null )
        {
            // The camera is released when this page closes.
            Camera.main.GetComponent< CameraController >( ).isFreezed = false;
        }
        
		Destroy( gameObject );
    }

    private void BuyPopup( int PearlCount )
    {
        // With too little cash the popup's purchase and exit actions both re-enable the HUD gift
        // button, and this page is destroyed at once.
        if (Singleton<UserInfo>.instance.account.cash < PearlCount)
        {
            Popup_LackOfMoney popup = GUIPopupController.instance.CreatePopup_LackOfMoney( Popup_LackOfMoney.LackState.cash );
            popup.purchaseBtnClick = popup.exitClick = hudGiftPearlBtnEnabled;

            Destroy(this.gameObject);
            return;
        }

		GiftPearl_Message tempObj = GUIPopupController.instance.CreatePopup_GiftPearlMessage();
        // GiftPearl_Message sends the request with these values and passes CompletePopup on as the
        // request's completion callback.
        tempObj.Set(objName, PearlCount, fidx, CompletePopup );
    }

    private void CompletePopup()
    {
        // The lack-of-money popup is reused as a result box; it gets an OK button, the name and
        // the amount only when a target name is known.
        Popup_LackOfMoney temp = GUIPopupController.instance.CreatePopup_LackOfMoney(Popup_LackOfMoney.LackState.cash);
        if (string.IsNullOrEmpty(objName) == false)
        {
            temp.SetOkBtn();
            temp.exitClick = hudGiftPearlBtnEnabled;
            temp.Set(objName, pearlCount);
        }

        // Unity's == treats a destroyed object as null, so this check avoids destroying a page
        // that is already gone.
        if (mThisGameObject != null)
        {
            Destroy(mThisGameObject);
        }

        AssignPearlText();
	}

    private void hudGiftPearlBtnEnabled()
    {
        Singleton<GameInfo>.instance.otherLandHud.giftPearlButton.controlIsEnabled = true;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Clears the friend protocol's after-gift handler when the page goes away; the check
        // covers teardown when the protocol manager is already gone.
        if (ProtocolMgr.instance != null)
        {
            ProtocolMgr.instance.friendProtocol.ProcessGiftPearlAftierEvent = null;
        }
    }

    private void OnClick(ref POINTER_INFO ptr)
    {
        if (ptr.targetObj.gameObject != ManagerBase<PickController>.instance.firstUI)
        {
            return;
        }

        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {            
			// The previously selected button's background is reset before the new one is
			// highlighted, so only one shows as selected.
			if(selectedIndex != -1)
			{
				button[selectedIndex].transform.FindChild("bg").GetComponent<BTButton>().SetState(BTButton.BTbuttonState.OriginalBack);
			}
			
			ptr.targetObj.transform.FindChild("bg").GetComponent<BTButton>().SetState(BTButton.BTbuttonState.OriginalFront);
                
            GameObject tempObj = ptr.targetObj.gameObject;
            string[] chk = tempObj.name.Split('_');
            // Example: a button named button_3 splits to button and 3, giving index 2 and an
            // amount of pearlNumber[2] = 141.
            int index = int.Parse( chk[chk.Length-1] )-1;
            
            pearlCount = pearlNumber[index];
            print("pC:"+pearlCount);
			
			selectedIndex = index;
        }
    }
}
