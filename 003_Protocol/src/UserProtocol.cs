/*
 * Handles the user-related half of the client's server protocol. Request methods start a payload
 * (mostly from CreateUidxJson), send it under a numeric command code and usually store a one-shot
 * callback in a field. Process switches on the reply's "cmd", parses the reply into the UserInfo,
 * GameInfo, InventoryMgr and OptionMgr singletons, then runs the matching stored callback and sets
 * the field back to null. Error handles replies that carry an error number, mostly by showing a
 * popup or loading another scene. A login reply goes through ProcessLogin, which fills most of the
 * account state, asks for the friend and block lists and hands off to LoginSuccess to pick the
 * next scene. Each callback field holds one delegate, so a second request of the same kind sent
 * before the reply replaces the first callback.
 */
using UnityEngine;
using System.Collections.Generic;
using VK;
using System.Text.RegularExpressions;
using Protocol;

/// <summary>
/// Each public Req method is paired with a case in Process that has the same command number.
/// Commands 1056, 1201, 1031, 1039 and 1997 are sent here but have no case in Process, so no
/// callback is kept for them.
/// </summary>
public class UserProtocol : ProtocolBase
{
	/// <summary>
	/// Bit mask sent as the first extra field of command 1001 and echoed back as "opt"; SetUserData
	/// tests each bit on its own. For example, Account | Heros = 1 + 16 = 17 asks for account and
	/// hero data only.
	/// </summary>
	[System.Flags]
	public enum UserInfoOption :	int
	{
		None = 0,
		Account = 1, //BIT(0)
		Asset = 2, //BIT(1)
		Buildings = 4, //BIT(2)
		Inventory = 8, //BIT(3)
		Heros = 16, //BIT(4)
		Friends = 32, // BIT(5)
		Quests = 64, //BIT(6) -- 제거예정
		Worker = 128, //BIT(7)
		Battle = 256, //BIT(8)
		ExAlba = 512, //BIT(9)
		BestFriends = 1024, //BIT(10)
		GachaStatus = 2048, //BIT(11)
		kTierWorldInfo = 4096, //BIT(12)

		/// <summary>
		/// All is 1 + 4 + 8 + 16 + 32 + 64 + 128 + 256 = 509; it leaves out Asset, ExAlba,
		/// BestFriends, GachaStatus and kTierWorldInfo.
		/// </summary>
		All = Account | Buildings | Inventory | Heros | Friends | Quests | Worker | Battle
	}

	/// <summary>
	/// Sent as an int by ReqBlogPostAdd. none is 0 and the values after it count up by one, so
	/// firest_Battle is 1 and friend_EachOther100 is 8.
	/// </summary>
	public enum BlogType :int
	{
		none = 0,
		firest_Battle,      //첫승리 
		firest_World,    // 첫 세계여행 
		village_Upgrade1, // 농장 업그레이드1
		village_Upgrade2, //	농장 업그레이드2
		village_Upgrade3, //농장 업그레이드3
		village_Upgrade4, //농장 업그레이드4
		friend_EachOther50, //50명 이상 친구 
		friend_EachOther100, // 100명 이상 친구 
	}

	/// <summary>
	/// Page size that ProcessLogin passes to ReqBlockList, so the block list is requested from
	/// index 0 with up to 100 entries.
	/// </summary>
	private const int MaxBloxkUser = 100;	// 차단유저 직접 가져오는 방식으로 수정

	/// <summary>
	/// Filled from id_check[0] of a 1024 reply before ProcessIdCheckAfterEvent runs, so that
	/// callback can read it. A reply without id_check leaves the previous value in place.
	/// </summary>
	public int idCheckResult = 0;

    /// <summary>
    /// Last credentials given to ReqLogin, ReqLoginWithUUID or ReqJoin. Error's user_login_id case
    /// reuses them for ReqJoin, and LoginSuccess writes them to local login data as
    /// "username,passwd".
    /// </summary>
    public string username;
    public string passwd;
	/// <summary>
	/// Set by ReqLoginWithUUID and written as the seventh quoted field of its ten-field payloads.
	/// </summary>
	int platformCode;
    /// <summary>
    /// Each of these fields holds at most one pending callback. The matching Process case runs it
    /// and then sets it to null, so a callback fires for one reply only; assigning a new one before
    /// the reply comes back drops the old one.
    /// </summary>
    public System.Action ProcessInfoAfterEvent = null;
    public System.Action ProcessUserSetSNSAfterEvent = null;
    public System.Action ProcessUserSetWishAfterEvent = null;
    public System.Action ProcessUserRecvGiftAfterEvent = null;
	public System.Action ProcessUserIRecvGiftAfterEvent = null;
    public System.Action ProcessUserSetMemoAfterEvent = null;
    public System.Action<bool> ProcessBoardListAfterEvent = null;
    public System.Action<bool> ProcessReqBoardNewListAfterEvent = null;
    public System.Action ProcessAddBoardAfterEvent = null;
    public System.Action ProcessDelBoardAfterEvent = null;
    public System.Action ProcessBuyItemAfterEvent = null;
    public System.Action ProcessBuyGoldAfterEvent = null;
    public System.Action ProcessBuyHeartAfterEvent = null;
	public System.Action ProcessAddInvenAfterEvent = null;
	public System.Action ProcessBuyItemGoldAfterEvent = null;
	public System.Action ProcessIdCheckAfterEvent = null;
	public System.Action ProcessIdChangeAfterEvent = null;
    public System.Action ProcessGiftReadAfterEvent = null;
	public System.Action ProcessGiftpearlActionEvent = null;
	public System.Action ProcessEventApplyEvent = null;
	public System.Action ProcessSocialBookListAfterEvent = null;
	public System.Action ProcessLogoutAfterEvent = null;
	public System.Action ProcessInitAfterEvent = null;
	public System.Action ProcessAlbaComentEvent = null;
	public System.Action ProcessSendMessageEvent = null;
	public System.Action ProcessDelMessageEvent = null;
	public System.Action ProcessHeadLineEvent = null;
	public System.Action ProcessMessageListEvent = null;
	public System.Action ProcessSetProfileEvent = null;
	public System.Action ProcessBuyExAlbaEvent = null;

	public System.Action ProcessKakaoDelAccountAfterEvent = null;
	public System.Action<string> ProcessBoardNoti = null;
	public System.Action<long> ProcessBlogCreate = null;

	public System.Action ProcessBoardNotiAdd = null;
	public System.Action ProcessBlogPostList = null;
	public System.Action ProcessBlogPostAdd = null;
	public System.Action<UserInfo.BlogInfo> ProcessBlogPostModify = null;
	public System.Action ProcessBlogPostDel = null;
	public System.Action ProcessBlogReplyList = null;
	public System.Action ProcessBlogReplyWrite = null;
	public System.Action ProcessBlogReplyDel = null;
	public System.Action ProcessBlogPostLike = null;
	public System.Action ProcessBuyMiniProfileAfterEvent = null;
	public System.Action ProcessChangeMiniProfileListAfterEvent = null;
	public System.Action ProcessBlockUserGuestBookDeleteAfterEvent = null;

	/// <summary>
	/// Receives the list built by BuyMiniProfileList from a 1060 reply.
	/// </summary>
	public System.Action<List<int>> ProcessBuyMiniProfileListAfterEvent = null;

	public System.Action<int> ProcessBlogPostIsLike = null;
	public System.Action<int> ProcessBlogPostCopy = null;

	/// <summary>
	/// Receives the total and daily counts read by ProcessVisitCount from a 1029 reply.
	/// </summary>
	public System.Action<int, int> ProcessVisitCountAfterEvent = null;

	/// <summary>
	/// Replaced with a new list on every 1009 reply, before ProcessUserRecvGiftAfterEvent runs, so
	/// that callback always sees the rows of the latest reply. It is empty when the reply has no
	/// info.
	/// </summary>
	public List<UserProtocol.UserRecvGiftResult> recievedUserRecvGiftListResult;
	/// <summary>
	/// One row of a 1009 reply. The fields are read from positions 0 to 5 of the row in the order
	/// declared here.
	/// </summary>
	public struct UserRecvGiftResult
	{
		public long fIdx;
		public string name;
		public int level;
		public int itemIdx;
		public int sendTime;
		public int recvTime;
	}

	/// <summary>
	/// These callbacks get the whole reply object, unparsed, for commands 1301, 1310, 1311, 1320,
	/// 1321 and 1200.
	/// </summary>
	public System.Action<JSONObject> ProcessItemTransEvent = null;
	public System.Action<JSONObject> recivedItemTID = null;
	public System.Action<JSONObject> recivedItemPayment = null;
	public System.Action<JSONObject> googleItemPayment = null;
	public System.Action<JSONObject> googlePaymentEnable = null;
	public System.Action<JSONObject> processSendPushToken = null;
	public System.Action<List<UserInfo.MerchantInfo>> ProcessMerchantinfo = null;

	/// <summary>
	/// Receives the server time of a 1995 reply minus LandMgr.dMainTime, worked out in
	/// TimeSyncInfo.
	/// </summary>
	public System.Action<double> ProcessTimeSyncEvent = null;
	public System.Action<List<ItemBase.inviteRewardData>> ProcessInviteEvent = null;
	
	/// <summary>
	/// Paired with commands 1066 and 1067 sent by ReqCheckAttendanceInfo and
	/// ReqCheckAttendanceRewardInfo.
	/// </summary>
	public System.Action<CheckAttendance.CheckAttendaceInfo> ProcessCheckAttendanceInfoAfterEvent_new = null;
	public System.Action ProcessCheckAttendanceRewardAfterEvent_new = null;

    /// <summary>
    /// ReqLogin sends only while this is false. Error, ProcessLogin and the catch in Process set it
    /// back to false.
    /// </summary>
    bool isSendLogin = false;

    public UserProtocol()
    {
    }

