/*
 * Shows a purchase prompt for one mini profile and previews it with the player's own name, level,
 * experience and visit counts before buying. SetData must run before Start, because Start fills
 * the preview from the stored profile info and picture, sets up the price display and then wires
 * the buttons. Tapping buy first checks the player's balance in the profile's currency. If it is
 * enough, the purchase request is sent and its completion callback closes the popup and hands the
 * profile index to the stored action; otherwise the popup closes. Exit and cancel both just close
 * it.
 */
using UnityEngine;
public class PopupTypeBuyMiniProfile : GUIControllerBase {

 
	TableInfo.MiniProfileInfo mMiniprofile;
	System.Action <int> mBuyEventAction;

	Texture mUserPic;

	public SpriteText mTitle;

	public GameObject mStatusinfoObj;
	public GameObject mPriceObj;

	public BTButton mExitBtn;
	public BTButton mBuyBtn;
	public BTButton mCancelBtn;

	void Start()
	{
		SetItem ();
		IsBuy ();
		SetBtns ();
	}

	void SetBtns()
	{
		 mBuyBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.buy).explanation;
		 mCancelBtn.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.cancel).explanation;

		SetText_shadow(mTitle, Singleton<LanguageMgr>.instance.GetMiniProfileName(mMiniprofile.keyString));

		mBuyBtn.SetInputDelegate( BuyClick );
		mExitBtn.SetInputDelegate( ExitClick );
		mCancelBtn.SetInputDelegate(ExitClick);
	}



	void SetItem(){
	

		// Shifts the preview sideways by the profile's positionX, added to wherever the object
		// already sits.
		mStatusinfoObj.transform.localPosition += Vector3.right * mMiniprofile.positionX;


		Transform mBackground = mStatusinfoObj.transform.FindChild("BackGround");

		Color color;
		// Only the name, experience label and experience text take the profile's font colour; the
		// level and visit texts keep their own colour.
		color = SetColor(mMiniprofile.fontR, mMiniprofile.fontG, mMiniprofile.fontB);

		SetTextAndColor(mStatusinfoObj, "NameText", Singleton<UserInfo>.instance.account.nickname, color);
		SetTextAndColor(mStatusinfoObj, "ExpLabel" , Singleton<LanguageMgr>.instance.GetEtc(50435).explanation , color );
		SetTextAndColor(mStatusinfoObj,"ExpText", string.Format(Singleton<LanguageMgr>.instance.GetEtc(50436).explanation, Singleton<UserInfo>.instance.account.exp.ToString(), Singleton<UserInfo>.instance.config.nextExp.ToString()),color );//경엽치
		SetText<SpriteText>(mStatusinfoObj,"LevelLabel",Singleton<LanguageMgr>.instance.GetEtc(50434).explanation);
		SetText<SpriteText>(mStatusinfoObj,"LevelText",Singleton<UserInfo>.instance.account.level.ToString());
		SetText<SpriteText>(mStatusinfoObj,"todayText",Singleton<LanguageMgr>.instance.GetEtc(50246).explanation);
		SetText<SpriteText>(mStatusinfoObj,"TodayCount",Singleton<GameInfo>.instance.visitToday.ToString());
		SetText<SpriteText>(mStatusinfoObj,"accumulateText",Singleton<LanguageMgr>.instance.GetEtc(50247).explanation);
		SetText<SpriteText>(mStatusinfoObj,"TotalCount",Singleton<GameInfo>.instance.visitTotal.ToString());
		SimpleSprite userpic = mStatusinfoObj.transform.FindChild("Picture").GetComponent<SimpleSprite>();
		userpic.renderer.material.mainTexture = mUserPic;

		UIProgressBar progressbar =  mStatusinfoObj.transform.FindChild("Progressbar").GetComponent<UIProgressBar>();

		// The bar is set full whatever exp values are shown beside it.
		progressbar.Value = 1.0f;

		// The BackGround child looked up above is used only here, passed to GameInfo together with
		// the profile's index and key.
		Singleton<GameInfo>.instance.SetMiniProfile( mMiniprofile.index, mMiniprofile.keyString, mBackground);
	}

	void IsBuy(){

		BTButton mButton = mPriceObj.GetComponent<BTButton>();
		SimpleSprite mPriceImage = mPriceObj.GetComponentInChildren<SimpleSprite>();
		SpriteText mPriceText = mPriceObj.transform.FindChild("priceText").GetComponent<SpriteText>();
		mPriceText.Text = Singleton<LanguageMgr>.instance.GetEtc(50906).explanation;


		// The price goes on the button's text while the priceText child gets a fixed label. The
		// switch then moves the price sprite to a different lower-left pixel for each buy type,
		// and any other buy type leaves the sprite unchanged.
		mButton.Text = mMiniprofile.price.ToString();
		switch((PopupTypeMiniProfile.BuyType)mMiniprofile.buyType)
		{
			case PopupTypeMiniProfile.BuyType.gold :
				mPriceImage.SetLowerLeftPixel(568, 26);
				break;

			case PopupTypeMiniProfile.BuyType.heart :
				mPriceImage.SetLowerLeftPixel(895, 26);
				break;

			case PopupTypeMiniProfile.BuyType.pearl :
				mPriceImage.SetLowerLeftPixel(597, 26);
				break;
		}
	}

	void SetTextAndColor(GameObject obj, string objName, string str, Color color){
		SpriteText text = obj.transform.FindChild(objName).GetComponent<SpriteText>();
		SetTextAndColor(text, str, color);
	}

	void SetTextAndColor(SpriteText text, string str, Color color){
		text.Text = str;
		text.SetColor( color );
	}

	public void SetData(
				TableInfo.MiniProfileInfo info,
				Texture userPic,
				System.Action <int> buyEventAction)
	{
		mMiniprofile = info;
		mUserPic = userPic;
		mBuyEventAction = buyEventAction;
	}

	/// <summary>
	/// Converts 0–255 channel values to Unity's 0–1 range, e.g. 255, 128, 0 becomes 1.0, about
	/// 0.502, 0.0; alpha stays 1 from Color.white.
	/// </summary>
	Color SetColor(int red , int green , int blue){

		Color color =  Color.white;
		
		color.r = red / 255.0f;
		color.g = green / 255.0f;
		color.b = blue / 255.0f;

		return color;

	}

	void BuyClick( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");


			// The request only goes out when CheckPrice passes; when the balance is short,
			// CheckPrice has already opened the lack-of-money popup and this popup is simply
			// closed.
			if(CheckPrice()){
				ProtocolMgr.instance.userProtocol.ReqBuyMiniProfile( mMiniprofile.index, () =>{
					// Destroy takes effect at the end of the frame, so the buy action below still
					// runs and can read mMiniprofile.index.
					Destroy( gameObject );
					mBuyEventAction( mMiniprofile.index );
				} );
			}
			else{
				Exit();
			}
		}
	}

	/// <summary>
	/// Returns false and opens a lack-of-money popup for the matching currency when the balance is
	/// short. Gold and heart compare the account balance with price directly, while pearl asks
	/// UserInfo.canBuyItemByCash. A buy type matching no case passes.
	/// </summary>
	bool CheckPrice()
	{
		bool check = true;
		Popup_LackOfMoney popup = null; 

		switch((PopupTypeMiniProfile.BuyType)mMiniprofile.buyType)
		{
			case PopupTypeMiniProfile.BuyType.gold:
				if(Singleton<UserInfo>.instance.account.gold < mMiniprofile.price){
					popup = GUIPopupController.instance.CreatePopup_LackOfMoney(Popup_LackOfMoney.LackState.gold);
					check = false;
				}
				break;

			case PopupTypeMiniProfile.BuyType.heart:
				if(Singleton<UserInfo>.instance.account.heart < mMiniprofile.price){
					popup = GUIPopupController.instance.CreatePopup_LackOfMoney(Popup_LackOfMoney.LackState.heart);
					check = false;
				}
				break;

			case PopupTypeMiniProfile.BuyType.pearl:
				if(!Singleton<UserInfo>.instance.canBuyItemByCash(mMiniprofile.price)){
					popup = GUIPopupController.instance.CreatePopup_LackOfMoney(Popup_LackOfMoney.LackState.cash);
					check = false;
				}
				break;
		}

		return check;

	}

	void Exit()
	{
		Destroy( gameObject );
	}

	void ExitClick( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			SoundMgr.instance.StopClip();
			SoundMgr.instance.PlayClip("Sound/Main/se_ui_menu_select_001");

			Exit();
		}
	}
}
