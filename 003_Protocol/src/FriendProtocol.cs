/*
 * Client side of the friend, visit and help-on-another-land server commands. Req methods start a
 * JSON array with CreateUidxJson, append positional fields, send it with a command number, and
 * usually park one Action in a matching field. When the answer arrives, Process switches on "cmd"
 * and runs a parser that copies positional values into the recieved* fields or into the shared
 * UserInfo singleton. It then fires the parked callback once and clears it. Help actions are
 * instead matched to waiting StandByMgr entries by command and structure index. Visit navigation
 * walks UserInfo.followingList and confirms each step with the server.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Protocol;
using VK;

using Cmd = Protocol.Command;

/// <summary>
/// Overrides ProcessBase's Process and Error. Each Action field below is a one-slot callback
/// holder: a second request of the same kind sent before the first answer arrives replaces the
/// first caller's callback, and only the later one runs.
/// </summary>
public class FriendProtocol : ProtocolBase
{
    public enum BACK
    {
        FRIEND = 0,
        FOLLOWER = 1,
        FIND = 2,
        LINK = 3,
    }

    /// <summary>
    /// One friend in a friend_hero answer. info is filled from the info rows and heros from the
    /// hero rows whose first value matches info.fIdx, with at most two slots; see
    /// ProcessFriendHeroList.
    /// </summary>
    public struct FriendHeroListResult
    {
        public UserInfo.FriendInfo info;
        public UserInfo.HeroInfo[] heros;
    }

    /// <summary>
    /// One row of a friend_gift answer: the sender's fIdx, name and level, plus the item index read
    /// from position 3 of the row.
    /// </summary>
    public struct FriendGiftListResult
    {
        public UserInfo.FriendInfo info;
        public int itemIdx;
    }

    /// <summary>
    /// Everything parsed from one friend_visit answer. The help, stamp, lotto, time-leap and alba
    /// requests read info.fIdx from this value as their target land, so they assume a visit answer
    /// has already been parsed.
    /// </summary>
    public struct FriendVisitResult
    {
        public UserInfo.FriendInfo info;

        public int miniProfilePicIndex;

        /// <summary>
        /// Buildings in answer order; owner fidx and friendID are filled only for rows long enough
        /// to carry them.
        /// </summary>
        public List<UserInfo.BuildingInfo> building;

        /// <summary>
        /// Crop and made rows keyed by building index; when both sections name the same building,
        /// the crop row, parsed first, is the one kept.
        /// </summary>
        public Dictionary<long, UserInfo.ProductInfo> products;

        public List<UserInfo.HeroInfo> heros;

        public List<UserInfo.WorkerInfo> workers;

        /// <summary>
        /// Holds both stamp and cloudstamp rows in one list, each keyed by the row's first value.
        /// </summary>
        public List<KeyValuePair<long, SignBase.SignInfo>> stamp;

        // 알바 타고 오는 애들
        public Dictionary<long, int> Alba_SlaveList;

        // 행동력
        public int[] actionCountList;
    }

    /// <summary>
    /// Same count as the literal two-element heros array that ProcessFriendHeroList creates for
    /// each friend.
    /// </summary>
    public const int _maxHeroCount = 2;

    /// <summary>
    /// Page size sent with following, best-friend and friend-of-friend list requests.
    /// </summary>
    public const int MaxFriendList = 250;
    /// <summary>
    /// ReqUserBlock refuses to send once UserInfo.blockList holds this many entries.
    /// </summary>
    public const int MaxBlockList = 100;

    /// <summary>
    /// Tells ProcessFriendList where parsed rows go: follower rows through
    /// UserInfo.AddFollowerList, block rows appended to UserInfo.blockList, random rows only into
    /// recievedFriendListResult.
    /// </summary>
    public enum FriendDataListAddType
    {
        follower = 0,
        random = 1,
        block = 2,
    }

    /// <summary>
    /// Friend whose land is to be loaded. It is set only inside the callback after the server has
    /// confirmed a visit check, and read by the parameterless ReqFriendVisit and by
    /// GetVisitFriendIdx.
    /// </summary>
    long visitFriendIdx = 0;
    /// <summary>
    /// Friend currently being checked for a visit. It is set before the check request goes out, so
    /// that Error can put this friend's name, looked up in the following list, into the block and
    /// inactive popups.
    /// </summary>
    long checkfriendIdx = 0;


    /// <summary>
    /// One-shot callbacks. Each is assigned by its Req method and called at most once from Process,
    /// which then sets it to null; a duplicate answer therefore finds no callback to run.
    /// </summary>
    public Action ProcessFriendInfoEvent;
    public Action ProcessFriendMemoEvent;
    public Action ProcessFriendKaKaoInfoEvent;
    public Action ProcessFriendFacebookInfoEvent;
    public Action ProcessFriendSendWishAfterEvent;
    public Action ProcessFriendRecvGiftAfterEvent;
    public Action ProcessFriendRecvAllGiftAfterEvent;
    public Action ProcessFriendGiftListAfterEvent;
    public Action ProcessFriendAddAfterEvent;
    public Action ProcessFriendKakaoStatusModifyAfterEvent;
    public Action ProcessFriendDelAfterEvent;
    public Action ProcessFriendFindAfterEvent;
    public Action ProcessFriendLinkAfterEvent;
    public Action ProcessFriendListAfterEvent;
    public Action ProcessFriendHeroListAfterEvent;
    public Action ProcessFriendVisitAfterEvent;
    public Action ProcessFriendSNSListAfterEvent;
    public Action ProcessFriendFindIdxAfterEvent;
    public Action ProcessFollowerBackListAfterEvent;
    public Action ProcessBothAfterEvent;
    public Action ProcessFollowingListAftierEvent;
    public Action ProcessBlockListAftierEvent;
    public Action ProcessUserBlockAftierEvent;
    public Action ProcessBestFriendListAfterEvent;
    public Action ProcessLatelyVisitListAfterEvent;
    public Action ProcessLatelyAccessListAfterEvent;

    public Action ProcessGiftPearlAftierEvent;

    public Action ProcessEachBuildingInfoAfterEvent;
    public Action ProcessCloudInfoAfterEvent;
    public Action ProcessCandyInfoAfterEvent;
    public Action ProcessCheckVisitAfterEvent;
    public Action ProcessAlbaMessageEvent;
    public Action ProcessKaKaoWakableEvent;
    public Action ProcessSNSFriendsInfoEvent;
    /// <summary>
    /// Set by ReqSNSMessage and called from ProcessSNSListSendRewardItem with the message status
    /// and the reward items of the invite_sns answer.
    /// </summary>
    public Action<int,List<PopupTypeSNSRewardItem.SNSRewardItem>> ProcessSNSItemMessageEvent;
    public Action<int,List<PopupTypeSNSRewardItem.SNSRewardItem>> ProcessKaKaoItemMessageEvent;

    /// <summary>
    /// Replaced by every friend_info, friend_followingList and friend_add_bysns answer; fields an
    /// answer lacks keep their default values.
    /// </summary>
    public UserInfo.FriendInfo recievedFriendInfo;
    /// <summary>
    /// Its length is taken from the hero section of a friend_info answer.
    /// </summary>
    public UserInfo.HeroInfo[] recievedFriendHero;
    public List<double> recievedFriendLink;

    /// <summary>
    /// Filled by both friend_search and friend_kakao_find answers, always without the player's own
    /// account.
    /// </summary>
    public List<UserInfo.FriendInfo> recievedFriendSearchResult;
    /// <summary>
    /// Rows of the latest friend_list, block_list or random-list answer, rebuilt from empty on each
    /// such answer.
    /// </summary>
    public List<UserInfo.FriendInfo> recievedFriendListResult;
    public List<UserInfo.FriendInfo> recievedBestFriendListResult;
    public List<UserInfo.FriendInfo> recievedLatelyVisitListResult;
    public List<UserInfo.FriendInfo> recievedLatelyAccessListResult;
    /// <summary>
    /// The list object built here is also assigned to UserInfo.followingList or UserInfo.blockList,
    /// so both fields then point at the same list.
    /// </summary>
    public List<UserInfo.FriendInfo> recievedFollowingListResult;
    /// <summary>
    /// Rebuilt on each friend_hero answer and handed to UserInfo.SetFriendsHeroData.
    /// </summary>
    public List<FriendHeroListResult> recievedFriendHeroListResult;
    /// <summary>
    /// Rebuilt on each friend_gift answer.
    /// </summary>
    public List<FriendGiftListResult> recievedFriendGiftListResult;
    public List<UserInfo.FriendInfo> recievedFOFListResult;
    public bool recievedVisitableResult; 

    /// <summary>
    /// Unlike the other callbacks, it is not cleared after use, so it runs again for later
    /// friend_visitable answers until replaced.
    /// </summary>
    public Action<bool> ProcessCheckVisitableFriendEvent;

    /// <summary>
    /// Receives the ProfileInfo parsed from a profile answer.
    /// </summary>
    public Action<ProfilePage.ProfileInfo> ProcessProfileInfoAfterEvent;
    /// <summary>
    /// Comma-joined ids from the latest friend_sns_list answer.
    /// </summary>
    public string recievedFriendSNSListResult;
    /// <summary>
    /// Latest parsed visit. Its info.fIdx also marks the land currently shown when stepping to the
    /// next friend in visit and visitAvailableAlba.
    /// </summary>
    public FriendVisitResult recievedFriendVisitResult;

    /// <summary>
    /// Set by ReqFriendFavorite and fired once by a friend_favorite answer.
    /// </summary>
    public Action ProecessFriendFavorite;

    /// <summary>
    /// Value of a both answer's info field, stored by ProcessBoth before ProcessBothAfterEvent
    /// runs.
    /// </summary>
    public int both;

    #region error

    /// <summary>
    /// Reads errno from the error packet and shows an OK popup with a localized title and text for
    /// a handful of codes. The listed failure codes without a body show nothing. Any exception
    /// while handling, such as a missing errno field or a failed name lookup, is caught and logged
    /// together with the whole packet.
    /// </summary>
    public override void Error(JSONObject jsonObject)
    {
        try
        {
            Errno errCode = (Errno)jsonObject["errno"].ln;
            switch (errCode)
            {
                // These failure codes are swallowed without any popup or log.
                case Errno.friend_info_fail:
                case Errno.friend_wish_fail:
                case Errno.friend_memo_fail:
                case Errno.friend_reqwish_fail:
                case Errno.friend_add_fail:
                    break;
                case Errno.friend_add_wronguser:
                    {
                        PopupTypeWarning popup = GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50231).explanation, Singleton<LanguageMgr>.instance.GetEtc(50374).explanation);
                        popup.SetButtonType(ButtonType.okay);
                    }
                    break;
                case Errno.friend_add_already:
                case Errno.friend_del_fail:
                case Errno.friend_del_wronguser:
                case Errno.friend_del_already:
                    break;
                // Uses the same error box as ArbeitOverPopup.
                case Errno.alba_over:
                    {
                        ArbeitOverPopup();
                        break;
                    }
                case Errno.wake:
                    {
					    PopupTypeWarning popup = GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50479).explanation, Singleton<LanguageMgr>.instance.GetEtc(50799).explanation);
                        popup.SetButtonType(ButtonType.okay);
                    }
                    break;
                case Errno.twiceMessage:
                    {
                        PopupTypeWarning popup = GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50479).explanation, Singleton<LanguageMgr>.instance.GetEtc(50803).explanation);
                        popup.SetButtonType(ButtonType.okay);
                    }
                    break;
                case Errno.kakaoInvite:
                    {
					    PopupTypeWarning popup = GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50479).explanation, Singleton<LanguageMgr>.instance.GetEtc(50800).explanation);
                        popup.SetButtonType(ButtonType.okay);
                    }
                    break;
             // The three friend status codes format the name of the friend in checkfriendIdx into
             // the message text. They rely on that field having been set by SetVisitFriendIdx,
             // CanVisitFriendCheck or CanAlbaVisitFriendIdx and on that friend being in the
             // following list.
             case Errno.friend_block_friend:
                    {
                        PopupTypeWarning popup = GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50795).explanation, string.Format( Singleton<LanguageMgr>.instance.GetEtc(50973).explanation, Singleton<UserInfo>.instance.GetFollowingByIdx(checkfriendIdx).name));
                        popup.SetButtonType(ButtonType.okay);
                    }
                    break;
                case Errno.friend_blocked_user:
                    {
                        PopupTypeWarning popup = GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50795).explanation, string.Format( Singleton<LanguageMgr>.instance.GetEtc(50972).explanation, Singleton<UserInfo>.instance.GetFollowingByIdx(checkfriendIdx).name));
                        popup.SetButtonType(ButtonType.okay);
                    }
                    break;
                case Errno.friend_inactive_user:
                    {
                        PopupTypeWarning popup = GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50795).explanation, string.Format( Singleton<LanguageMgr>.instance.GetEtc(50971).explanation, Singleton<UserInfo>.instance.GetFollowingByIdx(checkfriendIdx).name));
                        popup.SetButtonType(ButtonType.okay);
                    }
                    break;              
                   
                // Codes not listed are only written to the debug log.
                default:
                    Debug.Log("FriendErrorProcess Fail! : " + errCode);
                    break;
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            Debug.LogError("FriendProtocol Error() :\n" + jsonObject.print());
        }
    }

    #endregion// error
    
    #region process
    // 프로토콜 데이터 처리부
    public override void Process(JSONObject jsonObject)
    {
        // Dispatch on the command number. For most commands the parser runs first so that the
        // stored results are ready, then the parked callback is called and cleared. Commands
        // without a parser only fire their callback, and the help commands report through
        // StandByMgr instead.
        int cmd = (int)jsonObject["cmd"].ln;
        switch (cmd)
        {
            // Uses the same parser as friend_search, so these rows also land in
            // recievedFriendSearchResult.
            case (int)Cmd.friend_kakao_find:
                ProcessFriendSearch(jsonObject);
                if (ProcessFriendFindIdxAfterEvent != null)
                {
                    ProcessFriendFindIdxAfterEvent();
                    ProcessFriendFindIdxAfterEvent = null;
                }
                break;
            #region 친구 처리
            case (int)Cmd.friend_info:
                ProcessFriendInfo(jsonObject);
                if (ProcessFriendInfoEvent != null)
                {
                    ProcessFriendInfoEvent();
                    ProcessFriendInfoEvent = null;
                }
                break;
            // Memo, send-wish, recv-wish, del and user_block answers carry nothing parsed here;
            // only the callback runs.
            case (int)Cmd.friend_memo:
                if (ProcessFriendMemoEvent != null)
                {
                    ProcessFriendMemoEvent();
                    ProcessFriendMemoEvent = null;
                }
                break;
            case (int)Cmd.friend_send_wish:
                if (ProcessFriendSendWishAfterEvent != null)
                {
                    ProcessFriendSendWishAfterEvent();
                    ProcessFriendSendWishAfterEvent = null;
                }
                break;
            // Adds the received item to the inventory before the callback runs.
            case (int)Cmd.friend_recv_gift:
                ProcessFriendRecvGift(jsonObject);
                if (ProcessFriendRecvGiftAfterEvent != null)
                {
                    ProcessFriendRecvGiftAfterEvent();
                    ProcessFriendRecvGiftAfterEvent = null;
                }
                break;
            case (int)Cmd.friend_recv_wish:
                if (ProcessFriendRecvAllGiftAfterEvent != null)
                {
                    ProcessFriendRecvAllGiftAfterEvent();
                    ProcessFriendRecvAllGiftAfterEvent = null;
                }
                break;
            case (int)Cmd.friend_gift:
                ProcessFriendGiftList(jsonObject);
                if (ProcessFriendGiftListAfterEvent != null)
                {
                    ProcessFriendGiftListAfterEvent();
                    ProcessFriendGiftListAfterEvent = null;
                }
                break;
            // friend_add, friend_followingList and friend_add_bysns all fire
            // ProcessFriendAddAfterEvent, so they share one callback slot.
            case (int)Cmd.friend_add:
                ProcessFriendAdd(jsonObject);
                if (ProcessFriendAddAfterEvent != null)
                {
                    ProcessFriendAddAfterEvent();
                    ProcessFriendAddAfterEvent = null;                
				}
                break;
            // Parsed with the friend_info layout into recievedFriendInfo.
            case (int)Cmd.friend_followingList:
                ProcessFriendInfo(jsonObject);
                if (ProcessFriendAddAfterEvent != null)
                {
                    ProcessFriendAddAfterEvent();
                    ProcessFriendAddAfterEvent = null;
                }
      
                break;
            case (int)Cmd.friend_add_bysns:
                ProcessFriendAddBySNS(jsonObject);
                if (ProcessFriendAddAfterEvent != null)
                {
                    ProcessFriendAddAfterEvent();
                    ProcessFriendAddAfterEvent = null;                
				}
                break;            
            case (int)Cmd.friend_del:
                if (ProcessFriendDelAfterEvent != null)
                {
                    ProcessFriendDelAfterEvent();
                    ProcessFriendDelAfterEvent = null;                
				}
                break;
            case (int)Cmd.friend_search:
                ProcessFriendSearch(jsonObject);
                if (ProcessFriendFindAfterEvent != null)
                {
                    ProcessFriendFindAfterEvent();
                    ProcessFriendFindAfterEvent = null;
                }
                break;
            case (int)Cmd.friend_link:
                ProcessFriendLink(jsonObject);
                if (ProcessFriendLinkAfterEvent != null)
                {
                    ProcessFriendLinkAfterEvent();
                    ProcessFriendLinkAfterEvent = null;
                }
                break;
            // The list is parsed and stored only in the Main, Login and Logo scenes; in other
            // scenes the answer is dropped but the callback still runs.
            case (int)Cmd.following_list:
                if (GlobalSceneController.instance.currentScene == SceneType.Main ||
                    GlobalSceneController.instance.currentScene == SceneType.Login ||
                    GlobalSceneController.instance.currentScene == SceneType.Logo)
                {
                    ProcessFollowingList(jsonObject);
                }
                if (ProcessFollowingListAftierEvent != null)
                {
                    ProcessFollowingListAftierEvent();
                    ProcessFollowingListAftierEvent = null;
                }
                break;
            // Follower rows are merged into UserInfo through AddFollowerList.
            case (int)Cmd.friend_list:
                ProcessFriendList(jsonObject, FriendDataListAddType.follower);
                if (ProcessFriendListAfterEvent != null)
                {
                    ProcessFriendListAfterEvent();
                    ProcessFriendListAfterEvent = null;
                }
                break;
            // Block rows are appended to UserInfo.blockList rather than replacing it.
            case (int)Cmd.block_list:
                ProcessFriendList(jsonObject, FriendDataListAddType.block);
                if (ProcessBlockListAftierEvent != null)
                {
                    ProcessBlockListAftierEvent();
                    ProcessBlockListAftierEvent = null;
                }
                break;
            case (int)Cmd.user_block:
                if (ProcessUserBlockAftierEvent != null)
                {
                    ProcessUserBlockAftierEvent();
                    ProcessUserBlockAftierEvent = null;
                }
                break;
            case (int)Cmd.top_rank_friend:
                ProcessBestFriendList(jsonObject);
                if (ProcessBestFriendListAfterEvent != null)
                {
                    ProcessBestFriendListAfterEvent();
                    ProcessBestFriendListAfterEvent = null;
                }
                break;
            case (int)Cmd.lately_visited_friend_list:
                ProcessLatelyVisitList(jsonObject);
                if (ProcessLatelyVisitListAfterEvent != null)
                {
                    ProcessLatelyVisitListAfterEvent();
                    ProcessLatelyVisitListAfterEvent = null;
                }
                break;
            case (int)Cmd.lately_accessed_friend_list:
                ProcessLatelyAccessList(jsonObject);
                if (ProcessLatelyAccessListAfterEvent != null)
                {
                    ProcessLatelyAccessListAfterEvent();
                    ProcessLatelyAccessListAfterEvent = null;
                }
                break;
            // Three random-list commands share one parser and one callback; their rows are not
            // merged into UserInfo.
            case (int)Cmd.friend_random:
            case (int)Cmd.friend_low_random:
            case (int)Cmd.profile_random:
                ProcessFriendList(jsonObject,FriendDataListAddType.random);
                if (ProcessFriendListAfterEvent != null)
                {
                    ProcessFriendListAfterEvent();
                    ProcessFriendListAfterEvent = null;
                }
                break;
            case (int)Cmd.friend_hero:
                ProcessFriendHeroList(jsonObject);
                if (ProcessFriendHeroListAfterEvent != null)
                {
                    ProcessFriendHeroListAfterEvent();
                    ProcessFriendHeroListAfterEvent = null;
                }
                break;
            case (int)Cmd.friend_visit:
                ProcessFriendVisit(jsonObject);
                if (ProcessFriendVisitAfterEvent != null)
                {
                    ProcessFriendVisitAfterEvent();
                    ProcessFriendVisitAfterEvent = null;
                }
                break;
            case (int)Cmd.friend_sns_list:
                ProcessFriendSNSList(jsonObject);
                if (ProcessFriendSNSListAfterEvent != null)
                {
                    ProcessFriendSNSListAfterEvent();
                    ProcessFriendSNSListAfterEvent = null;
                }
                break;
            #endregion// 친구 처리
            #region 긴급구조
            // Help commands: each parser marks a waiting StandByMgr entry instead of firing a
            // callback field.
            case (int)Cmd.cropRevival:
                ProcessCropRevival(jsonObject);
                break;
            case (int)Cmd.makedRevival:
                ProcessMakeRevival(jsonObject);
                break;
            case (int)Cmd.buildingFastFinish:
                ProcessBuildingUseCash(jsonObject);
                break;
            case (int)Cmd.cropFastFinish:
                ProcessCropRevival(jsonObject);
                break;
            case (int)Cmd.makedFastFinish:
                ProcessUnionUseCash(jsonObject);
                break;
            case (int)Cmd.buildingFrostStart:
                ProcessFrost(jsonObject);
                break;
            case (int)Cmd.productForAnotherLand:
                ProcessStamp(jsonObject);
                break;
            case (int)Cmd.productForMainLand:
                ProcessSelfStamp(jsonObject);
                break;
            case (int)Cmd.lottoForAnotherLand:
                ProcessLotto(jsonObject);
                break;
            case (int)Cmd.both:
                ProcessBoth(jsonObject);
                if (ProcessBothAfterEvent != null)
                {
                    ProcessBothAfterEvent();
                    ProcessBothAfterEvent = null;
                }
                break;
            case (int)Cmd.receive_wish_and_pearl:
                //펄포인트 선물

                if (ProcessGiftPearlAftierEvent != null) 
                {
                    ProcessGiftPearlAftierEvent();
                    ProcessGiftPearlAftierEvent = null;
                }
                break;
            #endregion// 긴급 구조

            case (int)Cmd.each_building_info:
                // 건물 정보 갱신.
                ProcessEachBuildingInfo(jsonObject);
                if (ProcessEachBuildingInfoAfterEvent != null)
                {
                    ProcessEachBuildingInfoAfterEvent();
                    ProcessEachBuildingInfoAfterEvent = null;
                }
                break;
            // cloud_list and candy_list share ProcessCloudStampList but fire different callbacks.
            case (int)Cmd.cloud_list:
                ProcessCloudStampList(jsonObject);
                if (ProcessCloudInfoAfterEvent != null)
                {
                    ProcessCloudInfoAfterEvent();
                    ProcessCloudInfoAfterEvent = null;
                }
                break;
            case (int)Cmd.candy_list:
                ProcessCloudStampList(jsonObject);
                if (ProcessCandyInfoAfterEvent != null)
                {
                    ProcessCandyInfoAfterEvent();
                    ProcessCandyInfoAfterEvent = null;
                }
                break;
            // time_leap and the arbeit request and response report only through StandByMgr
            // entries.
            case (int)Cmd.time_leap:
                ProcessTimeLeap(jsonObject);
                break;
            case (int)Cmd.arbeit_request:
                ProcessAlbaReq(jsonObject);
                break;
            case (int)Cmd.arbeit_response:
                ProcessAlbaRes(jsonObject);
                break;
            case (int)Cmd.arbeit_msg:
                ProcessAlbaMessage(jsonObject);
                if (ProcessAlbaMessageEvent != null)
                {
                    ProcessAlbaMessageEvent();
                    ProcessAlbaMessageEvent = null;
                }
                break;
            case (int)Cmd.change_kakao_status:
                //await친구 갱신
                Singleton<UserInfo>.instance.SendKakaoStatus();
                break;
            case (int)Cmd.friend_favorite:
                if (ProecessFriendFavorite != null)
                {
                    ProecessFriendFavorite();
                    ProecessFriendFavorite = null;
                }
                break;
            // The invite window answer fills UserInfo.snsInfo and fires the callback stored by
            // ReqSnsInfo.
            case (int)Cmd.invite_window:
                ProcessInviteWindow(jsonObject);
                if (ProcessFriendFacebookInfoEvent != null)
                {
                    ProcessFriendFacebookInfoEvent();
                    ProcessFriendFacebookInfoEvent = null;
                }
                break;
            // ProcessSNSListSendRewardItem calls and clears its own callback, so nothing more is
            // done here.
            case (int)Cmd.invite_sns:
                ProcessSNSListSendRewardItem(jsonObject);
                break;
            case (int)Cmd.invite_sns_list:
                ProcessSNSFriendsInfoList(jsonObject);
                if (ProcessSNSFriendsInfoEvent != null)
                {
                    ProcessSNSFriendsInfoEvent();
                    ProcessSNSFriendsInfoEvent = null;
                }
                break;
            // The parsed profile is handed straight to the callback; with no callback registered,
            // the answer is not parsed at all.
            case (int)Cmd.profile:
                if (ProcessProfileInfoAfterEvent != null)
                {
                    ProcessProfileInfoAfterEvent(ProcessProfileInfo(jsonObject));
                    ProcessProfileInfoAfterEvent = null;
                }
                break;
            case (int)Cmd.check_visit:
                if (ProcessCheckVisitAfterEvent != null)
                {
                    ProcessCheckVisitAfterEvent();
                    ProcessCheckVisitAfterEvent = null;
                }
                break; 
            // The callback receives true only when visitable is 1, and it stays registered
            // afterwards.
            case (int)Cmd.friend_visitable:
                if (ProcessCheckVisitableFriendEvent != null)
                {
                    ProcessCheckVisitableFriendEvent(ProcessVisitable(jsonObject));
                }
                break;
            default:
                break;
        }
    }
    #endregion// process

    #region friend protocol
    /// <summary>
    /// Sends check_visit for fidx and, once the answer arrives, records fidx as the friend to visit
    /// and loads the AnotherLand scene. checkfriendIdx is set first so that an error answer to this
    /// check can name the friend.
    /// </summary>
    public void SetVisitFriendIdx(long fidx)
    {
        checkfriendIdx = fidx;
        
        ProtocolMgr.instance.friendProtocol.ReqCheckVisit(fidx, ()=>{
            // visitFriendIdx changes only inside the callback, so a check answered with an error
            // leaves the previous target in place.
            visitFriendIdx = fidx;
            GlobalSceneController.instance.LoadLevel(SceneType.AnotherLand, true);
        });
    }

    /// <summary>
    /// Asks the server whether fidx can be visited. If yes, the land is loaded; if not, visit keeps
    /// stepping through the following list in the direction given by bnext, starting from fidx.
    /// </summary>
    public void CanVisitFriendCheck(long fidx, bool bnext)
    {
        checkfriendIdx = fidx;
        
        ProtocolMgr.instance.friendProtocol.ReqCheckIsVisitableFriend(fidx, (visitable) =>{
            if(visitable){
                visitFriendIdx = fidx;
                GlobalSceneController.instance.LoadLevel(SceneType.AnotherLand, true);
            }
            else{
                visit(bnext, fidx);
            }
        });
    }

    /// <summary>
    /// Chooses the neighbour of fidx in UserInfo.followingList, wrapping at both ends, and starts a
    /// visitable check on it. Example with five entries: fidx at index 4 and bnext true gives index
    /// 0; fidx at index 0 and bnext false gives index 4; fidx at index 2 gives 3 or 1.
    /// </summary>
    public void visit(bool bnext, long fidx = 0)
    {
        long Fidx = 0;
        int index = 0;
        // Linear search: index stops at the position of fidx.
        foreach (UserInfo.FriendInfo info in Singleton<UserInfo>.instance.followingList)
        {
            if (info.fIdx == fidx)
                break;
            index++;
        }

        if (bnext)
        {
            if (index == Singleton<UserInfo>.instance.followingList.Count - 1)
                index = 0;
            else
                index++;
        }
        else
        {
            if (index == 0)
                index = Singleton<UserInfo>.instance.followingList.Count - 1;
            else
                index--;
        }
            
                  
        Fidx = Singleton<UserInfo>.instance.followingList[index].fIdx;
        
        // Landing on the friend already shown ends the walk with an error box. With a single
        // followed friend, the neighbour in either direction is that same friend, so the walk
        // stops here at once.
        if(Fidx == recievedFriendVisitResult.info.fIdx){
             GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50074).explanation, Singleton<LanguageMgr>.instance.GetEtc(51036).explanation, null);
            return;
        }
       
        // Users that PictureManager reports inactive are not sent to the server; the walk moves
        // one more step on from them in the same direction.
        if (!Singleton<PictureManager>.instance.IsInactiveUser(Fidx))
        {
            CanVisitFriendCheck(Fidx, bnext);
        }
        else
            visit(bnext, Fidx);
    }

    /// <summary>
    /// Same server check as CanVisitFriendCheck, but a refusal continues with visitAvailableAlba,
    /// which only moves forward and also filters by alba state.
    /// </summary>
    public void CanAlbaVisitFriendIdx(long fidx)
    {
        checkfriendIdx = fidx;
        
        ProtocolMgr.instance.friendProtocol.ReqCheckIsVisitableFriend(fidx, (visitable) =>{
            if(visitable){
                visitFriendIdx = fidx;
                GlobalSceneController.instance.LoadLevel(SceneType.AnotherLand, true);
            }
            else{
                visitAvailableAlba(fidx);
            }
        });
    }

    /// <summary>
    /// Moves to the entry after fidx in the following list, wrapping to the start. With three
    /// entries and fidx at index 2, index becomes 3 and then 0; if fidx is not in the list, index
    /// ends at Count and also wraps to 0. The candidate goes to the server check only when
    /// CheckAlba allows it and the user is active; otherwise the search recurses from the
    /// candidate.
    /// </summary>
    public void visitAvailableAlba(long fidx)
    {
        long Fidx = 0;
        int index = 0;
        foreach (UserInfo.FriendInfo info in Singleton<UserInfo>.instance.followingList)
        {
            // Counting the match itself makes index point one past fidx.
            if (info.fIdx == fidx)
            {
                index++;
                break;
            }
            index++;
        }

        // A single subtraction is enough because index is at most Count at this point.
        if(index >= Singleton<UserInfo>.instance.followingList.Count)
        {
            index -= Singleton<UserInfo>.instance.followingList.Count;
        }

        Fidx = Singleton<UserInfo>.instance.followingList[index].fIdx;

        // Stops with an error box when the candidate is the land currently shown, which ends the
        // recursion once the walk comes round to it.
        if (Fidx == recievedFriendVisitResult.info.fIdx)
        {
            GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50074).explanation, Singleton<LanguageMgr>.instance.GetEtc(51036).explanation, null);
            return;
        }

        if (CheckAlba(Fidx) && !Singleton<PictureManager>.instance.IsInactiveUser(Fidx))
        {
            CanAlbaVisitFriendIdx(Fidx);
        }            
        else
            visitAvailableAlba(Fidx);
    }

    /// <summary>
    /// Returns false as soon as one master id found for fidx refers to an Alba_MasterList entry
    /// whose Status is Over or NotFound. Ids of -1 are skipped, so an empty or all -1 array yields
    /// true. The ids are used as positions in Alba_MasterList, which ProcessFriendVisit rebuilds
    /// from each visit answer.
    /// </summary>
    private bool CheckAlba(long fidx)
    {
        int[] masterIds = Singleton<UserInfo>.instance.FindMasterIDs(fidx);
        int masterId = -1;

        for (int i = 0; i < masterIds.Length; i++)
        {
            if (masterIds[i] == -1)
                continue;

            // 알바 요청 가능한 알바 중에서 알바가 끝났거나 필드가 비어 있는 걸 찾는다
            if (Singleton<UserInfo>.instance.Alba_MasterList[masterIds[i]].Status == ((int)UserInfo.AlbaStatus.Over) 
                || Singleton<UserInfo>.instance.Alba_MasterList[masterIds[i]].Status == ((int)UserInfo.AlbaStatus.NotFound))
            {
                return false;
            }
        }

        return true;
    }
    /// <summary>
    /// Returns the target chosen by the last confirmed visit check, or 0 before any.
    /// </summary>
    public long GetVisitFriendIdx()
    {
        return visitFriendIdx;
    }

    #region 페이스북 연동
    //페이스북 로그인
    public void ReqFacebookLogin(string fbID, string fbToken, Action FacebookInfoEvent)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(false, fbID);
        jsonObject.AddField(false, fbToken);
    }
    #endregion// 페이스북 연동

    /// <summary>
    /// Requests the invite window data. The answer, dispatched as invite_window, fills
    /// UserInfo.snsInfo before FacebookInfoEvent runs.
    /// </summary>
    public void ReqSnsInfo(int type, Action FacebookInfoEvent)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(type); //sns  type
        jsonObject.AddField(2);  // OPCODE
        SendJsonDataObject((int)Cmd.invite_window, jsonObject);

        ProcessFriendFacebookInfoEvent = FacebookInfoEvent;
    }

    /// <summary>
    /// Sends the SNS type followed by each id as a string field, in list order; an empty list sends
    /// only the type. The answer replaces snsInfo.friendList.
    /// </summary>
    public void ReqSNSFriendsInfo(int type, List<string> idxList, Action SNSFriendsInfoEvent)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(type); //sns  type
        foreach (string idx in idxList)
        {
            jsonObject.AddField(false,idx);
        }
        SendJsonDataObject((int)Cmd.invite_sns_list, jsonObject);

        ProcessSNSFriendsInfoEvent = SNSFriendsInfoEvent;
    }

    /// <summary>
    /// The answer runs ProcessSNSListSendRewardItem, which passes the returned status and reward
    /// items to SnsMessageEvent.
    /// </summary>
    public void ReqSNSMessage(int type,string idx, int messageState, Action<int,List<PopupTypeSNSRewardItem.SNSRewardItem>> SnsMessageEvent)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(type); //sns  type
        jsonObject.AddField(false,idx); // friend fIDx
        jsonObject.AddField(messageState); // invite state

        SendJsonDataObject((int)Cmd.invite_sns, jsonObject);

        ProcessSNSItemMessageEvent = SnsMessageEvent;
    }

    /// <summary>
    /// A zero index sends nothing and leaves the previous callback in place.
    /// </summary>
    public void ReqFriendInfo(long friendUidx, Action FriendInfoEvent)
    {
        if (friendUidx == 0)
            return;

        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(friendUidx);
        SendJsonDataObject((int)Cmd.friend_info, jsonObject);
        
        ProcessFriendInfoEvent = FriendInfoEvent;
    }

    /// <summary>
    /// A zero index sends nothing and leaves the previous callback in place.
    /// </summary>
    public void ReqFriendMemo(int friendUidx, Action FriendMemoEvent)
    {
        if (friendUidx == 0)
            return;

        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(friendUidx);
        SendJsonDataObject((int)Cmd.friend_memo, jsonObject);

        ProcessFriendMemoEvent = FriendMemoEvent;
    }

    /// <summary>
    /// Checks the following limit, then sends the friend index plus a flag. The flag is 1 when the
    /// friend's kakaoId, taken from the local following list, is a key of AuthMgr.kakaoDic, and 0
    /// otherwise.
    /// </summary>
    public void ReqSetFriendAdd(long friendUidx, Action FriendAddEvent)
    {


        // Stops once 251 or more friends are followed: with 250 the request still goes out, while
        // with 251 the loading indicator is hidden and an error box is shown instead.
        if (Singleton<UserInfo>.instance.followingList.Count >= (250+1) )
        {
            EZGUIController.instance.IsIndiCator(false);
            GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50239).explanation, Singleton<LanguageMgr>.instance.GetEtc(50606).explanation, null);
            return;
        }


        // The zero check comes after the limit check, so a full list shows the error box even for
        // index 0.
        if (friendUidx == 0)
            return;

        int check=0;

        UserInfo.FriendInfo friend = Singleton<UserInfo>.instance.GetFollowingByIdx(friendUidx);

        if (!string.IsNullOrEmpty(friend.kakaoId))
        {
            if (ManagerBase<AuthMgr>.instance.kakaoDic.ContainsKey(friend.kakaoId))
                check = 1;
        }
        
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(friendUidx);
        jsonObject.AddField(check);
        SendJsonDataObject((int)Cmd.friend_add, jsonObject);

        ProcessFriendAddAfterEvent = FriendAddEvent;
    }

    /// <summary>
    /// Process answers change_kakao_status by calling UserInfo.SendKakaoStatus.
    /// </summary>
    public void ReqSetKakaoFriendStatus(long fidx, int status, Action FriendModifyEvent)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(fidx);
        jsonObject.AddField(status);
        SendJsonDataObject((int)Cmd.change_kakao_status, jsonObject);

        ProcessFriendKakaoStatusModifyAfterEvent = FriendModifyEvent;
    }

    /// <summary>
    /// Process parses the answer into a ProfileInfo and passes it to this callback.
    /// </summary>
    public void ReqProfileInfo(long fidx, Action<ProfilePage.ProfileInfo> ProfileInfoEvent)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(fidx);
        SendJsonDataObject((int)Cmd.profile, jsonObject);
        ProcessProfileInfoAfterEvent = ProfileInfoEvent;
    }

    /// <summary>
    /// Used by SetVisitFriendIdx. Nothing in the answer is parsed here; only the callback runs.
    /// </summary>
    public void ReqCheckVisit(long fidx, Action CheckVisitAfterEvent)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(fidx);
        SendJsonDataObject((int)Cmd.check_visit, jsonObject);
        ProcessCheckVisitAfterEvent = CheckVisitAfterEvent;
    }


    /// <summary>
    /// Shares ProcessFriendAddAfterEvent with ReqSetFriendAdd. The answer leaves the new fIdx and
    /// both value in recievedFriendInfo.
    /// </summary>
    public void ReqSetFriendAddBySNS(long friendSNSID, int friendSNSType, Action FriendAddEvent)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(friendSNSID);
        jsonObject.AddField(friendSNSType);
        SendJsonDataObject((int)Cmd.friend_add_bysns, jsonObject);

        ProcessFriendAddAfterEvent = FriendAddEvent;
    }

    public void ReqSetSendWish(long friendUidx, Action FriendSendWishAfterEvent)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(friendUidx);
        SendJsonDataObject((int)Cmd.friend_send_wish, jsonObject);

        ProcessFriendSendWishAfterEvent = FriendSendWishAfterEvent;
    }

    /// <summary>
    /// Fields are the friend, the item index and the count. The answer's info pair is added to the
    /// inventory before the callback runs.
    /// </summary>
    public void ReqSetRecvGift(long friendUidx, int itemIdx, int count, Action FriendRecvGiftAfterEvent)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(friendUidx);
        jsonObject.AddField(itemIdx);
        jsonObject.AddField(count);
        SendJsonDataObject((int)Cmd.friend_recv_gift, jsonObject);

        ProcessFriendRecvGiftAfterEvent = FriendRecvGiftAfterEvent;
    }

    /// <summary>
    /// Sends only the header built by CreateUidxJson.
    /// </summary>
    public void ReqSetRecvAllGift(Action FriendRecvAllGiftAfterEvent)
    {
        JSONObject jsonObject = CreateUidxJson();
        SendJsonDataObject((int)Cmd.friend_recv_wish, jsonObject);

        ProcessFriendRecvAllGiftAfterEvent = FriendRecvAllGiftAfterEvent;
    }

    /// <summary>
    /// A zero index sends nothing and leaves the previous callback in place.
    /// </summary>
    public void ReqSetFriendDel(long friendUidx, Action FriendDelEvent)
    {
        if (friendUidx == 0)
            return;

        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(friendUidx);
        SendJsonDataObject((int)Cmd.friend_del, jsonObject);

        ProcessFriendDelAfterEvent = FriendDelEvent;
    }

    /// <summary>
    /// Sent as friend_kakao_find; the answer is parsed like a name search into
    /// recievedFriendSearchResult.
    /// </summary>
    public void ReqFriendFindByIdx(long uidx, long blogIdx, Action FriendFindEvent)
    {
        JSONObject jsonObject = CreateUidxJson();

        jsonObject.AddField(uidx); 
        jsonObject.AddField(blogIdx);
        SendJsonDataObject((int)Cmd.friend_kakao_find, jsonObject);

        ProcessFriendFindIdxAfterEvent = FriendFindEvent;
    }
     
    public void ReqFriendFind(string keyword, long lastFidx, int friendCount, Action FriendFindEvent)
    {
        // A null or empty keyword sends nothing, and the previous callback stays registered.
        if (keyword == string.Empty || keyword == null)
            return;

        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(false, keyword); 
        jsonObject.AddField(lastFidx);      
        jsonObject.AddField(friendCount);    
        SendJsonDataObject((int)Cmd.friend_search, jsonObject);

        ProcessFriendFindAfterEvent = FriendFindEvent;
    }

    public void ReqFriendLink(long friendUidx, Action FriendLinkEvent)
    {
        // Ends in the four-argument form with cursor 0 and MaxFriendList.
        ReqFriendLink(friendUidx, 0, FriendLinkEvent);
    }

    public void ReqFriendLink(long friendUidx, int lastFidx, Action FriendLinkEvent)
    {
        // Forwards cursor 0 and MaxFriendList (250) to the four-argument form.
        ReqFriendLink(friendUidx, 0, MaxFriendList, FriendLinkEvent);
    }

    //친구의 친구 목록 요청
    public void ReqFriendLink(long friendUidx, int lastFidx, int count, Action FriendLinkEvent)
    {
        // A zero index sends nothing. The answer replaces UserInfo.fofList through
        // ProcessFriendLink.
        if (friendUidx == 0)
            return;

        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(friendUidx); 
        jsonObject.AddField(lastFidx); 
        jsonObject.AddField(count); 
        SendJsonDataObject((int)Cmd.friend_link, jsonObject);
        ProcessFriendLinkAfterEvent = FriendLinkEvent;
    }

    //following 리스트 요청
    public void ReqFollowingList(long lastFidx, Action FollowingListEvent)
    {
        // The page size is always MaxFriendList. The answer replaces UserInfo.followingList only
        // when it arrives in the Main, Login or Logo scene.
        JSONObject jsonObject = CreateUidxJson();
		jsonObject.AddField(lastFidx);
		jsonObject.AddField(MaxFriendList);
        SendJsonDataObject((int)Cmd.following_list, jsonObject);

        ProcessFollowingListAftierEvent = FollowingListEvent;
    }

    //블락 리스트 요청
    public void ReqBlockList(long lastFidx,int count, Action BlockListAftierEvent)
    {
        // Answer rows are appended to UserInfo.blockList by ProcessFriendList.
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(lastFidx);
        jsonObject.AddField(count);
        SendJsonDataObject((int)Cmd.block_list, jsonObject);

        ProcessBlockListAftierEvent = BlockListAftierEvent;
    }

    //차단 처리
    public void ReqUserBlock(long fidx, int type,Action UserBlockAftierEvent)
    {
        // 차단은 100명으로 제한되어있음.
        if (Singleton<UserInfo>.instance.blockList.Count >= MaxBlockList)
        {
            // The request is not sent, so the loading indicator is hidden here before the error
            // box is shown.
            EZGUIController.instance.IsIndiCator(false);
            GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50488).explanation, Singleton<LanguageMgr>.instance.GetEtc(50935).explanation, null);
            return;
        }
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(fidx);
        jsonObject.AddField(type);
        SendJsonDataObject((int)Cmd.user_block, jsonObject);

        ProcessUserBlockAftierEvent = UserBlockAftierEvent;
    }

    /// <summary>
    /// A null callback leaves any earlier ProcessFriendListAfterEvent registered, and that earlier
    /// callback then fires for this answer.
    /// </summary>
    public void ReqFriendListByFollower(long lastFidx, int count, Action FriendListEvent)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(lastFidx); 
        jsonObject.AddField(count); 
        //기존 리스트와 중복되는 데이터가 있다면 별도의 처리 여부 (BattleResult에서 사용)
        if (GlobalSceneController.instance.currentScene != SceneType.CombatLobby)
        {
            // The extra field is only added outside CombatLobby, so the packet has two or three
            // values depending on the scene.
            jsonObject.AddField(1); 
        }
        SendJsonDataObject((int)Cmd.friend_list, jsonObject);
        if (FriendListEvent != null)
            ProcessFriendListAfterEvent = FriendListEvent;
    }

    //베스트 프렌드 리스트 요청
    public void ReqBestFriendList(long lastFidx = 0, Action FriendListEvent = null)
    {
        // Both arguments are optional: with the defaults, the first page is requested and no
        // callback is replaced.
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(lastFidx);
		jsonObject.AddField(MaxFriendList);
        SendJsonDataObject((int)Cmd.top_rank_friend, jsonObject);
        if (FriendListEvent != null)
            ProcessBestFriendListAfterEvent = FriendListEvent;
    }

    //최근 방문한 친구 리스트 요청
    public void ReqLatelyVisitList(long lastFidx, Action FriendListEvent)
    {
        // Only a cursor is sent. ProcessLatelyVisitList continues paging from the last entry it
        // has received.
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(lastFidx); 
        SendJsonDataObject((int)Cmd.lately_visited_friend_list, jsonObject);
        if (FriendListEvent != null)
            ProcessLatelyVisitListAfterEvent = FriendListEvent;
    }

    //최근 접속 친구 리스트 요청
    public void ReqLatelyAccessList(long lastFidx, Action FriendListEvent)
    {
        // Only a cursor is sent. ProcessLatelyAccessList continues paging from the last entry it
        // has received.
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(lastFidx); 
        SendJsonDataObject((int)Cmd.lately_accessed_friend_list, jsonObject);
        if (FriendListEvent != null)
            ProcessLatelyAccessListAfterEvent = FriendListEvent;
    }

    /// <summary>
    /// Random lists share ProcessFriendListAfterEvent with friend_list.
    /// </summary>
    public void ReqFriendListByRandom(int friendCount, Action FriendListEvent)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(friendCount); 
        SendJsonDataObject((int)Cmd.friend_random, jsonObject);

        ProcessFriendListAfterEvent = FriendListEvent;
    }

    /// <summary>
    /// The answer is dispatched as profile_random and parsed like the other random lists.
    /// </summary>
    public void ReqProfileRandomList(int friendCount, int page, ProfilePage.ProfileModifyInfo info, Action FriendListEvent)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(friendCount);
        jsonObject.AddField(page);
        jsonObject.AddField(info.gender);
        jsonObject.AddField(info.age);
        jsonObject.AddField(info.location);
        jsonObject.AddField(info.hobby);
        SendJsonDataObject((int)Cmd.profile_random, jsonObject);

        ProcessFriendListAfterEvent = FriendListEvent;

    }

    public void ReqFriendListByLowRandom(int friendCount, Action FriendListEvent)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(friendCount); 
        SendJsonDataObject((int)Cmd.friend_low_random, jsonObject);

        ProcessFriendListAfterEvent = FriendListEvent;
    }

    /// <summary>
    /// The answer fills recievedFriendHeroListResult and UserInfo's friend hero data.
    /// </summary>
    public void ReqFriendListByHero(int category, Action FriendHeroListEvent)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(category); 
        SendJsonDataObject((int)Cmd.friend_hero, jsonObject);

        ProcessFriendHeroListAfterEvent = FriendHeroListEvent;
    }

    public void ReqFriendVisit(Action FriendVisitAfterEvent)
    {
        // Visits the friend confirmed by the last visit check.
        ReqFriendVisit(visitFriendIdx, FriendVisitAfterEvent);
    }

    public void ReqFriendVisit(long fidx, Action FriendVisitAfterEvent)
    {

        
        // A visit to the player's own account sends nothing.
        if (Singleton<UserInfo>.instance.account.uidx == fidx)
            return;

        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(fidx);
        SendJsonDataObject((int)Cmd.friend_visit, jsonObject);
        // The friend-of-friend list for the same friend is requested alongside, with a null
        // callback. That null replaces any pending ProcessFriendLinkAfterEvent.
        ProtocolMgr.instance.friendProtocol.ReqFriendLink(fidx, null);
        ProcessFriendVisitAfterEvent = FriendVisitAfterEvent;
    }

    public void ReqFriendSNSList(int snsType, Action FriendSNSListAfterEvent)
    {
        if (snsType == 0)
            return;

        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(snsType);
        SendJsonDataObject((int)Cmd.friend_sns_list, jsonObject);

        ProcessFriendSNSListAfterEvent = FriendSNSListAfterEvent;
    }

    public void ReqFriendGiftList(Action FriendGiftListtEvent)
    {
        JSONObject jsonObject = CreateUidxJson();
        SendJsonDataObject((int)Cmd.friend_gift, jsonObject);

        ProcessFriendGiftListAfterEvent = FriendGiftListtEvent;
    }
    #endregion

    #region 긴급구조

    /// <summary>
    /// The help requests below target the visited friend, read from
    /// recievedFriendVisitResult.info.fIdx, plus a structure index. Their answers complete the
    /// StandByMgr entry found by the same command and the index at info[0] of the answer.
    /// </summary>
    public void ReqRevivalCrop(long structureIndex)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.fIdx);
        jsonObject.AddField(structureIndex);        
        SendJsonDataObject((int)Cmd.cropRevival, jsonObject);
    }

    public void ReqRevivalMake(long structureIndex)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.fIdx);
        jsonObject.AddField(structureIndex);
        SendJsonDataObject((int)Cmd.makedRevival, jsonObject);
    }

    /// <summary>
    /// flag is sent as a third value after the structure index.
    /// </summary>
    public void ReqFastBuild(long structureIndex, int flag)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.fIdx);
        jsonObject.AddField(structureIndex);
        jsonObject.AddField(flag);
        SendJsonDataObject((int)Cmd.buildingFastFinish, jsonObject);
    }

    public void ReqFastProduct(long structureIndex)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.fIdx);
        jsonObject.AddField(structureIndex);
        SendJsonDataObject((int)Cmd.cropFastFinish, jsonObject);
    }

    public void ReqFastUnion(long structureIndex)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.fIdx);
        jsonObject.AddField(structureIndex);
        SendJsonDataObject((int)Cmd.makedFastFinish, jsonObject);
    }

    public void ReqFrost(long structureIndex)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(recievedFriendVisitResult.info.fIdx);
        jsonObject.AddField(structureIndex);
        SendJsonDataObject((int)Cmd.buildingFrostStart, jsonObject);
    }

    public void ReqStamp(long structureIndex)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(recievedFriendVisitResult.info.fIdx);
        jsonObject.AddField(structureIndex);
        SendJsonDataObject((int)Cmd.productForAnotherLand, jsonObject);
    }

    /// <summary>
    /// Stamps the player's own structure, so no friend index is sent.
    /// </summary>
    public void ReqSelfStamp(long structureIndex)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(structureIndex);
        SendJsonDataObject((int)Cmd.productForMainLand, jsonObject);
    }

    public void ReqLotto(long structureIndex)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(recievedFriendVisitResult.info.fIdx);
        jsonObject.AddField(structureIndex);
        SendJsonDataObject((int)Cmd.lottoForAnotherLand, jsonObject);
    }

    /// <summary>
    /// The answer's info value is stored in both before the callback runs.
    /// </summary>
    public void ReqBoth(long fidx,Action action)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(fidx);
        SendJsonDataObject((int)Cmd.both, jsonObject);

        ProcessBothAfterEvent = action;
    }

    public void ReqGiftPearl(long fidx,int pearlCount,string ment,Action action) 
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(fidx);
        jsonObject.AddField(pearlCount);
        // The message is encoded as UTF-8 and then Base64 before it is added; for example "hi"
        // becomes bytes 68 69 and the string "aGk=".
        byte[] byteImg = System.Text.Encoding.UTF8.GetBytes(ment);
        jsonObject.AddField(false,System.Convert.ToBase64String(byteImg));
        SendJsonDataObject((int)Cmd.receive_wish_and_pearl, jsonObject);

        ProcessGiftPearlAftierEvent = action;

    }


    #endregion // 긴급구조

    /// <summary>
    /// Overload without a callback. The answer still reloads the structure, and any callback left
    /// in ProcessEachBuildingInfoAfterEvent from an earlier call fires.
    /// </summary>
    public void ReqEachBuildingInfo(long bldgIdx)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.fIdx);
        jsonObject.AddField(bldgIdx);
        SendJsonDataObject((int)Cmd.each_building_info, jsonObject);
    }

    /// <summary>
    /// The answer reloads the structure through ProcessEachBuildingInfo before action runs.
    /// </summary>
    public void ReqEachBuildingInfo(long bldgIdx, Action action)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.fIdx);
        jsonObject.AddField(bldgIdx);
        SendJsonDataObject((int)Cmd.each_building_info, jsonObject);

        ProcessEachBuildingInfoAfterEvent = action;
    }

    public void ReqCloudStampList(long bldgIdx, Action action)
    {
        JSONObject jsonObject = CreateUidxJson();
        // The target land is the player's own in the Main scene and the visited friend's
        // everywhere else.
        if (GlobalSceneController.instance.currentScene == SceneType.Main)
        {
            jsonObject.AddField(Singleton<UserInfo>.instance.account.uidx);        
        }
        else
        {
            jsonObject.AddField(recievedFriendVisitResult.info.fIdx);        
        }

        jsonObject.AddField(bldgIdx);
        SendJsonDataObject((int)Cmd.cloud_list, jsonObject);

        ProcessCloudInfoAfterEvent = action;
    }

    /// <summary>
    /// The answer is dispatched as candy_list, parsed by ProcessCloudStampList, and fires
    /// ProcessCandyInfoAfterEvent.
    /// </summary>
    public void ReqCandyStampList(long bldgIdx, Action action)
    {
        JSONObject jsonObject = CreateUidxJson();
        if (GlobalSceneController.instance.currentScene == SceneType.Main)
        {
            jsonObject.AddField(Singleton<UserInfo>.instance.account.uidx);        
        }
        else
        {
            jsonObject.AddField(recievedFriendVisitResult.info.fIdx);        
        }

        jsonObject.AddField(bldgIdx);
        SendJsonDataObject((int)Cmd.candy_list, jsonObject);

        ProcessCandyInfoAfterEvent = action;
    }

    /// <summary>
    /// The answer completes the StandByMgr entry waiting under time_leap for the index in info[0].
    /// </summary>
    public void ReqTimeLeap(long bldgIdx)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(recievedFriendVisitResult.info.fIdx);
        jsonObject.AddField(bldgIdx);
        SendJsonDataObject((int)Cmd.time_leap, jsonObject);
    }

    public void ReqAlba(long bldgIdx)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(recievedFriendVisitResult.info.fIdx);
        jsonObject.AddField(bldgIdx);

        // Adds a third value chosen from the local alba counter: 2 while normal is at least 1,
        // otherwise 3 while coupon is at least 1, and decrements that counter before any answer
        // arrives. When both are below 1, only two values go out. Example: normal 1 and coupon 2
        // sends 2 and leaves normal 0; the next call sends 3 and leaves coupon 1.
        if (Singleton<UserInfo>.instance.mAlbaCounter.normal >= 1)
        {
            jsonObject.AddField(2);
            Singleton<UserInfo>.instance.mAlbaCounter.normal--;
        }
        else if (Singleton<UserInfo>.instance.mAlbaCounter.coupon >= 1)
        {
            jsonObject.AddField(3);
            Singleton<UserInfo>.instance.mAlbaCounter.coupon--;
        }

        SendJsonDataObject((int)Cmd.arbeit_request, jsonObject);
    }

    /// <summary>
    /// The answer completes the waiting arbeit_response entry and removes the player's alba record
    /// for bldgIdx.
    /// </summary>
    public void ResponseAlba(long bldgIdx,int status)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(bldgIdx);
        jsonObject.AddField(status);

        SendJsonDataObject((int)Cmd.arbeit_response, jsonObject);
    }

    /// <summary>
    /// The answer completes the waiting arbeit_msg entry and removes the player's alba record for
    /// that structure before action runs.
    /// </summary>
    public void ReqAlbaMessage(long userID, long bID,string postText, Action action)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(userID);
        jsonObject.AddField(bID);
        jsonObject.AddField(false, postText);

        SendJsonDataObject((int)Cmd.arbeit_msg, jsonObject);
        ProcessAlbaMessageEvent = action;
    }

    public void ReqFriendFavorite(long fidx,int type, Action FriendFavorite)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(fidx);
        //0 일때 관심 1일때 해제
        jsonObject.AddField(type);
        SendJsonDataObject((int)Cmd.friend_favorite, jsonObject);
        ProecessFriendFavorite = FriendFavorite;
    }

    /// <summary>
    /// Registers the callback before sending; the callback stays registered after the answer has
    /// been handled.
    /// </summary>
    public void ReqCheckIsVisitableFriend(long fidx, Action<bool> VisitableFriend)
    {
        JSONObject jsonObject = CreateUidxJson();
        jsonObject.AddField(fidx);
        ProcessCheckVisitableFriendEvent = VisitableFriend;
        SendJsonDataObject((int)Cmd.friend_visitable, jsonObject);
    }
        
    #region process protocol

    /// <summary>
    /// Rebuilds recievedFriendInfo from the optional info, memo and hero sections. Names beginning
    /// with an underscore are replaced by a fixed localized text, as in every parser below. Each
    /// hero row writes into recievedFriendInfo's hero fields, so the last row's values remain,
    /// while recievedFriendHero only takes its length from the row count.
    /// </summary>
    private void ProcessFriendInfo(JSONObject jsonObject){
        recievedFriendInfo = new UserInfo.FriendInfo();
        if (!JSONObject.IsNull(jsonObject["info"]))
        {
            recievedFriendInfo.fIdx = jsonObject["info"][0].ln;
            recievedFriendInfo.name = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][1].str).ToString();
            if (recievedFriendInfo.name.StartsWith("_"))
            {
                recievedFriendInfo.name = Singleton<LanguageMgr>.instance.GetEtc(50669).explanation;
            }
            recievedFriendInfo.level = (int)jsonObject["info"][2].ln;
            recievedFriendInfo.both = (int)jsonObject["info"][3].ln;
			recievedFriendInfo.loginTime = (int)jsonObject["info"][4].ln;
        }
        
        if (!JSONObject.IsNull(jsonObject["memo"]))
        {
            recievedFriendInfo.memo = Singleton<UserInfo>.instance.UTFDecode(jsonObject["memo"][0].str).ToString();
        }

        if (!JSONObject.IsNull(jsonObject["hero"]))
        {
            int heroCount = jsonObject["hero"].list.Count;
            recievedFriendHero = new UserInfo.HeroInfo[heroCount];
            for (int i = 0; i < heroCount; i++)
            {
                recievedFriendInfo.hIdx = jsonObject["hero"][i][0].ln;
                recievedFriendInfo.type = (int)jsonObject["hero"][i][1].ln;
                recievedFriendInfo.atk = (int)jsonObject["hero"][i][2].ln;
                recievedFriendInfo.def = (int)jsonObject["hero"][i][3].ln;
                recievedFriendInfo.helmetType = (int)jsonObject["hero"][i][4].ln;
                recievedFriendInfo.armorType = (int)jsonObject["hero"][i][5].ln;
                recievedFriendInfo.weaponType = (int)jsonObject["hero"][i][6].ln;
            }
        }
    }


    /// <summary>
    /// Row layout: fIdx, name, level, both, memo, hIdx, type, atk, def, helmet, armor, weapon and
    /// loginTime at positions 0 to 12. Rows for the player's own account are dropped.
    /// </summary>
    private void ProcessFriendSearch(JSONObject jsonObject) {
        recievedFriendSearchResult = new List<UserInfo.FriendInfo>();
        if (!JSONObject.IsNull(jsonObject["info"])) {
            int count = jsonObject["info"].list.Count;
            UserInfo.FriendInfo info;
            for (int i = 0; i < count; ++i) {
                if (Singleton<UserInfo>.instance.account.uidx != ((int)jsonObject["info"][i][0].ln))
                {
                    info = new UserInfo.FriendInfo();
                    info.fIdx = jsonObject["info"][i][0].ln;
                    info.name = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][i][1].str).ToString();
                    if (info.name.StartsWith("_"))
                    {
                        info.name = Singleton<LanguageMgr>.instance.GetEtc(50669).explanation;
                    }
                    info.level = (int)jsonObject["info"][i][2].ln;
                    info.both = (int)jsonObject["info"][i][3].ln;
                    info.memo = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][i][4].str).ToString();
                    info.hIdx = (int)jsonObject["info"][i][5].ln;
                    info.type = (int)jsonObject["info"][i][6].ln;
                    info.atk = (int)jsonObject["info"][i][7].ln;
                    info.def = (int)jsonObject["info"][i][8].ln;
                    info.helmetType= (int)jsonObject["info"][i][9].ln;
                    info.armorType= (int)jsonObject["info"][i][10].ln;
                    info.weaponType= (int)jsonObject["info"][i][11].ln;
					info.loginTime = (int)jsonObject["info"][i][12].ln;

                    Debug.Log("loginTime : " + info.loginTime);
					      
                    recievedFriendSearchResult.Add(info);
                }
            }
        }
    }

    /// <summary>
    /// Empties UserInfo.fofList first, so an answer without info leaves it empty. This layout has
    /// no hIdx: type sits at position 5 and loginTime at 11, one earlier than in the search layout.
    /// </summary>
    private void ProcessFriendLink(JSONObject jsonObject) {
        Singleton<UserInfo>.instance.fofList.Clear();
        
        if (!JSONObject.IsNull(jsonObject["info"])) {
            int count = jsonObject["info"].list.Count;
            UserInfo.FriendInfo info;
            for (int i = 0; i < count; ++i) {
                info = new UserInfo.FriendInfo();
                info.fIdx = jsonObject["info"][i][0].ln;
                info.name = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][i][1].str).ToString();
                if (info.name.StartsWith("_"))
                {
                    info.name = Singleton<LanguageMgr>.instance.GetEtc(50669).explanation;
                }
                info.level = (int)jsonObject["info"][i][2].ln;
                info.both = (int)jsonObject["info"][i][3].ln;
                info.memo = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][i][4].str).ToString();
                info.type = (int)jsonObject["info"][i][5].ln;
                info.atk = (int)jsonObject["info"][i][6].ln;
                info.def = (int)jsonObject["info"][i][7].ln;
                info.helmetType= (int)jsonObject["info"][i][8].ln;
                info.armorType= (int)jsonObject["info"][i][9].ln;
                info.weaponType= (int)jsonObject["info"][i][10].ln;
                info.loginTime = (int)jsonObject["info"][i][11].ln;
                Singleton<UserInfo>.instance.AddFofInfo(info);
            }
        }
    }

    /// <summary>
    /// Uses the following-list row layout and replaces UserInfo.blockList with the rows whose fIdx
    /// is above 0; that list object is the same one held by recievedFollowingListResult.
    /// </summary>
    private void ProcessBlockList(JSONObject jsonObject)
    {
        recievedFollowingListResult = new List<UserInfo.FriendInfo>();

        if (!JSONObject.IsNull(jsonObject["info"]))
        {
            int count = jsonObject["info"].list.Count;
            UserInfo.FriendInfo info;         

            for (int i = 0; i < count; ++i)
            {
        
                info = SetFollowingData(jsonObject["info"][i]);
                if (info.fIdx > 0)
                    recievedFollowingListResult.Add(info);

            }
            
        }
        Singleton<UserInfo>.instance.blockList = recievedFollowingListResult;
    }

    /// <summary>
    /// Builds a new list and hands that same object to UserInfo.followingList, so later changes
    /// through either field are seen by both. Rows that SetFollowingData skips come back with fIdx
    /// 0 and are dropped by the test below.
    /// </summary>
    private void ProcessFollowingList(JSONObject jsonObject)
    {
        recievedFollowingListResult = new List<UserInfo.FriendInfo>();
        if (!JSONObject.IsNull(jsonObject["info"]))
        {
            int count = jsonObject["info"].list.Count;
            UserInfo.FriendInfo info;         
            
            for (int i = 0; i < count; ++i)
            {
                info = SetFollowingData(jsonObject["info"][i]); 
                if (info.fIdx > 0)
                    recievedFollowingListResult.Add(info);
                
            }                        
        }
        Singleton<UserInfo>.instance.followingList = recievedFollowingListResult;
    }

    /// <summary>
    /// Reads the 23-position following row into a new FriendInfo. When the comparison with the
    /// player's uidx does not pass, it returns a FriendInfo with default fields, and callers
    /// discard it by testing fIdx &gt; 0.
    /// </summary>
    private UserInfo.FriendInfo SetFollowingData(JSONObject jsonObject)
    {
        UserInfo.FriendInfo info = new UserInfo.FriendInfo();

        if (Singleton<UserInfo>.instance.account.uidx != ((int)jsonObject.ln))
        {
            info.fIdx = jsonObject[0].ln;
            info.name = Singleton<UserInfo>.instance.UTFDecode(jsonObject[1].str).ToString();
            if (info.name.StartsWith("_"))
            {
                info.name = Singleton<LanguageMgr>.instance.GetEtc(50669).explanation;
            }
            info.level = (int)jsonObject[2].ln;
            info.both = (int)( jsonObject[3].ln);
            info.point = (int)jsonObject[4].ln;
            info.connectTime = (int)jsonObject[5].ln;
            info.memo = Singleton<UserInfo>.instance.UTFDecode(jsonObject[6].str).ToString();
            info.hIdx = jsonObject[7].ln;
            info.type = (int)jsonObject[8].ln;
            info.atk = (int)jsonObject[9].ln;
            info.def = (int)jsonObject[10].ln;
            info.helmetType= (int)jsonObject[11].ln;
            info.armorType= (int)jsonObject[12].ln;
            info.weaponType= (int)jsonObject[13].ln;
            info.heartbox = (int)jsonObject[14].ln;
            info.didBattleTime = (int)jsonObject[15].ln;

            info.kakaoId =  Singleton<UserInfo>.instance.UTFDecode(jsonObject[16].str).ToString();
            info.kakaoStatus = (int)jsonObject[17].ln;

            info.u_sp =  (int)jsonObject[18].ln;
            info.i_grade =  (int)jsonObject[19].ln;
            info.u_grade =  (int)jsonObject[20].ln;
            info.favorite =  (int)jsonObject[21].ln;
            // Position 22 is the last one read, so each row must hold at least 23 values.
            info.loginTime = (int)jsonObject[22].ln;
        }

        return info;
    }

    /// <summary>
    /// Parses rows shared by friend_list, block_list and the random lists, skipping the player's
    /// own account. kakaoId is read only from rows with more than 13 values, and an empty id
    /// becomes "0". Where the rows end up depends on type; when the info section is missing,
    /// nothing is merged into UserInfo.
    /// </summary>
    private void ProcessFriendList(JSONObject jsonObject, FriendDataListAddType type)
    {
        recievedFriendListResult = new List<UserInfo.FriendInfo>();

        if (!JSONObject.IsNull(jsonObject["info"]))
        {
            int count = jsonObject["info"].list.Count;
            UserInfo.FriendInfo info;



            for (int i = 0; i < count; ++i)
            {           
                if (Singleton<UserInfo>.instance.account.uidx != ((int)jsonObject["info"][i][0].ln))
                {
                    info = new UserInfo.FriendInfo();
                    info.fIdx = jsonObject["info"][i][0].ln;
                    info.name = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][i][1].str).ToString();
                    if (info.name.StartsWith("_"))
                    {
                        info.name = Singleton<LanguageMgr>.instance.GetEtc(50669).explanation;
                    }
                    info.level = (int)jsonObject["info"][i][2].ln;
                    info.both = (int)jsonObject["info"][i][3].ln;
                    info.memo = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][i][4].str).ToString();
                    info.hIdx = (int)jsonObject["info"][i][5].ln;
                    info.type = (int)jsonObject["info"][i][6].ln;
                    info.atk = (int)jsonObject["info"][i][7].ln;
                    info.def = (int)jsonObject["info"][i][8].ln;
                    info.helmetType= (int)jsonObject["info"][i][9].ln;
                    info.armorType= (int)jsonObject["info"][i][10].ln;
                    info.weaponType= (int)jsonObject["info"][i][11].ln;
                    info.didBattleTime = (int)jsonObject["info"][i][12].ln;
                    // Rows with 13 or fewer values keep the default kakaoId.
                    if(jsonObject["info"][i].list.Count > 13){
                        if (!string.IsNullOrEmpty(jsonObject["info"][i][13].str))
                        {
                            info.kakaoId = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][i][13].str).ToString();
                        }
                        else
                        {
                            info.kakaoId = "0";
                        }
                    }

					info.loginTime = (int)jsonObject["info"][i][14].ln;

                    recievedFriendListResult.Add(info);
                }
            }
            // random has no case here, so those rows stay only in recievedFriendListResult.
            switch(type){
                case FriendDataListAddType.follower:
                    Singleton<UserInfo>.instance.AddFollowerList(recievedFriendListResult);
                    break;
                case FriendDataListAddType.block:
                    Singleton<UserInfo>.instance.blockList.AddRange(recievedFriendListResult);
                    break;
            }
        }
    }

    /// <summary>
    /// Clears UserInfo's best-friend list first, then adds each row that is not the player through
    /// AddBestFriendList, in answer order. kakaoId is decoded and then set again, with "0" for an
    /// empty id; loginTime comes from position 14.
    /// </summary>
    private void ProcessBestFriendList(JSONObject jsonObject)
    {
        recievedBestFriendListResult = null;
        recievedBestFriendListResult = new List<UserInfo.FriendInfo>();
        Singleton<UserInfo>.instance.ClearBestFriendList();

        if (!JSONObject.IsNull(jsonObject["info"]))
        {
            int count = jsonObject["info"].list.Count;
            UserInfo.FriendInfo info;

            for (int i = 0; i < count; ++i)
            {
                if (Singleton<UserInfo>.instance.account.uidx != ((int)jsonObject["info"][i][0].ln))
                {
                    info = new UserInfo.FriendInfo();
                    info.fIdx = jsonObject["info"][i][0].ln;
                    info.name = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][i][1].str).ToString();
                    if (info.name.StartsWith("_"))
                    {
                        info.name = Singleton<LanguageMgr>.instance.GetEtc(50669).explanation;
                    }
                    info.level = (int)jsonObject["info"][i][2].ln;
                    info.both = (int)jsonObject["info"][i][3].ln;
                    info.memo = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][i][4].str).ToString();
                    info.hIdx = (int)jsonObject["info"][i][5].ln;
                    info.type = (int)jsonObject["info"][i][6].ln;
                    info.atk = (int)jsonObject["info"][i][7].ln;
                    info.def = (int)jsonObject["info"][i][8].ln;
                    info.helmetType = (int)jsonObject["info"][i][9].ln;
                    info.armorType = (int)jsonObject["info"][i][10].ln;
                    info.weaponType = (int)jsonObject["info"][i][11].ln;
                    info.didBattleTime = (int)jsonObject["info"][i][12].ln;
                    info.kakaoId = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][i][13].str).ToString();

                    if (!string.IsNullOrEmpty(jsonObject["info"][i][13].str))
                    {
                        info.kakaoId = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][i][13].str).ToString();
                    }
                    else
                    {
                        info.kakaoId = "0";
                    }

					info.loginTime = (int)jsonObject["info"][i][14].ln;

                    Singleton<UserInfo>.instance.AddBestFriendList(info);
                }
            }
        }
    }

    /// <summary>
    /// Parses one page of the lately visited list. An empty page sets
    /// UserInfo.finishLoadLatelyVisitList; otherwise the page is appended and LoadLatelyVisitList
    /// gets the fIdx of the last entry of the whole list. Example: after pages of 20 and 5 entries,
    /// it gets the fIdx of entry 25. A missing info section does neither.
    /// </summary>
    private void ProcessLatelyVisitList(JSONObject jsonObject)
    {
        recievedLatelyVisitListResult = null;
        recievedLatelyVisitListResult = new List<UserInfo.FriendInfo>();

        if (!JSONObject.IsNull(jsonObject["info"]))
        {
            int count = jsonObject["info"].list.Count;
            UserInfo.FriendInfo info;

            for (int i = 0; i < count; ++i)
            {
                if (Singleton<UserInfo>.instance.account.uidx != ((int)jsonObject["info"][i][0].ln))
                {
                    info = new UserInfo.FriendInfo();
                    info.fIdx = jsonObject["info"][i][0].ln;
                    info.name = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][i][1].str).ToString();
                    if (info.name.StartsWith("_"))
                    {
                        info.name = Singleton<LanguageMgr>.instance.GetEtc(50669).explanation;
                    }
                    info.level = (int)jsonObject["info"][i][2].ln;
                    info.both = (int)jsonObject["info"][i][3].ln;
                    info.memo = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][i][4].str).ToString();
                    info.hIdx = (int)jsonObject["info"][i][5].ln;
                    info.type = (int)jsonObject["info"][i][6].ln;
                    info.atk = (int)jsonObject["info"][i][7].ln;
                    info.def = (int)jsonObject["info"][i][8].ln;
                    info.helmetType = (int)jsonObject["info"][i][9].ln;
                    info.armorType = (int)jsonObject["info"][i][10].ln;
                    info.weaponType = (int)jsonObject["info"][i][11].ln;
                    info.didBattleTime = (int)jsonObject["info"][i][12].ln;

                    if (!string.IsNullOrEmpty(jsonObject["info"][i][13].str))
                    {
                        info.kakaoId = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][i][13].str).ToString();
                    }
                    else
                    {
                        info.kakaoId = "0";
                    }



                    recievedLatelyVisitListResult.Add(info);
                }
            }

            // A page that held only the player's own row also counts as empty.
            if (recievedLatelyVisitListResult.Count == 0)
            {
                Singleton<UserInfo>.instance.finishLoadLatelyVisitList = true;
            }
            else
            {
                Singleton<UserInfo>.instance.AddLatelyVisitList(recievedLatelyVisitListResult);
                Singleton<UserInfo>.instance.LoadLatelyVisitList(Singleton<UserInfo>.instance.latelyVisitList[Singleton<UserInfo>.instance.latelyVisitList.Count - 1].fIdx);
            }
        }
    }

    /// <summary>
    /// Same paging as ProcessLatelyVisitList, for the lately accessed list: an empty page sets
    /// finishLoadLatelyAccessList, and a non-empty one is appended and passes the last entry's fIdx
    /// to LoadLatelyAccessList.
    /// </summary>
    private void ProcessLatelyAccessList(JSONObject jsonObject)
    {
        
        recievedLatelyAccessListResult = null;
        recievedLatelyAccessListResult = new List<UserInfo.FriendInfo>();
        
        if (!JSONObject.IsNull(jsonObject["info"]))
        {
            int count = jsonObject["info"].list.Count;
            UserInfo.FriendInfo info;
            
            for (int i = 0; i < count; ++i)
            {
                if (Singleton<UserInfo>.instance.account.uidx != ((int)jsonObject["info"][i][0].ln))
                {
                    info = new UserInfo.FriendInfo();
                    info.fIdx = jsonObject["info"][i][0].ln;
                    info.name = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][i][1].str).ToString();
                    if (info.name.StartsWith("_"))
                    {
                        info.name = Singleton<LanguageMgr>.instance.GetEtc(50669).explanation;
                    }
                    info.level = (int)jsonObject["info"][i][2].ln;
                    info.both = (int)jsonObject["info"][i][3].ln;
                    info.memo = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][i][4].str).ToString();
                    info.hIdx = (int)jsonObject["info"][i][5].ln;
                    info.type = (int)jsonObject["info"][i][6].ln;
                    info.atk = (int)jsonObject["info"][i][7].ln;
                    info.def = (int)jsonObject["info"][i][8].ln;
                    info.helmetType= (int)jsonObject["info"][i][9].ln;
                    info.armorType= (int)jsonObject["info"][i][10].ln;
                    info.weaponType= (int)jsonObject["info"][i][11].ln;
                    info.didBattleTime = (int)jsonObject["info"][i][12].ln;

                    if (!string.IsNullOrEmpty(jsonObject["info"][i][13].str))
                    {
                        info.kakaoId = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][i][13].str).ToString();
                    }
                    else
                    {
                        info.kakaoId = "0";
                    }

                    

                    recievedLatelyAccessListResult.Add(info);
                }
            }

            if (recievedLatelyAccessListResult.Count == 0)
            {
                Singleton<UserInfo>.instance.finishLoadLatelyAccessList = true;
            }
            else
            {
                Singleton<UserInfo>.instance.AddLatelyAccessList(recievedLatelyAccessListResult);
                Singleton<UserInfo>.instance.LoadLatelyAccessList(Singleton<UserInfo>.instance.latelyAccessList[Singleton<UserInfo>.instance.latelyAccessList.Count - 1].fIdx);
            }
        }
    }

    /// <summary>
    /// Works in two passes. Info rows create one entry per friend with no heroes; then each hero
    /// row is attached to the entry whose fIdx matches its first value. Finally, the whole list
    /// goes to UserInfo.SetFriendsHeroData.
    /// </summary>
    private void ProcessFriendHeroList(JSONObject jsonObject) {
        recievedFriendHeroListResult = new List<FriendHeroListResult>();
        if (!JSONObject.IsNull(jsonObject["info"])) {
            int count = jsonObject["info"].list.Count;
            FriendHeroListResult result;
            for (int i = 0; i < count; ++i) {
                result = new FriendHeroListResult();
                result.info.fIdx = ((int)jsonObject["info"][i][0].ln);
                result.info.name = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][i][1].str).ToString();
                if (result.info.name.StartsWith("_")) {
                    EtcLocale data = Singleton<LanguageMgr>.instance.GetEtc(50669);
                    result.info.name = data.explanation;
                }
                result.info.level = (int)jsonObject["info"][i][2].ln;
                recievedFriendHeroListResult.Add(result);
            }
        }

        if (!JSONObject.IsNull(jsonObject["hero"])) {
            int count = jsonObject["hero"].list.Count;
            for (int i = 0; i < count; ++i) {
                // FriendHeroListResult is a struct, so Find returns a copy. A hero row with no
                // matching friend yields the default value, whose fIdx is 0, and that row is
                // skipped.
                FriendHeroListResult result = recievedFriendHeroListResult.Find(( hr ) => hr.info.fIdx == jsonObject["hero"][i][0].ln  );
                if (result.info.fIdx > 0) {
                    // The copy is removed and re-added after editing, which moves that friend to
                    // the end of the list.
                    recievedFriendHeroListResult.Remove(result);

                    // The first hero row for a friend creates the two-slot array and fills slot 0.
                    // Any later row writes slot 1, so a third row replaces the second.
                    if (result.heros == null) {
                        result.heros = new UserInfo.HeroInfo[2];
                        result.heros[0] = new UserInfo.HeroInfo();
                        result.heros[0].hIdx = jsonObject["hero"][i][1].ln;
                        result.heros[0].type = (int)jsonObject["hero"][i][2].ln;
                        result.heros[0].atk = (int)jsonObject["hero"][i][3].ln;
                        result.heros[0].def = (int)jsonObject["hero"][i][4].ln;
                        result.heros[0].helmetType= (int)jsonObject["hero"][i][5].ln;
                        result.heros[0].armorType= (int)jsonObject["hero"][i][6].ln;
                        result.heros[0].weaponType= (int)jsonObject["hero"][i][7].ln;
                    }
                    else {
                        result.heros[1] = new UserInfo.HeroInfo();
                        result.heros[1].hIdx = jsonObject["hero"][i][1].ln;
                        result.heros[1].type = (int)jsonObject["hero"][i][2].ln;
                        result.heros[1].atk = (int)jsonObject["hero"][i][3].ln;
                        result.heros[1].def = (int)jsonObject["hero"][i][4].ln;
                        result.heros[1].helmetType= (int)jsonObject["hero"][i][5].ln;
                        result.heros[1].armorType= (int)jsonObject["hero"][i][6].ln;
                        result.heros[1].weaponType= (int)jsonObject["hero"][i][7].ln;
                    }

                    recievedFriendHeroListResult.Add(result);
                }
            }
        }

        Singleton<UserInfo>.instance.SetFriendsHeroData(recievedFriendHeroListResult);
    }

    /// <summary>
    /// Resets recievedFriendVisitResult and UserInfo.boardMsgInfo, then fills them section by
    /// section from the visit answer. It also updates the server time, the alba counters,
    /// UserInfo.Alba_MasterList and newMessageCount. Absent sections leave their collections empty.
    /// </summary>
    private void ProcessFriendVisit(JSONObject jsonObject) {
        recievedFriendVisitResult = new FriendVisitResult();
        recievedFriendVisitResult.info = new UserInfo.FriendInfo();
        recievedFriendVisitResult.building = new List<UserInfo.BuildingInfo>();
        recievedFriendVisitResult.products = new Dictionary<long, UserInfo.ProductInfo>();
        recievedFriendVisitResult.heros = new List<UserInfo.HeroInfo>();
        recievedFriendVisitResult.workers = new List<UserInfo.WorkerInfo>();
        recievedFriendVisitResult.stamp = new List<KeyValuePair<long, SignBase.SignInfo>>();
        recievedFriendVisitResult.Alba_SlaveList = new Dictionary<long, int>();
        Singleton<UserInfo>.instance.boardMsgInfo = new List<UserInfo.BoardMsgInfo>();

        if (!JSONObject.IsNull(jsonObject["info"])) {
            recievedFriendVisitResult.info.fIdx = jsonObject["info"][0].ln;
            recievedFriendVisitResult.info.name = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][1].str).ToString();
            if (recievedFriendVisitResult.info.name.StartsWith("_"))
            {
                recievedFriendVisitResult.info.name = Singleton<LanguageMgr>.instance.GetEtc(50669).explanation;
            }
            recievedFriendVisitResult.info.level = (int)jsonObject["info"][2].ln;
            recievedFriendVisitResult.info.both = (int)jsonObject["info"][3].ln;
            recievedFriendVisitResult.info.point = (int)jsonObject["info"][4].ln;
            recievedFriendVisitResult.info.connectTime = (int)jsonObject["info"][5].ln;
            recievedFriendVisitResult.info.memo = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][6].str).ToString();
            recievedFriendVisitResult.info.hIdx = jsonObject["info"][7].ln;
            recievedFriendVisitResult.info.type = (int)jsonObject["info"][8].ln;
            recievedFriendVisitResult.info.atk = (int)jsonObject["info"][9].ln;
            recievedFriendVisitResult.info.def = (int)jsonObject["info"][10].ln;
            recievedFriendVisitResult.info.helmetType= (int)jsonObject["info"][11].ln;
            recievedFriendVisitResult.info.armorType= (int)jsonObject["info"][12].ln;
            recievedFriendVisitResult.info.weaponType= (int)jsonObject["info"][13].ln;
            recievedFriendVisitResult.info.heartbox = (int)jsonObject["info"][14].ln;
            recievedFriendVisitResult.info.didBattleTime = (int)jsonObject["info"][15].ln;
            recievedFriendVisitResult.info.tech = (int)jsonObject["info"][16].ln;
			recievedFriendVisitResult.info.loginTime = (int)jsonObject["info"][17].ln;
        }

        // miniprofile and time are tested with != null rather than JSONObject.IsNull.
        if (jsonObject["miniprofile"] != null)
        { 
            recievedFriendVisitResult.miniProfilePicIndex = (int)jsonObject["miniprofile"].ln;
        }

        if (jsonObject["time"] != null)
        {
            Singleton<UserInfo>.instance.SetServerTime(jsonObject["time"].ln);
        }
		
        // An empty kuid becomes "0".
        if (!string.IsNullOrEmpty(jsonObject["kuid"][0].str)) {
            recievedFriendVisitResult.info.kakaoId =  Singleton<UserInfo>.instance.UTFDecode(jsonObject["kuid"][0].str).ToString();
        }
        else {
            recievedFriendVisitResult.info.kakaoId = "0" ;
        }

        // One counter per spot type, all starting at 0.
        recievedFriendVisitResult.actionCountList = new int[(int)ESpotType.Count];
        for (int i = 0; i < recievedFriendVisitResult.actionCountList.Length; ++i) {
            recievedFriendVisitResult.actionCountList[i] = 0;
        }

		if (!JSONObject.IsNull(jsonObject["action"])) {
			int actionCount = jsonObject["action"].list.Count;
			for (int i = 0; i < actionCount; ++i) {
				// Action ids in the answer are one-based: id 1 fills slot 0, and id 3 fills slot
				// 2.
				int action = (int)jsonObject["action"][i][0].ln - 1;
				int count = (int)jsonObject["action"][i][1].ln;
				
                recievedFriendVisitResult.actionCountList[action] = count;
			}
		}

        // The Alba slot is taken from the player's own daily count, replacing any value sent for
        // it.
        recievedFriendVisitResult.actionCountList[(int)ESpotType.Alba] = Singleton<UserInfo>.instance.GetTodayAlbaCount();

        if (!JSONObject.IsNull(jsonObject["building"])) {
            int count = jsonObject["building"].list.Count;
            UserInfo.BuildingInfo info;
            for (int i = 0; i < count; ++i) {
                info = new UserInfo.BuildingInfo();
                info.srvbldgIdx = jsonObject["building"][i][0].ln;
                info.type = (int)jsonObject["building"][i][1].ln;
                info.tech = (int)jsonObject["building"][i][2].ln;
                // Positions 3 and 4 become the x and z of the building position, with y at 0.
                info.position = new Vector3((float)jsonObject["building"][i][3].ln, 0.0f, (float)jsonObject["building"][i][4].ln);
                info.finishTime = (int)jsonObject["building"][i][5].ln;
                // Only rows with at least eight values carry the owner fidx and friendID at
                // positions 6 and 7.
                if (jsonObject["building"][i].list.Count > 7)
                {
                    info.fidx = jsonObject["building"][i][6].ln;
                    info.friendID = Singleton<UserInfo>.instance.UTFDecode(jsonObject["building"][i][7].str).ToString();
                }
                else
                {
                    Debug.Log(info.srvbldgIdx + " List count small than 7");
                }
                recievedFriendVisitResult.building.Add(info);
            }
        }

        if (!JSONObject.IsNull(jsonObject["crop"])) {
            int count = jsonObject["crop"].list.Count;
            UserInfo.ProductInfo info;
            for (int i = 0; i < count; ++i) {
                info = new UserInfo.ProductInfo();
                info.bldgIdx = jsonObject["crop"][i][0].ln;
                info.type = (int)jsonObject["crop"][i][1].ln;
                info.finishTime = (int)jsonObject["crop"][i][2].ln;
                info.decayTime = (int)jsonObject["crop"][i][3].ln;
                
                // If a building index repeats, the first row is kept. Crop rows are read before
                // made rows, so a crop entry wins.
                if (!recievedFriendVisitResult.products.ContainsKey(info.bldgIdx)) {
                    recievedFriendVisitResult.products.Add(info.bldgIdx, info);
                }
            }
        }

        if (!JSONObject.IsNull(jsonObject["made"])) {
            int count = jsonObject["made"].list.Count;
            UserInfo.ProductInfo info;
            for (int i = 0; i < count; ++i) {
                info = new UserInfo.ProductInfo();
                info.bldgIdx = jsonObject["made"][i][0].ln;
                info.type = (int)jsonObject["made"][i][1].ln;
                info.finishTime = (int)jsonObject["made"][i][2].ln;
				// Made rows take decayTime from position 4; position 3 is not read.
				info.decayTime = (int)jsonObject["made"][i][4].ln;
                
                if (!recievedFriendVisitResult.products.ContainsKey(info.bldgIdx)) {
                    recievedFriendVisitResult.products.Add(info.bldgIdx, info);
                }
            }
        }

        if (!JSONObject.IsNull(jsonObject["hero"])) {
            int count = jsonObject["hero"].list.Count;
            UserInfo.HeroInfo info;
            for (int i = 0; i < count; ++i) {
                info = new UserInfo.HeroInfo();
                info.hIdx = jsonObject["hero"][i][0].ln;
                info.type = (int)jsonObject["hero"][i][1].ln;
                info.atk = (int)jsonObject["hero"][i][2].ln;
                info.def = (int)jsonObject["hero"][i][3].ln;
                info.helmetType= (int)jsonObject["hero"][i][4].ln;
                info.armorType= (int)jsonObject["hero"][i][5].ln;
                info.weaponType= (int)jsonObject["hero"][i][6].ln;

                recievedFriendVisitResult.heros.Add(info);
            }
        }
		
        if (!JSONObject.IsNull(jsonObject["worker"])) {
            int count = jsonObject["worker"].list.Count;
            for (int i = 0; i < count; ++i) {
                UserInfo.WorkerInfo info = new UserInfo.WorkerInfo((int)jsonObject["worker"][i][0].ln, (int)jsonObject["worker"][i][1].ln);
                recievedFriendVisitResult.workers.Add(info);
            }
        }
		
        if (!JSONObject.IsNull(jsonObject["stamp"])) {
            int count = jsonObject["stamp"].list.Count;
            KeyValuePair<long, SignBase.SignInfo> info;
            for (int i = 0; i < count; ++i) {
                // An optional fourth value is passed to SignInfo, defaulting to 0 for rows with
                // three values.
                info = new KeyValuePair<long, SignBase.SignInfo>(jsonObject["stamp"][i][0].ln, new SignBase.SignInfo(jsonObject["stamp"][i][1].ln, null, Singleton<UserInfo>.instance.UTFDecode(jsonObject["stamp"][i][2].str).ToString(), (jsonObject["stamp"][i].list.Count > 3) ? jsonObject["stamp"][i][3].ln : 0));
                recievedFriendVisitResult.stamp.Add(info);
            }
        }

        if (!JSONObject.IsNull(jsonObject["cloudstamp"])) {
            int count = jsonObject["cloudstamp"].list.Count;
            KeyValuePair<long, SignBase.SignInfo> info;
            for (int i = 0; i < count; ++i) {
                // Cloudstamp rows are appended to the same stamp list as ordinary stamps.
                info = new KeyValuePair<long, SignBase.SignInfo>(jsonObject["cloudstamp"][i][0].ln, new SignBase.SignInfo(jsonObject["cloudstamp"][i][1].ln, null, Singleton<UserInfo>.instance.UTFDecode(jsonObject["cloudstamp"][i][2].str).ToString(), (jsonObject["cloudstamp"][i].list.Count > 3) ? jsonObject["cloudstamp"][i][3].ln : 0));
                recievedFriendVisitResult.stamp.Add(info);
            }
        }

        if (!JSONObject.IsNull(jsonObject["alba_able"]))
        {
            // SetAlbaCounter receives the whole answer, not just the alba_able section.
            Singleton<UserInfo>.instance.SetAlbaCounter(jsonObject);
            
        }

        if (!JSONObject.IsNull(jsonObject["my_alba_master"]))
        {


            // The player's alba master list is cleared and rebuilt from this answer; CheckAlba
            // later reads it by position.
            Singleton<UserInfo>.instance.Alba_MasterList.Clear();
            int count = jsonObject["my_alba_master"].list.Count;
            
            for (int i = 0; i < count; ++i)
            {                
                Singleton<UserInfo>.instance.Alba_MasterList.Add(new UserInfo.AlbaMasterInfo(
                    jsonObject["my_alba_master"][i][0].ln,
                    (int)jsonObject["my_alba_master"][i][1].ln,
                    jsonObject["my_alba_master"][i][2].ln,
                    jsonObject["my_alba_master"][i][3].ln));
            }
        }

        if (!JSONObject.IsNull(jsonObject["alba_slave"]))
        {
            int count = jsonObject["alba_slave"].list.Count;

            for (int i = 0; i < count; ++i)
            {
                // A repeated slave key keeps its first value.
                if(!recievedFriendVisitResult.Alba_SlaveList.ContainsKey(jsonObject["alba_slave"][i][0].ln))
                {
                    recievedFriendVisitResult.Alba_SlaveList.Add(
                        jsonObject["alba_slave"][i][0].ln,
                        (int)jsonObject["alba_slave"][i][1].ln);
                }
            }
        }

        if(jsonObject["sboard_msg_cnt"] != null)
        {
            // The loop count comes from sboard_msg_cnt, not from the length of sboard_msg.
            int count = (int)jsonObject["sboard_msg_cnt"].ln;
            Debug.LogWarning(count);

            if(jsonObject["sboard_msg"] != null)
            {
                for (int i = 0; i < count; ++i)
                {
                    UserInfo.BoardMsgInfo info = new UserInfo.BoardMsgInfo();
                    info.idx = jsonObject["sboard_msg"][i][0].ln;
                    info.text = Singleton<UserInfo>.instance.UTFDecode(jsonObject["sboard_msg"][i][1].str);
                    Singleton<UserInfo>.instance.boardMsgInfo.Add(info);
                }
            }
        }

        if(jsonObject["new_message_cnt"]!=null)
        {
            // Copied only when the answer carries the field; otherwise the previous count stays.
            Singleton<UserInfo>.instance.newMessageCount = (int)jsonObject["new_message_cnt"].ln;
        }
        

    }
    #region KakaoProtocol

    /// <summary>
    /// Joins the first value of each row of info[0] into one string, each followed by a comma, so
    /// ids 11 and 22 give "11,22,". Spaces and square brackets are then stripped.
    /// </summary>
    private void ProcessFriendSNSList(JSONObject jsonObject)
    {
        recievedFriendSNSListResult = string.Empty;
        if (!JSONObject.IsNull(jsonObject["info"]))
        {
            if(!JSONObject.IsNull(jsonObject["info"][0]))
            {
                Debug.Log("Count" + jsonObject["info"][0].list.Count);
                for (int i = 0; i < jsonObject["info"][0].list.Count; i++)
                {
                    recievedFriendSNSListResult += jsonObject["info"][0][i][0].ln.ToString();
                    recievedFriendSNSListResult += ",";
                }

                //Set Remove value
                recievedFriendSNSListResult = recievedFriendSNSListResult.Replace(" ", string.Empty);
                recievedFriendSNSListResult = recievedFriendSNSListResult.Replace("[", string.Empty);
                recievedFriendSNSListResult = recievedFriendSNSListResult.Replace("]", string.Empty);
            }
        }
    }

    /// <summary>
    /// Keeps only the new friend's fIdx and both value; all other fields of recievedFriendInfo stay
    /// at their defaults.
    /// </summary>
    private void ProcessFriendAddBySNS(JSONObject jsonObject)
    {
        recievedFriendInfo = new UserInfo.FriendInfo();
        if (!JSONObject.IsNull(jsonObject["info"]))
        {
            recievedFriendInfo.fIdx = jsonObject["info"][0].ln;
            recievedFriendInfo.both = (int)jsonObject["info"][1].ln;
        }
    }
    #endregion//kakao
    /// <summary>
    /// info holds the item index and the count, which are passed to InventoryMgr.AddItem.
    /// </summary>
    private void ProcessFriendRecvGift(JSONObject jsonObject) {
        if (!JSONObject.IsNull(jsonObject["info"])) {
            Singleton<InventoryMgr>.instance.AddItem((int)jsonObject["info"][0].ln, (int)jsonObject["info"][1].ln);
        }
    }

    /// <summary>
    /// Row layout: fIdx, name, level and item index at positions 0 to 3.
    /// </summary>
    private void ProcessFriendGiftList(JSONObject jsonObject) {
        recievedFriendGiftListResult = new List<FriendGiftListResult>();
        if (!JSONObject.IsNull(jsonObject["info"])) {
            int count = jsonObject["info"].list.Count;
            FriendGiftListResult result;
            for (int i = 0; i < count; ++i) {
                result = new FriendGiftListResult();
                result.info.fIdx = jsonObject["info"][i][0].ln;
                result.info.name = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][i][1].str).ToString();
                if (result.info.name.StartsWith("_")) {
                    result.info.name = Singleton<LanguageMgr>.instance.GetEtc(50669).explanation;
                }
                result.info.level = (int)jsonObject["info"][i][2].ln;
                result.itemIdx = (int)jsonObject["info"][i][3].ln;
                recievedFriendGiftListResult.Add(result);
            }
        }
    }

    /// <summary>
    /// info updates an already followed friend's battle time, point, grades and kakaoId, and resets
    /// favorite to 0. friendinfo[0] is then parsed with the following layout and added through
    /// UserInfo.AddFollowing when its fIdx is above 0.
    /// </summary>
    private void ProcessFriendAdd(JSONObject jsonObject) {

        if (jsonObject["info"] != null) {
            
            long follwingIdx = jsonObject["info"][0].ln;         
            int point = (int)(jsonObject["info"][1].ln);
            int u_sp = (int)(jsonObject["info"][2].ln);
            int i_grade = (int)(jsonObject["info"][3].ln);
            int u_grade = (int)(jsonObject["info"][4].ln);
            int didbattleTime = (int)(jsonObject["info"][5].ln);
            string kakaoId = null;
            // kakaoId stays null when position 6 has no string.
            if (jsonObject["info"][6].str != null)
            {
                kakaoId = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][6].str).ToString();
            }
            

            //기존 추가 되어있는 팔로윙 리스트를 까서 추가 해주자.
            foreach (UserInfo.FriendInfo f in Singleton<UserInfo>.instance.followingList)
            {
                if (f.fIdx == follwingIdx)
                {
                    UserInfo.FriendInfo info = f;
                    info.didBattleTime = didbattleTime;
                    info.point = point;
                    info.u_sp = u_sp;
                    info.i_grade = i_grade;
                    info.u_grade = u_grade;
                    info.favorite = 0;
                    info.kakaoId = kakaoId;
                    // The removal inside the foreach is followed at once by break, so the
                    // enumeration does not continue over the changed list. The updated entry moves
                    // to the end.
                    Singleton<UserInfo>.instance.followingList.Remove(f);
                    Singleton<UserInfo>.instance.followingList.Add(info);
                    break;
                }
            }                   

            UserInfo.FriendInfo newInfo = SetFollowingData(jsonObject["friendinfo"][0]);
            if (newInfo.fIdx > 0)            
                Singleton<UserInfo>.instance.AddFollowing(newInfo);
        }
    }

    /// <summary>
    /// Finds the StandByMgr entry waiting under the cropRevival command for the structure index at
    /// info[0]. If none waits, the answer is ignored; otherwise the entry is marked received and
    /// given an ActionCall that runs its ReceiveEvent. The other help parsers below follow the same
    /// pattern with their own command.
    /// </summary>
    private void ProcessCropRevival(JSONObject jsonObject) {

        StandByBase curBase = ManagerBase<StandByMgr>.instance.Find((int)Cmd.cropRevival, jsonObject["info"][0].ln);
        
        if (curBase == null) {
            return;
        }

        curBase.bIsRecieve = true;
        curBase.ActionCall = delegate {
            curBase.ReceiveEvent();
        };
    }

    /// <summary>
    /// Same pattern, keyed by makedRevival.
    /// </summary>
    private void ProcessMakeRevival(JSONObject jsonObject) {

        StandByBase curBase = ManagerBase<StandByMgr>.instance.Find((int)Cmd.makedRevival, jsonObject["info"][0].ln);

        if (curBase == null) {
            return;
        }

        curBase.bIsRecieve = true;
        curBase.ActionCall = delegate {
            curBase.ReceiveEvent();
        };
    }

    /// <summary>
    /// Same pattern, keyed by buildingFastFinish.
    /// </summary>
    private void ProcessBuildingUseCash(JSONObject jsonObject) {

        StandByBase curBase = ManagerBase<StandByMgr>.instance.Find((int)Cmd.buildingFastFinish, jsonObject["info"][0].ln);


        if (curBase == null) {
            return;
        }

        curBase.bIsRecieve = true;
        curBase.ActionCall = delegate {
            curBase.ReceiveEvent();
        };
    }

    /// <summary>
    /// Same pattern, keyed by cropFastFinish.
    /// </summary>
    private void ProcessCropUseCash(JSONObject jsonObject) {

        StandByBase curBase = ManagerBase<StandByMgr>.instance.Find((int)Cmd.cropFastFinish, jsonObject["info"][0].ln);


        if (curBase == null) {
            return;
        }

        curBase.bIsRecieve = true;
        curBase.ActionCall = delegate {
            curBase.ReceiveEvent();
        };
    }

    /// <summary>
    /// Same pattern, keyed by makedFastFinish.
    /// </summary>
    private void ProcessUnionUseCash(JSONObject jsonObject) {

        StandByBase curBase = ManagerBase<StandByMgr>.instance.Find((int)Cmd.makedFastFinish, jsonObject["info"][0].ln);


        if (curBase == null) {
            return;
        }

        curBase.bIsRecieve = true;
        curBase.ActionCall = delegate {
            curBase.ReceiveEvent();
        };
    }

    /// <summary>
    /// The ActionCall reads asset[2] from the captured answer when it is invoked, not when the
    /// answer arrives.
    /// </summary>
    private void ProcessFrost(JSONObject jsonObject) {

        StandByBase curBase = ManagerBase<StandByMgr>.instance.Find((int)Cmd.buildingFrostStart, jsonObject["info"][0].ln);

        if (curBase == null) {
            return;
        }

        curBase.bIsRecieve = true;
        curBase.ActionCall = delegate
        {
            curBase.ReceiveEvent(jsonObject["asset"][2].ln);
        };
    }

    /// <summary>
    /// Same pattern, keyed by productForAnotherLand.
    /// </summary>
    private void ProcessStamp(JSONObject jsonObject) {

        StandByBase curBase = ManagerBase<StandByMgr>.instance.Find((int)Cmd.productForAnotherLand, jsonObject["info"][0].ln);


        if (curBase == null) {
            return;
        }

        curBase.bIsRecieve = true;
        curBase.ActionCall = delegate {
            curBase.ReceiveEvent();
        };
    }

    /// <summary>
    /// Same pattern, keyed by productForMainLand.
    /// </summary>
    private void ProcessSelfStamp(JSONObject jsonObject) {

        StandByBase curBase = ManagerBase<StandByMgr>.instance.Find((int)Cmd.productForMainLand, jsonObject["info"][0].ln);


        if (curBase == null) {
            return;
        }

        curBase.bIsRecieve = true;
        curBase.ActionCall = delegate {
            curBase.ReceiveEvent();
        };
    }


    /// <summary>
    /// Runs only when info has values. info[0] selects the waiting entry, and info[1] is the gold
    /// count handed to ReceiveEvent.
    /// </summary>
    private void ProcessLotto(JSONObject jsonObject) {
        if (jsonObject["info"].list.Count > 0) {
            long fidx = jsonObject["info"][0].ln;
            long goldCount = jsonObject["info"][1].ln;

            StandByBase curBase = ManagerBase<StandByMgr>.instance.Find((int)Cmd.lottoForAnotherLand, fidx);
            
            if (curBase != null) {
                curBase.bIsRecieve = true;
                curBase.ActionCall = delegate {
                    curBase.ReceiveEvent(goldCount);
                };
            }
        }
    }

    /// <summary>
    /// Stores the whole info value; Process then fires ProcessBothAfterEvent.
    /// </summary>
    private void ProcessBoth(JSONObject jsonObject) {
        both = (int)jsonObject["info"].ln;
    }

    
    /// <summary>
    /// Reads twelve positional values from info, named by the notes beside each read, and sets
    /// LandMgr.dMainTime from position 10. It then asks LoadMgr to reload the structure with the
    /// rest. Names beginning with an underscore are replaced as elsewhere.
    /// </summary>
    private void ProcessEachBuildingInfo(JSONObject jsonObject)
    {

        if (!JSONObject.IsNull(jsonObject))
        {
            /*서버 건물 index : */
            long bldgIndex = jsonObject["info"][0].ln;
            /*건물 타입 : */
            int bldgType = (int)jsonObject["info"][1].ln;
            /*건물 고유 미션 progresss 5, 50 : */
            long bldgTech = jsonObject["info"][2].ln;
            /*건물 요리 타입 : */
            int makeType = (int)jsonObject["info"][3].ln;
            /*건물 요리 미션 progress ..10 : */
            long makeTech = jsonObject["info"][4].ln;
            /*건물 요리 완성시간 : */
            long makeFinishTime = jsonObject["info"][5].ln;
            /*건물 작물 타입 : */
            int productType = (int)jsonObject["info"][6].ln;
            /*건물 작물 미션 progress. 현재는 삭제됨. 0 뜸 : */
            long productTech = jsonObject["info"][7].ln;
            /*건물 작물 완성 시간 : */
            long productFinishTime = jsonObject["info"][8].ln;
            /*유저닉네임 : */
            string userNickName = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][9].str).ToString();
            if (userNickName.StartsWith("_"))
            {                
                userNickName = Singleton<LanguageMgr>.instance.GetEtc(50669).explanation;
            }
            /*생산 마무리 시간 : */
            long serverTime = jsonObject["info"][10].ln;
            ManagerBase<LandMgr>.instance.dMainTime = serverTime;
            /*제조 마무리 시간 : */
            long makersFinishTime = jsonObject["info"][11].ln;


            ManagerBase<LoadMgr>.instance.ReloadStructure(bldgIndex, bldgType,  
                        bldgTech, makeType, makeTech,   
                        makeFinishTime, productType, productTech,   
                        productFinishTime, userNickName, makersFinishTime);
        }
    }

    /// <summary>
    /// Replaces UserInfo.cloudStamp with the cloudstamp rows, or clears it when that section is
    /// missing. It then completes the StandByMgr entry found under cloud_list for info[0], calling
    /// ReceiveEvent(0, 0).
    /// </summary>
    private void ProcessCloudStampList(JSONObject jsonObject) {
        if (JSONObject.IsNull(jsonObject))
        {
            return;
        }
        if (!JSONObject.IsNull(jsonObject["cloudstamp"])) {
            int count = jsonObject["cloudstamp"].list.Count;
            List<KeyValuePair<long, SignBase.SignInfo>> cloudstampList = new List<KeyValuePair<long, SignBase.SignInfo>>();
            KeyValuePair<long, SignBase.SignInfo> info;
            for (int i = 0; i < count; ++i) {
                info = new KeyValuePair<long, SignBase.SignInfo>(jsonObject["cloudstamp"][i][0].ln, new SignBase.SignInfo(jsonObject["cloudstamp"][i][1].ln, null, Singleton<UserInfo>.instance.UTFDecode(jsonObject["cloudstamp"][i][2].str).ToString(),(jsonObject["cloudstamp"][i].list.Count > 3)? jsonObject["cloudstamp"][i][3].ln :0));
                cloudstampList.Add(info);
            }
            Singleton<UserInfo>.instance.cloudStamp = cloudstampList;
        }
        else {
            Singleton<UserInfo>.instance.cloudStamp.Clear();
        }

        long srvbldgIdx = jsonObject["info"][0].ln;

        StandByBase curBase = ManagerBase<StandByMgr>.instance.Find((int)Cmd.cloud_list, srvbldgIdx);

        if (curBase != null) {
            curBase.bIsRecieve = true;
            curBase.ActionCall = delegate {
                curBase.ReceiveEvent(0, 0);
            };
        }
    }

    /// <summary>
    /// A null answer or a missing info section is ignored; otherwise the entry waiting under
    /// time_leap is completed.
    /// </summary>
    private void ProcessTimeLeap(JSONObject jsonObject)
    {
        if (!JSONObject.IsNull(jsonObject) && !JSONObject.IsNull(jsonObject["info"]))
        {
            long structureIndex = jsonObject["info"][0].ln;

            StandByBase curBase = ManagerBase<StandByMgr>.instance.Find((int)Cmd.time_leap, structureIndex);

            if (curBase != null)
            {
                curBase.bIsRecieve = true;
                curBase.ActionCall = delegate
                {
                    curBase.ReceiveEvent();
                };
            }
        }
    }

    /// <summary>
    /// Updates the alba counter status from the answer whether or not an entry is waiting.
    /// </summary>
    private void ProcessAlbaReq(JSONObject jsonObject)
    {
        if (!JSONObject.IsNull(jsonObject) && !JSONObject.IsNull(jsonObject["info"]))
        {
            long structureIndex = jsonObject["info"][0].ln;
            

            StandByBase curBase = ManagerBase<StandByMgr>.instance.Find((int)Cmd.arbeit_request, structureIndex);
            Singleton<UserInfo>.instance.mAlbaCounter.SetStatus(jsonObject);
            if (curBase != null)
            {
                curBase.bIsRecieve = true;
                curBase.ActionCall = delegate
                {
                    curBase.ReceiveEvent();
                };
            }
        }        
    }

    /// <summary>
    /// After completing the waiting entry, removes the alba record for the player's uidx and that
    /// structure.
    /// </summary>
    private void ProcessAlbaRes(JSONObject jsonObject)
    {
        if (!JSONObject.IsNull(jsonObject) && !JSONObject.IsNull(jsonObject["info"]))
        {
            long structureIndex = jsonObject["info"][0].ln;
            
            StandByBase curBase = ManagerBase<StandByMgr>.instance.Find((int)Cmd.arbeit_response, structureIndex);
            if (curBase != null)
            {
                curBase.bIsRecieve = true;
                curBase.ActionCall = delegate
                {
                    curBase.ReceiveEvent();
                };
            }

            UserInfo.DelAlbaInfo(Singleton<UserInfo>.instance.account.uidx, structureIndex);
        }
    }

    #region sns

    /// <summary>
    /// Copies six status numbers from info into UserInfo.snsInfo and rebuilds its gift list,
    /// reusing the existing list object when there is one.
    /// </summary>
    private void ProcessInviteWindow(JSONObject jsonObject)
    {
        if (!JSONObject.IsNull(jsonObject["info"]))
        {
            Singleton<UserInfo>.instance.snsInfo.status = (int)jsonObject["info"][0].ln;
            Singleton<UserInfo>.instance.snsInfo.point  = (int)jsonObject["info"][1].ln;
            Singleton<UserInfo>.instance.snsInfo.inviteCount =(int)jsonObject["info"][2].ln;
            Singleton<UserInfo>.instance.snsInfo.inviteTotalCount = (int)jsonObject["info"][3].ln;
            Singleton<UserInfo>.instance.snsInfo.inviteMonthCount = (int)jsonObject["info"][4].ln;
            Singleton<UserInfo>.instance.snsInfo.wakeCount = (int)jsonObject["info"][5].ln;
        }
        if (!JSONObject.IsNull(jsonObject["gift"]))
        {
            int count = jsonObject["gift"].list.Count;

            if (Singleton<UserInfo>.instance.snsInfo.giftList == null)
                Singleton<UserInfo>.instance.snsInfo.giftList = new List<UserInfo.SNSGiftData>();
            else
                Singleton<UserInfo>.instance.snsInfo.giftList.Clear();

            for (int i = 0; i < count; ++i)
            {
                UserInfo.SNSGiftData giftData = new UserInfo.SNSGiftData();
                giftData.itemIndex = (int)jsonObject["gift"][i][0].ln;
                giftData.itemCount = (int)jsonObject["gift"][i][1].ln;
                giftData.itemGrade = (int)jsonObject["gift"][i][2].ln;

                Singleton<UserInfo>.instance.snsInfo.giftList.Add(giftData);
            }
        }
    }

    /// <summary>
    /// Replaces snsInfo.friendList with a new dictionary keyed by SNS id; a repeated id keeps its
    /// first row.
    /// </summary>
    private void ProcessSNSFriendsInfoList(JSONObject jsonObject)
    { 
        if (jsonObject["friend"] != null)
        {
            int count = jsonObject["friend"].list.Count;
            Singleton<UserInfo>.instance.snsInfo.friendList = new Dictionary<string, UserInfo.SNSInfoData.SNSFriendInfo>();
            
            for (int i = 0; i < count; ++i)
            {
                string SNSID = jsonObject["friend"][i][0].str;
                long SNStype = jsonObject["friend"][i][1].ln;
                long SNStime = jsonObject["friend"][i][2].ln;
                long SNSuidx = jsonObject["friend"][i][3].ln;

                Debug.Log(i+" : snsidx = "+ SNSID + " , " + "type = " + SNStype +" , "+ "time = " + SNStime +" , "+ "udix = " + SNSuidx);

                if (!Singleton<UserInfo>.instance.snsInfo.friendList.ContainsKey(SNSID))
                {
                    Singleton<UserInfo>.instance.snsInfo.friendList.Add(SNSID, new UserInfo.SNSInfoData.SNSFriendInfo(SNSID, SNStype, SNStime, SNSuidx));
                }
            }
        }
    }

    /// <summary>
    /// Collects the reward rows, updates the snsInfo counters and gift list, and then calls
    /// ProcessSNSItemMessageEvent once with the message status from info[3]. A null answer still
    /// calls back, with status 0 and an empty reward list.
    /// </summary>
    private void ProcessSNSListSendRewardItem(JSONObject jsonObject)
    {
        int messageStatus = 0;
        List<PopupTypeSNSRewardItem.SNSRewardItem> giftDataList = new List<PopupTypeSNSRewardItem.SNSRewardItem>();
        if (!JSONObject.IsNull(jsonObject))
        {
            if (!JSONObject.IsNull(jsonObject["reward"]))
            {
                int count = jsonObject["reward"].list.Count;

                for (int i = 0; i < count; ++i)
                {
                    PopupTypeSNSRewardItem.SNSRewardItem rewardItemdata = new PopupTypeSNSRewardItem.SNSRewardItem();
                    rewardItemdata.itemIndex = (int)jsonObject["reward"][i][0].ln;
                    rewardItemdata.itemCount = (int)jsonObject["reward"][i][1].ln;
                    giftDataList.Add(rewardItemdata);
                }

            }
            if (!JSONObject.IsNull(jsonObject["info"]))
            {
                Singleton<UserInfo>.instance.snsInfo.point = (int)jsonObject["info"][0].ln;
                Singleton<UserInfo>.instance.snsInfo.inviteCount = (int)jsonObject["info"][1].ln;
                Singleton<UserInfo>.instance.snsInfo.inviteTotalCount = (int)jsonObject["info"][2].ln;
                messageStatus = (int)jsonObject["info"][3].ln;
                Singleton<UserInfo>.instance.snsInfo.wakeCount = (int)jsonObject["info"][4].ln;
            }

            if (!JSONObject.IsNull(jsonObject["gift"]))
            {
                int count = jsonObject["gift"].list.Count;

                if (Singleton<UserInfo>.instance.snsInfo.giftList == null)
                    Singleton<UserInfo>.instance.snsInfo.giftList = new List<UserInfo.SNSGiftData>();
                else
                    Singleton<UserInfo>.instance.snsInfo.giftList.Clear();

                for (int i = 0; i < count; ++i)
                {
                    UserInfo.SNSGiftData giftData = new UserInfo.SNSGiftData();
                    giftData.itemIndex = (int)jsonObject["gift"][i][0].ln;
                    giftData.itemCount = (int)jsonObject["gift"][i][1].ln;
                    giftData.itemGrade = (int)jsonObject["gift"][i][2].ln;

                    Singleton<UserInfo>.instance.snsInfo.giftList.Add(giftData);
                }
            }
        }
        if (ProcessSNSItemMessageEvent != null)
        {
            ProcessSNSItemMessageEvent(messageStatus, giftDataList);
            ProcessSNSItemMessageEvent = null;
        }
          
        
    }
    #endregion //sns

    /// <summary>
    /// Completes the entry waiting under arbeit_msg, then removes the player's alba record for that
    /// structure.
    /// </summary>
    private void ProcessAlbaMessage(JSONObject jsonObject)
    {
        if (!JSONObject.IsNull(jsonObject) && !JSONObject.IsNull(jsonObject["info"]))
        {
            long structureIndex = jsonObject["info"][0].ln;

            StandByBase curBase = ManagerBase<StandByMgr>.instance.Find((int)Cmd.arbeit_msg, structureIndex);
            if (curBase != null)
            {
                curBase.bIsRecieve = true;
                curBase.ActionCall = delegate
                {
                    curBase.ReceiveEvent();
                };
            }

            UserInfo.DelAlbaInfo(Singleton<UserInfo>.instance.account.uidx, structureIndex);
        }
    }

    /// <summary>
    /// Passes each info pair, an id and a count, to UserInfo.ChangeFriendAlbaCount.
    /// </summary>
    private void ProecessRefreshFriendAlbaCount(JSONObject jsonObject)
    {
        if (!JSONObject.IsNull(jsonObject) && !JSONObject.IsNull(jsonObject["info"]))
        {
            int count = jsonObject["info"].list.Count;

            for (int i = 0; i < count; ++i)
            {
                Singleton<UserInfo>.instance.ChangeFriendAlbaCount(
                    jsonObject["info"][i][0].ln,
                    (int)jsonObject["info"][i][1].ln);
            }
        }
    }

    // 방문 가능 여부를 체크
    private bool ProcessVisitable(JSONObject jsonObject)
    {
        // A missing visitable field, or any value other than 1, gives false.
        bool visitable = false;
        if(jsonObject["visitable"] != null && (int)jsonObject["visitable"].ln == 1)
        {
            visitable = true;
        }

        return visitable;
    }

    //프로필 정보 수집 및 표시
    private ProfilePage.ProfileInfo ProcessProfileInfo(JSONObject jsonObject)
    {
        // Values come from the first row of profile. Hero stats stay 0 unless hero_Type is
        // non-zero; then GameInfo computes hp from position 12, attack from positions 10 and 14,
        // and defence from positions 11 and 13. IsShow is true for any non-zero value at position
        // 20. With no profile section, a default ProfileInfo is returned.
        ProfilePage.ProfileInfo info = new ProfilePage.ProfileInfo();

        if (!JSONObject.IsNull(jsonObject["profile"]))
        {

            info.level = (int)jsonObject["profile"][0][0].ln;
            info.memo = Singleton<UserInfo>.instance.UTFDecode(jsonObject["profile"][0][1].str).ToString();
            info.modifyInfo.gender = (int)jsonObject["profile"][0][2].ln;
            info.modifyInfo.birth_y = (int)jsonObject["profile"][0][3].ln;
            info.modifyInfo.birth_m = (int)jsonObject["profile"][0][4].ln;
            info.modifyInfo.birth_d = (int)jsonObject["profile"][0][5].ln;
            info.modifyInfo.location = (int)jsonObject["profile"][0][6].ln;
            info.modifyInfo.hobby = (int)jsonObject["profile"][0][7].ln;
            info.last_login = (int)jsonObject["profile"][0][8].ln;
            info.hero_Type = (int)jsonObject["profile"][0][9].ln;
            info.calcHp = 0;
            info.calcAtk = 0;
            info.calcDef = 0;
            
            if (info.hero_Type != 0)
            {
                info.calcHp = Singleton<GameInfo>.instance.GetHeroHp(info.hero_Type, (int)jsonObject["profile"][0][12].ln);
                info.calcAtk = Singleton<GameInfo>.instance.GetHeroAtk(info.hero_Type, (int)jsonObject["profile"][0][10].ln, (int)jsonObject["profile"][0][14].ln);
                info.calcDef = Singleton<GameInfo>.instance.GetHeroDef(info.hero_Type, (int)jsonObject["profile"][0][11].ln, (int)jsonObject["profile"][0][13].ln);
            }

            int armor_Type = (int)jsonObject["profile"][0][15].ln;
            int helmet_Type = (int)jsonObject["profile"][0][16].ln;
            int weapon_Type = (int)jsonObject["profile"][0][17].ln;
            long atk_option = jsonObject["profile"][0][18].ln;//weapon atk option
            long def_option = jsonObject["profile"][0][19].ln; //armor def option
            int horn_Type = (int)jsonObject["profile"][0][20].ln;
            
            if(horn_Type == 0)
            {
                info.modifyInfo.IsShow = false;
            }
            else
            {
                info.modifyInfo.IsShow = true;
            }
            
        }
        
        return info;
    }
    #endregion

    /// <summary>
    /// Error box shown for the alba_over errno.
    /// </summary>
    private void ArbeitOverPopup()
    {
        GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50074).explanation, Singleton<LanguageMgr>.instance.GetEtc(50279).explanation, null);
    }
}