    /// <summary>
    /// Called for a reply that carries an error number. It reads errno and the optional errday and
    /// errend arrays, then picks a popup or a scene change. Any exception, such as a malformed
    /// errend, is logged along with the whole reply and nothing else happens.
    /// </summary>
    public override void Error(JSONObject jsonObject)
    {

        // Cleared first, so any error reply lets ReqLogin send again, whatever the error number.
        isSendLogin = false;

        try
        {
            // The number goes from long to int and then to the Errno enum; a value with no
            // matching member falls through to the default case.
            Errno err = (Errno)(int)jsonObject["errno"].ln;
            int erday = 0;
            string erent = string.Empty;

            // errday and errend are arrays, and only their first element is read. Only the
            // login_block case uses them; otherwise they stay 0 and empty.
            if (!JSONObject.IsNull(jsonObject["errday"]))
            {
                erday = (int)jsonObject["errday"][0].ln;
            }

            if (!JSONObject.IsNull(jsonObject["errend"]))
            {
                erent = jsonObject["errend"][0].str;
            }

            switch (err)
            {
            // The title and body come from LanguageMgr by id. No callback is attached, so closing
            // the popup does nothing more.
            case Errno.once_like_err:
				GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50231).explanation, Singleton<LanguageMgr>.instance.GetEtc(50233).explanation, null, null, null);
				break;
			case Errno.go_link_error:
				GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50231).explanation, Singleton<LanguageMgr>.instance.GetEtc(50338).explanation, null, null, null);
				break;
			// An unknown login id is answered by a join request with the stored username and
			// passwd and a fixed email literal. That literal passes IsValidEmailAddress, so
			// ReqJoin sends command 1100, and its reply in Process logs in again.
			case Errno.user_login_id:
                ReqJoin(username, passwd, "asd@asd.as");
				break;
            case Errno.user_login_pw:
				// Hides the loading indicator before the popup; on confirm, ClearFormPwd runs.
				Debug.Log(err + " Please re-enter your password : The password you entered is incorrect. Please try again (make sure your caps lock is off).");
                EZGUIController.instance.IsIndiCator(false);
                GUIPopupController.instance.CreateErrorMessageBox("Please re-enter your password", "The password you entered is incorrect.\nPlease try again (make sure your caps lock is off)", ClearFormPwd, null, null);
                break;
			// The three SNS error numbers share one hard-coded popup.
			case Errno.user_sns_fail:
			case Errno.user_sns_wrongType:
			case Errno.user_sns_exist:
				GUIPopupController.instance.CreateErrorMessageBox("This account already exist", "Try other again", null, null, null);
				break;
            // These error numbers show nothing; apart from the isSendLogin reset above, they have
            // no effect.
            case Errno.no_id:
			case Errno.no_cuid:
			case Errno.middle_Err:
				break;
			case Errno.no_uuid:
				break; 
			// On confirm the platform status in AuthMgr is cleared before the Logo scene loads, so
			// the next login starts from a clean status.
			case Errno.login_Err:
				GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50231).explanation, Singleton<LanguageMgr>.instance.GetEtc(50075).explanation, delegate()
				{
					ManagerBase<AuthMgr>.instance.SetPlatfromStatusClear();
					GlobalSceneController.instance.LoadLevel(SceneType.Logo, true, false);
				}, null, null);
				break;
			// Stores the suspension length in days and builds a display string from errend. errend
			// must have at least 19 characters: Substring(0, 10) is taken as the date and
			// Substring(11, 8) as the time, with one separator skipped between them. A shorter
			// string throws, and the catch below logs it.
			case Errno.login_block:
				Singleton<GameInfo>.instance.suspension = erday;
				string date = erent.Substring(0, 10);
				string time = erent.Substring(11, 8);
				// Only the first two digits of the time are checked. An hour of 15 gives "PM" and
				// an hour of 12 or less gives "AM". The time itself stays in 24-hour form, so the
				// string shows both "PM" and 15.
				if (int.Parse(time.Substring(0, 2)) > 12)
				{
					Singleton<GameInfo>.instance.suspensionMent = string.Format("({0} {1} {2})", date, "PM", time);
				}
				else
				{
					Singleton<GameInfo>.instance.suspensionMent = string.Format("({0} {1} {2})", date, "AM", time);
				}
				// The LanguageMgr text is used as a format string, with {0} for the day count and
				// {1} for the bracketed date.
				string desc = string.Format(Singleton<LanguageMgr>.instance.GetEtc(50620).explanation, Singleton<GameInfo>.instance.suspension.ToString(), Singleton<GameInfo>.instance.suspensionMent);
				GUIPopupController.instance.CreateMessageBox(string.Empty, desc);
				break;
			// On confirm, if the LoginPanel page can be found, its login button is enabled again
			// and the panel is scaled back to full size over half a second.
			case Errno.no_valvotoId:
				GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50231).explanation, Singleton<LanguageMgr>.instance.GetEtc(50611).explanation, delegate()
				{
					LoginPanel page = ManagerBase<UIFullController>.instance.GetPage<LoginPanel>("UI_Prefab/LoginPanel");
					if (page != null)
					{
						page.SetLoginButtonEnable(true);
						iTween.ScaleTo(page.gameObject, Vector3.one, 0.5f);
					}
				}, null, null);
				break;
			// On confirm, the store page from URLMgr.StoreURL opens.
			case Errno.ver_err:
                GUIPopupController.instance.CreateErrorMessageBox(string.Empty, Singleton<LanguageMgr>.instance.GetEtc(50612).explanation, delegate()
				{
					Application.OpenURL(URLMgr.StoreURL());
				}, null, null);
				break;
			// The alba error numbers show no popup; alba_max only writes a log line.
			case Errno.alba_building:
				break;
			case Errno.alba_count:
				break;
			case Errno.alba_max:
				Debug.Log("gooooooooooooooooooooooooooooooo error.alba_max");
				break;
			// The handling for this error number is delegated to the popup controller's own
			// purchase popup.
			case Errno.GooglePayment_Unknown:
				GUIPopupController.instance.PurchaseUnknownPopup();
				break;
			// These three cases leave only an OK button on the message box.
			case Errno.send_letter:
				PopupTypeWarning popup = GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50074).explanation, Singleton<LanguageMgr>.instance.GetEtc(50914).explanation);
				popup.SetButtonType(new ButtonType[] { ButtonType.okay });
				break;
			case Errno.friend_add_wronguser:
				popup = GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50231).explanation, Singleton<LanguageMgr>.instance.GetEtc(50374).explanation);
				popup.SetButtonType(new ButtonType[] { ButtonType.okay });
				break;
			case Errno.user_invitedOver:
				popup = GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50231).explanation, Singleton<LanguageMgr>.instance.GetEtc(51057).explanation);
				popup.SetButtonType(new ButtonType[] { ButtonType.okay });
				break;
			// Any other error number sends the player back to the Login scene.
			default:
				GlobalSceneController.instance.LoadLevel(SceneType.Login, true, false);
				break;
            }
        }
        catch (System.Exception ex)
        {
            // Anything thrown in a case, including a bad errend or a missing LanguageMgr entry,
            // ends up here; the exception and the whole reply are logged.
            Debug.LogError(ex.ToString());
			Debug.LogError("UserProtocol Error() :\n" + jsonObject.print());
        }
    }

    /// <summary>
    /// Entry point for successful replies. "cmd" selects the case, and most cases follow one
    /// pattern: parse the reply into shared state if needed, then run the stored callback once and
    /// clear it. If a case throws before clearing its field, the callback stays registered for the
    /// next reply with that command.
    /// </summary>
    public override void Process(JSONObject jsonObject)
    {
        try
        {
            long cmd = jsonObject["cmd"].ln;
            long errno = jsonObject["errno"].ln;

			// Error number 2001 shows a hard-coded popup whatever the command. The switch below
			// still runs afterwards.
			if (errno == 2001)
			{
				GUIPopupController.instance.CreateErrorMessageBox("No Id", "No Valvoto Social Id", null, null, null);
			}

            switch (cmd)
            {

                // 1000 and 1400 are the login commands that ReqLoginWithUUID and ReqLogin send,
                // and 1401 is ReqLoginWithCyronex; ProcessLogin handles all three.
                case 1000:
                case 1400:
				case 1401:
					ProcessLogin(jsonObject);
                    break;

                case 1001:
                    ProcessInfo(jsonObject);
                    break;

                // Replies to ReqProfile (1002) and to 1004 are received and ignored.
                case 1002:
                case 1004:
                    break;

                // The account data is refreshed only when a memo callback was registered; without
                // one, the reply does nothing.
                case 1003:
                    {
                        if (ProcessUserSetMemoAfterEvent != null) {
                            ProcessUserSetMemoAfterEvent();
                            ProcessUserSetMemoAfterEvent = null;
                            ReqInfo(UserInfoOption.Account);
                        }
                    }
                    break;

                // When a callback exists, it runs and an Account refresh is requested.
                // ProcessSNSList runs in either case, so a reward popup can appear without any
                // callback.
                case 1005:
                    {
                        if (ProcessUserSetSNSAfterEvent != null)
                        {
                            ProcessUserSetSNSAfterEvent();
                            ProcessUserSetSNSAfterEvent = null;
                            ReqInfo(UserInfoOption.Account);
                        }
					ProcessSNSList(jsonObject);
                    }
                    break;
                // 1006 replies are ignored.
                case 1006:
                    break;
                case 1007:
                    ProcessWish(jsonObject);
                    break;

                // The wish value itself is not read here; only the stored callback is run.
                case 1008:
                    {
                        if (ProcessUserSetWishAfterEvent != null)
                        {
                            ProcessUserSetWishAfterEvent();
                            ProcessUserSetWishAfterEvent = null;
                        }
                    }
                    break;

                // The gift list is rebuilt before the callback runs, so the callback reads this
                // reply's rows.
                case 1009:
                    {
                        ProcessRecvGift(jsonObject);

                        if (ProcessUserRecvGiftAfterEvent != null)
                        {
                            ProcessUserRecvGiftAfterEvent();
                            ProcessUserRecvGiftAfterEvent = null;
                        }
                    }
                    break;

				// The reply is parsed only when a callback is waiting. Since
				// ProcessRecvCheckAttendanceInfo also adds the reward items to the inventory, a
				// 1066 reply with no callback adds nothing.
				case 1066:
					if(ProcessCheckAttendanceInfoAfterEvent_new != null)
					{
						ProcessCheckAttendanceInfoAfterEvent_new(ProcessRecvCheckAttendanceInfo(jsonObject));
						ProcessCheckAttendanceInfoAfterEvent_new = null;
					}
					break;
				case 1067:
					if(ProcessCheckAttendanceRewardAfterEvent_new != null)
					{
						ProcessCheckAttendanceRewardAfterEvent_new();
						ProcessCheckAttendanceRewardAfterEvent_new = null;
					}
					break;
                // Replies for 1010 to 1013 only log their errno.
                case 1010:
				ProcessSetGold(jsonObject);
                    break;

                case 1011:
                    ProcessSetExp(jsonObject);
                    break;

                case 1012:
                    ProcessSetHeart(jsonObject);
                    break;

                case 1013:
                    ProcessSetPearl(jsonObject);
                    break;

                // A join reply logs in straight away, with the nickname and password that the
                // reply itself carries.
                case 1100:
                    ReqLogin(jsonObject["var_u_nickname"].str, jsonObject["var_ul_pwd"].str);
                    break;

                // The level-up result goes to the StandByMgr entry rather than to a callback
                // field; see ProcessLvup.
                case 1014:
                    ProcessLvup(jsonObject);
                    break;

                // 1052 and 1015 both replace the board list with SetBoardData. They differ only in
                // the flag passed to their callbacks: true for the new-list request and false for
                // the ordinary one.
                case 1052:
				{
					SetBoardData(jsonObject);

					if (ProcessReqBoardNewListAfterEvent != null)
					{
						ProcessReqBoardNewListAfterEvent(true);
						ProcessReqBoardNewListAfterEvent = null;
					}
				}
				    break;

                case 1015:
				{
					SetBoardData(jsonObject);

					if (ProcessBoardListAfterEvent != null)
					{
						ProcessBoardListAfterEvent(false);
						ProcessBoardListAfterEvent = null;
					}
				}
				    break;

                case 1016:
                    {
                        if (ProcessAddBoardAfterEvent != null)
                        {
                            ProcessAddBoardAfterEvent();
                            ProcessAddBoardAfterEvent = null;
                        }
                    }
                    break;

                case 1017:
                    {
                        if (ProcessDelBoardAfterEvent != null)
                        {
                            ProcessDelBoardAfterEvent();
                            ProcessDelBoardAfterEvent = null;
                        }
                    }
                    break;


                // The reply to the two-argument ReqDelBoard (1028) uses the same callback field as
                // 1017. Both overloads share one slot, so they cannot wait for replies at the same
                // time.
                case 1028:
                    if (ProcessDelBoardAfterEvent != null)
                    {
                        ProcessDelBoardAfterEvent();
                        ProcessDelBoardAfterEvent = null;
                    }
                    break;

                case 1019:
                    {
                        if (ProcessBuyGoldAfterEvent != null)
                        {
                            ProcessBuyGoldAfterEvent();
                            ProcessBuyGoldAfterEvent = null;
                        }
                    }
                    break;

                case 1026:
			{
				if (ProcessGiftReadAfterEvent != null)
				{
					ProcessGiftReadAfterEvent();
					ProcessGiftReadAfterEvent = null;
				}
			}
			break;

			// Pearl gifts are merged into GameInfo.giftList first, so the callback sees the new
			// entries.
			case 1027:
			{
				SetUserArrivedPearl(jsonObject);
				if (ProcessGiftpearlActionEvent != null)
				{
					ProcessGiftpearlActionEvent();
					ProcessGiftpearlActionEvent = null;
				}
			}
				break;

			case 1020:
			{
				if (ProcessBuyHeartAfterEvent != null)
				{
					ProcessBuyHeartAfterEvent();
					ProcessBuyHeartAfterEvent = null;
				}
			}
			break;

			case 1021:
			{
				if (ProcessAddInvenAfterEvent != null)
				{
					ProcessAddInvenAfterEvent();
					ProcessAddInvenAfterEvent = null;
				}
			}
			break;

			case 1057:
			{
				if (ProcessSetProfileEvent != null)
				{
					ProcessSetProfileEvent();
					ProcessSetProfileEvent = null;
				}
			}
			break;

			case 1055:
			{
				if (ProcessBuyItemGoldAfterEvent != null)
				{
					ProcessBuyItemGoldAfterEvent();
					ProcessBuyItemGoldAfterEvent = null;
				}
			}
				break;

			case 1022:
				{
					if (ProcessBuyItemAfterEvent != null)
					{
						ProcessBuyItemAfterEvent();
						ProcessBuyItemAfterEvent = null;
					}
				}
				break;

			case 1018:
				{
					if (ProcessUserIRecvGiftAfterEvent != null)
					{
						ProcessUserIRecvGiftAfterEvent();
						ProcessUserIRecvGiftAfterEvent = null;
					}
				}
				break;

			// idCheckResult is updated before the callback, which reads it.
			case 1024:
				GetResultValueForIdCheck(jsonObject);
				
				if (ProcessIdCheckAfterEvent != null)
				{
					ProcessIdCheckAfterEvent();
					ProcessIdCheckAfterEvent = null;
				}
				break;

			// An Asset refresh is requested after every 1025 reply, whether or not a callback was
			// registered.
			case 1025:
				if (ProcessIdChangeAfterEvent != null)
				{
					ProcessIdChangeAfterEvent();
					ProcessIdChangeAfterEvent = null;
				}
				ReqInfo(UserInfoOption.Asset);
				break;

			// Logout clears the account index and the two show-once page flags before the callback
			// runs, so the callback sees the logged-out state.
			case 1998:
			{
				Debug.Log("LogOut : receiveLogout");
				Singleton<UserInfo>.instance.account.uidx = 0;
				//결제창 한번만 띄우는 변수 초기화
				Singleton<UserInfo>.instance.m_ShowMaketingPage = false;
				Singleton<UserInfo>.instance.m_ShowGateNotiPage = false;
				if (ProcessLogoutAfterEvent != null)
				{
					ProcessLogoutAfterEvent();
					ProcessLogoutAfterEvent = null;
				}
			}
				break;
			case 1301:
				{
					if (ProcessItemTransEvent != null)
					{
						ProcessItemTransEvent(jsonObject);
						ProcessItemTransEvent = null;
					}
				}
				break;
			// The log lines around the call only mark where the callback starts and ends in the
			// log.
			case 1310:
				{
					if (recivedItemTID != null)
					{
						Debug.Log("**************************************");
						recivedItemTID(jsonObject);
						Debug.Log("**************************************");
						recivedItemTID = null;
						Debug.Log("**************************************");
					}
				}
				break;
			case 1311:
				{
					if (recivedItemPayment != null)
					{
						recivedItemPayment(jsonObject);
						recivedItemPayment = null;
					}
				}
				break;
			case 1320:
				{
					if (googleItemPayment != null)
					{
						googleItemPayment(jsonObject);
						googleItemPayment = null;
					}
				}
				break;
			case 1321:
				{
					if (googlePaymentEnable != null)
					{
						googlePaymentEnable(jsonObject);
						googlePaymentEnable = null;
					}
				}
				break;
			// The callback for this command is run and cleared inside ProcessVisitCount.
			case 1029:
				{
					ProcessVisitCount(jsonObject);
				}
				break;
			case 1032:
				{
					if (ProcessEventApplyEvent != null)
					{
						ProcessEventApplyEvent();
						ProcessEventApplyEvent = null;
					}
				}
				break;
			case 1037:
				{
					if (ProcessAlbaComentEvent != null)
					{
						ProcessAlbaComentEvent();
						ProcessAlbaComentEvent = null;
					}
				}
				break;
			case 1033:
				{
					if (ProcessSendMessageEvent != null)
					{
						ProcessSendMessageEvent();
						ProcessSendMessageEvent = null;
					}
				}
				break;
			case 1034:
				{
					if (ProcessDelMessageEvent != null)
					{
						ProcessDelMessageEvent();
						ProcessDelMessageEvent = null;
					}
				}
				break;
			// The headline list and message lists are replaced before their callbacks run; the
			// lists are replaced even when no callback is waiting.
			case 1035:
				{
					SetHeadLine(jsonObject);
					if(ProcessHeadLineEvent != null)
					{
						ProcessHeadLineEvent();
						ProcessHeadLineEvent = null;
					}
				}
				break;
			case 1036:
				{
					SetMessageList(jsonObject);
					if(ProcessMessageListEvent != null)
					{
						ProcessMessageListEvent();
						ProcessMessageListEvent = null;
					}
				}
				break;
			case 1038:
				{
					if (ProcessBuyExAlbaEvent != null)
					{
						ProcessBuyExAlbaEvent();
						ProcessBuyExAlbaEvent = null;
					}
				}
				break;
			// SetNoti can return null when the reply has no text; the callback then receives null.
			case 1050:
				{
					if(ProcessBoardNoti != null)
					{						
						ProcessBoardNoti(SetNoti(jsonObject));
						ProcessBoardNoti = null;
					}
				}
				break;
			// The callback receives the index read by SetBlogCreate, or 0 when the reply has no
			// info.
			case 1051:
				{
					if(ProcessBlogCreate != null)
					{
						ProcessBlogCreate(SetBlogCreate(jsonObject));
						ProcessBlogCreate = null;
					}
				}
				break;
			case 1040:
				{
					if (ProcessBoardNotiAdd != null)
					{
						ProcessBoardNotiAdd();
						ProcessBoardNotiAdd = null;
					}
				}
				break;
			case 1058:
				{
					if(ProcessBlockUserGuestBookDeleteAfterEvent != null)
					{
						ProcessBlockUserGuestBookDeleteAfterEvent();	
						ProcessBlockUserGuestBookDeleteAfterEvent = null;
					}
				}
				break;
			// The blog list in UserInfo is replaced on every 1041 reply, and the callback runs
			// afterwards.
			case 1041:
				{
					SetBlogData(jsonObject);
					if(ProcessBlogPostList != null)
					{
						ProcessBlogPostList();
						ProcessBlogPostList = null;
					}
				}
				break;
			case 1042:
				{
					if(ProcessBlogPostAdd != null)
					{
						ProcessBlogPostAdd();
						ProcessBlogPostAdd = null;
					}
				}
				break;
			// The modified post is parsed only when a callback is waiting to receive it.
			case 1043:
				{
					if(ProcessBlogPostModify != null)
					{
						ProcessBlogPostModify(ModifyBlogData(jsonObject));
						ProcessBlogPostModify = null;
					}
				}
				break;
			case 1044:
				{
					if(ProcessBlogPostDel != null)
					{
						ProcessBlogPostDel();
						ProcessBlogPostDel = null;
					}
				}
				break;
			case 1045:
				{
					SetReplyData(jsonObject);
					if (ProcessBlogReplyList != null)
					{
						ProcessBlogReplyList();
						ProcessBlogReplyList = null;
					}
				}
				break;
			case 1046:
				{
					if (ProcessBlogReplyWrite != null)
					{
						ProcessBlogReplyWrite();
						ProcessBlogReplyWrite = null;
					}
				}
				break;
			case 1047:
				{
					if (ProcessBlogReplyDel != null)
					{
						ProcessBlogReplyDel();
						ProcessBlogReplyDel = null;
					}
				}
				break;
			case 1048:
				{
					if(ProcessBlogPostLike != null)
					{
						ProcessBlogPostLike();
						ProcessBlogPostLike = null;
					}
				}
				break;
			// The like state passed on defaults to 1 when the reply has no info; otherwise it is
			// info[0].
			case 1053:
				{
					if (ProcessBlogPostIsLike != null)
					{
						int isLike = 1;
						if (!JSONObject.IsNull(jsonObject["info"]))
						{
							
							isLike = (int)jsonObject["info"][0].ln;
						}

						ProcessBlogPostIsLike(isLike);
						ProcessBlogPostIsLike = null;
					}
				}
				break;
			case 1996:
				{
					if(ProcessKakaoDelAccountAfterEvent != null)
					{						
						ProcessKakaoDelAccountAfterEvent();
						ProcessKakaoDelAccountAfterEvent = null;
					}
				}
                break;
			// The value passed on defaults to 0 when the reply has no info.
			case 1049:
				{
					if (ProcessBlogPostCopy != null)
					{
						int index = 0;
						if (!JSONObject.IsNull(jsonObject["info"]))
						{
							index = (int)jsonObject["info"][0].ln;
						}
						ProcessBlogPostCopy(index);
						ProcessBlogPostCopy = null;
					}
				}
                break;
			case 1200:
				{
					if (processSendPushToken != null)
					{
						processSendPushToken(jsonObject);
						processSendPushToken = null;
					}
				}
				break;
			case 1500:
				if (ProcessMerchantinfo != null)
				{
					ProcessMerchantinfo(SetMerchantInfo(jsonObject));
					ProcessMerchantinfo = null;
				}
				break;
			// Time sync has its own handler, which also updates the stored server time.
			case 1995:
				TimeSyncInfo(jsonObject);
				break;
			// ProcessInit stores the certification and block data before the callback, so the
			// callback can check GameInfo.isUserBlock.
			case 1999:
				{
					ProcessInit(jsonObject);
					if (ProcessInitAfterEvent != null)
					{
						ProcessInitAfterEvent();
						ProcessInitAfterEvent = null;
					}
				}
				break;
			case 1060:
				{
					if (ProcessBuyMiniProfileListAfterEvent != null)
					{
						ProcessBuyMiniProfileListAfterEvent(BuyMiniProfileList(jsonObject));
						ProcessBuyMiniProfileListAfterEvent = null;
					}
				}
				break;			
			case 1059:
				{
					if (ProcessBuyMiniProfileAfterEvent != null)
					{
						ProcessBuyMiniProfileAfterEvent();
						ProcessBuyMiniProfileAfterEvent = null;
					}
				}
				break;
			case 1061:
				{
					if (ProcessChangeMiniProfileListAfterEvent != null)
					{
						ProcessChangeMiniProfileListAfterEvent();
						ProcessChangeMiniProfileListAfterEvent = null;
					}
				}
				break;
			case 1062:
				{
					if (ProcessInviteEvent != null)
					{
						ProcessInviteEvent(InviteCodeRewardList(jsonObject));
						ProcessInviteEvent = null;
					}
				}
				break;
			// Unknown command numbers are ignored.
			default:
				break;
			}
        }
        catch (System.Exception ex)
        {
            // A failure in any case also resets isSendLogin, so a broken login reply does not stop
            // ReqLogin from sending again.
            isSendLogin = false;
            Debug.LogError(ex.ToString());
			Debug.LogError("UserProtocol Process() :\n" + jsonObject.print());
        }
    }

    /// <summary>
    /// Handles the login reply of commands 1000, 1400 and 1401. Only errno 0 does anything: it
    /// loads the reply into shared state, asks for the friend and block lists, raises the loading
    /// progress and calls LoginSuccess. Any other errno is ignored here.
    /// </summary>
    private void ProcessLogin(JSONObject jsonObject)
    {
		// Reset before parsing, so a later ReqLogin can send even if parsing fails.
		isSendLogin = false;
        try
        {
            long result = jsonObject["errno"].ln;
            switch (result)
            {
			case 0:
                {
                    Debug.Log("ProcessLogin........................success");
                    EZGUIController.instance.IsIndiCator(false);
					// Progress moves 0.05 here, 0.10 after the data is loaded, and 0.15 in
					// LoginSuccess.
					EZGUIController.instance.SetLoadingProgress(0.05f);
                    SetLoginData(jsonObject);
                    // The account must be set before the buildings, because SetUserBuildingData
                    // reads config.farmBuildingType, which SetUserAccountData writes through
                    // SetConfigData; there is a fallback only when that value is still -1.
                    SetUserAccountData(jsonObject);
                    SetUserBuildingData(jsonObject);
                    SetUserHeroData(jsonObject);
                    SetUserInvenData(jsonObject);
                    SetUserWishData(jsonObject);
                    SetUserHasGift(jsonObject);
					SetUserNewBoardCount(jsonObject);
					SetUserWorkerData(jsonObject);

                    // Friends are cleared before the following list is requested, so the list is
                    // rebuilt from the replies to these requests instead of being merged with data
                    // from the last session.
                    Singleton<UserInfo>.instance.ClearAllFriends();

					//친구,차단목록 저장
                    ProtocolMgr.instance.friendProtocol.ReqFollowingList(0, null);
                    ProtocolMgr.instance.friendProtocol.ReqBlockList(0, MaxBloxkUser, null);

					//다운로드시 Dev서버 ID 정보 가져와서 처리하도록
					NetworkBase.getInstance().GetDevConf();

					EZGUIController.instance.SetLoadingProgress(0.10f);
                    // LoginSuccess runs inside this try, so an exception there is logged with the
                    // reply instead of reaching Process.
                    LoginSuccess();
                }
                    break;
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
			Debug.LogError("UserProtocol ProcessLogin() :\n" + jsonObject.print());
        }
    }

    /// <summary>
    /// Handles a 1001 reply. Only errno 0 loads data; the callback runs for any errno, so its call
    /// alone does not mean the data was loaded.
    /// </summary>
    private void ProcessInfo(JSONObject jsonObject)
    {
        try
        {

            int errNo = (int)jsonObject["errno"].ln;

            switch (errNo)
            {
                case 0:
                    {
                        SetUserData(jsonObject);
                    }
                    break;

                default:
                    Debug.Log("ProcessInfo Fail! : " + errNo);
                    break;
            }

            if (ProcessInfoAfterEvent != null)
            {
                ProcessInfoAfterEvent();
                ProcessInfoAfterEvent = null;
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
			Debug.LogError("UserProtocol ProcessInfo() :\n" + jsonObject.print());
        }
    }

    /// <summary>
    /// info[0] is read as a long and info[1] as an int, and both are passed to
    /// UserInfo.SetWishData.
    /// </summary>
    private void ProcessWish(JSONObject jsonObject)
    {
        if (!JSONObject.IsNull(jsonObject["info"]))
        {
            Singleton<UserInfo>.instance.SetWishData(jsonObject["info"][0].ln, (int)jsonObject["info"][1].ln);
        }
    }

    /// <summary>
    /// Each info row has six positions in UserRecvGiftResult order; the name at position 1 goes
    /// through UserInfo.UTFDecode.
    /// </summary>
    private void ProcessRecvGift(JSONObject jsonObject)
    {
		recievedUserRecvGiftListResult = new List<UserRecvGiftResult>();
        if (!JSONObject.IsNull(jsonObject["info"]))
        {
			int count = jsonObject["info"].list.Count;
  
			for (int i = 0; i < count; i++)
            {
				UserRecvGiftResult UserRecvGift;
				UserRecvGift = new UserRecvGiftResult();

				UserRecvGift.fIdx = jsonObject["info"][i][0].ln;
				UserRecvGift.name = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][i][1].str).ToString();
				UserRecvGift.level = (int)jsonObject["info"][i][2].ln;
				UserRecvGift.itemIdx = (int)jsonObject["info"][i][3].ln;
				UserRecvGift.sendTime = (int)jsonObject["info"][i][4].ln;
				UserRecvGift.recvTime = (int)jsonObject["info"][i][5].ln;

				recievedUserRecvGiftListResult.Add(UserRecvGift);
            }
        }
    }

    private void ProcessSetGold(JSONObject jsonObject)
    {
        Debug.Log("ProcessSetGold : " + jsonObject["errno"]);
    }

    private void ProcessSetExp(JSONObject jsonObject)
    {
        Debug.Log("ProcessSetExp : " + jsonObject["errno"]);
    }

    private void ProcessSetHeart(JSONObject jsonObject)
    {
        Debug.Log("ProcessSetHeart : " + jsonObject["errno"]);
    }

    private void ProcessSetPearl(JSONObject jsonObject)
    {
        Debug.Log("ProcessSetPearl : " + jsonObject["errno"]);
    }

	/// <summary>
	/// Reads seven positions of the 1999 reply's info array into UserInfo. When WeBlockDuring is
	/// positive, the account is marked as blocked in GameInfo, and a suspension string is built
	/// from WeBlockExpired the same way as in Error's login_block case.
	/// </summary>
	private void ProcessInit(JSONObject jsonObject)
	{
		if (!JSONObject.IsNull(jsonObject))
		{
			Singleton<UserInfo>.instance.certificationCode = (int)jsonObject["info"][0].ln;
			long ldGuid = jsonObject["info"][1].ln;
			Singleton<UserInfo>.instance.guid = ldGuid;
			Singleton<UserInfo>.instance.authToken = (int)jsonObject["info"][2].ln;
			Singleton<UserInfo>.instance.weSocialID = jsonObject["info"][3].str;
			Singleton<UserInfo>.instance.wn_notice = (int)jsonObject["info"][4].ln;
			Singleton<UserInfo>.instance.WeBlockDuring = (int)jsonObject["info"][5].ln;
			// WeBlockExpired must have at least 19 characters when WeBlockDuring is positive, or
			// the Substring calls below throw and Process's catch logs the reply.
			Singleton<UserInfo>.instance.WeBlockExpired = jsonObject["info"][6].str;

			if (Singleton<UserInfo>.instance.WeBlockDuring > 0)
			{
				Singleton<GameInfo>.instance.isUserBlock = true;
				Singleton<GameInfo>.instance.userID = Singleton<UserInfo>.instance.weSocialID;

				Singleton<GameInfo>.instance.suspension = Singleton<UserInfo>.instance.WeBlockDuring;
				string date = Singleton<UserInfo>.instance.WeBlockExpired.Substring(0, 10);
				string time = Singleton<UserInfo>.instance.WeBlockExpired.Substring(11, 8);
				if (int.Parse(time.Substring(0, 2)) > 12)
				{
					Singleton<GameInfo>.instance.suspensionMent = string.Format("({0} {1} {2})", date, "PM", time);
				}
				else
				{
					Singleton<GameInfo>.instance.suspensionMent = string.Format("({0} {1} {2})", date, "AM", time);
				}
			}
		}
	}

	/// <summary>
	/// Reads the total count from info[0] and the daily count from info[1], but only when a
	/// callback is waiting; otherwise the reply is skipped.
	/// </summary>
	private void ProcessVisitCount(JSONObject jsonObject)
	{
		if(!JSONObject.IsNull(jsonObject))
		{
			if (ProcessVisitCountAfterEvent != null)
			{
				int totalCount = (int)jsonObject["info"][0].ln;
				int daycount = (int)jsonObject["info"][1].ln;
				ProcessVisitCountAfterEvent(totalCount, daycount);
				ProcessVisitCountAfterEvent = null;
			}
		}
	}



	/// <summary>
	/// Records the credentials for Error and LoginSuccess and sends command 1000, but only while
	/// isSendLogin is false.
	/// </summary>
	public void ReqLogin(string _username, string _passwd)
    {
        if (isSendLogin == false)
        {
            string uuid = Singleton<UserInfo>.instance.uuid;
            string device = Singleton<UserInfo>.instance.device;
            string mac = Singleton<UserInfo>.instance.macAddress;
            string osVer = Singleton<UserInfo>.instance.osVersion;
            long guid = Singleton<UserInfo>.instance.guid;
            
            username = _username;
            passwd = _passwd;

            System.Text.StringBuilder sb = new System.Text.StringBuilder();

			NetworkBase.getInstance().SendData(1000, sb.ToString());
        }
    }

	/// <summary>
	/// UUID값만으로 로그인
	/// </summary>
	public void ReqLoginWithUUID(string _username, string _passwd, int _platformCode)
	{
		// Builds the login payload as a list of quoted, comma-separated values whose layout
		// depends on targetAuthPlatform and platform code. It then shows the loading indicator and
		// sends 1000 for Wesocial and NewWesocial or 1400 for Kakao; for any other
		// targetAuthPlatform nothing is sent.
		string uuid = Singleton<UserInfo>.instance.uuid;
		string device = Singleton<UserInfo>.instance.device;
		string mac = Singleton<UserInfo>.instance.macAddress;
		string osVer = Singleton<UserInfo>.instance.osVersion;
		long guid = Singleton<UserInfo>.instance.guid;
		
		//guid 정책 변경
        if (_platformCode != 0)
        {
			// With a non-zero platform code the stored guid is replaced by 0 in the payload; with
			// platform code 0 the stored guid is sent.
			guid = 0;
        }
	
		username = _username;
		passwd = _passwd;
		platformCode = _platformCode;


		// The purchase type enum goes over the wire as its integer value, in the last field of
		// every layout.
		int payType = (int)GlobalSceneController.instance.purchaseType;
		// 카카오 로그인의 경우 Dev서버 ID로 체크하지 않음
		if (GlobalSceneController.instance.targetAuthPlatform != TargetAuthPlatform.Kakao)
		{
			// Outside Kakao, a dev target server entry with result true replaces username with its
			// loginID. The Facebook and Twitter layouts below use _username, so they still send
			// the name that was passed in.
			NetworkBase.DevLoginInfo tDevInfo = NetworkBase.getInstance().GetDevTargetServer(_username);
			if(tDevInfo != null && tDevInfo.result == true)
			{
				username = tDevInfo.loginID;
				Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>lnstance.targetAuthPlatform != TargetAuthPlatform.Kakao");
			}
		}

		// Called on every UUID login, right after the dev server lookup.
		NetworkBase.getInstance().GetDevConf();

		System.Text.StringBuilder sb = new System.Text.StringBuilder();

		//(mzgm 전용)
		if(GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.Wesocial)
		{
			// Ten fields in this order: username, passwd, device, uuid, mac, osVer, platformCode,
			// guid, certificationCode, payType. With platform code 0 the first two are empty
			// strings, so the device values identify the user.
			if (_platformCode == 0)
			{
				sb.AppendFormat("\"{0}\", \"{1}\", \"{2}\", \"{3}\", \"{4}\", \"{5}\", \"{6}\", \"{7}\", \"{8}\", \"{9}\"",
												string.Empty, string.Empty, device, uuid, mac, osVer, platformCode.ToString(), guid,
												Singleton<UserInfo>.instance.certificationCode.ToString(), payType.ToString()
												);
			}
			else
			{
				sb.AppendFormat("\"{0}\", \"{1}\", \"{2}\", \"{3}\", \"{4}\", \"{5}\", \"{6}\", \"{7}\", \"{8}\", \"{9}\"",
					                                username, passwd, device, uuid, mac, osVer, platformCode.ToString(), guid,
					                                Singleton<UserInfo>.instance.certificationCode.ToString(), payType.ToString()
					                                );
			}
		}
		else if (GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.Kakao)
		{
			
			// Kakao uses eight fields: the kakao id, uuid, access token, mac, osVer, clientId,
			// bundleVersion and payType.
			sb.AppendFormat("\"{0}\", \"{1}\", \"{2}\", \"{3}\", \"{4}\", \"{5}\", \"{6}\", \"{7}\"",
				ManagerBase<AuthMgr>.instance.kakaoUserinfo.kkoId, uuid, ManagerBase<AuthMgr>.instance.kakaoUserinfo.accessToken, mac, osVer, ManagerBase<AuthMgr>.instance.clientId, Singleton<UserInfo>.instance.bundleVersion, payType.ToString());
		}
		else if (GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.NewWesocial)
		{
			// Facebook and Twitter children send the same eight-field layout as Kakao with an
			// empty third field. Other NewWesocial logins use the ten-field layout, chosen by
			// platform code as in the Wesocial branch.
			if (GlobalSceneController.instance.childrenAuthPlatform == TargetAuthPlatform.Facebook)
			{
				sb.AppendFormat("\"{0}\", \"{1}\", \"{2}\", \"{3}\", \"{4}\", \"{5}\", \"{6}\", \"{7}\"",
					_username, uuid, string.Empty, mac, osVer, ManagerBase<AuthMgr>.instance.clientId, Singleton<UserInfo>.instance.bundleVersion, payType.ToString());
			}
			else if (GlobalSceneController.instance.childrenAuthPlatform == TargetAuthPlatform.Twitter)
			{
				sb.AppendFormat("\"{0}\", \"{1}\", \"{2}\", \"{3}\", \"{4}\", \"{5}\", \"{6}\", \"{7}\"",
					_username, uuid, string.Empty, mac, osVer, ManagerBase<AuthMgr>.instance.clientId, Singleton<UserInfo>.instance.bundleVersion, payType.ToString());
			}
            else if (_platformCode == 0)
            {
				sb.AppendFormat("\"{0}\", \"{1}\", \"{2}\", \"{3}\", \"{4}\", \"{5}\", \"{6}\", \"{7}\", \"{8}\", \"{9}\"",
				                                string.Empty, string.Empty, device, uuid, mac, osVer, platformCode.ToString(), guid,
				                                Singleton<UserInfo>.instance.certificationCode.ToString(), payType.ToString()
				                                );
            }
            else
            {
                sb.AppendFormat("\"{0}\", \"{1}\", \"{2}\", \"{3}\", \"{4}\", \"{5}\", \"{6}\", \"{7}\", \"{8}\", \"{9}\"",
									                                username, passwd, device, uuid, mac, osVer, platformCode.ToString(), guid,
									                                Singleton<UserInfo>.instance.certificationCode.ToString(), payType.ToString()
									                                );
            }

		}

		EZGUIController.instance.IsIndiCator(true);
		{
			// The command depends only on targetAuthPlatform: 1000 or 1400, both handled by
			// ProcessLogin.
			if (GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.Wesocial)
			{
				NetworkBase.getInstance().SendData(1000, sb.ToString());
			}
			else if (GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.Kakao)
			{
				NetworkBase.getInstance().SendData(1400, sb.ToString());
			}
			else if (GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.NewWesocial)
			{
				NetworkBase.getInstance().SendData(1000, sb.ToString());
			}
			
		}
	}

	/// <summary>
	/// 플랫폼 인증 문자열로 접속했을시 처리하기위해 추가
	/// </summary>
	public void ReqLoginWithCyronex(string authstring, string osName, int MarketCode, int PlatformCode, string BundleVersion)
	{

		// Unlike the other login paths, this one sends a JSON object with named fields. The auth
		// string is wrapped in its own JSONObject, while the rest are added as plain strings and
		// longs. The 1401 reply goes to ProcessLogin.
		JSONObject sb = JSONObject.obj;
		sb.AddField("authString", new JSONObject(authstring));
		sb.AddField("os", osName);
		sb.AddField("market", (long)MarketCode);
		sb.AddField("PlatformCode", (long)PlatformCode);
		sb.AddField("BundleVersion", BundleVersion);

		NetworkBase.getInstance().SendData(1401, sb.ToString());
	}


	/// <summary>
	/// The overloads without an option use UserInfo.userInfoRequestOption; all of them end in the
	/// two-argument form below.
	/// </summary>
	public void ReqInfo()
	{
		ReqInfo(Singleton<UserInfo>.instance.userInfoRequestOption, null);
	}

	public void ReqInfo(UserInfoOption option)
	{
		ReqInfo(option, null);
	}

	public void ReqInfo(System.Action InfoEvent)
	{
		ReqInfo(Singleton<UserInfo>.instance.userInfoRequestOption, InfoEvent);
	}

	public void ReqInfo(UserInfoOption option, System.Action InfoEvent)
	{
		// None sends nothing; the callback, if any, runs at once, and ProcessInfoAfterEvent is
		// left as it was.
		if (option == UserInfoOption.None)
		{
			if (InfoEvent != null)
			{
				InfoEvent();
			}
			return;
		}

		JSONObject json = CreateUidxJson();

		// The flags go over the wire as their int value, e.g. 17 for Account | Heros.
		json.AddField((int)option);

		SendJsonDataObject(1001, json);

		ProcessInfoAfterEvent = InfoEvent;
	}

	/// <summary>
	/// Paged form of the info request. It does not short-circuit on None, and it sends fidx cast to
	/// int, followed by reqCount.
	/// </summary>
	public void ReqInfo(UserInfoOption option, System.Action InfoEvent, long fidx, int reqCount)
	{
		JSONObject json = CreateUidxJson();

		json.AddField((int)option);
		json.AddField((int)fidx);
		json.AddField(reqCount);

		SendJsonDataObject(1001, json);
		ProcessInfoAfterEvent = InfoEvent;
	}

	public void ReqWish()
	{
		JSONObject json = CreateUidxJson();

		SendJsonDataObject(1007, json);
	}

	/// <summary>
	/// Sends the item index under 1008; the reply in Process only runs this callback.
	/// </summary>
	public void ReqSetWish(int itemIdx, System.Action UserSetWishAfterEvent)
	{
		JSONObject json = CreateUidxJson();
		json.AddField(itemIdx);

		SendJsonDataObject(1008, json);

		ProcessUserSetWishAfterEvent = UserSetWishAfterEvent;
	}

	/// <summary>
	/// The 1009 reply rebuilds recievedUserRecvGiftListResult before running this callback.
	/// </summary>
	public void ReqRecvGift(int recvType, System.Action UserRecvGiftAfterEvent)
	{
		JSONObject json = CreateUidxJson();
		json.AddField(recvType);

		SendJsonDataObject(1009, json);

		ProcessUserRecvGiftAfterEvent = UserRecvGiftAfterEvent;
	}

	public void ReqIRecvGift(long fidx, System.Action UserIRecvGiftAfterEvent)
	{
		JSONObject json = CreateUidxJson();
		json.AddField(fidx);

		SendJsonDataObject(1018, json);

		ProcessUserIRecvGiftAfterEvent = UserIRecvGiftAfterEvent;
	}

	/// <summary>
	/// The credentials are stored before the email check, so they are kept even when the email
	/// fails and nothing is sent. Unlike the other requests, the payload is a whole message with
	/// "cmd" 1100 and an "info" array, sent through SendData.
	/// </summary>
	public void ReqJoin(string _username, string _passwd, string _email)
	{
		username = _username;
		passwd = _passwd;

		if (!IsValidEmailAddress(_email))
		{
			return;
		}

		//임시
		JSONObject ac = new JSONObject();
		ac.AddField(false, _username);
		ac.AddField(false, _passwd);
		ac.AddField(false, _email);

		JSONObject send = new JSONObject();
		send.AddField("cmd",1100L);
		send.AddField("info",ac);

		NetworkBase.getInstance().SendData(send);

	}

	/// <summary>
	/// Process case 1995 passes the callback the difference between server time and
	/// LandMgr.dMainTime.
	/// </summary>
	public void ReqTimeSync(System.Action<double> timeSyncEvent)
	{
		JSONObject json = CreateUidxJson();
		SendJsonDataObject(1995, json);
		ProcessTimeSyncEvent = timeSyncEvent;
	}

    /// <summary>
    /// A null callback leaves any previously stored SNS callback in place instead of clearing it.
    /// </summary>
    public void AcutalReqSetSns(long snsIdx, int snsType, System.Action UserSetSNSAfterEvent)
    {
 		Debug.Log("AcutalReqSetSns");
			JSONObject json = CreateUidxJson();
			json.AddField(snsIdx);
			json.AddField(snsType);
			SendJsonDataObject(1005, json);
			if (UserSetSNSAfterEvent != null)
				ProcessUserSetSNSAfterEvent = UserSetSNSAfterEvent;
	}

    /// <summary>
    /// These four setters log their payload and send one amount each; their replies in Process only
    /// log errno.
    /// </summary>
    public void ReqSetGold(int addGold)
    {
        JSONObject json = CreateUidxJson();
        json.AddField(addGold);

        Debug.Log(json.print());

        SendJsonDataObject(1010, json);
    }

    public void ReqSetExp(int addExp)
    {
        JSONObject json = CreateUidxJson();
        json.AddField(addExp);

        Debug.Log(json.print());

        SendJsonDataObject(1011, json);
    }

    public void ReqSetHeart(int addHeart)
    {
        JSONObject json = CreateUidxJson();
        json.AddField(addHeart);

        Debug.Log(json.print());

        SendJsonDataObject(1012, json);
    }

    public void ReqSetPearl(int addPearl)
    {
        JSONObject json = CreateUidxJson();
        json.AddField(addPearl);

        Debug.Log(json.print());

        SendJsonDataObject(1013, json);
    }

    public void ReqLevelUp()
    {
        JSONObject json = CreateUidxJson();

        SendJsonDataObject(1014, json);
    }

    /// <summary>
    /// The memo is sent as Base64 of its UTF-8 bytes; e.g. "Hi" is bytes 0x48 0x69, which encode to
    /// "SGk=". The callback is stored before sending here, while most other requests store it
    /// after.
    /// </summary>
    public void ReqSetMemo(string memo, System.Action SetMemoAfterEvent)
    {
        JSONObject json = CreateUidxJson();
		byte[] textbytes = System.Text.Encoding.UTF8.GetBytes(memo);
		json.AddField(false, System.Convert.ToBase64String(textbytes));

        ProcessUserSetMemoAfterEvent = SetMemoAfterEvent;
        SendJsonDataObject(1003, json);
    }

    /// <summary>
    /// Sends the stored guid and the logout type. The 1998 reply clears the account index before
    /// this callback runs.
    /// </summary>
    public void ReqLogout(int logoutType, System.Action LogoutAfterEvent)
    {
        JSONObject json = CreateUidxJson();
        json.AddField(Singleton<UserInfo>.instance.guid);
        json.AddField(logoutType);
        Debug.Log(Singleton<UserInfo>.instance.guid);
        ProcessLogoutAfterEvent = LogoutAfterEvent;
        SendJsonDataObject(1998, json);
    }

    public void ReqKakaoDelAccount(System.Action KakaoDelAccountAfterEvent)
    {
        JSONObject json = CreateUidxJson();
        ProcessKakaoDelAccountAfterEvent = KakaoDelAccountAfterEvent;
		SendJsonDataObject(1996, json);
    }

    /// <summary>
    /// The level and exp come from info[0] and info[1]. They are not applied here: the StandByMgr
    /// entry keyed by command 1014 and the account index is marked received and given a closure
    /// that passes them to ReceiveEvent. With no matching entry the reply is dropped.
    /// </summary>
    private void ProcessLvup(JSONObject jsonObject)
    {
        if (!JSONObject.IsNull(jsonObject["info"]))
        {
			int ilevel = (int)jsonObject["info"][0].ln;
            int iexp = (int)jsonObject["info"][1].ln;
			StandByBase spb = ManagerBase<StandByMgr>.instance.Find(1014, Singleton<UserInfo>.instance.account.uidx);
			if (spb != null)
			{
				spb.bIsRecieve = true;
				spb.ActionCall = ()=>
				{
					spb.ReceiveEvent(ilevel, iexp);
				};
			}
        }
    }

    public void ReqProfile()
    {
		JSONObject json = CreateUidxJson();

		SendJsonDataObject(1002, json);
    }

    /// <summary>
    /// The 1015 reply replaces the board list and then calls this callback with false.
    /// </summary>
    public void ReqBoardList(System.Action<bool> BoardListAfterEvent, long uidx, int startindex, int count)
    {
        JSONObject json = CreateUidxJson();
        json.AddField(uidx);
        json.AddField(startindex);
        json.AddField(count);
        SendJsonDataObject(1015, json);

        ProcessBoardListAfterEvent = BoardListAfterEvent;
    }

    /// <summary>
    /// The 1052 reply replaces the board list and then calls this callback with true.
    /// </summary>
    public void ReqBoardNewList(System.Action<bool> ReqBoardNewListAfterEvent, long uidx, int startBlogIndex, int count)
    {
        JSONObject json = CreateUidxJson();
        json.AddField(uidx);
        json.AddField(startBlogIndex);
        json.AddField(count);
        SendJsonDataObject(1052, json);

        ProcessReqBoardNewListAfterEvent = ReqBoardNewListAfterEvent;
    }

    /// <summary>
    /// The writer name is sent as plain text, and the contents as Base64 of their UTF-8 bytes.
    /// </summary>
    public void ReqAddBoard(long writerIdx, string writername, string contents, System.Action AddBoardAfterEvent)
    {
        JSONObject json = CreateUidxJson();
        json.AddField(writerIdx);
        json.AddField(false, writername);

		byte[] textbytes = System.Text.Encoding.UTF8.GetBytes(contents);
		json.AddField(false, System.Convert.ToBase64String(textbytes));
        SendJsonDataObject(1016, json);

        ProcessAddBoardAfterEvent = AddBoardAfterEvent;

    }

    /// <summary>
    /// This overload sends 1017 and the three-argument one sends 1028; both store their callback in
    /// ProcessDelBoardAfterEvent, so the later call replaces the earlier one.
    /// </summary>
    public void ReqDelBoard(long contentIdx, System.Action DelBoardAfterEvent)
    {

        JSONObject json = CreateUidxJson();
        json.AddField(contentIdx);

        SendJsonDataObject(1017, json);

        ProcessDelBoardAfterEvent = DelBoardAfterEvent;

    }

    public void ReqDelBoard(long fidx, long contentIdx, System.Action DelBoardAfterEvent)
    {

        JSONObject json = CreateUidxJson();
        json.AddField(fidx);
        json.AddField(contentIdx);
		SendJsonDataObject(1028, json);

        ProcessDelBoardAfterEvent = DelBoardAfterEvent;
    }
	public void ReqBuyItemGold(int gold, long index, System.Action ReqBuyItemGoldAfterEvent)
	{
		JSONObject json = CreateUidxJson();
		json.AddField(gold);
		json.AddField(index);
		SendJsonDataObject(1055, json);

		ProcessBuyItemGoldAfterEvent = ReqBuyItemGoldAfterEvent;
	}
	/// <summary>
	/// Command 1056 has no case in Process, so nothing runs when its reply arrives.
	/// </summary>
	public void ReqAlbaReadAll()
	{
		JSONObject json = CreateUidxJson();
		SendJsonDataObject(1056, json);
	}

    public void ReqBuyGold(int pearl, System.Action BuyGoldAfterEvent)
    {

        JSONObject json = CreateUidxJson();
        json.AddField(pearl);

        SendJsonDataObject(1019, json);

        ProcessBuyGoldAfterEvent = BuyGoldAfterEvent;
    }

	public void ReqGiftRead(int index, System.Action GiftReadAfterAction)
	{
		JSONObject json = CreateUidxJson();
		json.AddField(index);

		SendJsonDataObject(1026, json);

		ProcessGiftReadAfterEvent = GiftReadAfterAction;
	}

	/// <summary>
	/// The 1027 reply adds the arrived pearl gifts to GameInfo.giftList before this callback runs.
	/// </summary>
	public void ReqGiftPeart(System.Action GiftpearlAction = null)
	{
		JSONObject json = CreateUidxJson();
		SendJsonDataObject(1027, json);
		ProcessGiftpearlActionEvent = GiftpearlAction;
	}

    public void ReqBuyHeart(int pearl, System.Action BuyHeartAfterEvent)
    {

        JSONObject json = CreateUidxJson();
        json.AddField(pearl);

        SendJsonDataObject(1020, json);

        ProcessBuyHeartAfterEvent = BuyHeartAfterEvent;
    }
	
	/// <summary>
	/// As in ReqBuyItem below, a null callback keeps whatever callback was stored before.
	/// </summary>
	public void ReqAddInven(int categoryIdx, System.Action AddInvenAfterEvent)
	{
		JSONObject json = CreateUidxJson();
		json.AddField(categoryIdx);

		SendJsonDataObject(1021, json);
		if (AddInvenAfterEvent != null)
			ProcessAddInvenAfterEvent = AddInvenAfterEvent;
	}


    public void ReqBuyItem(int pearl, int type, System.Action BuyItemAfterEvent)
    {
        JSONObject json = CreateUidxJson();
        json.AddField(pearl);
        json.AddField(type);

		SendJsonDataObject(1022, json);
		
        if (BuyItemAfterEvent != null)
            ProcessBuyItemAfterEvent = BuyItemAfterEvent;
    }


	/// <summary>
	/// No callback is stored here; case 1200 in Process uses whatever processSendPushToken already
	/// holds.
	/// </summary>
	public void ReqSendPushToken( string macValue, string tokenValue, int dev, string osValue, int purchaseType)
	{
		JSONObject json = CreateUidxJson();
		json.AddField(false,macValue);
		json.AddField(false,tokenValue);
		json.AddField(dev);
		json.AddField(false, osValue);
		json.AddField(purchaseType);
		SendJsonDataObject(1200, json);
	}

	/// <summary>
	/// Eight push options go out as 1 or 0, in the same order that SetUserData and
	/// SetUserAccountData read push[0][0] to push[0][7].
	/// </summary>
	public void ReqPushOption()
	{
		JSONObject json = CreateUidxJson();
		json.AddField(Singleton<OptionMgr>.instance.GetPlantFarm()?1:0);
		json.AddField(Singleton<OptionMgr>.instance.GetRanchFarm()?1:0);
		json.AddField(Singleton<OptionMgr>.instance.GetProductFactory()?1:0);
		json.AddField(Singleton<OptionMgr>.instance.GetGoldFactory()?1:0);
		json.AddField(Singleton<OptionMgr>.instance.GetAlba()?1:0);
		json.AddField(Singleton<OptionMgr>.instance.GetGuestBoard()?1:0);
		json.AddField(Singleton<OptionMgr>.instance.GetLetter()?1:0);
		json.AddField(Singleton<OptionMgr>.instance.GetPresent()?1:0);
		SendJsonDataObject(1201, json);
	}

	public void ReqAlbaRead(int AlbaID)
	{
		JSONObject json = CreateUidxJson();
		json.AddField(AlbaID);
		SendJsonDataObject(1031, json);
	}

	public void ReqAssetInfo()
	{
		JSONObject json = CreateUidxJson();
		SendJsonDataObject(1039, json);
	}
	
	
    /// <summary>
    /// Chooses what follows a successful login. Cyronex platforms go straight to Main. Wesocial and
    /// NewWesocial go to Login when the current scene is Logo, otherwise to Main. Kakao goes to
    /// Main unless certificationCode is 4, in which case a join web view opens and the login is
    /// repeated when that view closes.
    /// </summary>
    public void LoginSuccess()    
    {
		Debug.Log("LoginSuccess...................."+GlobalSceneController.instance.targetAuthPlatform);
        // Writes the credentials as one comma-joined string.
        UserInfo.SetLoginDataFromLocal(username + "," + passwd);

        //서버 Ping 측정 시작
		PingCheck.Instance.StartPingCheck();
		EZGUIController.instance.SetLoadingProgress(0.15f);
		if (PlatformMgr.instance.isCyronex())
		{
			GlobalSceneController.instance.LoadLevel(SceneType.Main, true, false);
		}
		//mzgm 인증일때
		else if (GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.Wesocial)
		{
			if (GlobalSceneController.instance.currentScene == SceneType.Logo)
			{
				GlobalSceneController.instance.LoadLevel(SceneType.Login, true, false);
			}
			else
			{
				GlobalSceneController.instance.LoadLevel(SceneType.Main, true, false);
			}
		}
		//카카오 로그인 일때
		else if(GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.Kakao)
		{
			// The web view path needs a GameObject named "EtceteraManager" with an
			// EtceteraEventCallBack component; if Find returns null the call throws, and
			// ProcessLogin's catch logs it.
			if (Singleton<UserInfo>.instance.certificationCode == 4)//최초 인증
			{
				GameObject.Find("EtceteraManager").GetComponent<EtceteraEventCallBack>().StopTimeOver();
				char[] delimiter = new char[] { ' ' };
				// The second space-separated token of osVersion goes into the URL; an osVersion
				// with no space throws when strVersion[1] is read.
				string[] strVersion = Singleton<UserInfo>.instance.osVersion.Split(delimiter);
				string postDatasb = string.Format("access_token={0}&user_id={1}&client_id={2}", ManagerBase<AuthMgr>.instance.kakaoUserinfo.accessToken, ManagerBase<AuthMgr>.instance.kakaoUserinfo.kkoId, ManagerBase<AuthMgr>.instance.clientId);
				string url = NetworkBase.getInstance().m_szWebViewUrl;

				// Only uuid and macAddress are URL-escaped; the other values are appended as they
				// are, after the base URL from NetworkBase.
				string fileName2 = url + 
					"gameCode=" + Singleton<UserInfo>.instance.gameCode +
					"&authToken=" + Singleton<UserInfo>.instance.authToken +
					"&userNo=" +Singleton<UserInfo>.instance.guid +
					"&appID=" + WWW.EscapeURL(Singleton<UserInfo>.instance.uuid) +
					"&deviceID=" + WWW.EscapeURL(Singleton<UserInfo>.instance.macAddress) + 
					"&osID=20" + 
					"&osVersion=" + strVersion[1] +
					"&requestType=100" + 
					"&reqMessage=" + 
					"&platformCode=7" +
					"&nick=";

				EtceteraBindingAndroid.showWebView(fileName2);

				EtceteraManager.dismissingViewControllerEvent -= OnKakaoJoinDismissed;
				EtceteraManager.dismissingViewControllerEvent += OnKakaoJoinDismissed;
			}
			else
			{
				GlobalSceneController.instance.LoadLevel(SceneType.Main, true, false);
			}
		}
		//우리 인증일때
		else if (GlobalSceneController.instance.targetAuthPlatform == TargetAuthPlatform.NewWesocial)
		{
			if (GlobalSceneController.instance.currentScene == SceneType.Logo)
			{
				GlobalSceneController.instance.LoadLevel(SceneType.Login, true, false);
			}
			else
			{
				GlobalSceneController.instance.LoadLevel(SceneType.Main, true, false);
			}
		}
	}

	// The Kakao join page's dismiss handler: one stays registered however often the login succeeds,
	// and it removes itself when the page closes.
	void OnKakaoJoinDismissed()
	{
		// After removing itself, it logs in again with empty credentials and platform code 8.
		// Under Kakao that builds the eight-field payload and sends 1400, so the reply goes
		// through ProcessLogin and LoginSuccess once more.
		EtceteraManager.dismissingViewControllerEvent -= OnKakaoJoinDismissed;
		Debug.Log("EtceteraManager.dismissingViewControllerEvent");
		Debug.Log(GlobalSceneController.instance.currentScene);
		ReqLoginWithUUID(string.Empty, string.Empty, 8);	// 우리계정 패스워드 의미 없음
	}

    /// <summary>
    /// Each field is optional and is applied only when present. The four URL values are unescaped
    /// before NetworkBase stores them.
    /// </summary>
    private void SetLoginData(JSONObject jsonObject)
    {
        if (jsonObject["time"] != null)
        {
            Singleton<UserInfo>.instance.SetServerTime(jsonObject["time"].ln);
        }

        if (jsonObject["nkey"] != null)
        {
            Singleton<UserInfo>.instance.SetSessionKey((int)jsonObject["nkey"].ln);
        }

        if (jsonObject["imageurl"] != null)
        {
            NetworkBase.getInstance().SetImageUrl(WWW.UnEscapeURL(jsonObject["imageurl"].str));
        }

		if (jsonObject["blogimageurl"] != null)
		{
			NetworkBase.getInstance().SetBlogImageUrl(WWW.UnEscapeURL(jsonObject["blogimageurl"].str));
		}

		if (jsonObject["MerchantUrl"] != null)
		{
			NetworkBase.getInstance().SetWebProduceViewUrl(WWW.UnEscapeURL(jsonObject["MerchantUrl"].str));
		}

		if (jsonObject["uiresourceurl"] != null)
		{
			NetworkBase.getInstance().SetUIResourceUrl(WWW.UnEscapeURL(jsonObject["uiresourceurl"].str));
		}
    }

    /// <summary>
    /// Applies a 1001 reply. "opt" says which sections are present; e.g. opt 17 loads account then
    /// heroes. Time, push options, npc and invite code are applied afterwards whatever opt is.
    /// </summary>
    private void SetUserData(JSONObject jsonObject)
    {
        UserInfoOption requestOption = (UserInfoOption)(int)jsonObject["opt"].ln;

        // An opt of 0 or a negative value skips every section.
        if ((int)requestOption > 0)
        {
            if ((requestOption & UserInfoOption.Account) == UserInfoOption.Account)
            {
                SetUserAccountData(jsonObject);

				if(MainHud.instance != null)
				{
					MainHud.instance.statusInfo.SetNicon();
				}
            }

            if ((requestOption & UserInfoOption.Buildings) == UserInfoOption.Buildings)
            {
                SetUserBuildingData(jsonObject);
            }

            if ((requestOption & UserInfoOption.Inventory) == UserInfoOption.Inventory)
            {
                SetUserInvenData(jsonObject);
            }

            if ((requestOption & UserInfoOption.Heros) == UserInfoOption.Heros)
            {
                SetUserHeroData(jsonObject);
            }

            if ((requestOption & UserInfoOption.Friends) == UserInfoOption.Friends)
            {
                SetUserFriendData(jsonObject);
            }

            // The Quests bit is accepted but loads nothing, and the Asset bit has no branch here.
            if ((requestOption & UserInfoOption.Quests) == UserInfoOption.Quests)
            {
            }

			if ((requestOption & UserInfoOption.Worker) == UserInfoOption.Worker)
			{
				SetUserWorkerData(jsonObject);
			}

			if ((requestOption & UserInfoOption.Battle) == UserInfoOption.Battle)
			{
				SetUserBattleData(jsonObject);
			}
        }

        if (jsonObject["time"] != null)
        {
            Singleton<UserInfo>.instance.SetServerTime(jsonObject["time"].ln);
        }

		// push[0] must hold eight values; 1 turns an option on, and any other value turns it off.
		if (jsonObject["push"] != null  && jsonObject["push"].list != null)
		{
			Singleton<OptionMgr>.instance.SetPlantFarm(jsonObject["push"][0][0].ln == 1 ? true : false);
			Singleton<OptionMgr>.instance.SetRanchFarm(jsonObject["push"][0][1].ln == 1 ? true : false);
			Singleton<OptionMgr>.instance.SetProductFactory(jsonObject["push"][0][2].ln == 1 ? true : false);
			Singleton<OptionMgr>.instance.SetGoldFactory(jsonObject["push"][0][3].ln == 1 ? true : false);
			Singleton<OptionMgr>.instance.SetAlba(jsonObject["push"][0][4].ln == 1 ? true : false);
			Singleton<OptionMgr>.instance.SetGuestBoard(jsonObject["push"][0][5].ln == 1 ? true : false);
			Singleton<OptionMgr>.instance.SetLetter(jsonObject["push"][0][6].ln == 1 ? true : false);
			Singleton<OptionMgr>.instance.SetPresent(jsonObject["push"][0][7].ln == 1 ? true : false);
		}

		if (jsonObject["npc"] != null)
		{
			SetNpcData(jsonObject);
		}

		if (jsonObject["invitecode"] != null && jsonObject["invitecode"].list != null)
		{
			// Only invitecode[0][0] is read; 1 means true.
			Singleton<OptionMgr>.instance.SetInviteFriend(jsonObject["invitecode"][0][0].ln == 1 ? true : false);
		}
    }

    /// <summary>
    /// Loads the account section of a login or info reply. The "user" array needs at least 15
    /// positions; positions 15 and 16 are optional and default to profileSetting 0 and
    /// miniProfilePicIndex 1. When "user" is present, user_ext.pl_ext must be present too. The alba
    /// lists are rebuilt on every call, even when "user" is absent.
    /// </summary>
    private void SetUserAccountData(JSONObject jsonObject)
    {
        if (!JSONObject.IsNull(jsonObject["user"]))
        {
            UserInfo.UserAccountInfo accountInfo = new UserInfo.UserAccountInfo(0);
            accountInfo.uidx = jsonObject["user"][0].ln;
            accountInfo.email = jsonObject["user"][1].str;

            string nickName = jsonObject["user"][2].str;

			// The raw encoded nickname is kept in base64NickName, and the decoded one goes into
			// the account.
			Singleton<UserInfo>.instance.base64NickName = nickName;
			accountInfo.nickname = Singleton<UserInfo>.instance.UTFDecode(nickName).ToString();

            accountInfo.tech = (int)jsonObject["user"][3].ln;
            accountInfo.level = (int)jsonObject["user"][4].ln;
            accountInfo.exp = (int)jsonObject["user"][5].ln;
            accountInfo.gold = (int)jsonObject["user"][6].ln;
            accountInfo.cash = (int)jsonObject["user"][7].ln;
            accountInfo.heart = (int)jsonObject["user"][8].ln;
            accountInfo.memo = Singleton<UserInfo>.instance.UTFDecode(jsonObject["user"][9].str).ToString();
            Singleton<UserInfo>.instance.SetExAlbaCount((int)jsonObject["user"][10].ln);
            accountInfo.expMultiple = (int)jsonObject["user"][11].ln;
            accountInfo.expMltipleTime = (int)jsonObject["user"][12].ln;
            accountInfo.coinMultiple = (int)jsonObject["user"][13].ln;
            accountInfo.coinMltipleTime = (int)jsonObject["user"][14].ln;

			if (jsonObject["user"].list.Count > 15)
			{
				Singleton<GameInfo>.instance.profileSetting = (int)jsonObject["user"][15].ln;
			}
			else
			{
				Singleton<GameInfo>.instance.profileSetting = 0;
			}

			if (jsonObject["user"].list.Count > 16)
			{
				accountInfo.miniProfilePicIndex = (int)jsonObject["user"][16].ln;
			}
			else
			{
				accountInfo.miniProfilePicIndex = 1;  
			}

			accountInfo.blackcash = (int)jsonObject["user_ext"]["pl_ext"].ln;

            // CheckMultipleTime gets each multiplier by ref with its time, so it can change the
            // multiplier before the floor of 1 below is applied.
            Singleton<GameInfo>.instance.CheckMultipleTime(ref accountInfo.coinMultiple, accountInfo.coinMltipleTime);
            Singleton<GameInfo>.instance.CheckMultipleTime(ref accountInfo.expMultiple, accountInfo.expMltipleTime);

			if (jsonObject["attendance"] != null)
			{
				accountInfo.checkAttendance = (int)jsonObject["attendance"].ln;
			}

            // A multiplier of 0 or less becomes 1; e.g. expMultiple 0 is stored as 1.
            if (accountInfo.expMultiple < 1) { accountInfo.expMultiple = 1; }
            if (accountInfo.coinMultiple < 1) { accountInfo.coinMultiple = 1; }

            UserInfo.ConfigInfo config = new UserInfo.ConfigInfo();

			// Farm limits come from farmTable at the account level, and maxHeart grows with tech:
			// tech 3 gives 3 * 400 = 1200. A level missing from farmTable or userExpDataTable
			// throws, and the caller's catch logs it.
			config.maxTech = 4;

			config.farmBuildingType = Singleton<TableInfo>.instance.GetStructureInfo("farm01").buildingType;
			config.maxFarmCount = ((TableInfo.FarmsInfo)Singleton<TableInfo>.instance.farmTable[accountInfo.level]).count;
			config.maxWorkerCount = ((TableInfo.FarmsInfo)Singleton<TableInfo>.instance.farmTable[accountInfo.level]).workerLevel;
            config.maxHeart = accountInfo.tech * 400;
            config.nextExp = Singleton<TableInfo>.instance.userExpDataTable[accountInfo.level].nextExp;


            Singleton<UserInfo>.instance.SetAccountData(accountInfo);
            Singleton<UserInfo>.instance.SetConfigData(config);

            // The status display is refreshed only after the account and config are stored.
            ManagerBase<UIFullController>.instance.SetStatus();
        }

        // The whole reply is passed to SetAlbaCounter, not just the alba_able field.
        if (!JSONObject.IsNull(jsonObject["alba_able"]))
        {
			Singleton<UserInfo>.instance.SetAlbaCounter(jsonObject);
        }

        // authToken is overwritten only by a non-zero value, so a reply with 0 keeps the token
        // from an earlier login or init.
        if (!JSONObject.IsNull(jsonObject["info"]))
        {
            Singleton<UserInfo>.instance.certificationCode = (int)jsonObject["info"][0].ln;
            Singleton<UserInfo>.instance.guid = jsonObject["info"][1].ln;
            if((int)jsonObject["info"][2].ln != 0)
            {
				Singleton<UserInfo>.instance.authToken = (int)jsonObject["info"][2].ln;
            }
            Singleton<UserInfo>.instance.wn_notice = (int)jsonObject["info"][3].ln;
        }

        // These lists are built new and assigned even when their fields are missing, so an absent
        // section empties the stored list instead of keeping the old one.
        List<UserInfo.AlbaMasterInfo> Masterlist = new List<UserInfo.AlbaMasterInfo>();
        Dictionary<long, int> Slavelist = new Dictionary<long, int>();
        List<UserInfo.AlbaResponseInfo> AlbaResponselist = new List<UserInfo.AlbaResponseInfo>();

        // 마스터 리스트
        if (!JSONObject.IsNull(jsonObject["alba_master"]))
        {
			int jsoninfolist = jsonObject["alba_master"].list.Count;

			for (int i = 0; i < jsoninfolist; i++)
			{
				Masterlist.Add(new UserInfo.AlbaMasterInfo(jsonObject["alba_master"][i][0].ln, (int)jsonObject["alba_master"][i][1].ln, jsonObject["alba_master"][i][2].ln,jsonObject["alba_master"][i][3].ln ));
			}
        }
		Singleton<UserInfo>.instance.Alba_MasterList = Masterlist;

        // 슬레이브 리스트
        if (!JSONObject.IsNull(jsonObject["alba_slave"]))
        {
			int jsoninfolist = jsonObject["alba_slave"].list.Count;

        	for (int i=0; i< jsoninfolist; i++ )
			{
				// If a slave key repeats, the first row is kept and later rows are skipped.
				if(!Slavelist.ContainsKey(jsonObject["alba_slave"][i][0].ln) )
				{
					Slavelist.Add(jsonObject["alba_slave"][i][0].ln, (int)jsonObject["alba_slave"][i][1].ln);
				}
			}
        }
		Singleton<UserInfo>.instance.Alba_SlaveList = Slavelist;

        //알바 응답(타운, 광장) 리스트
        if (!JSONObject.IsNull(jsonObject["alba_response_list"]))
        {
			int jsoninfolist = jsonObject["alba_response_list"].list.Count;

        	for (int i = 0; i < jsoninfolist; i++)
          	{
				// Rows with exactly six positions get 0 for the seventh value; rows of any other
				// length read position 6, so a shorter row throws.
				if (jsonObject["alba_response_list"][i].list.Count == 6)
				{
					AlbaResponselist.Add(new UserInfo.AlbaResponseInfo((int)jsonObject["alba_response_list"][i][0].ln, jsonObject["alba_response_list"][i][1].ln, Singleton<UserInfo>.instance.UTFDecode(jsonObject["alba_response_list"][i][2].str).ToString(), jsonObject["alba_response_list"][i][3].ln, (int)jsonObject["alba_response_list"][i][4].ln, jsonObject["alba_response_list"][i][5].ln, 0));
                }
				else
				{
					AlbaResponselist.Add(new UserInfo.AlbaResponseInfo((int)jsonObject["alba_response_list"][i][0].ln, jsonObject["alba_response_list"][i][1].ln, Singleton<UserInfo>.instance.UTFDecode(jsonObject["alba_response_list"][i][2].str).ToString(), jsonObject["alba_response_list"][i][3].ln, (int)jsonObject["alba_response_list"][i][4].ln, jsonObject["alba_response_list"][i][5].ln, jsonObject["alba_response_list"][i][6].ln));
				}
			}
		}
		Singleton<UserInfo>.instance.AlbaResponseList = AlbaResponselist;
		
		if (jsonObject["new_message_cnt"] != null)
		{
			Singleton<UserInfo>.instance.newMessageCount = (int)jsonObject["new_message_cnt"].ln;
		}

		// These blocks repeat the ones at the end of SetUserData; on the login path they are what
		// applies push options, npc and invite code, since ProcessLogin does not call SetUserData.
		if (jsonObject["push"] != null && jsonObject["push"].list != null)
		{
			Singleton<OptionMgr>.instance.SetPlantFarm(jsonObject["push"][0][0].ln == 1 ? true : false);
			Singleton<OptionMgr>.instance.SetRanchFarm(jsonObject["push"][0][1].ln == 1 ? true : false);
			Singleton<OptionMgr>.instance.SetProductFactory(jsonObject["push"][0][2].ln == 1 ? true : false);
			Singleton<OptionMgr>.instance.SetGoldFactory(jsonObject["push"][0][3].ln == 1 ? true : false);
			Singleton<OptionMgr>.instance.SetAlba(jsonObject["push"][0][4].ln == 1 ? true : false);
			Singleton<OptionMgr>.instance.SetGuestBoard(jsonObject["push"][0][5].ln == 1 ? true : false);
			Singleton<OptionMgr>.instance.SetLetter(jsonObject["push"][0][6].ln == 1 ? true : false);
			Singleton<OptionMgr>.instance.SetPresent(jsonObject["push"][0][7].ln == 1 ? true : false);
		}

		if (jsonObject["npc"] != null)
		{
			SetNpcData(jsonObject);
		}

		if (jsonObject["invitecode"] != null && jsonObject["invitecode"].list != null)
		{
			Singleton<OptionMgr>.instance.SetInviteFriend(jsonObject["invitecode"][0][0].ln == 1 ? true : false);
		}
    }

    /// <summary>
    /// Rebuilds buildings, products, stamps and guest-board messages from a login or info reply,
    /// and passes them together to SetBuildingData. LimitBuildMgr's counts are cleared first and
    /// then counted again from the buildings in this reply.
    /// </summary>
    private void SetUserBuildingData(JSONObject jsonObject)
    {
        Singleton<LimitBuildMgr>.instance.Clear();

        List<UserInfo.BuildingInfo> buildingInfoList = new List<UserInfo.BuildingInfo>();
        Dictionary<long, UserInfo.ProductInfo> productInfoList = new Dictionary<long, UserInfo.ProductInfo>();
        List<KeyValuePair<long, SignBase.SignInfo>> stampList = new List<KeyValuePair<long, SignBase.SignInfo>>();
		List<UserInfo.BoardMsgInfo> BoardMSGlist = new List<UserInfo.BoardMsgInfo>();

        if (!JSONObject.IsNull(jsonObject["building"]))
        {
			// -1 means the config has no farm type yet; it is looked up from the structure table
			// for "farm01".
			if(Singleton<UserInfo>.instance.config.farmBuildingType == -1)
			{
				Singleton<UserInfo>.instance.config.farmBuildingType = Singleton<TableInfo>.instance.GetStructureInfo("farm01").buildingType;
			}

            int count = jsonObject["building"].list.Count;
            string countStr;

            for (int i = 0; i < count; ++i)
            {
                UserInfo.BuildingInfo bInfo = new UserInfo.BuildingInfo();
                bInfo.srvbldgIdx = jsonObject["building"][i][0].ln;
                bInfo.type = (int)jsonObject["building"][i][1].ln;
                countStr = Singleton<TableInfo>.instance.GetStructureInfo(bInfo.type).keyString;
                // A structure without a keyString is not counted in LimitBuildMgr.
                if (countStr != null) Singleton<LimitBuildMgr>.instance.AddBuildCount(countStr);
                bInfo.tech = (int)jsonObject["building"][i][2].ln;
				// The server's x and z values are integers placed on the ground plane with y set
				// to 0.
				bInfo.position = new Vector3((float)jsonObject["building"][i][3].ln, 0, (float)jsonObject["building"][i][4].ln);
                bInfo.finishTime = (int)jsonObject["building"][i][5].ln;
                bInfo.fidx = jsonObject["building"][i][6].ln;
                bInfo.friendID = Singleton<UserInfo>.instance.UTFDecode(jsonObject["building"][i][7].str);

                buildingInfoList.Add(bInfo);
            }
        }

        if (!JSONObject.IsNull(jsonObject["crop"])) 
        {
			int jsoninfolist = jsonObject["crop"].list.Count;

			for (int i = 0; i < jsoninfolist; i++)
			{
				UserInfo.ProductInfo pInfo = new UserInfo.ProductInfo();
				pInfo.bldgIdx = jsonObject["crop"][i][0].ln;
				pInfo.type = (int)jsonObject["crop"][i][1].ln;
				pInfo.finishTime = (int)jsonObject["crop"][i][2].ln;
				pInfo.decayTime = (int)jsonObject["crop"][i][3].ln;

				// Crops and made products share one dictionary keyed by building index; an index
				// that appears twice, in either list, makes Add throw and aborts the reply.
				productInfoList.Add(pInfo.bldgIdx, pInfo);
			}
        }

        if (!JSONObject.IsNull(jsonObject["made"])) 
        {
			int jsoninfolist = jsonObject["made"].list.Count;

			for (int i = 0; i < jsoninfolist; i++)
			{
				UserInfo.ProductInfo pInfo = new UserInfo.ProductInfo();
				pInfo.bldgIdx = jsonObject["made"][i][0].ln;
				pInfo.type = (int)jsonObject["made"][i][1].ln;
				pInfo.finishTime = (int)jsonObject["made"][i][2].ln;
				pInfo.count = (int)jsonObject["made"][i][3].ln;
				pInfo.decayTime = (int)jsonObject["made"][i][4].ln;
				
				productInfoList.Add(pInfo.bldgIdx, pInfo);
			}
        }

        if (!JSONObject.IsNull(jsonObject["stamp"])) 
        {
			int jsoninfolist = jsonObject["stamp"].list.Count;

			for (int i = 0; i < jsoninfolist; i++)
			{
				// The fourth stamp value is optional and defaults to 0.
				KeyValuePair<long, SignBase.SignInfo> pair = new KeyValuePair<long, SignBase.SignInfo>(jsonObject["stamp"][i][0].ln, new SignBase.SignInfo(jsonObject["stamp"][i][1].ln, null, Singleton<UserInfo>.instance.UTFDecode(jsonObject["stamp"][i][2].str).ToString(),
					((jsonObject["stamp"][i].list.Count > 3)? jsonObject["stamp"][i][3].ln:0)));
				// Stamps with a positive status whose owner is not inactive are queued in
				// PhotoData.
				if (pair.Value.status > 0 && !Singleton<PictureManager>.instance.IsInactiveUser(pair.Key))
				{
					NetworkBase.getInstance().PhotoData.Add(pair.Key);
				}
				stampList.Add(pair);
			}
        }

        // Here a missing gift field leaves hasGift unchanged; SetUserHasGift sets it to false
        // instead.
        if (jsonObject["gift"] != null)
        {
            if (jsonObject["gift"].ln == 0)
            {
                Singleton<UserInfo>.instance.hasGift = false;
            }
            else
            {
                Singleton<UserInfo>.instance.hasGift = true;
            }
        }


        if (jsonObject["new_board"] != null)
        {
            Singleton<UserInfo>.instance.newBoardCount = (int)jsonObject["new_board"].ln;
        }

		if (jsonObject["sboard_msg_cnt"] != null)
		{
			int GuestBoardCount = (int)jsonObject["sboard_msg_cnt"].ln;

			if (jsonObject["sboard_msg"] != null)
			{
				// The loop runs sboard_msg_cnt times instead of using the array length, so the
				// count must not be larger than the number of rows in sboard_msg.
				for(int i=0; i<GuestBoardCount;i++)
				{
					UserInfo.BoardMsgInfo tempUserinfo = new UserInfo.BoardMsgInfo();

					tempUserinfo.idx = ( jsonObject["sboard_msg"][i][0].ln);
					tempUserinfo.text = ( Singleton<UserInfo>.instance.UTFDecode(jsonObject["sboard_msg"][i][1].str) );

					BoardMSGlist.Add(tempUserinfo);



				}
			}
		}

        Singleton<UserInfo>.instance.SetBuildingData(buildingInfoList, productInfoList, stampList,BoardMSGlist);
    }

    /// <summary>
    /// Each slot row is [slot number starting at 1, a, b], and the slot's capacity is a + b capped
    /// at mMaxInven. If mMaxInven were 50, the row [2, 40, 20] would give 60, so slot 2 would get
    /// 50. The array is sized by row count, so slot numbers must run from 1 to that count.
    /// </summary>
    private void SetUserInvenData(JSONObject jsonObject)
    {
        if (!JSONObject.IsNull(jsonObject["slot"])) 
        {
			int jsoninfolist = jsonObject["slot"].list.Count;
            int[] slotArray = new int[jsoninfolist];

			for (int i = 0; i < jsoninfolist; i++)
			{
                if ((int)jsonObject["slot"][i][1].ln + (int)jsonObject["slot"][i][2].ln <= Singleton<InventoryMgr>.instance.mMaxInven)
                {
                    slotArray[(int)jsonObject["slot"][i][0].ln - 1] = (int)jsonObject["slot"][i][1].ln + (int)jsonObject["slot"][i][2].ln;
                }
                else
                {
                    slotArray[(int)jsonObject["slot"][i][0].ln - 1] = Singleton<InventoryMgr>.instance.mMaxInven;
                }

                Singleton<InventoryMgr>.instance.inventoryCount[(int)jsonObject["slot"][i][0].ln - 1] = slotArray[(int)jsonObject["slot"][i][0].ln - 1];
			}

            Singleton<InventoryMgr>.instance.SetSlotInfo(slotArray);
        }

        if (!JSONObject.IsNull(jsonObject["inventory"])) 
        {
			// The item list is cleared only when the reply has an inventory section; the items are
			// then added again and sorted once at the end.
			Singleton<InventoryMgr>.instance.ItemListClear();
			int jsoninfolist = jsonObject["inventory"].list.Count;

			for (int i = 0; i < jsoninfolist; i++)
			{
				Singleton<InventoryMgr>.instance.AddItemWithInit((int)jsonObject["inventory"][i][0].ln, (int)jsonObject["inventory"][i][1].ln);
			}
			Singleton<InventoryMgr>.instance.Sort();
        }
    }

    private void SetUserHeroData(JSONObject jsonObject)
    {
        if (!JSONObject.IsNull(jsonObject["hero"]))
        {
            List<UserInfo.HeroInfo> heroInfoList = new List<UserInfo.HeroInfo>();

			int jsoninfolist = jsonObject["hero"].list.Count;

			for (int i = 0; i < jsoninfolist; i++)
			{
				UserInfo.HeroInfo hInfo = new UserInfo.HeroInfo();
				hInfo.hIdx = jsonObject["hero"][i][0].ln;
				hInfo.type = (int)jsonObject["hero"][i][1].ln;
				hInfo.atk = (int)jsonObject["hero"][i][2].ln;
				hInfo.def = (int)jsonObject["hero"][i][3].ln;
				hInfo.helmetType = (int)jsonObject["hero"][i][4].ln;
				hInfo.armorType = (int)jsonObject["hero"][i][5].ln;
				hInfo.weaponType = (int)jsonObject["hero"][i][6].ln;
				// Logs each hero type as it is parsed.
				Debug.Log(" SetUserHeroData Type = " + hInfo.type);
				heroInfoList.Add(hInfo);
			}
            
            Singleton<UserInfo>.instance.SetHeroData(heroInfoList);
        }


    }


	/// <summary>
	/// Only worker types with a positive count are kept, and the total is recalculated afterwards.
	/// If the reply has no worker section, the existing workers are cleared.
	/// </summary>
	private void SetUserWorkerData(JSONObject jsonObject)
	{
		if (!JSONObject.IsNull(jsonObject["worker"]))
		{
			List<UserInfo.WorkerInfo> workerInfoList = new List<UserInfo.WorkerInfo>();

			int jsoninfolist = jsonObject["worker"].list.Count;

			for (int i = 0; i < jsoninfolist; i++)
			{
				UserInfo.WorkerInfo wInfo = new UserInfo.WorkerInfo();
				wInfo.type = (int)jsonObject["worker"][i][0].ln;
				wInfo.count = (int)jsonObject["worker"][i][1].ln;

				if (wInfo.count > 0)
				{
					workerInfoList.Add(wInfo);
				}

			}

			Singleton<UserInfo>.instance.SetWorkerData(workerInfoList);
			Singleton<UserInfo>.instance.CalculateWorkerCount();
		}
		else
		{
			if (Singleton<UserInfo>.instance.workers != null) Singleton<UserInfo>.instance.workers.Clear();
		}
	}

	/// <summary>
	/// Adds new pearl gifts from a 1027 reply to GameInfo. A row is skipped if its index is already
	/// in giftIndexList, if its index, fidx, nickname and message are all empty, or if
	/// mToReceiveGiftType is non-zero and the row's type differs from it.
	/// </summary>
	private void SetUserArrivedPearl(JSONObject jsonObject)
	{
		if (!JSONObject.IsNull(jsonObject["info"]))
		{
			int count = jsonObject["info"].list.Count;
			Debug.LogWarning(count);
			for (int i = 0; i < count; ++i)
			{
				GameInfo.GIFT_PEARL_INFO tInfo = new GameInfo.GIFT_PEARL_INFO();
				tInfo.visible = false;
				tInfo.index = (int)jsonObject["info"][i][0].ln;
				if (Singleton<GameInfo>.instance.giftIndexList.Contains(tInfo.index))
					continue;
				tInfo.fidx = jsonObject["info"][i][1].ln;
				string s = jsonObject["info"][i][2].str;
				tInfo.fNickName = Singleton<UserInfo>.instance.UTFDecode(s).ToString();
				s = jsonObject["info"][i][3].str;
				tInfo.giftMent = Singleton<UserInfo>.instance.UTFDecode(s).ToString();
				tInfo.time = jsonObject["info"][i][4].ln;
				s = jsonObject["info"][i][5].str;
				tInfo.userMsg = Singleton<UserInfo>.instance.UTFDecode(s).ToString();
				tInfo.type = (int)jsonObject["info"][i][6].ln;

				// This test comes after decoding, so it compares decoded nickname and message
				// strings.
				if (tInfo.index == 0 && tInfo.fidx == 0 && tInfo.fNickName == "" && tInfo.giftMent == "")
					continue;

				//큰펄
				if (Singleton<UserInfo>.instance.mToReceiveGiftType != 0 && tInfo.type != Singleton<UserInfo>.instance.mToReceiveGiftType)
					continue;

				Singleton<GameInfo>.instance.giftList.Add(tInfo);
				Singleton<GameInfo>.instance.giftIndexList.Add(tInfo.index);
			}
			// The type filter is reset once the rows are read, so it applies to one reply only. It
			// is not reset when the reply has no info.
			Singleton<UserInfo>.instance.mToReceiveGiftType = 0;
		}
	}

    /// <summary>
    /// Each friend row needs 23 positions. A repeated fIdx makes Add throw, and the friend data of
    /// that reply is not stored.
    /// </summary>
    private void SetUserFriendData(JSONObject jsonObject)
    {
        if (!JSONObject.IsNull(jsonObject["friend"]))
        {
            Dictionary<long, UserInfo.FriendInfo> friendInfoList = new Dictionary<long, UserInfo.FriendInfo>();
            
			int jsoninfolist = jsonObject["friend"].list.Count;

			for (int i = 0; i < jsoninfolist; i++)
			{
				UserInfo.FriendInfo fInfo = new UserInfo.FriendInfo();
				fInfo.fIdx = jsonObject["friend"][i][0].ln;
				fInfo.name = Singleton<UserInfo>.instance.UTFDecode(jsonObject["friend"][i][1].str).ToString();
				fInfo.level = (int)jsonObject["friend"][i][2].ln;
				fInfo.both = (int)jsonObject["friend"][i][3].ln;
				fInfo.point = (int)jsonObject["friend"][i][4].ln;
				fInfo.connectTime = (int)jsonObject["friend"][i][5].ln;
				fInfo.memo = Singleton<UserInfo>.instance.UTFDecode(jsonObject["friend"][i][6].str).ToString();
				fInfo.hIdx = jsonObject["friend"][i][7].ln;
				fInfo.type = (int)jsonObject["friend"][i][8].ln;
				fInfo.atk = (int)jsonObject["friend"][i][9].ln;
				fInfo.def = (int)jsonObject["friend"][i][10].ln;
				fInfo.helmetType = (int)jsonObject["friend"][i][11].ln;
				fInfo.armorType = (int)jsonObject["friend"][i][12].ln;
				fInfo.weaponType = (int)jsonObject["friend"][i][13].ln;
				fInfo.heartbox = (int)jsonObject["friend"][i][14].ln;
				fInfo.didBattleTime = (int)jsonObject["friend"][i][15].ln;
				fInfo.kakaoId = Singleton<UserInfo>.instance.UTFDecode(jsonObject["friend"][i][16].str).ToString();
				fInfo.kakaoStatus = (int)jsonObject["friend"][i][17].ln;
				fInfo.u_sp = (int)jsonObject["friend"][i][18].ln;
				fInfo.i_grade = (int)jsonObject["friend"][i][19].ln;
				fInfo.u_grade = (int)jsonObject["friend"][i][20].ln;
				fInfo.favorite = (int)jsonObject["friend"][i][21].ln;
				fInfo.loginTime = (int)jsonObject["friend"][i][22].ln;

				friendInfoList.Add(fInfo.fIdx, fInfo);
			}

            Singleton<UserInfo>.instance.SetFriendData(friendInfoList);
        }
    }

	/// <summary>
	/// Only the first npc row is read, using the first 16 positions of the friend row layout.
	/// </summary>
	private void SetNpcData(JSONObject jsonObject)
	{
		if (!JSONObject.IsNull(jsonObject["npc"]))
		{
			UserInfo.FriendInfo fInfo = new UserInfo.FriendInfo();
			
			int count = 0;
			
			fInfo.fIdx = jsonObject["npc"][count][0].ln;
			fInfo.name = Singleton<UserInfo>.instance.UTFDecode(jsonObject["npc"][count][1].str).ToString();
			fInfo.level = (int)jsonObject["npc"][count][2].ln;
			fInfo.both = (int)jsonObject["npc"][count][3].ln;
			fInfo.point = (int)jsonObject["npc"][count][4].ln;
			fInfo.connectTime = (int)jsonObject["npc"][count][5].ln;
			fInfo.memo = Singleton<UserInfo>.instance.UTFDecode(jsonObject["npc"][count][6].str).ToString();
			fInfo.hIdx = jsonObject["npc"][count][7].ln;
			fInfo.type = (int)jsonObject["npc"][count][8].ln;
			fInfo.atk = (int)jsonObject["npc"][count][9].ln;
			fInfo.def = (int)jsonObject["npc"][count][10].ln;
			fInfo.helmetType = (int)jsonObject["npc"][count][11].ln;
			fInfo.armorType = (int)jsonObject["npc"][count][12].ln;
			fInfo.weaponType = (int)jsonObject["npc"][count][13].ln;
			fInfo.heartbox = (int)jsonObject["npc"][count][14].ln;
			fInfo.didBattleTime = (int)jsonObject["npc"][count][15].ln;

			Singleton<UserInfo>.instance.SetNPCData(fInfo);
		}
	}

	/// <summary>
	/// Replaces the stored blog list; with no info the stored list becomes empty. Each row needs
	/// ten positions, and the post is marked as not shown.
	/// </summary>
	private void SetBlogData(JSONObject jsonObject)
	{
		List<UserInfo.BlogInfo> groupList;
		groupList = new List<UserInfo.BlogInfo>();
		if (!JSONObject.IsNull(jsonObject["info"]))
		{
			int count = jsonObject["info"].list.Count;
			for (int i = 0; i < count; ++i)
			{
				UserInfo.BlogInfo BlogInfo;
				BlogInfo = new UserInfo.BlogInfo();
				BlogInfo.blogIndex = jsonObject["info"][i][0].ln;
				BlogInfo.blogFirstidx = jsonObject["info"][i][1].ln;
				BlogInfo.blogFirstName = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][i][2].str).ToString();
				BlogInfo.contents = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][i][3].str).ToString();
				BlogInfo.timeStamp = jsonObject["info"][i][4].ln;
				BlogInfo.replyCount = jsonObject["info"][i][5].ln;
				BlogInfo.LikeCount = jsonObject["info"][i][6].ln;
				BlogInfo.ImageIndex = jsonObject["info"][i][7].ln;
				BlogInfo.show = false;

				BlogInfo.readType = (int)jsonObject["info"][i][8].ln;
				BlogInfo.allowUserIdx = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][i][9].str).ToString();

				groupList.Add(BlogInfo);
			}
		}
		Singleton<UserInfo>.instance.SetBlogInfo(groupList);
	}

	/// <summary>
	/// Returns a default BlogInfo when the reply has no info, and the 1043 callback receives it
	/// anyway.
	/// </summary>
	private UserInfo.BlogInfo ModifyBlogData(JSONObject jsonObject)
	{
		UserInfo.BlogInfo BlogInfo;
		BlogInfo = new UserInfo.BlogInfo();
		if (!JSONObject.IsNull(jsonObject["info"]))
		{
			BlogInfo.blogIndex = jsonObject["info"][0].ln;
			BlogInfo.blogFirstidx = jsonObject["info"][1].ln;
			BlogInfo.blogFirstName = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][2].str).ToString();
			BlogInfo.contents = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][3].str).ToString();
			BlogInfo.timeStamp = jsonObject["info"][4].ln;
			BlogInfo.replyCount = jsonObject["info"][5].ln;
			BlogInfo.LikeCount = jsonObject["info"][6].ln;
			BlogInfo.ImageIndex = jsonObject["info"][7].ln;

			BlogInfo.readType = (int)jsonObject["info"][8].ln;
			BlogInfo.allowUserIdx = jsonObject["info"][9].str;
		}
		return BlogInfo;
	}

	/// <summary>
	/// Replaces the stored reply list; with no info it becomes empty.
	/// </summary>
	private void SetReplyData(JSONObject jsonObject)
	{
		List<UserInfo.ReplyInfo> groupList= new List<UserInfo.ReplyInfo>();
		if (!JSONObject.IsNull(jsonObject["info"]))
		{
			int count = jsonObject["info"].list.Count;
			for (int i = 0; i < count; ++i)
			{
				UserInfo.ReplyInfo ReplyInfo;
				ReplyInfo = new UserInfo.ReplyInfo();
				ReplyInfo.Index = jsonObject["info"][i][0].ln;
				ReplyInfo.uidx = jsonObject["info"][i][1].ln;
				ReplyInfo.Name = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][i][2].str).ToString();
				ReplyInfo.contents = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][i][3].str).ToString();
				ReplyInfo.timeStamp = jsonObject["info"][i][4].ln;
				groupList.Add(ReplyInfo);
			}
		}
		Singleton<UserInfo>.instance.SetReplyInfo(groupList);
	}

    /// <summary>
    /// Replaces the stored board list for both 1015 and 1052 replies; with no info it becomes
    /// empty.
    /// </summary>
    private void SetBoardData(JSONObject jsonObject)
    {
        List<UserInfo.BoardInfo> boardList = new List<UserInfo.BoardInfo>();

        if (!JSONObject.IsNull(jsonObject["info"]))
        {
			int jsoninfolist = jsonObject["info"].list.Count;

			for (int i = 0; i < jsoninfolist; i++)
			{
				UserInfo.BoardInfo board = new UserInfo.BoardInfo();
				board.idx = jsonObject["info"][i][0].ln;
				board.fIdx = jsonObject["info"][i][1].ln;
				board.name = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][i][2].str).ToString();
				board.contents = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][i][3].str).ToString();
				board.timeStamp = jsonObject["info"][i][4].ln;
				board.show = false;

				boardList.Add(board);
			}
        }

        Singleton<UserInfo>.instance.SetBoardInfo(boardList);
    }

	private void SetHeadLine(JSONObject jsonObject)
	{
		List<UserInfo.HeadLineInfo> headlinelist = new List<UserInfo.HeadLineInfo>();

		if (!JSONObject.IsNull(jsonObject["info"]))
		{
			int jsoninfolist = jsonObject["info"].list.Count;

			for (int i = 0; i < jsoninfolist; i++)
			{
				UserInfo.HeadLineInfo headline = new UserInfo.HeadLineInfo();
				headline.srflag = jsonObject["info"][i][0].b;
				headline.fIdx = jsonObject["info"][i][1].ln;
				headline.nickname = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][i][2].str).ToString();
				headline.index = jsonObject["info"][i][3].ln;
				headline.contents = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][i][4].str).ToString();
				// A read flag of 0 means unread and any other value means read.
				headline.isRead = (jsonObject["info"][i][5].ln == 0) ? false : true;
				headline.time = jsonObject["info"][i][6].ln;

				headlinelist.Add(headline);
			}
		}

		Singleton<UserInfo>.instance.SetHeadLineInfo(headlinelist);
	}

	/// <summary>
	/// The send and receive lists are filled on their own, and a missing side is stored as an empty
	/// list.
	/// </summary>
	private void SetMessageList(JSONObject jsonObject)
	{
		List<UserInfo.Messagelist> sendlist = new List<UserInfo.Messagelist>();
		List<UserInfo.Messagelist> recvlist = new List<UserInfo.Messagelist>();
		if (!JSONObject.IsNull(jsonObject["send_list"]))
		{
			int count = jsonObject["send_list"].list.Count;

			for (int i = 0; i < count; i++)
			{
				UserInfo.Messagelist message = new UserInfo.Messagelist();
				message.contents = Singleton<UserInfo>.instance.UTFDecode(jsonObject["send_list"][i][0].str).ToString();
				message.timeStamp = jsonObject["send_list"][i][1].ln;
				sendlist.Add(message);
			}
		}

		if (!JSONObject.IsNull(jsonObject["recv_list"]))
		{
			int count = jsonObject["recv_list"].list.Count;
			for (int i = 0; i < count; i++)
			{
				UserInfo.Messagelist message = new UserInfo.Messagelist();
				message.contents = Singleton<UserInfo>.instance.UTFDecode(jsonObject["recv_list"][i][0].str).ToString();
				message.timeStamp = jsonObject["recv_list"][i][1].ln;
				recvlist.Add(message);
			}
		}

		Singleton<UserInfo>.instance.SetMessageInfo(sendlist, recvlist);
	}

	private List<UserInfo.MerchantInfo> SetMerchantInfo(JSONObject jsonObject)
	{
		List<UserInfo.MerchantInfo> list = new List<UserInfo.MerchantInfo>();
		// The check is on "time", but the rows are read from "info", so a reply with time but no
		// info throws.
		if (!JSONObject.IsNull(jsonObject["time"]))
		{
			int count = jsonObject["info"].list.Count;

			for (int i = 0; i < count; i++)
			{
				UserInfo.MerchantInfo info = new UserInfo.MerchantInfo();
				info.index =(int)jsonObject["info"][i][0].ln;
				info.currentPrice = (int)jsonObject["info"][i][1].ln;
				info.basicPrice = (int)jsonObject["info"][i][2].ln;

				list.Add(info);
			}
		}

		return list;
	}

	/// <summary>
	/// Passes the offset first and then stores the server time. For example, a server time of 1000
	/// and a dMainTime of 990 give the callback 10.
	/// </summary>
	private void TimeSyncInfo(JSONObject jsonObject)
	{
		if (jsonObject["time"] != null)
		{
			long tServerTime = jsonObject["time"].ln;


			if (ProcessTimeSyncEvent != null)
			{
				ProcessTimeSyncEvent(tServerTime - ManagerBase<LandMgr>.instance.dMainTime);
				ProcessTimeSyncEvent = null;
			}
			Singleton<UserInfo>.instance.SetServerTime(tServerTime);
		}
	}

    private void SetUserQuestData(JSONObject jsonObject)
    {
        if(!JSONObject.IsNull(jsonObject["quest"]))
        {
            List<UserInfo.QuestInfo> questList = new List<UserInfo.QuestInfo>();
            int count = jsonObject["quest"].list.Count;
            for(int i=0;i<count;++i)
            {
                UserInfo.QuestInfo qInfo = new UserInfo.QuestInfo((int)jsonObject["quest"][i][0].ln, (int)jsonObject["quest"][i][1].ln,
                                                                 (int)jsonObject["quest"][i][2].ln, (int)jsonObject["quest"][i][3].ln);
                questList.Add(qInfo);
                Debug.Log("UserProtocol.SetUserQuestData : "+qInfo.questIndex+" : "+ qInfo.watcherState+" : "+ qInfo.curCount+" : "+ qInfo.actuallyIdxCount);
            }

            Singleton<UserInfo>.instance.SetQuestInfo(questList);
        }
    }

    private void SetUserWishData(JSONObject jsonObject)
    {
        if (!JSONObject.IsNull(jsonObject["wish"]))
        {
            Singleton<UserInfo>.instance.SetWishData(jsonObject["wish"][0].ln, (int)jsonObject["wish"][1].ln);
        }
    }

    /// <summary>
    /// Unlike the building path, a missing gift field sets hasGift to false; 0 also means false,
    /// and any other value means true.
    /// </summary>
    private void SetUserHasGift(JSONObject jsonObject)
    {
        if (jsonObject["gift"] == null)
        {
            Singleton<UserInfo>.instance.hasGift = false;
        }
        else
        {
            if (jsonObject["gift"].ln == 0)
            {
                Singleton<UserInfo>.instance.hasGift = false;
            }
            else
            {
                Singleton<UserInfo>.instance.hasGift = true;
            }
        }
    }

    private void SetUserNewBoardCount(JSONObject jsonObject)
    {
        if(jsonObject["new_board"] == null)
        {
            return;
        }
        Singleton<UserInfo>.instance.newBoardCount = (int)jsonObject["new_board"].ln;
    }

	/// <summary>
	/// Reads three battle values when present and leaves them as they were when the section is
	/// missing.
	/// </summary>
	private void SetUserBattleData(JSONObject jsonObject)
	{
		if (JSONObject.IsNull(jsonObject["battle"]))
		{
			return;
		}
		Singleton<UserInfo>.instance.battles.usableBattleIndex = (int)jsonObject["battle"][0].ln; //호북의기 사용가능 인덱스
		Singleton<UserInfo>.instance.battles.inUseItemStamp = (int)jsonObject["battle"][1].ln;//호북의기 사용 타임
		Singleton<UserInfo>.instance.battles.usableMmodeIndex = (int)jsonObject["battle"][2].ln;//무쌍모드 사용 가능 인덱스
	}

	/// <summary>
	/// Returns null when info is missing, empty, or has an empty first row; otherwise it returns
	/// the decoded text of info[0][0].
	/// </summary>
	private string SetNoti(JSONObject jsonObject)
	{
		if (jsonObject["info"] == null || jsonObject["info"].list.Count == 0 || jsonObject["info"][0].list.Count == 0)
		{
			return null;
		}

		return Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][0][0].str).ToString();
	}

	/// <summary>
	/// The index is read from info[1], not info[0].
	/// </summary>
	private long SetBlogCreate(JSONObject jsonObject)
	{		
		long index = 0;
		if(!JSONObject.IsNull(jsonObject["info"]))
		{
			index = (int)jsonObject["info"][1].ln;			
		}
		return index;
	}

	/// <summary>
	/// Collects the first value of every info row; with no info the list is empty.
	/// </summary>
	public List<int> BuyMiniProfileList(JSONObject jsonObject)
	{
		List<int> list = new List<int>();
		if (!JSONObject.IsNull(jsonObject["info"]))
		{
			int count = jsonObject["info"].list.Count;
			for (int i = 0; i < count; ++i)
			{
				list.Add( (int)jsonObject["info"][i][0].ln);
			}
		}
		return list;
	}

    private void GetResultValueForIdCheck(JSONObject jsonObject)
    {
        if (!JSONObject.IsNull(jsonObject["id_check"]))
        {
            idCheckResult = (int)jsonObject["id_check"][0].ln;
        }
    }

    private void ClearFormPwd()
    {
        ClearForm(false, true);
    }

    private void ClearFormAll()
    {
        ClearForm(true, true);
    }

    private void ClearForm(bool usernameFlag, bool passwdFlag)
    {
    }


    /// <summary>
    /// The local part needs at least two characters and must end in a letter or digit. The domain
    /// is either a bracketed IP-style prefix or dot-terminated labels. It must end in two to four
    /// letters or one to three digits. Null and empty strings return false before the regex runs.
    /// </summary>
    public static bool IsValidEmailAddress(string sEmail)
    {
        if (sEmail == null || sEmail == string.Empty) return false;
        return Regex.IsMatch(sEmail, @"^([a-zA-Z0-9_\-]+[a-zA-Z0-9])@((\[[0-9]{1,3}"
                                     + @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+"
                                     + @"\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
    }

	/// <summary>
	/// Reads the reward rows from info[0]; each row gives type, index and count. A null reply or a
	/// missing info returns an empty list.
	/// </summary>
	public List<ItemBase.inviteRewardData> InviteCodeRewardList(JSONObject jsonObject)
	{
		ItemBase.inviteRewardData data;
		List<ItemBase.inviteRewardData> RewardList = new List<ItemBase.inviteRewardData>();

		if(jsonObject != null)
		{
			if (!JSONObject.IsNull(jsonObject["info"]))
			{
				for (int i = 0; i < jsonObject["info"][0].list.Count; i++)
				{
					data.type = (int)jsonObject["info"][0][i][0].ln;
					data.index = (int)jsonObject["info"][0][i][1].ln;
					data.count = (int)jsonObject["info"][0][i][2].ln;
					RewardList.Add(data);
				}
			}
		}
		return RewardList;
	}

	/// <summary>
	/// 초기화 프로세스를 위한 클라이언트 정보를 서버에 보낸다.
	/// </summary>
	/// <param name="ProcessInit">After event.</param>
	public void ReqInit(System.Action ProcessInit)
	{
		// Sends five quoted client values under 1999. The reply goes through ProcessInit before
		// this callback runs.
		System.Text.StringBuilder sb = new System.Text.StringBuilder();

		//클라이언트 버전
		sb.AppendFormat("\"{0}\", \"{1}\", \"{2}\", \"{3}\",\"{4}\"",
		                Singleton<UserInfo>.instance.bundleVersion,
		                Singleton<UserInfo>.instance.device,
		                Singleton<UserInfo>.instance.uuid,
		                Singleton<UserInfo>.instance.macAddress,
		                Singleton<UserInfo>.instance.osVersion);

		NetworkBase.getInstance().SendData(1999, sb.ToString());

		ProcessInitAfterEvent = ProcessInit;
	}

	/// <summary>
	/// The nickname is sent as plain text, and the 1024 reply updates idCheckResult before the
	/// callback.
	/// </summary>
	public void ReqIDCheck(string nickName, System.Action IdCheckAfterEvent)
    {
        JSONObject json = new JSONObject();

        json = CreateUidxJson();
		json.AddField(false, nickName);
        SendJsonDataObject(1024, json);

        ProcessIdCheckAfterEvent = IdCheckAfterEvent;
    }

	/// <summary>
	/// authToken is sent as a string after the nickname, and the 1025 reply also asks for an Asset
	/// refresh.
	/// </summary>
	public void ReqIDChange(string nickName, System.Action IdChangeAfterEvent)
	{
		JSONObject json = new JSONObject();
	
		json = CreateUidxJson();
		json.AddField(false, nickName);
		json.AddField(false, Singleton<UserInfo>.instance.authToken.ToString());
		SendJsonDataObject(1025, json);
	
		ProcessIdChangeAfterEvent = IdChangeAfterEvent;
	}

	/// <summary>
	/// Converts the caller's code into the value sent: 1 becomes 5, 2 becomes 6, and any other
	/// value becomes 0.
	/// </summary>
	public void ReqSetPlatformCode(int platformcode)
	{
		int platformindex = 0;
		if (platformcode == 1)
		{
			platformindex = 5;
		}
		else if (platformcode == 2)
		{
			platformindex = 6;
		}
	
		JSONObject json = new JSONObject();
		json = CreateUidxJson();
		json.AddField(platformindex);
		SendJsonDataObject(1997, json);
	}

	public void ReqItemTransaction(string itemPid,System.Action<JSONObject> itemTrans)
    {       
        // The account index and product id go as two quoted, comma-separated values.
        System.Text.StringBuilder send = new System.Text.StringBuilder();        
        send.AppendFormat("\"{0}\",\"{1}\"",Singleton<UserInfo>.instance.account.uidx,itemPid);
        NetworkBase.getInstance().SendData(1301, send.ToString());
        ProcessItemTransEvent = itemTrans;
    }
	/// <summary>
	/// Reqs the book tid. 
	/// 구글 TID를 받아오도록 처리
	/// </summary>
	public void ReqItemTID(string itemPID, System.Action<JSONObject> _recivedItemTID)
	{   
		
		// Same two-value layout as ReqItemTransaction, logged before sending.
		System.Text.StringBuilder send = new System.Text.StringBuilder();        
        send.AppendFormat("\"{0}\",\"{1}\"",Singleton<UserInfo>.instance.account.uidx,itemPID);
		UnityEngine.Debug.Log(send.ToString());
		NetworkBase.getInstance().SendData(1310,send.ToString());
		recivedItemTID = _recivedItemTID; 
	}

	public void ReqItemPayment(string tid,System.Action<JSONObject> _recivedItemPayment)
	{   
		
		// Sends the account index and the transaction id as two quoted values.
		System.Text.StringBuilder send = new System.Text.StringBuilder();        
		send.AppendFormat("\"{0}\",\"{1}\"",Singleton<UserInfo>.instance.account.uidx,tid);
        NetworkBase.getInstance().SendData(1311,send.ToString());
		recivedItemPayment = _recivedItemPayment; 
	}

	public void ReqGooglePayment(string arg1,string arg2,System.Action<JSONObject> _googleItemPayment)
    {   
        
		// The first argument is sent as Base64 of its UTF-8 bytes, so its quotes and commas cannot
		// break the quoted list. The device identifier is sent last.
		System.Text.StringBuilder send = new System.Text.StringBuilder();
		byte[] utf8Bytes = System.Text.Encoding.UTF8.GetBytes(arg1); // arg1은 JSON
		string arg1Base64 = System.Convert.ToBase64String(utf8Bytes);
		send.AppendFormat("\"{0}\",\"{1}\",\"{2}\",\"{3}\"",Singleton<UserInfo>.instance.account.uidx,arg1Base64,arg2,SystemInfo.deviceUniqueIdentifier);
        NetworkBase.getInstance().SendData(1320,send.ToString());
		googleItemPayment = _googleItemPayment; 
    }

	public void ReqGooglePaymentEnable(string productID,string googleAccount,System.Action<JSONObject> _googlePaymentEnable)
    {   
        
		// Four quoted values: account index, device identifier, product id and account name.
		System.Text.StringBuilder send = new System.Text.StringBuilder();
        
		send.AppendFormat("\"{0}\",\"{1}\",\"{2}\",\"{3}\"",
			Singleton<UserInfo>.instance.account.uidx,
			SystemInfo.deviceUniqueIdentifier,
			productID,
			googleAccount);
        NetworkBase.getInstance().SendData(1321,send.ToString());
		googlePaymentEnable = _googlePaymentEnable;
    }

	/// <summary>
	/// A null callback keeps any earlier visit-count callback. ProcessVisitCount reads the reply
	/// only when a callback is stored.
	/// </summary>
	public void ReqGetVisitCount(long revIdx, System.Action<int, int> afterVisitCountEvent)
	{
		JSONObject json = CreateUidxJson();
		json.AddField(revIdx);

		SendJsonDataObject(1029, json);

		if (afterVisitCountEvent != null)
			ProcessVisitCountAfterEvent = afterVisitCountEvent;
	}

	public void ReqEventApply(int eventNum, System.Action afterEventApplyEvent)
	{
		JSONObject json = CreateUidxJson();
		json.AddField(eventNum);

		SendJsonDataObject(1032, json);

		ProcessEventApplyEvent = afterEventApplyEvent;
	}

	public void ReqAlbaComent(long buildingID, System.Action action)
	{
		JSONObject json = CreateUidxJson();
		json.AddField(buildingID);

		SendJsonDataObject(1037, json);

		ProcessAlbaComentEvent = action;
	}

	/// <summary>
	/// Sends the recipient name, the friend index and the sender's own nickname as plain text,
	/// followed by the message as Base64 of UTF-8.
	/// </summary>
	public void ReqSendMessage(string name, long friendUidx, string message, System.Action SendMessageEvent)
	{
		JSONObject json = CreateUidxJson();
		json.AddField(false, name);
		json.AddField(friendUidx);
		json.AddField(false, Singleton<UserInfo>.instance.account.nickname);

		byte[] textbytes = System.Text.Encoding.UTF8.GetBytes(message);
		json.AddField(false, System.Convert.ToBase64String(textbytes));

		SendJsonDataObject(1033, json);

		ProcessSendMessageEvent = SendMessageEvent;
	}

	public void ReqdelMessage(long friendUidx, long index, System.Action DelMessageEvent)
	{
		JSONObject json = CreateUidxJson();
		json.AddField(friendUidx);
		json.AddField(index);

		SendJsonDataObject(1034, json);

		ProcessDelMessageEvent = DelMessageEvent;
	}

	public void ReqHeadLine(System.Action HeadLineEvent)
	{
		JSONObject json = CreateUidxJson();

		SendJsonDataObject(1035, json);

		ProcessHeadLineEvent = HeadLineEvent;
	}

	public void ReqdMessage(long friendUidx, System.Action MessageListEvent)
	{
		JSONObject json = CreateUidxJson();
		json.AddField(friendUidx);

		SendJsonDataObject(1036, json);

		ProcessMessageListEvent = MessageListEvent;
	}

	/// <summary>
	/// The flag is added only when it is true, so with the default false the payload has one field
	/// fewer.
	/// </summary>
	public void ReqBuyExAlba(int type, System.Action BuyExAlbaEvent, bool bActive = false)
	{
		JSONObject json = new JSONObject();
		json = CreateUidxJson();
		json.AddField(type);

		if (bActive)
		{
			json.AddField(bActive);
		}

		SendJsonDataObject(1038, json);

		ProcessBuyExAlbaEvent = BuyExAlbaEvent;
	}

	public void ReqBoardNoti(System.Action<string> BoardNotiAfterEvent, long uidx)
	{
		JSONObject json = CreateUidxJson();
		json.AddField(uidx);
		SendJsonDataObject(1050, json);
		ProcessBoardNoti = BoardNotiAfterEvent;
	}

	public void ReqBlogCreate(System.Action<long> BlogCreateAfterEvent, string username)
	{
		JSONObject json = CreateUidxJson();
		json.AddField(false,username);
		SendJsonDataObject(1051, json);
		ProcessBlogCreate = BlogCreateAfterEvent;
	}

	public void ReqBoardNotiAdd(System.Action BoardNotiAddAfterEvent, string contents)
	{
		JSONObject json = CreateUidxJson();
		byte[] textbytes = System.Text.Encoding.UTF8.GetBytes(contents);
		json.AddField(false, System.Convert.ToBase64String(textbytes));
		SendJsonDataObject(1040, json);
		ProcessBoardNotiAdd = BoardNotiAddAfterEvent;
	}

	public void ReqBlogPostList(System.Action BlogPostListAfterEvent, long uidx, int StartIndex, int count)
	{
		JSONObject json = CreateUidxJson();
		json.AddField(uidx);
		json.AddField(StartIndex);
		json.AddField(count);
		SendJsonDataObject(1041, json);
		ProcessBlogPostList = BlogPostListAfterEvent;
	}

	/// <summary>
	/// The post type goes last as its int value, e.g. firest_World sends 2.
	/// </summary>
	public void ReqBlogPostAdd(System.Action BlogPostAddAfterEvent, string username, string contents, BlogType type = BlogType.none)
	{
		JSONObject json = CreateUidxJson();
		json.AddField(false, username);
		byte[] textbytes = System.Text.Encoding.UTF8.GetBytes(contents);
		json.AddField(false, System.Convert.ToBase64String(textbytes));
		json.AddField((int)type);
		SendJsonDataObject(1042, json);
		ProcessBlogPostList = BlogPostAddAfterEvent;
	}

	/// <summary>
	/// The contents are Base64 encoded, but the user list is sent as plain text.
	/// </summary>
	public void ReqBlogPostModify(System.Action<UserInfo.BlogInfo> BlogPostModifyAfterEvent, long index, string contents, long piccount, int readType, string userList)
	{
		JSONObject json = CreateUidxJson();

		json.AddField(index);
		byte[] textbytes = System.Text.Encoding.UTF8.GetBytes(contents);
		json.AddField(false, System.Convert.ToBase64String(textbytes));
		json.AddField(piccount);

		json.AddField(readType);
		json.AddField(false, userList);

		SendJsonDataObject(1043, json);
		ProcessBlogPostModify = BlogPostModifyAfterEvent;
	}


    public void ReqBlogPostDel(System.Action BlogPostDelAfterEvent, long index)
	{
		JSONObject json = CreateUidxJson();

		json.AddField(index);
		SendJsonDataObject(1044, json);
		ProcessBlogPostDel = BlogPostDelAfterEvent;
	}

	public void ReqBlogReplyList(System.Action BlogReplyListAfterEvent, long uidx, long index, int StartIndex, int count)
	{
		JSONObject json = CreateUidxJson();
		json.AddField(uidx);
		json.AddField(index);
		json.AddField(StartIndex);
		json.AddField(count);
		SendJsonDataObject(1045, json);
		ProcessBlogReplyList = BlogReplyListAfterEvent;
	}

	/// <summary>
	/// The writer's current nickname from the account is sent with each reply.
	/// </summary>
	public void ReqBlogReplyWrite(System.Action BlogReplyWriteAfterEvent, long uidx, long index, string contents)
	{
		JSONObject json = CreateUidxJson();
		json.AddField(uidx);
		json.AddField(index);
		json.AddField(false, Singleton<UserInfo>.instance.account.nickname);
		byte[] textbytes = System.Text.Encoding.UTF8.GetBytes(contents);
		json.AddField(false, System.Convert.ToBase64String(textbytes));
		SendJsonDataObject(1046, json);
		ProcessBlogReplyWrite = BlogReplyWriteAfterEvent;
	}

    public void ReqBlogReplyDel(System.Action BlogReplyDelAfterEvent, long uidx, long index, long blogidx)
	{
		JSONObject json = CreateUidxJson();
		json.AddField(uidx);
		json.AddField(index);
		json.AddField(blogidx);
		SendJsonDataObject(1047, json);
		ProcessBlogReplyDel = BlogReplyDelAfterEvent;
	}
	public void ReqBlogPostIsLike(System.Action<int>BlogPostIsLikeAfterEvent, long blogidx, long index)
	{
		JSONObject json = CreateUidxJson();
		json.AddField(blogidx);
		json.AddField(index);
		SendJsonDataObject(1053, json);
		ProcessBlogPostIsLike = BlogPostIsLikeAfterEvent;

	}
	public void ReqBlogPostLike(System.Action BlogPostLikeAfterEvent, long blogidx, long index)
	{
		JSONObject json = CreateUidxJson();
		json.AddField(blogidx);
		json.AddField(index);
		SendJsonDataObject(1048, json);
		ProcessBlogPostLike = BlogPostLikeAfterEvent;
	}

	/// <summary>
	/// The copied contents are Base64 of UTF-8; the 1049 reply gives the callback info[0], or 0
	/// when there is no info.
	/// </summary>
	public void ReqBlogPostCopy(System.Action<int>BlogPostCopyAfterEvent, long bloguidx, string blogidxname, string contents)
	{
		JSONObject json = CreateUidxJson();
		json.AddField(bloguidx);
		json.AddField(false, blogidxname);
		byte[] textbytes = System.Text.Encoding.UTF8.GetBytes(contents);
		json.AddField(false, System.Convert.ToBase64String(textbytes));
		SendJsonDataObject(1049, json);
		ProcessBlogPostCopy = BlogPostCopyAfterEvent;
	}
	
	/// <summary>
	/// Seven profile values go in order, followed by the show flag as 1 or 0.
	/// </summary>
	public void ReqSetProfile(ProfilePage.ProfileModifyInfo info, System.Action setProfileAfterEvent)
	{
		JSONObject json = CreateUidxJson();
		json.AddField(info.gender);
		json.AddField(info.birth_y);
		json.AddField(info.birth_m);
		json.AddField(info.birth_d);
		json.AddField(info.location);
		json.AddField(info.hobby);
		json.AddField(info.age);
		json.AddField(info.IsShow ? 1 : 0);

		SendJsonDataObject(1057, json);

		ProcessSetProfileEvent = setProfileAfterEvent;
	}

	public void ReqMerchantinfo(System.Action<List<UserInfo.MerchantInfo>> MerchantinfoAfterEvent)
	{
		JSONObject json = CreateUidxJson();
		SendJsonDataObject(1500, json);
		ProcessMerchantinfo = MerchantinfoAfterEvent;
	}

	/// <summary>
	/// 유저를 차단했을 때 차단된 유저의 방명록 메세지를 1개 지워줍니다
	/// </summary>
	public void ReqBlockUserGuestBookDelete(long blockUserIdx, System.Action BlockUserGuestBookDeleteAfterEvent)
	{
		// Sends the blocked user's index under 1058; the reply only runs this callback.
		JSONObject json = CreateUidxJson();
		json.AddField(blockUserIdx);

		SendJsonDataObject(1058, json);

		ProcessBlockUserGuestBookDeleteAfterEvent = BlockUserGuestBookDeleteAfterEvent;
	}

	public void ReqBuyMiniProfileList(System.Action<List<int>> BuyMiniProfileListAfterEvent)
	{
		JSONObject json = CreateUidxJson();

		SendJsonDataObject(1060, json);

		ProcessBuyMiniProfileListAfterEvent = BuyMiniProfileListAfterEvent;
	}

	public void ReqBuyMiniProfile(int index, System.Action BuyMiniProfileAfterEvent)
	{
		JSONObject json = CreateUidxJson();
		json.AddField(index);

		SendJsonDataObject(1059, json);

		ProcessBuyMiniProfileAfterEvent = BuyMiniProfileAfterEvent;
	}

	public void ReqChangeMiniProfile(int index, System.Action ChangeMiniProfileListAfterEvent)
	{
		JSONObject json = CreateUidxJson();
		json.AddField(index);

		SendJsonDataObject(1061, json);

		ProcessChangeMiniProfileListAfterEvent = ChangeMiniProfileListAfterEvent;
	}

	/// <summary>
	/// The unsigned index is widened to long before it is added. The callback is stored before
	/// sending, and the 1062 reply passes it the list from InviteCodeRewardList.
	/// </summary>
	public void ReqInviteCode(uint friendUidx, System.Action<List<ItemBase.inviteRewardData>> InviteAction)
	{
		JSONObject json = CreateUidxJson();
		json.AddField((long)friendUidx);
		ProcessInviteEvent = InviteAction;
		SendJsonDataObject(1062, json);
	}

	/// <summary>
	/// Shows a reward popup from result_reward when the item index is positive; a missing section
	/// or an index of 0 or less does nothing.
	/// </summary>
	public void ProcessSNSList(JSONObject jsonObject)
	{
		if (!JSONObject.IsNull(jsonObject["result_reward"]))
		{
			int inviteType = (int)jsonObject["result_reward"][0].ln;
			int itemIndex = (int)jsonObject["result_reward"][1].ln;

			if(itemIndex <= 0)
			{
				return;
			}
			ManagerBase<UIFullController>.instance.CreateRewardPopup((SNSInvitePage.SNSInviteType)inviteType, 0, itemIndex);
		}
	}
	
	/*출석체크*/
	public void ReqCheckAttendanceInfo(System.Action<CheckAttendance.CheckAttendaceInfo> CheckAttendanceInfoAction)
	{
		// The 1066 reply is parsed only while this callback is stored.
		JSONObject json = CreateUidxJson();
		SendJsonDataObject(1066, json);
		ProcessCheckAttendanceInfoAfterEvent_new = CheckAttendanceInfoAction;
	}

	public void ReqCheckAttendanceRewardInfo(System.Action CheckAttendanceRewardAction)
	{
		JSONObject json = CreateUidxJson();
		SendJsonDataObject(1067, json);
		ProcessCheckAttendanceRewardAfterEvent_new = CheckAttendanceRewardAction;
	}
	
	
	/// <summary>
	/// Builds the attendance result from a 1066 reply. The day count, the reward list and the
	/// reward section are each optional. As a side effect, each item in "reward" is added to the
	/// inventory and announced through EventSystem while it is parsed.
	/// </summary>
	CheckAttendance.CheckAttendaceInfo ProcessRecvCheckAttendanceInfo(JSONObject jsonObject)
	{
		CheckAttendance.CheckAttendaceInfo result = new CheckAttendance.CheckAttendaceInfo();
		//출석일수
		if(jsonObject["daycnt"] != null)
		{
			result.dayCount = (int)jsonObject["daycnt"].ln;
		}
		if(jsonObject["reward_list"] != null)
		{
			int infoLen = jsonObject["reward_list"].list.Count;
			if(infoLen > 0)
			{
				for(int i = 0;i < infoLen; ++i)
				{
					CheckAttendance.CheckAttendaceDayInfo tDayInfo = new CheckAttendance.CheckAttendaceDayInfo();
					int dayKey = (int)jsonObject["reward_list"][i][0].ln;
					tDayInfo.itemIndex = (int)jsonObject["reward_list"][i][1].ln;
					tDayInfo.itemCount = (int)jsonObject["reward_list"][i][2].ln;
					// dayInfo is keyed by the day number, so a repeated day makes Add throw, and
					// the reply is dropped before any reward items are added.
					result.dayInfo.Add(dayKey, tDayInfo);
				}
			}
		}
		if(jsonObject["reward"] != null)
		{
			int rewardLen = jsonObject["reward"].list.Count;
			for(int i = 0;i < rewardLen; ++i)
			{
				CheckAttendance.CheckAttendacRewardItem rewardItem = new CheckAttendance.CheckAttendacRewardItem();
				rewardItem.index = (int)jsonObject["reward"][i][0].ln;
				rewardItem.count = (int)jsonObject["reward"][i][1].ln;
				rewardItem.rewardType = (int)jsonObject["reward"][i][2].ln;
				result.RewardInfo.Add(rewardItem);
				// The inventory is updated as each reward is read, so a row that throws later
				// still leaves the earlier rewards added.
				Singleton<InventoryMgr>.instance.AddItem(rewardItem.index, rewardItem.count);
				EventSystem.instance.Notify(GameEventID.AddItem, rewardItem.index, rewardItem.count, 0);
			}
		}
		return result;
	}


}
