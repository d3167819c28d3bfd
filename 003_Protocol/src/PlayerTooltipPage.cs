/*
 * Drives a tappable player badge over a farm structure. It shows the player's photo and a status
 * sprite, chosen from per-building helper codes 0, 2 and 3. InitPlayerTooltipPage must run first.
 * It links the badge to its StructureController, picks the status and background from the local
 * user's list in the main scene or from the last friend-visit result elsewhere, loads the photo,
 * and stores fidx and friendName for ClickDel. ClickDel turns a tap into a collect, a help
 * request, a helper reply queued through StandByMgr before the protocol call, or a popup.
 * BackGroundChange records mtoolTipState, which StatsImageChange reads, so their order matters.
 */
using UnityEngine;

public class PlayerTooltipPage : GUIZoomControll
{
    public UIButton mimageButton;
    public SimpleSprite mStatsImage;    // 현자, 완료, 없음
    public SimpleSprite mBackgroundImage;   // 배경
    public SimpleSprite mPhoto; // 사진
    /// <summary>
    /// Compared with the signed-in account's uidx to tell the user's own building from someone
    /// else's; assigned by InitPlayerTooltipPage and read by ClickDel on later taps.
    /// </summary>
    public long fidx;
    public string friendName;

    /// <summary>
    /// Background layout of the badge. The default is Alba, and it is the only mode in which
    /// StatsImageChange shows the Complete sprite. InitPlayerTooltipPage switches to Revive
    /// whenever the status ends up as None.
    /// </summary>
    public enum TooltipState
    {
        Alba,
        Revive,
    }
    /// <summary>
    /// Starts as Alba, the first enum member, until BackGroundChange overwrites it.
    /// </summary>
    private TooltipState mtoolTipState;

