/*
 * Lets the player enter a numeric invite code and claim the invite reward. A validation delegate
 * on the text field filters each edit and enables the OK button only for a valid number. A tap on
 * OK either shows a warning or sends the invite request with Complete as its callback. If the
 * inviter is not already followed, it also sends a friend-add request.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupType_InviteCode : GUIControllerBase {

	public SpriteText mTitleText;
	public SpriteText mInviteExplain;
	public SpriteText mExplain;
	public UITextField mField;
	public BTButton mOkayButton;
	public BTButton mExitButton;

	#region const Var
	private const int MaxLength = 20;
	#endregion

	void Start() {
		SetText_shadow(mTitleText, Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.inviteFriend).explanation);
		mInviteExplain.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.update_Invite).explanation;
		mExplain.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.giveInviteCode).explanation;

		mField.SetValidationDelegate(SetFieldText);
		mOkayButton.SetInputDelegate(InviteClick);
		mExitButton.SetInputDelegate(ExitClick);

		mOkayButton.Text = Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.ok).explanation;

		// OK starts disabled and is enabled only by SetFieldText, so InviteClick can rely on the
		// field holding a parsable number.
		mOkayButton.controlIsEnabled = false;
	}

	/// <summary>
	/// Returns the text the field should keep; returning field.Text rejects the edit and leaves the
	/// old text. Over 20 characters is rejected and disables OK. Empty text is accepted but
	/// disables OK. Otherwise the text must parse as a uint: "12a" or an 11-digit value that
	/// overflows is rejected, and a valid number enables OK.
	/// </summary>
	private string SetFieldText(UITextField field, string text, ref int insertionPoint) {

		uint inviteCode = 0;
		bool success = uint.TryParse(text, out inviteCode);
		
		if (text.Length > MaxLength)
		{
			if(mOkayButton.controlIsEnabled) {
				mOkayButton.controlIsEnabled = false;
			}
			return field.Text;
		}
		else if (text.Length < 1)
		{
			if(mOkayButton.controlIsEnabled) {
				mOkayButton.controlIsEnabled = false;
			}
		}
		else
		{
			if (!success) 
			{
				return field.Text;
			}
			else if(!mOkayButton.controlIsEnabled)
			{
				mOkayButton.controlIsEnabled = true;
			}
		}

		text = text.ToLower();

		return text;
	}

	#region InputDelegate
	private void InviteClick(ref POINTER_INFO ptr) {
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			uint inviteCode = uint.Parse(mField.Text);

			// Entering one's own account index is refused with a notice.
			if(Singleton<UserInfo>.instance.account.uidx == inviteCode) {
				PopupTypeWarning Popup = GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.notice).explanation,Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.friendEcodNoWin).explanation);
				Popup.SetButtonType(ButtonType.okay);
			}
			else if(!Singleton<InventoryMgr>.instance.GetEmptySlotCheck(1542,1)) {
				PopupTypeWarning Popup = GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.inviteFriend).explanation,Singleton<LanguageMgr>.instance.GetEtc(EtcData.EtcIdx.inventoryFull2).explanation);
				Popup.SetButtonType(ButtonType.okay);
			}
			else {
				EZGUIController.instance.IsIndiCator(true);
				ProtocolMgr.instance.userProtocol.ReqInviteCode(inviteCode, Complete);

				bool buddy = false;
				
				// Scans the whole following list; a match means no friend-add request is needed.
				foreach(UserInfo.FriendInfo follow in Singleton<UserInfo>.instance.followingList) {
					if(inviteCode == follow.fIdx) {
						buddy = true;
					}
				}
				
				if(buddy == false) {
					ProtocolMgr.instance.friendProtocol.ReqSetFriendAdd(inviteCode, delegate() {
					});
				}
			}
			// The popup is destroyed on every branch right after the tap, before the server
			// answers.
			Destroy(gameObject);
		}
	}
	private void ExitClick(ref POINTER_INFO ptr) {
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			Destroy(gameObject);
		}
	}
	#endregion

	/// <summary>
	/// Touches only singletons, so it does not depend on this popup still existing when the
	/// response arrives.
	/// </summary>
	public void Complete(List<ItemBase.inviteRewardData> rewardList) {
		EZGUIController.instance.IsIndiCator(false);
		GUIPopupController.instance.CreateInviteItem(rewardList);
		Singleton<OptionMgr>.instance.SetInviteFriend(true);
	}
}
