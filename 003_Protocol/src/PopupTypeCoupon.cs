/*
 * Lets the player type a coupon code and redeem it, keeping the OK button disabled until the
 * trimmed entry is exactly MaxLength characters. Tapping OK shows the loading indicator, sends the
 * code and closes this popup at once; Complete later hides the indicator and opens the reward
 * popup.
 */
using UnityEngine;
/*
 * 
 * <-------쿠폰------->
 * 
 */


public class PopupTypeCoupon : GUIControllerBase {

	const int MaxLength = 16;
	public SpriteText mTitleText; // 쿠폰
	public SpriteText mCuponExplain; // 쿠폰번호를 입력해주세요.
	public SpriteText mExplain; // 임시 설명

	public UITextField mField;
	public BTButton mOkayButton;
	public BTButton mExitButton;

	void Start() {

		SetText_shadow(mTitleText, Singleton<LanguageMgr>.instance.GetEtc(50773).explanation);
		mCuponExplain.Text = Singleton<LanguageMgr>.instance.GetEtc(50774).explanation;
		mExplain.Text = Singleton<LanguageMgr>.instance.GetEtc(50781).explanation;
		
		mField.SetValidationDelegate(SetFieldText);
		mOkayButton.SetInputDelegate(CouponAddClick);
		mExitButton.SetInputDelegate(ExitClick);

		mOkayButton.Text = Singleton<LanguageMgr>.instance.GetEtc(50775).explanation;
		mOkayButton.controlIsEnabled = false;
	}


	/// <summary>
	/// Runs on each edit. An entry longer than MaxLength is rejected by returning the field's
	/// current text, so a 17-character entry leaves the earlier text in place; otherwise the
	/// trimmed text is kept and OK is enabled only at exactly 16 characters.
	/// </summary>
	string SetFieldText(UITextField field, string text, ref int insertionPoint) {


		if (text.Trim().Length != MaxLength) {
			mOkayButton.controlIsEnabled = false;
		}

		if (text.Trim().Length > MaxLength) {
			mOkayButton.controlIsEnabled = false;
			return field.Text.Trim();
		}
		
		mOkayButton.controlIsEnabled = (text.Trim().Length == MaxLength);
		return text.Trim();
	}


	void CouponAddClick(ref POINTER_INFO ptr) {
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			EZGUIController.instance.IsIndiCator(true);
			ProtocolMgr.instance.collectProtocol.ReqCoupon(mField.Text, Complete);
			Destroy(gameObject);
		}
	}


	void ExitClick(ref POINTER_INFO ptr) {
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			Destroy(gameObject);
		}
	}


    public void Complete(int _type, int _itemtype, int _itemCount)
    {
		EZGUIController.instance.IsIndiCator(false);
        GUIPopupController.instance.CreateCouponItem(_type, _itemtype, _itemCount);
    }
}