	// Use this for initialization
	void Start () 
    {
        Init();
	}
    protected void Init()
    {
        // Routes the button's pointer input into ClickDel; without this call taps on the badge do
        // nothing.
        mimageButton.SetInputDelegate(ClickDel);
    }
    private void ClickDel(ref POINTER_INFO ptr)
    {
        // Only a tap counts, and only when PickController's firstUI is this button's own object.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
            if (ManagerBase<PickController>.instance.firstUI == mimageButton.gameObject)
            {
                // mAttachMono comes from the base class. When it is not a StructureController,
                // strCon is null and neither scene branch does anything.
                StructureController strCon = mAttachMono as StructureController;
                if (GlobalSceneController.instance.currentScene == SceneType.Main)
                {
                    if (mAttachMono != null && strCon != null)
                    {
                        // productIdx stays -1 for farm types other than plant farms and factories,
                        // and for a null farminfo. That also short-circuits the next test before
                        // farminfo.plantsState is read.
                        int productIdx = -1;
                        FarmInfo farminfo = (mAttachMono as StructureController).farmInfo;
                        if (farminfo as PlantFarmInfo != null)
                        {
                            PlantFarmInfo plantFarminfo = farminfo as PlantFarmInfo;
                            productIdx = plantFarminfo.mProductIndex;
                        }
                        else if (farminfo as FactoryInfo != null)
                        {
                            productIdx = (farminfo as FactoryInfo).productInfo.gainItemIndex;
                        }
                        // Blocks the collect with an error box when the product index is valid,
                        // the farm is COMPLETE and both InventoryMgr checks come back false for
                        // that product. The return happens before any collect or reply is sent.
                        if (productIdx > -1
                            && !Singleton<InventoryMgr>.instance.GetSlotItemCheck(productIdx)
                            && farminfo.plantsState != FarmBase.EPlantsState.DEAD
                            && farminfo.plantsState == FarmBase.EPlantsState.COMPLETE
                            && !Singleton<InventoryMgr>.instance.GetEmptySlotCheck(productIdx))
                        {
                            GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50074).explanation, Singleton<LanguageMgr>.instance.GetEtc(50509).explanation, null, null, null);
                            return;
                        }

                        // 수확
                        if (farminfo != null && (farminfo.plantsState == FarmBase.EPlantsState.COMPLETE || farminfo.plantsState == FarmBase.EPlantsState.DEAD))
                        {
                            // 알바 있음.
                            if (Singleton<UserInfo>.instance.Alba_SlaveList.ContainsKey(strCon.mBldgIdx)
                                && Singleton<UserInfo>.instance.Alba_SlaveList[strCon.mBldgIdx] == 0)
                            {
                                // Code 0 for this building means a helper request is still
                                // pending, and collecting first rejects it. completeEvent drops
                                // fidx from the best-friend list, removes the entry, and refreshes
                                // and collects. The local list changes only when that callback
                                // runs, not here.
                                System.Action completeEvent = () =>
                                {
                                    Singleton<UserInfo>.instance.RemoveBestFriendList(fidx);
                                    Singleton<UserInfo>.instance.Alba_SlaveList.Remove(strCon.mBldgIdx);
                                    ManagerBase<LandMgr>.instance.SendBuildingRefreshAndCollect(strCon);
                                };

                                System.Action failEvent = () =>
                                {
                                };
                                // 알바 소멸
                                if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.AlbaReject, mAttachMono, (int)Protocol.Command.arbeit_response, strCon.mBldgIdx, completeEvent, failEvent)))
                                {
                                    // The reject reply (1) is sent only when StandByMgr.Add
                                    // returns true; otherwise no reply goes out from this tap.
                                    ProtocolMgr.instance.friendProtocol.ResponseAlba(strCon.mBldgIdx, 1);
                                }
                            }
                            else
                            {
                                // With no entry, or any code other than 0, the crop is collected
                                // directly.
                                ManagerBase<LandMgr>.instance.SendCollect(strCon);
                            }
                        }
                        else
                        {
                            // For an unfinished crop, nothing happens when the badge shows the
                            // signed-in user's own index.
                            if (fidx != Singleton<UserInfo>.instance.account.uidx)
                            {
                                // 알바 응답!
                                bool isFriendAlba = false;
                                if (Singleton<UserInfo>.instance.Alba_SlaveList.ContainsKey(strCon.mBldgIdx))
                                {
                                    if (Singleton<UserInfo>.instance.Alba_SlaveList[strCon.mBldgIdx] == 0)
                                    {
                                        isFriendAlba = true;
                                    }
                                }
                                else
                                {
                                    // No helper entry at all: a help-collect request is sent
                                    // instead of any popup.
                                    ManagerBase<LandMgr>.instance.SendCollectHelp(strCon);
                                    return;
                                }
                                if (isFriendAlba)
                                {
                                    // If an arbeit_response standby for this building is already
                                    // waiting, the tap is ignored, so a second reply popup is not
                                    // opened over it.
                                    var mStandByBase = ManagerBase<StandByMgr>.instance.Find((int)Protocol.Command.arbeit_response, strCon.mBldgIdx);
                                    if (mStandByBase != null)
                                        return;
                                    var popup = GUIPopupController.instance.CreateAlbaPopup_Renew(fidx, strCon.mBldgIdx, friendName);
                                    popup.SetType(PopupTypeAlba_Renew.AlbaPopup_Status.State_Response);
                                    popup.SetPlayerTooltip(this);
                                    FarmInfo mfarminfo = strCon.farmInfo;
                                    // Reward previews use 10% of the table amounts truncated to
                                    // int: item1Count 45 gives 4, exp 25 gives 2. The time
                                    // argument is 0 for COMPLETE farms, otherwise 60% of
                                    // timer.totalTime. Farm types other than AutoFarmInfo and
                                    // FactoryInfo get no SetReward call.
                                    if (mfarminfo is AutoFarmInfo)
                                    {
                                        TableInfo.DecoProductInfo decoProductInfo = Singleton<TableInfo>.instance.GetDecoInfo(strCon.structureInfo.keyString);
                                        if (mfarminfo.plantsState == FarmBase.EPlantsState.COMPLETE)
                                            popup.SetReward((int)(decoProductInfo.item1Count * 0.1), (int)(decoProductInfo.exp * 0.1), 0, decoProductInfo.albaHeart);
                                        else
                                            popup.SetReward((int)(decoProductInfo.item1Count * 0.1), (int)(decoProductInfo.exp * 0.1), mfarminfo.timer.totalTime * 0.6, decoProductInfo.albaHeart);
                                    }
                                    else if (mfarminfo is FactoryInfo)
                                    {
                                        // Factories base the money reward on the sell price of the
                                        // item they produce, found through gainItemIndex, instead
                                        // of a fixed count.
                                        TableInfo.FactoryProductInfo decoProductInfo = Singleton<TableInfo>.instance.GetFactoryProductInfo(strCon.structureInfo.keyString);
                                        TableInfo.ItemInfo itemInfo = Singleton<TableInfo>.instance.GetItemInfo(decoProductInfo.gainItemIndex);
                                        if (mfarminfo.plantsState == FarmBase.EPlantsState.COMPLETE)
                                            popup.SetReward((int)(itemInfo.sellPrice * 0.1), (int)(decoProductInfo.exp * 0.1), 0, decoProductInfo.albaHeart);
                                        else
                                            popup.SetReward((int)(itemInfo.sellPrice * 0.1), (int)(decoProductInfo.exp * 0.1), mfarminfo.timer.totalTime * 0.6, decoProductInfo.albaHeart);
                                    }
                                    // SelectID is captured by completeEvent and read when that
                                    // callback runs, not when it is created. Code 2 marks the
                                    // entry as accepted, 1 removes it, and 0 does nothing. The
                                    // button handlers set it only after StandByMgr.Add returns, so
                                    // a callback run before that sees the earlier value.
                                    int SelectID = 0;
                                    System.Action completeEvent = () =>
                                    {
                                        if (SelectID == 2)
                                        {
                                            Singleton<UserInfo>.instance.Alba_SlaveList[strCon.mBldgIdx] = 2;
                                            ManagerBase<LandMgr>.instance.SendBuildingRefresh(strCon);
                                        }
                                        else if (SelectID == 1)
                                        {
                                            Singleton<UserInfo>.instance.Alba_SlaveList.Remove(strCon.mBldgIdx);
                                            ManagerBase<LandMgr>.instance.SendBuildingRefresh(strCon);
                                        }
                                    };
                                    System.Action failEvent = () =>
                                    {
                                    };
                                    // Accept queues an AlbaAccept standby and replies with 2, the
                                    // same code completeEvent then writes into Alba_SlaveList.
                                    // SelectID is set even when Add returns false.
                                    popup.button1Click = () =>
                                    {
                                        // 승낙!!
                                        if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.AlbaAccept, mAttachMono, (int)Protocol.Command.arbeit_response, strCon.mBldgIdx, completeEvent, failEvent)))
                                        {
                                            ProtocolMgr.instance.friendProtocol.ResponseAlba(strCon.mBldgIdx, 2);
                                        }
                                        SelectID = 2;
                                    };
                                    popup.button2Click = () =>
                                    {
                                        // Reject needs confirmation: a warning box with the
                                        // friend's name formatted into its text. Only its okay
                                        // button has a handler, so cancel sends no reply.
                                        PopupTypeWarning b = GUIPopupController.instance.CreateMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50368).explanation, string.Format(Singleton<LanguageMgr>.instance.GetEtc(50369).explanation, friendName));
                                        b.SetButtonType(ButtonType.okay, ButtonType.cancel);
                                        b.button1Click = () =>
                                        {
                                            // 거절!!
                                            if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.AlbaReject, mAttachMono, (int)Protocol.Command.arbeit_response, strCon.mBldgIdx, completeEvent, failEvent)))
                                            {
                                                ProtocolMgr.instance.friendProtocol.ResponseAlba(strCon.mBldgIdx, 1);
                                            }
                                            SelectID = 1;
                                        };
                                    };
                                }
                                else
                                {
                                    // Any other stored code, such as 2 or 3, opens a progress
                                    // popup with visit and letter buttons. If the friend is an
                                    // inactive user, the tap does nothing.
                                    if (Singleton<PictureManager>.instance.IsInactiveUser(fidx)) return;
                                    PopupTypeProgressSocial popup = GUIPopupController.instance.CreateSocialProgressPopup(fidx, strCon.mBldgIdx, friendName, mPhoto.transform);
                                    popup.SetType(PopupTypeProgressSocial.Popup_Type.Type_FriendLandInMe_Ing);
                                    popup.SetButtonNumber(2);
                                    popup.SetButtonType(ButtonType.visit, ButtonType.letter);
                                    popup.SetPlayerTooltip(this);
                                    FarmInfo mfarminfo = strCon.farmInfo;
                                    if (mfarminfo != null)
                                    {
                                        // Progress values are the farm timer's totalTime and
                                        // maxTime, truncated to int.
                                        popup.SetProgressTime((int)mfarminfo.timer.totalTime, (int)mfarminfo.timer.maxTime);
                                    }
                                }
                            }
                        }
                    }
                }
                // visitScene
                else if (strCon != null)
                {
                    // Outside the main scene the codes come from the last friend-visit result
                    // instead of UserInfo. A friend's building with an entry and farm info gets a
                    // progress popup. Otherwise the friend's profile page opens, unless the friend
                    // is inactive.
                    if (fidx != Singleton<UserInfo>.instance.account.uidx)
                    {
                        FarmInfo mfarminfo = strCon.farmInfo;
                        if (ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.Alba_SlaveList.ContainsKey(strCon.mBldgIdx) && ((mfarminfo != null)))
                        {
                            if (Singleton<PictureManager>.instance.IsInactiveUser(fidx)) return;
                            PopupTypeProgressSocial popup = GUIPopupController.instance.CreateSocialProgressPopup(fidx, strCon.mBldgIdx, friendName, mPhoto.transform);
                            popup.SetButtonNumber(2);
                            popup.SetButtonType(ButtonType.visit, ButtonType.letter);
                            // Code 0 picks Complete or Req from the FarmBase component's state.
                            // Code 2 gives Ing while unfinished and Complete once finished, and 3
                            // always gives Complete. Any other code leaves the popup type unset.
                            if (ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.Alba_SlaveList[strCon.mBldgIdx] == 0)
                            {
                                FarmBase farmController = strCon.GetComponent<FarmBase>();
                                if (farmController != null && farmController.plantsState == FarmBase.EPlantsState.COMPLETE)
                                {
                                    popup.SetType(PopupTypeProgressSocial.Popup_Type.Type_FriendLand_Complete);
                                }
                                else
                                {
                                    popup.SetType(PopupTypeProgressSocial.Popup_Type.Type_FriendLand_Req);
                                }
                            }
                            else if (ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.Alba_SlaveList[strCon.mBldgIdx] == 2 && (mfarminfo.plantsState != FarmBase.EPlantsState.COMPLETE))
                            {
                                popup.SetType(PopupTypeProgressSocial.Popup_Type.Type_FriendLand_Ing);
                            }
                            else if ((ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.Alba_SlaveList[strCon.mBldgIdx] == 2 && mfarminfo.plantsState == FarmBase.EPlantsState.COMPLETE) ||
                                     (ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.Alba_SlaveList[strCon.mBldgIdx] == 3))
                            {
                                popup.SetType(PopupTypeProgressSocial.Popup_Type.Type_FriendLand_Complete);
                            }

                            if (mfarminfo != null)
                            {
                                popup.SetProgressTime((int)mfarminfo.timer.totalTime, (int)mfarminfo.timer.maxTime);
                            }
                        }
                        else
                        {
                            // 친구 프로필 보여주기
                            if (Singleton<PictureManager>.instance.IsInactiveUser(fidx)) return;
                            // The profile reuses the material that InitPlayerTooltipPage already
                            // put on mPhoto.
                            ManagerBase<UIFullController>.instance.CreateProfilePage(fidx, friendName, mPhoto.renderer.sharedMaterial, false);
                        }
                    }
                    // 내 건물일 경우
                    else
                    {
                        // The user's own building seen while visiting uses the same code mapping
                        // but the InMe popup types. It skips the inactive-user check, and its
                        // first button returns to the main scene.
                        FarmInfo mfarminfo = strCon.farmInfo;
                        if (ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.Alba_SlaveList.ContainsKey(strCon.mBldgIdx) && ((mfarminfo != null)))
                        {
                            PopupTypeProgressSocial popup = GUIPopupController.instance.CreateSocialProgressPopup(fidx, strCon.mBldgIdx, friendName, mPhoto.transform);
                            popup.SetButtonNumber(2);
                            popup.SetButtonType(ButtonType.visit, ButtonType.letter);
                            if (ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.Alba_SlaveList[strCon.mBldgIdx] == 0)
                            {
                                FarmBase farmController = strCon.GetComponent<FarmBase>();
                                if (farmController != null && farmController.plantsState == FarmBase.EPlantsState.COMPLETE)
                                {
                                    popup.SetType(PopupTypeProgressSocial.Popup_Type.Type_FriendLand_Complete);
                                }
                                else
                                {
                                    popup.SetType(PopupTypeProgressSocial.Popup_Type.Type_FriendLand_Req);
                                }
                            }
                            else if (ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.Alba_SlaveList[strCon.mBldgIdx] == 2 && (mfarminfo.plantsState != FarmBase.EPlantsState.COMPLETE))
                            {
                                popup.SetType(PopupTypeProgressSocial.Popup_Type.Type_FriendLandInMe_Ing);
                            }
                            else if ((ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.Alba_SlaveList[strCon.mBldgIdx] == 2 && mfarminfo.plantsState == FarmBase.EPlantsState.COMPLETE) ||
                                     (ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.Alba_SlaveList[strCon.mBldgIdx] == 3))
                            {
                                popup.SetType(PopupTypeProgressSocial.Popup_Type.Type_FriendLandInMe_Complete);
                            }

                            if (mfarminfo != null)
                            {
                                popup.SetProgressTime((int)mfarminfo.timer.totalTime, (int)mfarminfo.timer.maxTime);
                            }
                            // Only button1 gets a handler here; the letter button is left as the
                            // popup sets it up.
                            popup.button1Click = () =>
                            {
                                GlobalSceneController.instance.LoadLevel(SceneType.Main, true);
                            };
                        }
                    }
                }
            }
    }

    /// <summary>
    /// 알바 상태값에 맞는 (현자 보이기, 현자 보이기, 완료 보이기, and so on)
    /// </summary>
    public void InitPlayerTooltipPage(StructureBase strBase, long _fidx, string name)
    {
        // A StructureBase that is not a StructureController leaves the badge untouched, including
        // fidx and friendName.
        StructureController strCon = strBase as StructureController;
        if (strCon != null)
        {
            FarmInfo farminfo = strCon.farmInfo;
            // Hides the structure's harvest and exclamation markers when they exist, before the
            // badge is linked.
            if (farminfo != null && farminfo.harvest != null)
                farminfo.harvest.Hide();
            if (farminfo != null && farminfo.exclamation != null)
                farminfo.exclamation.Hide();

            // 현재 건물과 연결되어 있는지 
            if (strCon != null && farminfo != null)
            {
                // Back-links the structure to this badge; CheckMainCamerView receives that
                // reference right after.
                strCon.playerTooltip = this;  

                // 카메라뷰 체크 함수 호출
                Singleton<GameInfo>.instance.CheckMainCamerView(strCon, strCon.playerTooltip);
                // 메인씬일 경우
                if (ManagerBase<LandMgr>.instance.IsMainScene() && Singleton<UserInfo>.instance.Alba_SlaveList.ContainsKey(strCon.mBldgIdx))
                {
                    // Main-scene mapping from UserInfo: 0 shows Ready, and 3, or 2 with a COMPLETE
                    // farm, shows Complete. Every other value shows AlbaIng, which hides the
                    // status sprite.
                    if (Singleton<UserInfo>.instance.Alba_SlaveList[strCon.mBldgIdx] == 0)
                    {
                        StatsImageChange(AlbaState.Ready);
                    }
                    else if (Singleton<UserInfo>.instance.Alba_SlaveList[strCon.mBldgIdx] == 3 ||
                    (Singleton<UserInfo>.instance.Alba_SlaveList[strCon.mBldgIdx] == 2 && farminfo.plantsState == FarmBase.EPlantsState.COMPLETE))
                    {
                        StatsImageChange(AlbaState.Complete);
                    }
                    else
                    {
                        StatsImageChange(AlbaState.AlbaIng);
                    }
                }
                else
                {
                    // This else is also reached in the main scene when the building has no entry.
                    // The !IsMainScene test then fails, and the badge falls to None with the
                    // Revive background.
                    if (!ManagerBase<LandMgr>.instance.IsMainScene() && farminfo != null)
                    {
                        if (farminfo is AutoFarmInfo || farminfo is FactoryInfo)
                        {
                            // Only auto farms and factories read the visit result. Code 2 with an
                            // unfinished farm gives AlbaIng, and code 1 or 5 gives None with
                            // Revive. A missing entry also gives None with Revive.
                            if (ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.Alba_SlaveList.ContainsKey(strCon.mBldgIdx))
                            {
                                if (ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.Alba_SlaveList[strCon.mBldgIdx] == 0)
                                {
                                    StatsImageChange(AlbaState.Ready);
                                }
                                else if (ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.Alba_SlaveList[strCon.mBldgIdx] == 3 ||
                                    (ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.Alba_SlaveList[strCon.mBldgIdx] == 2 && farminfo.plantsState == FarmBase.EPlantsState.COMPLETE))
                                {
                                    StatsImageChange(AlbaState.Complete);
                                }
                                else if (ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.Alba_SlaveList[strCon.mBldgIdx] != 2)
                                {
                                    // StatsImageChange runs before BackGroundChange here, so the
                                    // status sprite is decided while the previous layout is still
                                    // recorded. After Revive is set, later Complete calls leave
                                    // mStatsImage as it is.
                                    StatsImageChange(AlbaState.None);
                                    BackGroundChange(TooltipState.Revive);
                                }
                                else if (ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.Alba_SlaveList[strCon.mBldgIdx] == 2)
                                {
                                    StatsImageChange(AlbaState.AlbaIng);
                                }
                            }
                            else
                            {
                                StatsImageChange(AlbaState.None);
                                BackGroundChange(TooltipState.Revive);
                            }
                        }
                        else
                        {
                            StatsImageChange(AlbaState.None);
                            BackGroundChange(TooltipState.Revive);
                        }
                    }
                    else
                    {
                        StatsImageChange(AlbaState.None);
                        BackGroundChange(TooltipState.Revive);
                    }
                }
            }
            InitGetSpriteRoot();

            // Inactive users get a fixed picture from PictureManager, with UVs from
            // GUIControlMgr's mUVRect. Everyone else has their photo loaded by index onto mPhoto's
            // transform.
            if (mPhoto != null)
            {
                if (Singleton<PictureManager>.instance.IsInactiveUser(_fidx))
                {
                    mPhoto.renderer.sharedMaterial = Singleton<PictureManager>.instance.GetPhotoTex(0, 4);
                    mPhoto.SetUVs(ManagerBase<GUIControlMgr>.instance.mUVRect);
                }
                else
                {
                    NetworkBase.getInstance().LoadImage(_fidx, mPhoto.transform, false, 0);
                }
            }

            // Stored last, after the photo request has already used _fidx; ClickDel reads both on
            // later taps.
            fidx = _fidx;
            friendName = name;
        }
    }

    /// <summary>
    /// 주인장 이미지 변화
    /// </summary>
    public enum AlbaState
    {
        /// <summary>
        /// None and AlbaIng hide the status sprite; Ready and Complete show two different regions
        /// of it.
        /// </summary>
        None,
        Ready,
        AlbaIng,
        Complete,
    }

    /// <summary>
    /// 이미지 변화
    /// </summary>
    #region 알바 모드
    public void StatsImageChange(AlbaState state)
    {
        // position is a lower-left pixel on the sprite's texture, applied only by Ready and
        // Complete, each of which sets both coordinates.
        UnityEngine.Vector2 position = Vector2.one;

        switch (state)
        {
            case AlbaState.Ready:
                mStatsImage.Hide(false);
                position.x = 170f;
                position.y = 254f;
                mStatsImage.SetLowerLeftPixel(position);
                break;

            case AlbaState.Complete:
                // Complete shows only while the layout is still Alba. In Revive the call changes
                // nothing, and mStatsImage keeps whatever visibility it had.
                if (mtoolTipState == TooltipState.Alba)
                {
                    mStatsImage.Hide(false);
                    position.x = 109;
                    position.y = 253;
                    mStatsImage.SetLowerLeftPixel(position);
                }
                break;

            case AlbaState.None:
            case AlbaState.AlbaIng:
                // None and AlbaIng both just hide the status sprite without moving its region.
                mStatsImage.Hide(true);
                break;
        }
    }

    /// <summary>
    /// 배경 이미지 변화
    /// </summary>
    public void BackGroundChange(TooltipState state)
    {
        // Each state picks a texture region (lower-left pixel and pixel dimensions) and an
        // on-screen size for the background. All three are applied together after the switch.
        UnityEngine.Vector2 position = Vector2.one;
        UnityEngine.Vector2 dimension = Vector2.one;
        UnityEngine.Vector2 size = Vector2.one;

        switch (state)
        {
            case TooltipState.Alba:
                position.x = 8f;
                position.y = -264f;
                dimension.x = 82;
                dimension.y = 90;
                size.x = 192;
                size.y = 220;
                break;

            case TooltipState.Revive:
                position.x = 101.5f;
                position.y = -275f;
                dimension.x = 72;
                dimension.y = 78;
                size.x = 160;
                size.y = 190;

                // Only Revive resizes the button and photo; switching back to Alba leaves them at
                // 190 and 120.
                mimageButton.SetSize(190, 190);
                mPhoto.SetSize(120, 120);
                break;
        }
        // Recorded for StatsImageChange, which shows the Complete sprite only in the Alba layout.
        mtoolTipState = state;
        mBackgroundImage.SetLowerLeftPixel(position);
        mBackgroundImage.SetPixelDimensions(dimension);
        mBackgroundImage.SetSize(size.x, size.y);
        // UVs are refreshed last, after the region, dimensions and size have all been set.
        mBackgroundImage.UpdateUVs();
    }
    #endregion
}
