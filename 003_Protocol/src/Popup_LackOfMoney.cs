/*
 * Tells the player they lack gold, cash, hearts or workers. Set(state) fills the title, text,
 * sprite region and button label, then wires the buttons. Purchase opens the matching shop or
 * worker page before running purchaseBtnClick once and closing. A second Set overload turns the
 * same popup into an information message with an object name and pearl count.
 */
using UnityEngine;

public class Popup_LackOfMoney : GUIControllerBase {
	public BTButton exitButton;
	public BTButton purchaseBtn;
	
	public System.Action purchaseBtnClick;
	public System.Action exitClick;
	
	
	public SpriteText titleName;
	public SpriteText explantion;
	public SimpleSprite image;
	/// <summary>
	/// Recorded by Set(state) and read later by Purchase to choose where to navigate.
	/// </summary>
	private LackState mCurrentState;
	public enum LackState {
		gold,
		cash,
		heart,
		Worker,
		GiftPearl
	}
	public void Set(LackState state) {
		mCurrentState = state;

		// GiftPearl has no case here, so its texts and image stay as in the prefab, but the
		// buttons are still wired.
		switch(mCurrentState) {
			case LackState.cash:
				SetText_shadow(titleName, Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.notenoughcash).explanation);
				explantion.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.notEnoughCash).explanation;
				image.SetLowerLeftPixel(new Vector2(514, 130));
				purchaseBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.buy).explanation;
				break;
			case LackState.gold:
				SetText_shadow(titleName, Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.notenough).explanation);
				explantion.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.notEnoughGold).explanation;
				image.SetLowerLeftPixel(new Vector2(618, 130));
				purchaseBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.buy).explanation;
				break;
			case LackState.heart:
				SetText_shadow(titleName, Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.notenoughheart).explanation);
				explantion.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.notEnoughFp).explanation;
				// For hearts the button reads OK, and Purchase has no navigation branch for this
				// state.
				purchaseBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.ok).explanation;
				image.SetLowerLeftPixel(new Vector2(723, 130));
				break;
			case LackState.Worker:
				SetText_shadow(titleName, Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.notenoughworker).explanation);
				explantion.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.notEnoughWorker).explanation;
				image.SetLowerLeftPixel(new Vector2(826, 130));
				purchaseBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.buy).explanation;
				break;
		}
		SetButtons();
	}
	
	/// <summary>
	/// This overload wires no button delegates; SetOkBtn can bind purchaseBtn to ExitAction
	/// afterwards.
	/// </summary>
	public void Set(string objName, int pearlCount) {

		SetText_shadow(titleName, Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.information).explanation);
		
		//이미지 사이즈 안되는부분
		image.width = 121;
		image.height = 106;
		// Width, height and pixel dimensions are all set before UpdateUVs so the new 121 by 106
		// region is mapped.
		image.SetPixelDimensions(new Vector2(121f,106f));
		image.SetLowerLeftPixel(new Vector2(724f, 343f));
		image.UpdateUVs();

		// Expects a child named "sweat"; FindChild returns null if it is absent, and reading
		// gameObject then throws.
		Destroy(image.transform.FindChild("sweat").gameObject);
		
		purchaseBtn.spriteText.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.ok).explanation; ;
		// The localized string is a format string that takes the object name and pearl count as
		// its two arguments.
		explantion.Text = string.Format(Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.noticeMore).explanation, objName, pearlCount.ToString());
	}
	
	private void SetButtons() {
		exitButton.SetInputDelegate(ExitAction);
		purchaseBtn.SetInputDelegate(Purchase);
	}
	
	void ExitAction(ref POINTER_INFO ptr) {
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			if(exitClick != null)
			{
				exitClick();
				exitClick = null;
			}
			Destroy(this.gameObject);
		}
	}
	
	public void SetOkBtn()
	{
		// Replaces the Purchase handler, so the button only runs exitClick and closes.
		purchaseBtn.SetInputDelegate(ExitAction); 
	}
	
	void Purchase(ref POINTER_INFO ptr) {
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			// 상점으로 바로 이동
			if(mCurrentState == LackState.gold) {
				ManagerBase<UIFullController>.instance.CreateShopPageWithCategory(ShopPage.Btn.eventPack);
			}
			else if(mCurrentState == LackState.cash) {
				ManagerBase<UIFullController>.instance.CreateBuildPage(ShopPage.BtnsState.coinshop, null);
			}
			else if(mCurrentState == LackState.Worker) {
				// The worker page opens only when at least one "job01" building is counted;
				// otherwise an explanatory message is shown.
				if(Singleton<LimitBuildMgr>.instance.GetCount("job01") > 0) {
					ManagerBase<UIFullController>.instance.CreateWorkerPage();
				}
				else {
					PopupTypeWarning popup = GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.NoJob).explanation, Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.NoJobText).explanation);
					popup.SetButtonType(ButtonType.okay);
				}
			}
			if(purchaseBtnClick != null) {
				purchaseBtnClick();
				purchaseBtnClick = null;
			}
			Destroy(this.gameObject);
		}
	}
}
