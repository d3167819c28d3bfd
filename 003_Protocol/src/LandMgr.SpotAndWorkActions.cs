/*
 * Runs the client side of player actions on land buildings: frosting auto farms, reviving dead
 * crops, opening and stamping drums and clouds, fetching cloud stamp lists and sending workers to
 * work farms. Most senders follow one pattern. They build a completeFunc and a failFunc closure,
 * register both with StandByMgr in a StandByBase keyed by a command number and a building index,
 * and send the protocol request only when that registration succeeds, so the later reply can run
 * the matching callback. SpotMgr holds per-type action counts and the set of highlighted spot
 * objects. Frost and Revival remove the spot and raise the count up front, and their fail paths
 * restore both or rebuild the spots through SpotRefresh. The worker senders register two
 * StandByBase entries per job, one for the worker and one under command -1 for the building, and
 * track the job in LandWorkerMgr's waiting list and workingWorkerCount.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class LandMgr : ManagerBase<LandMgr>
{
    #region

    #region Frost
    /// <summary>
    /// Frosts an auto farm on another player's land. Nothing happens once SpotMgr reports the Frost
    /// limit as reached, or when obj is not a StructureController whose farmInfo is an
    /// AutoFarmInfo. Both components stay disabled while the request is pending, and whichever
    /// callback runs turns them back on.
    /// </summary>
    public void SendFrost(StructureBase obj)
    {
        if (ManagerBase<SpotMgr>.instance.CheckLimitAction(ESpotType.Frost) == false)
        {
            StructureController strCon = obj as StructureController;
            AutoFarmInfo autoFarmInfo = strCon.farmInfo as AutoFarmInfo;

            if (strCon != null && autoFarmInfo != null)
            {
                // Disabling both components stops the building's own updates, so its state cannot
                // change under the pending request. Both completeFunc and failFunc re-enable them.
                strCon.enabled = false;
                autoFarmInfo.enabled = false;

                // Runs on success and ignores its long argument. The null checks use Unity's
                // overloaded comparison, which is also true for destroyed objects, so a building
                // destroyed before the reply is skipped.
                System.Action<long> completeFunc = delegate (long count)
                {
                    if (strCon != null && autoFarmInfo != null)
                    {
                        strCon.enabled = true;
                        autoFarmInfo.enabled = true;

                        // Drops the frost heart reward at the building, with the amount from
                        // UserInfo.RECEIVE_FROST_HEART, before FarmMgr redraws the farms.
                        DropItemControllPage.DropHeart(obj, UserInfo.RECEIVE_FROST_HEART);

                        ManagerBase<FarmMgr, FarmBase>.instance.Refresh();
                    }
                };

                // Friend_Steal fires as soon as the request is prepared, before any reply, and
                // carries the farm's decoration index.
                EventSystem.instance.Notify(GameEventID.Friend_Steal, autoFarmInfo.decoInfo.index);

                // Rollback for a refused or failed request. While the rollback runs, mBuildUidx
                // holds this building's index, and it is reset to 0 at the end.
                System.Action failFunc = delegate ()
                {
                    if (strCon != null && autoFarmInfo != null)
                    {
                        strCon.enabled = true;
                        autoFarmInfo.enabled = true;

                        ManagerBase<SpotMgr>.instance.mBuildUidx = strCon.mBldgIdx;
                    }

                    // Undoes the AddCount made before the request.
                    ManagerBase<SpotMgr>.instance.RemoveCount(ESpotType.Frost);
                    SendBuildingRefresh(strCon);

                    // Restores the spot marker. When the lowered count is 1, SpotRefresh rescans
                    // every farm and re-adds all Frost candidates; otherwise only this object is
                    // added back. For example, if RemoveCount lowers the count by one, two pending
                    // frosts give a count of 2, and one failing brings it to 1 and triggers the
                    // full rescan.
                    if (ManagerBase<SpotMgr>.instance.GetCount(ESpotType.Frost) == 1)
                    {
                        SpotRefresh(ESpotType.Frost);
                    }
                    else
                    {
                        ManagerBase<SpotMgr>.instance.Add(ESpotType.Frost, obj.gameObject);
                    }

                    ManagerBase<SpotMgr>.instance.mBuildUidx = 0;
                };

                // Raising the count and removing the spot before sending means a second tap cannot
                // pick this spot or pass the limit while the reply is outstanding. failFunc
                // reverses both.
                ManagerBase<SpotMgr>.instance.AddCount(ESpotType.Frost);
                ManagerBase<SpotMgr>.instance.Remove(ESpotType.Frost, obj.gameObject);

                // The Frost request is sent only when StandByMgr accepts the entry. Otherwise no
                // request goes out, and failFunc undoes the count, the spot removal and the
                // disabled components.
                if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.Frost, strCon, (int)Protocol.Command.buildingFrostStart, strCon.mBldgIdx, completeFunc, failFunc)))
                {
                    ProtocolMgr.instance.friendProtocol.ReqFrost(strCon.mBldgIdx);
                }
                else
                {
                    failFunc();
                }
            }
        }
    }
    #endregion

    #region Revival
    /// <summary>
    /// Revives a dead crop on another player's land, following the same flow as SendFrost. The
    /// request depends on the farm kind: a PlantFarmInfo sends ReqRevivalCrop under cropRevival,
    /// and any other FarmInfo sends ReqRevivalMake under makedRevival. The two branches build
    /// identical completeFunc and failFunc closures.
    /// </summary>
    public void SendRevival(StructureBase obj)
    {
        if (ManagerBase<SpotMgr>.instance.CheckLimitAction(ESpotType.Revival) == false)
        {
            StructureController strCon = obj as StructureController;
            FarmInfo farmInfo = strCon.farmInfo;

            if (strCon != null && farmInfo != null)
            {
                strCon.enabled = false;
                farmInfo.enabled = false;

                if (farmInfo as PlantFarmInfo != null)
                {
                    System.Action completeFunc = delegate ()
                    {
                        if (strCon != null && farmInfo != null)
                        {
                            strCon.enabled = true;
                            farmInfo.enabled = true;

                            // Gives decayTime a large value and moves the farm to COMPLETE, so the
                            // revived crop is shown as finished.
                            farmInfo.decayTime = 9999999;
                            farmInfo.SetState(FarmBase.EPlantsState.COMPLETE);

                            DropItemControllPage.DropHeart(obj, UserInfo.RECEIVE_REVIVAL_HEART);

                            // Attaches a player tooltip with the current account's uidx and
                            // nickname to the building.
                            ManagerBase<GUIControlMgr>.instance.CreatePlayerTooltip(strCon, Singleton<UserInfo>.instance.account.uidx, Singleton<UserInfo>.instance.account.nickname);
                        }

                        // Refresh runs even when the building or its farm has been destroyed,
                        // unlike the rest of this callback.
                        ManagerBase<FarmMgr, FarmBase>.instance.Refresh();
                    };

                    // Friend_Revival carries the plant's type index and is sent only in the
                    // PlantFarmInfo branch.
                    EventSystem.instance.Notify(GameEventID.Friend_Revival, farmInfo.plantInfo.typeIndex);

                    System.Action failFunc = delegate ()
                    {
                        if (strCon != null && farmInfo != null)
                        {
                            strCon.enabled = true;
                            farmInfo.enabled = true;

                            ManagerBase<SpotMgr>.instance.mBuildUidx = strCon.mBldgIdx;
                        }

                        ManagerBase<SpotMgr>.instance.RemoveCount(ESpotType.Revival);
                        SendBuildingRefresh(strCon);

                        if (ManagerBase<SpotMgr>.instance.GetCount(ESpotType.Revival) == 1)
                        {
                            SpotRefresh(ESpotType.Revival);
                        }
                        else
                        {
                            ManagerBase<SpotMgr>.instance.Add(ESpotType.Revival, obj.gameObject);
                        }

                        ManagerBase<SpotMgr>.instance.mBuildUidx = 0;
                    };

                    ManagerBase<SpotMgr>.instance.AddCount(ESpotType.Revival);
                    ManagerBase<SpotMgr>.instance.Remove(ESpotType.Revival, obj.gameObject);

                    // Registered under cropRevival, so the entry matches the crop revival command.
                    if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.Revival, strCon, (int)Protocol.Command.cropRevival, strCon.mBldgIdx, completeFunc, failFunc)))
                    {
                        ProtocolMgr.instance.friendProtocol.ReqRevivalCrop(strCon.mBldgIdx);
                    }
                    else
                    {
                        failFunc();
                    }
                }
                else
                {
                    // For non-plant farms the callbacks are the same, but no Friend_Revival event
                    // is sent, and the request goes out through makedRevival and ReqRevivalMake.
                    System.Action completeFunc = delegate ()
                    {
                        if (strCon != null && farmInfo != null)
                        {
                            strCon.enabled = true;
                            farmInfo.enabled = true;

                            farmInfo.decayTime = 9999999;
                            farmInfo.SetState(FarmBase.EPlantsState.COMPLETE);

                            DropItemControllPage.DropHeart(obj, UserInfo.RECEIVE_REVIVAL_HEART);

                            ManagerBase<GUIControlMgr>.instance.CreatePlayerTooltip(strCon, Singleton<UserInfo>.instance.account.uidx, Singleton<UserInfo>.instance.account.nickname);
                        }

                        ManagerBase<FarmMgr, FarmBase>.instance.Refresh();
                    };

                    System.Action failFunc = delegate ()
                    {
                        if (strCon != null && farmInfo != null)
                        {
                            strCon.enabled = true;
                            farmInfo.enabled = true;

                            ManagerBase<SpotMgr>.instance.mBuildUidx = strCon.mBldgIdx;
                        }

                        ManagerBase<SpotMgr>.instance.RemoveCount(ESpotType.Revival);
                        SendBuildingRefresh(strCon);

                        if (ManagerBase<SpotMgr>.instance.GetCount(ESpotType.Revival) == 1)
                        {
                            SpotRefresh(ESpotType.Revival);
                        }
                        else
                        {
                            ManagerBase<SpotMgr>.instance.Add(ESpotType.Revival, obj.gameObject);
                        }

                        ManagerBase<SpotMgr>.instance.mBuildUidx = 0;
                    };

                    ManagerBase<SpotMgr>.instance.AddCount(ESpotType.Revival);
                    ManagerBase<SpotMgr>.instance.Remove(ESpotType.Revival, obj.gameObject);

                    if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.Revival, strCon, (int)Protocol.Command.makedRevival, strCon.mBldgIdx, completeFunc, failFunc)))
                    {
                        ProtocolMgr.instance.friendProtocol.ReqRevivalMake(strCon.mBldgIdx);
                    }
                    else
                    {
                        failFunc();
                    }
                }
            }
        }
    }
    #endregion

    #region Refresh

    /// <summary>
    /// Rebuilds the spot markers of one type by scanning every farm in FarmMgr, and refreshes each
    /// farm's display in the same pass. Revival marks DEAD farms. Immediately marks SPROUT or
    /// INTERMEDIATE farms that are not AutoFarmInfo. Frost marks COMPLETE auto or random auto
    /// farms. Alba marks growing farms that pass the auto check but are not RandAutoFarmInfo,
    /// limited by the daily count, the master list and the tooltip. Other types add no spots.
    /// </summary>
    private void SpotRefresh(ESpotType type)
    {
        foreach (FarmBase farmBase in ManagerBase<FarmMgr, FarmBase>.instance.list)
        {
            switch (type)
            {
                case ESpotType.Revival:
                    if (farmBase.plantsState == FarmBase.EPlantsState.DEAD)
                    {
                        ManagerBase<SpotMgr>.instance.Add(ESpotType.Revival, farmBase.gameObject);
                    }
                    break;

                case ESpotType.Immediately:
                    if (farmBase.plantsState == FarmBase.EPlantsState.INTERMEDIATE ||
                        farmBase.plantsState == FarmBase.EPlantsState.SPROUT)
                    {
                        // Auto farms are left out of the Immediately spots.
                        if (farmBase as AutoFarmInfo == null)
                        {
                            ManagerBase<SpotMgr>.instance.Add(ESpotType.Immediately, farmBase.gameObject);
                        }
                    }
                    break;

                case ESpotType.Frost:
                    if (farmBase as AutoFarmInfo != null ||
                        farmBase as RandAutoFarmInfo != null)
                    {
                        if (farmBase.plantsState == FarmBase.EPlantsState.COMPLETE)
                        {
                            ManagerBase<SpotMgr>.instance.Add(ESpotType.Frost, farmBase.gameObject);
                        }
                    }
                    break;

                case ESpotType.Alba:
                    if (farmBase as AutoFarmInfo != null ||
                        farmBase as RandAutoFarmInfo != null)
                    {
                        if (farmBase.plantsState == FarmBase.EPlantsState.SPROUT ||
                            farmBase.plantsState == FarmBase.EPlantsState.INTERMEDIATE)
                        {
                            // Random auto farms pass the outer check but never become Alba spots.
                            if (farmBase as RandAutoFarmInfo == null)
                            {
                                int MaxCount = Singleton<UserInfo>.instance.GetMyAlbaMaxCount();
                                int TodayCount = Singleton<UserInfo>.instance.GetTodayAlbaCount();
                                // Remaining daily uses. For example, a maximum of 5 with 3 used
                                // today leaves 2. Any value of 0 or below suppresses Alba spots.
                                int RemainAlbaCount = MaxCount - TodayCount;
                                bool isAlbaMaster = false;

                                // Sets isAlbaMaster when the visited player's fIdx, from the last
                                // visit result, appears in the Alba master list. The loop keeps
                                // scanning after a match, but the flag only ever turns true.
                                for (int i = 0; i < Singleton<UserInfo>.instance.Alba_MasterList.Count; i++)
                                {
                                    if (ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.fIdx == Singleton<UserInfo>.instance.Alba_MasterList[i].UserIdx)
                                    {
                                        isAlbaMaster = true;
                                    }
                                }

                                StructureController strCon = farmBase.GetComponent<StructureController>();

                                if(strCon != null)
                                {
                                    // A spot needs a building with no player tooltip, at least one
                                    // remaining use, and a visited player who is not in the master
                                    // list.
                                    if (strCon.playerTooltip == null && RemainAlbaCount > 0 && !isAlbaMaster)
                                    {
                                        ManagerBase<SpotMgr>.instance.Add(ESpotType.Alba, farmBase.gameObject);
                                    }
                                }
                            }
                        }
                    }
                    break;
            }

            // Every farm is refreshed whatever the type. AutoFarmInfo and FactoryInfo use
            // OtherLandRefresh, and all other farms use the plain Refresh.
            if (farmBase is AutoFarmInfo)
            {
                AutoFarmInfo autoFarmInfo = farmBase as AutoFarmInfo;
                autoFarmInfo.OtherLandRefresh();
            }
            else if (farmBase is FactoryInfo)
            {
                FactoryInfo factoryInfo = farmBase as FactoryInfo;
                factoryInfo.OtherLandRefresh();
            }
            else
            {
                farmBase.Refresh();
            }
        }
    }
    #endregion


    #endregion 

    #region OpenOldDrum
    /// <summary>
    /// Opens an old drum and shows what the reply grants. The pearl balance is sampled before the
    /// request (blackcash on the Japan platform, cash elsewhere), so completeFunc can show the gain
    /// as a difference. No spot count is involved, and nothing is sent if StandByMgr refuses the
    /// entry.
    /// </summary>
    public void SendOpenOldDrum(DrumController dCon)
    {
        if (dCon != null)
        {
            int oldPerl = 0;

            if (PlatformMgr.instance.isJapan() == true)
            {
                oldPerl = Singleton<UserInfo>.instance.account.blackcash;
            }
            else
            {
                oldPerl = Singleton<UserInfo>.instance.account.cash;
            }

            System.Action<long, int> completeFunc = delegate (long index, int perl)
            {
                if (dCon != null)
                {
                    // Index 0 means a pearl reward, and the drop shows perl minus the sampled
                    // balance. For example, 120 now against 100 before drops 20. If perl is not
                    // above the sampled balance, nothing is dropped.
                    if (index == 0 && perl > oldPerl)
                    {
                        GUIControllerBase control = DropItemControllPage.DropPerl(dCon, perl - oldPerl);

                        if (PlatformMgr.instance.isJapan() == true)
                        {
                            DropItemControllPage dropControll = control as DropItemControllPage;
                            // On the Japan platform the pearl drop is switched to material 1.
                            dropControll.SetImageMaterial(1);
                        }
                    }
                    else if (index == 170)
                    {
                        // Item index 170 is granted as a single unit, both in the drop effect and
                        // in the inventory.
                        int itemIndex = (int)index;

                        DropItemControllPage.DropItem(dCon, itemIndex, 1);
                        Singleton<InventoryMgr>.instance.AddItem(itemIndex, 1);
                    }
                    else if (index > 0)
                    {
                        // Any other positive index is granted as two units.
                        int itemIndex = (int)index;

                        DropItemControllPage.DropItem(dCon, itemIndex, 2);
                        Singleton<InventoryMgr>.instance.AddItem(itemIndex, 2);
                    }

                    // Resets the drum's toggle mode to Immediately whatever was received, as long
                    // as the drum still exists.
                    dCon.SetToggleMode(DrumController.ToggleMode.Immediately);
                }
            };

            // On failure the inventory is requested again from the server, so local item state is
            // reloaded rather than patched.
            System.Action failFunc = delegate ()
            {
                ProtocolMgr.instance.userProtocol.ReqInfo(UserProtocol.UserInfoOption.Inventory);
            };

            if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.Collect, dCon, (int)Protocol.Collect.s_olddrum, dCon.mBldgIdx, completeFunc, failFunc)))
            {
                ProtocolMgr.instance.collectProtocol.ReqOpenOldDrum(dCon.mBldgIdx);
            }
        }
    }
    #endregion

    #region Stamp
    /// <summary>
    /// Stamps a drum on another player's land. The spot type becomes OldDrum whenever dCon is
    /// given. The Stamp default only reaches the limit check, because a null dCon sends nothing.
    /// Unlike Frost and Revival, the count and the spot removal happen in completeFunc, after the
    /// request succeeds.
    /// </summary>
    public void SendStamp(DrumController dCon)
    {
        ESpotType curSpotType = ESpotType.Stamp;

        if (dCon != null)
        {
            curSpotType = ESpotType.OldDrum;
        }

        if (ManagerBase<SpotMgr>.instance.CheckLimitAction(curSpotType) == false && dCon != null)
        {
            System.Action completeFunc = delegate ()
            {
                if (dCon != null)
                {
                    dCon.AddSign(Singleton<UserInfo>.instance.account.uidx, null, Singleton<UserInfo>.instance.account.nickname, 0);
                    // Counting only on success means a failed stamp leaves the count and the spot
                    // unchanged, which is why failFunc only logs.
                    ManagerBase<SpotMgr>.instance.AddCount(curSpotType);
                    ManagerBase<SpotMgr>.instance.Remove(curSpotType, dCon.gameObject);
                    DropItemControllPage.DropHeart(dCon, UserInfo.RECEIVE_STAMP_HEART);
                }
            };

            System.Action failFunc = delegate ()
            {
                Debug.Log("fail");
            };

            if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.Stamp, dCon, (int)Protocol.Command.productForAnotherLand, dCon.mBldgIdx, completeFunc, failFunc)))
            {
                ProtocolMgr.instance.friendProtocol.ReqStamp(dCon.mBldgIdx);
            }
        }
    }
    #endregion

    #region TimeLeap
    /// <summary>
    /// Opens a cloud for the TimeLeap flow and does nothing unless obj carries a CloudController.
    /// </summary>
    public void SendOpen(GameObject obj)
    {
        CloudController dConCloud = obj.GetComponent<CloudController>();
        if (dConCloud != null)
        {
            System.Action<long, int> completeFunc = delegate (long index, int perl)
            {
                if (dConCloud != null)
                {
                    // On success the cloud clears its signs, plays its effect and gets a reuseTime
                    // 28800 past the current UserInfo timestamp. StampList compares reuseTime with
                    // that timestamp before offering the cloud as a stamp spot.
                    dConCloud.ClearSign();
                    dConCloud.ApplyEffect();
                    dConCloud.reuseTime = Singleton<UserInfo>.instance.timestamp + 28800d;
                }
            };

            OpenFactory(obj, completeFunc, dConCloud, StandByType.TimeLeap);
        }
    }

    /// <summary>
    /// Registers a StandByBase under command 4011 for the given SignBase. It sends ReqOpenCloud for
    /// TimeLeap and ReqOpenCandy for any other type. The failFunc body is empty, so a failed reply
    /// changes no local state.
    /// </summary>
    public void OpenFactory(GameObject obj, System.Action<long, int> completeFunc, SignBase dCon, StandByType type)
    {
        if (dCon != null)
        {
            System.Action failFunc = delegate ()
            {

            };

            if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(type, dCon, 4011, dCon.mBldgIdx, completeFunc, failFunc)))
            {
                if (type == StandByType.TimeLeap)
                {
                    ProtocolMgr.instance.collectProtocol.ReqOpenCloud(dCon.mBldgIdx);
                }
                else
                {
                    ProtocolMgr.instance.collectProtocol.ReqOpenCandy(dCon.mBldgIdx);
                }
            }
        }
    }
    #endregion

    #region FactoryStamp
    /// <summary>
    /// Stamps a cloud on another player's land. It returns at once unless the last visit result
    /// reports both as 1 or more, and only a non-null cloudCon reaches FactoryStamp.
    /// </summary>
    public void SendFactoryStamp(CloudController cloudCon)
    {
        if (ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.both < 1)
        {
            return;
        }

        StructureController obj = cloudCon.GetComponent<StructureController>();
        if (cloudCon != null)
        {
            FactoryStamp(obj, cloudCon, StandByType.CloudStamp);
        }
    }

    /// <summary>
    /// On success this removes the CloudStamp spot for obj, adds the current player's sign to dCon
    /// and drops the cloud stamp heart. A failure only logs.
    /// </summary>
    private void FactoryStamp(MonoBehaviour obj, SignBase dCon, StandByType type)
    {
        if (dCon != null)
        {
            System.Action completeFunc = delegate ()
            {
                if (dCon != null)
                {
                    ManagerBase<SpotMgr>.instance.Remove(ESpotType.CloudStamp, obj.gameObject);
                    dCon.AddSign(Singleton<UserInfo>.instance.account.uidx, null, Singleton<UserInfo>.instance.account.nickname, 0);
                    
                    DropItemControllPage.DropHeart(obj, UserInfo.RECEIVE_CLOUDSTAMP_HEART);
                }
            };

            System.Action failFunc = delegate ()
            {
                Debug.Log("fail");
            };

            // Sends the same ReqStamp as drum stamps, but registered under command 2023 with the
            // caller's StandByType.
            if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(type, dCon, 2023, dCon.mBldgIdx, completeFunc, failFunc)))
            {
                ProtocolMgr.instance.friendProtocol.ReqStamp(dCon.mBldgIdx);
            }
        }
    }
    #endregion

    #region SelfStamp
    /// <summary>
    /// Places the player's own sign on a cloud and does nothing unless obj carries a
    /// CloudController.
    /// </summary>
    public void SendSelfStamp(GameObject obj)
    {
        CloudController cloudController = obj.GetComponent<CloudController>();
        if (cloudController != null)
        {
            SelfStamp(obj, cloudController, StandByType.CloudStamp);
        }
    }

    private void SelfStamp(GameObject obj, SignBase dCon, StandByType type)
    {
        if (dCon != null)
        {
            System.Action completeFunc = delegate ()
            {
                if (dCon != null)
                {
                    dCon.AddSelfSign();
                }
            };

            // Input is unlocked here only, on failure; completeFunc just adds the self sign.
            System.Action failFunc = delegate ()
            {
                Debug.Log("fail");

                UIManager.instance.UnlockInput();
            };

            // Registered under command 2035 and sent through ReqSelfStamp.
            if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(type, dCon, 2035, dCon.mBldgIdx, completeFunc, failFunc)))
            {
                ProtocolMgr.instance.friendProtocol.ReqSelfStamp(dCon.mBldgIdx);
            }
        }
    }
    #endregion

    #region StampList
    /// <summary>
    /// Fetches a cloud's stamp list and, once it arrives, decides whether the cloud is a CloudStamp
    /// spot. Objects without a CloudController are ignored.
    /// </summary>
    public void SendStampList(GameObject obj, System.Action completeFunc, System.Action failFunc)
    {
        CloudController dCon = obj.GetComponent<CloudController>();
        if (dCon != null)
        {
            StampList(obj, completeFunc, failFunc, dCon);
        }
    }

    private void StampList(GameObject obj, System.Action completeFunc, System.Action failFunc, SignBase dCon)
    {
        if (dCon != null)
        {
            // A null completeFunc shows the indicator, disables picking and clears the signs
            // before the request. listCompleteFunc hides the indicator and re-enables picking in
            // every case, even when a caller callback was given.
            if (completeFunc == null)
            {
                EZGUIController.instance.IsIndiCator(true);
                ManagerBase<PickController>.instance.enabled = false;
                dCon.ClearSign();
            }

            // Passed straight to ReqCloudStampList as its reply callback, without a StandByMgr
            // entry. The caller's completeFunc runs last, after the spot decision.
            System.Action listCompleteFunc = delegate ()
            {
                EZGUIController.instance.IsIndiCator(false);
                ManagerBase<PickController>.instance.enabled = true;

                if (dCon != null)
                {
                    dCon.RefreshSign();

                    // The cloud becomes a CloudStamp spot only if the player has not signed it, it
                    // holds fewer than 16 signs and its reuseTime has passed. For example, a
                    // reuseTime of 1000 with a timestamp of 1200 qualifies.
                    if (dCon.HasSign(Singleton<UserInfo>.instance.account.uidx) == false && dCon.GetSignCount() < 16 && dCon.reuseTime < Singleton<UserInfo>.instance.timestamp)
                    {
                        ManagerBase<SpotMgr>.instance.Add(ESpotType.CloudStamp, obj);
                    }
                }

                if (completeFunc != null)
                {
                    completeFunc();
                }
            };

            ProtocolMgr.instance.friendProtocol.ReqCloudStampList(dCon.mBldgIdx, listCompleteFunc);
        }
    }
    #endregion

    /// <summary>
    /// Searches all Sign-tagged objects for the one whose SignBase has the given building index and
    /// returns the first match or null. Each call scans the scene with FindGameObjectsWithTag.
    /// </summary>
    public GameObject GetSignObjFromIndex(long index)
    {
        GameObject[] signObjs = GameObject.FindGameObjectsWithTag("Sign");

        for(int i = 0, max = signObjs.Length; i < max; ++i)
        {
            if(signObjs[i].GetComponent<SignBase>().mBldgIdx == index)
            {
                return signObjs[i];
            }
        }

        return null;
    }

    #region CutWood
    /// <summary>
    /// Picks the first idle tree work farm through FindWorkFarm and passes it on. A null result
    /// leads to the error box in the overload.
    /// </summary>
    public void SendCutWood(MonoBehaviour mono)
    {
        GameObject farmObj = FindWorkFarm("tree");

        SendCutWood(mono, farmObj);
    }

    /// <summary>
    /// Sends a worker to a work farm to start a job, after closing any open work controller pages.
    /// On success the reply pops the job from LandWorkerMgr, plants the recipe and frees the
    /// worker. On failure the worker is freed, SendItemCheck runs for the farm and the farm leaves
    /// the waiting list.
    /// </summary>
    public void SendCutWood(MonoBehaviour obj, GameObject farmObj)
    {
        DestroyWorkControllerPages();

        if (farmObj != null)
        {
            StructureController strCon = farmObj.GetComponent<StructureController>();
            if (strCon != null)
            {
                WorkerActor actor = obj as WorkerActor;
                WorkFarmInfo workFarm = strCon.farmInfo as WorkFarmInfo;

                if (strCon != null && workFarm != null)
                {
                    actor.isStandBy = true;
                    // recipeCount is the typeIndex of the worker farm table row for this
                    // structure's keyString, and it is used both in ReqUnion and in PlantFarm.
                    int recipeCount = Singleton<TableInfo>.instance.GetWorkerFarmInfo(strCon.structureInfo.keyString).typeIndex;


                    System.Action completeFunc = delegate ()
                    {
                        // Finds the building-side entry registered under command -1 and flags it
                        // as received.
                        StandByBase standByObj = ManagerBase<StandByMgr>.instance.Find(-1, (double)strCon.mBldgIdx);
                        
                        if (standByObj != null)
                        {
                            standByObj.bIsRecieve = true;
                        }

                        ManagerBase<LandWorkerMgr>.instance.PopWork(farmObj);
                        
                        workFarm.PlantFarm(recipeCount);
                        actor.isStandBy = false;
                    };

                    System.Action failFunc = delegate ()
                    {
                        actor.isStandBy = false;

                        #region
                        
                        SendItemCheck(farmObj);
                        ManagerBase<LandWorkerMgr>.instance.RemoveWaitingList(farmObj);
                        #endregion
                    };

                    
                    // The main entry is owned by the worker and keyed by s_union and the building
                    // index. FindWorkFarm skips buildings with such an entry, so the same farm is
                    // not picked again while this job waits.
                    if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.FactoryMake, obj, (int)Protocol.Collect.s_union, strCon.mBldgIdx, completeFunc, failFunc)))
                    {
                        System.Action workerFunc = null;
                        System.Action workerFailFunc = null;

                        // The second entry has no callbacks and uses command -1, keyed to the
                        // building; completeFunc later marks it received.
                        ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.FactoryMake, strCon, -1, strCon.mBldgIdx, workerFunc, workerFailFunc));
                        
                        // Counts the dispatched job, then records the farm and worker in the
                        // waiting list before the request goes out.
                        workingWorkerCount++;
                        ManagerBase<LandWorkerMgr>.instance.AddWaitingList(farmObj, actor);
                        ProtocolMgr.instance.collectProtocol.ReqUnion(strCon.mBldgIdx, recipeCount);
                    }

                }
            }
        }
        else
        {
            // No free farm: shows an error box with texts from LanguageMgr's etc table. Each job
            // kind uses its own pair of ids.
            GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50572).explanation, Singleton<LanguageMgr>.instance.GetEtc(50569).explanation);
        }
    }
    #endregion

    /// <summary>
    /// Returns the first build-tagged object whose WorkFarmInfo is idle (SELECTPLANT or NONE),
    /// whose building index is positive, which has no pending s_union entry in StandByMgr, and
    /// whose keyString equals or starts with keyString. If none matches, it logs and returns null.
    /// </summary>
    private GameObject FindWorkFarm(string keyString)
    {
        GameObject[] objArr = GameObject.FindGameObjectsWithTag("build");
        for (int i = 0; i < objArr.Length; ++i)
        {
            WorkFarmInfo workFarmInfo = objArr[i].GetComponent<WorkFarmInfo>();
            if (workFarmInfo != null)
            {
                if (workFarmInfo.plantsState == FarmBase.EPlantsState.SELECTPLANT || workFarmInfo.plantsState == FarmBase.EPlantsState.NONE)
                {
                    StructureController strCon = workFarmInfo.GetComponent<StructureController>();
                    if (strCon != null && strCon.mBldgIdx > 0)
                    {
                        if (ManagerBase<StandByMgr>.instance.Find((int)Protocol.Collect.s_union, strCon.mBldgIdx) == null)
                        {

                            // Matches exact keys and any key that begins with keyString; for
                            // example, "tree" matches both "tree" and "tree2".
                            if (strCon.structureInfo.keyString == keyString || strCon.structureInfo.keyString.StartsWith(keyString))
                            {
                                return objArr[i];
                            }
                        }
                    }
                }
            }
        }

        Debug.Log("Can't find " + keyString);
        return null;
    }

    /// <summary>
    /// Counts build-tagged objects whose StructureController has the given buildingType.
    /// Decorations and DummyInfo objects are not counted, and the scene is not checked.
    /// </summary>
    public uint GetBuildingCountByType(uint type)
    {
        uint count = 0;
        GameObject[] objArr = GameObject.FindGameObjectsWithTag("build");

        for (int i = 0; i < objArr.Length; ++i)
        {
            StructureController strCon = objArr[i].GetComponent<StructureController>();

            if (strCon != null && strCon.structureInfo.buildingType == type)
            {
                ++count;
            }
        }

        return count;
    }

    /// <summary>
    /// Counts the player's structures of a type across the build and Decoration tags, and returns 0
    /// in any scene other than Main.
    /// </summary>
    public uint GetMyBuildingCountByType(uint type)
    {
        if (GlobalSceneController.instance.currentScene != SceneType.Main)
        {
            return 0;
        }

        uint count = 0;

        count += GetMyBuildingCountByType(GameObject.FindGameObjectsWithTag("build"), type);
        count += GetMyBuildingCountByType(GameObject.FindGameObjectsWithTag("Decoration"), type);

        return count;
    }

    /// <summary>
    /// When an object has no StructureController, or one of another type, DummyInfo is checked
    /// instead, so an object whose DummyInfo has the right type also counts.
    /// </summary>
    private uint GetMyBuildingCountByType(GameObject[] objList, uint type)
    {
        uint count = 0;

        for (int i = 0; i < objList.Length; ++i)
        {
            StructureController strCon = objList[i].GetComponent<StructureController>();

            if (strCon != null && strCon.structureInfo.buildingType == type)
            {
                ++count;
            }
            else
            {
                DummyInfo dummy = objList[i].GetComponent<DummyInfo>();
                if (dummy != null)
                {
                    if (dummy.structureInfo.buildingType == type)
                    {
                        ++count;
                    }
                }
            }
        }

        return count;
    }

    /// <summary>
    /// Gives a farming job to a worker with an empty work list and starts planting at once, without
    /// any server request. It does nothing if the worker already has work or farmObj has no
    /// WorkFarmInfo.
    /// </summary>
    public void GoWorkFarm(GameObject obj, GameObject farmObj, int recipeCount)
    {
        WorkerActor actor = obj.GetComponent<WorkerActor>();
        if (actor != null && actor.workList.Count == 0)
        {
            WorkFarmInfo workFarmInfo = farmObj.GetComponent<WorkFarmInfo>();
            if (workFarmInfo != null)
            {
                actor.workList.Add(new WorkerActor.WorkInfo(farmObj, WorkerActor.EWorkType.Farming));
                workFarmInfo.isWorker = true;
                workFarmInfo.PlantFarm(recipeCount);
            }
        }
    }

    #region Fishing

   
    /// <summary>
    /// Fishing version of SendCutWood, using work farms keyed "fishinghole".
    /// </summary>
    public void SendFishing(MonoBehaviour mono)
    {
        GameObject farmObj = FindWorkFarm("fishinghole");

        SendFishing(mono, farmObj);
    }

    /// <summary>
    /// Same flow as SendCutWood, except that a mono which is not a WorkerActor is skipped before
    /// anything is registered.
    /// </summary>
    public void SendFishing(MonoBehaviour mono, GameObject farmObj)
    {
        DestroyWorkControllerPages();

        if (farmObj != null)
        {
            StructureController strCon = farmObj.GetComponent<StructureController>();
            WorkFarmInfo workFarm = strCon.farmInfo as WorkFarmInfo;
            if (strCon != null && workFarm != null)
            {
                WorkerActor actor = mono as WorkerActor;

                if (actor != null)
                {
                    actor.isStandBy = true;
                    int recipeCount = Singleton<TableInfo>.instance.GetWorkerFarmInfo(strCon.structureInfo.keyString).typeIndex;

                    System.Action completeFunc = delegate ()
                    {
                        StandByBase standByObj = ManagerBase<StandByMgr>.instance.Find(-1, (double)strCon.mBldgIdx);
                        if (standByObj != null)
                        {
                            standByObj.bIsRecieve = true;
                        }

                        ManagerBase<LandWorkerMgr>.instance.PopWork(farmObj);
                        workFarm.PlantFarm(recipeCount);
                        actor.isStandBy = false;
                    };

                    System.Action failFunc = delegate ()
                    {
                        actor.isStandBy = false;

                        #region 아이템 처리
                        SendItemCheck(farmObj);
                        ManagerBase<LandWorkerMgr>.instance.RemoveWaitingList(farmObj);
                        #endregion
                    };

                    if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.FactoryMake, mono, (int)Protocol.Collect.s_union, strCon.mBldgIdx, completeFunc, failFunc)))
                    {
                        System.Action workerFunc = null;
                        System.Action workerFailFunc = null;

                        ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.FactoryMake, strCon, -1, strCon.mBldgIdx, workerFunc, workerFailFunc));
                        workingWorkerCount++;
                        ManagerBase<LandWorkerMgr>.instance.AddWaitingList(farmObj, actor);
                        ProtocolMgr.instance.collectProtocol.ReqUnion(strCon.mBldgIdx, recipeCount);
                    }
                }
            }
        }
        else
        {
            // Fishing uses its own pair of etc text ids for the no-free-farm error.
            GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50573).explanation, Singleton<LanguageMgr>.instance.GetEtc(50570).explanation);
        }
    }
    #endregion

    #region Artifact

    /// <summary>
    /// Artifact version of SendCutWood, using work farms keyed "artifact". The two-argument
    /// overload follows the SendCutWood steps, including the two StandByMgr entries and the waiting
    /// list.
    /// </summary>
    public void SendArtifact(MonoBehaviour mono)
    {
        GameObject farmObj = FindWorkFarm("artifact");

        SendArtifact(mono, farmObj);
    }

    public void SendArtifact(MonoBehaviour mono, GameObject farmObj)
    {
        DestroyWorkControllerPages();

        if (farmObj != null)
        {
            StructureController strCon = farmObj.GetComponent<StructureController>();
            if (strCon != null)
            {
                WorkerActor actor = mono as WorkerActor;
                WorkFarmInfo workFarm = strCon.farmInfo as WorkFarmInfo;

                if (strCon != null && workFarm != null)
                {
                    actor.isStandBy = true;
                    int recipeCount = Singleton<TableInfo>.instance.GetWorkerFarmInfo(strCon.structureInfo.keyString).typeIndex;
                    System.Action completeFunc = delegate ()
                    {
                        StandByBase standByObj = ManagerBase<StandByMgr>.instance.Find(-1, (double)strCon.mBldgIdx);
                        if (standByObj != null)
                        {
                            standByObj.bIsRecieve = true;
                        }

                        ManagerBase<LandWorkerMgr>.instance.PopWork(farmObj);
                        workFarm.PlantFarm(recipeCount);
                        actor.isStandBy = false;
                    };

                    System.Action failFunc = delegate ()
                    {
                        actor.isStandBy = false;
                        #region 아이템 처리
                        SendItemCheck(farmObj);
                        ManagerBase<LandWorkerMgr>.instance.RemoveWaitingList(farmObj);

                        #endregion
                    };

                    if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.FactoryMake, mono, (int)Protocol.Collect.s_union, strCon.mBldgIdx, completeFunc, failFunc)))
                    {
                        System.Action workerFunc = null;
                        System.Action workerFailFunc = null;

                        ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.FactoryMake, strCon, -1, strCon.mBldgIdx, workerFunc, workerFailFunc));
                        workingWorkerCount++;
                        ManagerBase<LandWorkerMgr>.instance.AddWaitingList(farmObj, actor);
                        ProtocolMgr.instance.collectProtocol.ReqUnion(strCon.mBldgIdx, recipeCount);
                    }

                }
            }
        }
        else
        {
            // Artifact uses its own pair of etc text ids for the no-free-farm error.
            GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50574).explanation, Singleton<LanguageMgr>.instance.GetEtc(50571).explanation);
        }
    }

    #endregion
}
