/*
 * Part of LandMgr that enters and leaves farming mode and sends the land's farming, building, item
 * and visit requests to the server. Most senders follow one pattern: they build a success and a
 * failure callback, register both in a StandByBase with StandByMgr, and issue the protocol request
 * only when that Add returns true, so the reply runs the matching callback. StartFarmingMode,
 * CheckReadyFarmCount and ReadyFarmCheck share state, currentFarmingIndex and readyFarmCount: the
 * count must be filled by CheckReadyFarmCount before ReadyFarmCheck starts decrementing it.
 * SendUseLandItem keeps at most one box request open through the useLandBoxItem flag and locks UI
 * input while it waits. Several senders choose buildProtocol or friendProtocol depending on
 * whether the current scene is the player's own island.
 */
#region Using

using System;
using System.Collections.Generic;
using UnityEngine;

#endregion

public partial class LandMgr : ManagerBase<LandMgr>
{
    #region Step
    
    /// <summary>
    /// Build modes of the land manager; StartFarmingMode only proceeds from BuildState_Normal and
    /// then switches to BuildState_Farming through SetState.
    /// </summary>
    public enum EBuildState
    {
        BuildState_Normal,
        BuildState_Building,
        BuildState_Redesign,
        BuildState_SeaBuilding,
        BuildState_Farming
    }

    private delegate void UpdateMode();
    #endregion

    #region Play

    /// <summary>
    /// Enters farming mode for the plant at index, only from the normal state and only when no
    /// plant is already chosen; a negative currentFarmingIndex means none is chosen, so a repeated
    /// call while farming is ignored.
    /// </summary>
    private void StartFarmingMode( int index )
    {
        if ( state == EBuildState.BuildState_Normal && currentFarmingIndex < 0 )
        {
            // The index is stored before the page and the state change so both see the chosen
            // plant.
            currentFarmingIndex = index;

            // When the cancel page is not found, farming mode still starts, just without its plant
            // image being set.
            FarmingCancelPage farmingPage = ManagerBase<UIFullController>.instance.GetPage<FarmingCancelPage>( "UI_Prefab/FarmingCancelPage" );
            if ( farmingPage != null )
            {
                farmingPage.SetPlantImageIndex( currentFarmingIndex );
            }

            SetState( EBuildState.BuildState_Farming );
        }
    }


    /// <summary>
    /// Recounts the farms still waiting for a plant: entries of FarmMgr's list that carry a
    /// StructureController and are a FarmInfo in SELECTPLANT state, of type PlantFram or
    /// MysteryPlantFram, whose controller has not yet selected a plant. Example: three such farms
    /// with one already IsSelectPlant gives readyFarmCount 2.
    /// </summary>
    private void CheckReadyFarmCount()
    {
        int readyfarm = 0;
        for( int i = 0; i < ManagerBase<FarmMgr, FarmBase>.instance.list.Count; i++ )
        {
            StructureController strCon = ManagerBase<FarmMgr, FarmBase>.instance.list[i].GetComponent<StructureController>();
            FarmInfo fInfo = ManagerBase<FarmMgr, FarmBase>.instance.list[i] as FarmInfo;

            if( strCon != null && fInfo != null && fInfo.plantsState == FarmBase.EPlantsState.SELECTPLANT )
            {
                if ( strCon.structureInfo.buildingType == PlantFram || strCon.structureInfo.buildingType == MysteryPlantFram )
                {
                    if( !strCon.IsSelectPlant )
                    {
                        readyfarm++;
                    }
                }
            }
        }

        // The previous value is overwritten, not added to.
        readyFarmCount = readyfarm;
    }

    /// <summary>
    /// Called as one ready farm is used up. When the running count reaches zero it is recounted
    /// from the scene before farming mode is cancelled, so farms that became ready meanwhile keep
    /// the mode open: count 1 drops to 0, a recount finding 2 leaves the mode on with 2.
    /// </summary>
    private void ReadyFarmCheck()
    {
        readyFarmCount--;
        if( readyFarmCount == 0)
        {
            CheckReadyFarmCount();
            if( readyFarmCount == 0 )
            {
                CancelFarmingMode();
            }
        }
    }

    #endregion

    //콜렉터
    public void SendOpenHeartBox( int _buyType, GameObject _Obj )
    {
        // The treasure building is found by its clone name in the scene; without it nothing is
        // sent and no event is raised.
        GameObject findobj = GameObject.Find( "building_social_treasure_001(Clone)" );

        if ( findobj != null )
        {
            StructureController strCon = findobj.GetComponent<StructureController>();

            // On the reply, the Base child of the popup object is activated and the popup is given
            // the structure, the item index, its table name, count, item type and the reply's
            // first value.
            System.Action< int, int, int, int > actSuccess = ( _Type, _itemType, _itemIndex, _itemCount ) =>
            {
                _Obj.transform.Find( "Base" ).gameObject.SetActiveRecursively( true );
                _Obj.GetComponent<HeartBoxControllPage>().FindItem( strCon, _itemIndex, Singleton<TableInfo>.instance.GetItemInfo(_itemIndex).name, _itemCount, _itemType, _Type);
            };

            System.Action actFail = () =>
            {
            };

            // Registered under code 4007 and keyed by the player's account uidx; the heart box
            // request is sent only when this registration is accepted.
            if( ManagerBase<StandByMgr>.instance.Add( new StandByBase( StandByType.HeartBoxOpen, strCon, 4007, Singleton<UserInfo>.instance.account.uidx , actSuccess, actFail ) ) )
            {
                ProtocolMgr.instance.collectProtocol.ReqHeartBox( _buyType );
            }

            // The OpenHeartBox event is raised whenever the building was found, whether or not the
            // request was sent.
            EventSystem.instance.Notify( GameEventID.OpenHeartBox, _buyType, 0, 0 );
        }
    }

    /// <summary>
    /// Clicks every farm that is finished or dead, one after another. Each FarmInfo entry gets a
    /// callback handed to TempUtil.StartCoroutine with i * 0.05f (index 4 gives 0.2), so the
    /// spacing follows the list index, including entries that are skipped.
    /// </summary>
    public void CollectAll()
    {
        for( int i = 0; i < ManagerBase<FarmMgr, FarmBase>.instance.list.Count; i++ )
        {
            Debug.Log( ManagerBase<FarmMgr, FarmBase>.instance.list[i] );
            if( ManagerBase<FarmMgr, FarmBase>.instance.list[i] != null && ManagerBase<FarmMgr, FarmBase>.instance.list[i].gameObject != null &&
                ManagerBase<FarmMgr, FarmBase>.instance.list[i] is FarmInfo )
            {
                FarmInfo strCon = ManagerBase<FarmMgr, FarmBase>.instance.list[i] as FarmInfo;

                System.Action actSuccess = () =>
                {
                    // The state is tested when the callback runs, not when it is scheduled, so a
                    // farm that changes in between is judged by its later state.
                    if (strCon.plantsState == FarmBase.EPlantsState.COMPLETE || strCon.plantsState == FarmBase.EPlantsState.DEAD)
                    {
                        strCon.ClickEvent( );
                    }
                };

                TempUtil.StartCoroutine(actSuccess, i * 0.05f);
            }
        }    
    }

    /// <summary>
    /// Sends one collect-all request for the given building, but only when collectProtocol allows
    /// it and the object has a StructureController.
    /// </summary>
    public void SendCollectAll( GameObject obj )
    {
        if( !ProtocolMgr.instance.collectProtocol.CanCollectAll )
        {
            return;
        }

        if ( obj != null )
        {
            StructureController strCon = obj.GetComponent<StructureController>();
            
            if( strCon != null )
            {
                // Registered under code 4010 with key -1, no callbacks and a final argument of
                // 10f; the request carries the building's mBldgIdx.
                if( ManagerBase<StandByMgr>.instance.Add( new StandByBase( StandByType.Collect, strCon, 4010, -1L, (System.Action<int, int>)null, (System.Action)null, 10f ) ) )
                {
                    ProtocolMgr.instance.collectProtocol.ReqCollectAll( strCon.mBldgIdx );
                }
            }
        }
    }

    /// <summary>
    /// Uses the screen centre as the drop position, e.g. 1080 by 1920 gives (540, 960).
    /// </summary>
    public void SendUseLandItem( ItemBase item )
    {
        Vector2 pos = new Vector2( (float)( Screen.width * 0.5f ), (float)( Screen.height * 0.5f ) );
        SendUseLandItem( item, pos, null );
    }

    /// <summary>
    /// Opens a land item box. Only hero coupons (useType 4) are accepted, and only one box may be in
    /// flight at a time, guarded by useLandBoxItem.
    /// </summary>
    public void SendUseLandItem( ItemBase item, Vector3 pos, System.Action afterevent = null )
    {
        // The inventory page is fetched before the guards so both callbacks can capture it; it may
        // be null, and every use below checks for that.
        InventoryPage inven = ManagerBase<UIFullController>.instance.GetPage<InventoryPage>( "UI_Prefab/Inventory" );

        if( useLandBoxItem )
            return;

        if ( item.useType != (int)UseType.HeroCoupon )
            return;

        // The item's type value serves as the item index sent to the server and tested in the
        // switch below.
        int itemIndex = item.type;

        // On success the returned count is stored in landUseItemCount, then the inventory is
        // requested again and the drop effect runs only when that reply arrives.
        System.Action<long> actSuccess = ( count ) =>
        {
            landUseItemCount = count;
            
            //인벤토리 갱신
            
            ProtocolMgr.instance.userProtocol.ReqInfo( UserProtocol.UserInfoOption.Inventory, new System.Action( () =>
            {
                if( inven != null )
                {
                    inven.mExitBtn.controlIsEnabled = true;
                    inven.mUseBtn.controlIsEnabled = false;

                    // The opened item decides the drop effect: the three listed groups drop the
                    // returned count, cast to int, as experience, hearts or coins at pos; any
                    // other item drops the list returned by GetRemainItemList.
                    switch( itemIndex )
                    {
                        //경험치융안
                        case 87:
                            DropItemControllPage.DropExp( pos, ( int )count, 0 );
                            UIManager.instance.UnlockInput( );
                            break;
                        //하트융안
                        case 250:
                        case 251:
                        case 252:
                        case 253:
                        case 254:
                        case 255:
                        case 88:
                            DropItemControllPage.DropHeart( pos, ( int )count, 0 );
                            UIManager.instance.UnlockInput();
                            break;
                        //코인용안
                        case 89:
                            DropItemControllPage.DropCoin( pos, ( int )count, 0 );
                            UIManager.instance.UnlockInput();
                            break;
                        //그외 아이템
                        default:
                            List<ItemBase.BackupData> list = Singleton<InventoryMgr>.instance.GetRemainItemList( );
                            DropItemControllPage.DropItems( pos, list );
                            break;
                    }
                }

                // afterevent runs even when the inventory page is absent.
                if( afterevent != null )
                    afterevent( );

                if( inven != null )
                    inven.RefreshItem();


                ProtocolMgr.instance.userProtocol.ReqInfo( UserProtocol.UserInfoOption.Inventory );
                // Clearing the flag last allows the next box to be opened only after this whole
                // sequence has finished.
                useLandBoxItem = false;
            } ) );
        };

        // On failure the exit button is re-enabled, the local count of the item is resynced from
        // the server, the in-flight flag is cleared and input is unlocked.
        System.Action actFail = () =>
        {
            if( inven != null )
            {
                inven.mExitBtn.controlIsEnabled = true;
            }
            SendItemRefresh(itemIndex, false);
            useLandBoxItem = false;
            UIManager.instance.UnlockInput();
        };

        if( ManagerBase<StandByMgr>.instance.Add( new StandByBase( StandByType.BoxItemOpen, (int)Protocol.Item.s_uselanditem, itemIndex, actSuccess, actFail ) ) )
        {
            // The registered entry is looked up again so that an inventory-full error reported
            // through GameInfo runs this same failure path.
            StandByBase standByBase = ManagerBase<StandByMgr>.instance.Find((int)Protocol.Item.s_uselanditem, itemIndex);
            Singleton<GameInfo>.instance.innvenFullErrorEvent = () =>
            {
                standByBase.FailEvent();
            };

            // The flag and the input lock are set only after registration succeeded, so a refused
            // registration leaves input unlocked and the flag clear.
            useLandBoxItem = true;
            UIManager.instance.LockInput();

            ProtocolMgr.instance.itemProtocol.ReqUseLandItem( itemIndex );
        }
    }

    /// <summary>
    /// Confirms with the server a structure already placed from an item. The limit count is raised
    /// before the request and lowered again on failure, so it tracks placements awaiting a reply.
    /// </summary>
    public void SendItemBuild( StructureController obj, bool itemBuild, bool consecutively )
    {
        TableInfo.StructureInfo info = obj.structureInfo;

        TableInfo.ItemInfo itemInfo = Singleton<TableInfo>.instance.GetItemInfoWithKeyString( info.keyString );

        Vector3 vec = obj.transform.position;
        
        Singleton<LimitBuildMgr>.instance.AddBuildCount( info.keyString );

        System.Action actSuccess = ( ) =>
        {
            // When placing consecutively, another placement of the same key starts unless a quest
            // info, list or story window is open, in which case build mode ends.
            if ( consecutively )
            {
                if ( ManagerBase<UIFullController>.instance.mQuestInfo == null &&
                     ManagerBase<UIFullController>.instance.mQuestList == null &&
                     ManagerBase<UIFullController>.instance.mQuestStory == null   )
                {
                    StartBuild( info.keyString, 3, itemBuild );
                }
                else
                {
                    BuildStateEnd();
                }
            }

            ManagerBase<LandMgr>.instance.noneIndexObjList.Add(obj.gameObject);

            if ( obj.gameObject == null ) return;
            if ( obj != null ) 
            {
                // Decorations are tagged "Decoration"; every other structure type is tagged
                // "build".
                if (info.type == TableInfo.StructureType.DecoObject)
                {
                    obj.tag = "Decoration";
                }
                else
                {
                    obj.tag = "build";
                }
            } 
            else 
            {
                obj.tag = "build";
            }

            if( obj.farmInfo == null )
            {
                // Only non-farm structures with a positive build time release a worker, and only
                // when LandWorkerMgr reports one for this object.
                if (info.buildTime > 0 && ManagerBase<LandWorkerMgr>.instance.IsPopWorker(obj.gameObject))
                {
                    ManagerBase<LandWorkerMgr>.instance.PopWork(obj.gameObject);
                }
            }
            else
            {
                Debug.Log( obj.name );
            }
        };
        
        System.Action actFail = () =>
        {
            if( consecutively )
            {
                BuildStateEnd();
            }

            Singleton<LimitBuildMgr>.instance.SubBuildCount( info.keyString );

            // On failure the placed object is destroyed at once, the source item count is reloaded
            // with init, and colliders are rebuilt without it.
            GameObject.DestroyImmediate( obj.gameObject );
            SendItemRefresh( itemInfo.type, true);
            RefreshCollider();
        };

        // The object's instance ID is both the standby key and the ID sent with the request, which
        // ties the reply to this object.
        if( ManagerBase<StandByMgr>.instance.Add( new StandByBase( StandByType.Build, obj, 3008, obj.gameObject.GetInstanceID(), actSuccess, actFail ) ) )
        {
            // Coordinates go to the server in tenths, truncated toward zero: x 12.34 and z -3.57
            // become 123 and -35.
            ProtocolMgr.instance.buildProtocol.ReqItemBuild( itemInfo.type, (int)(vec.x * 10), (int)(vec.z * 10), obj.gameObject.GetInstanceID() );

            EventSystem.instance.Notify(GameEventID.StartedBuilding, 0, 0, info.buildingType);
        }
    }

    //3009
    /// <summary>
    /// 일꾼 맡기기
    /// </summary>
    public void SendCollectHelp( StructureController strCon )
    {
        if ( strCon != null )
        {
            // The building index is the standby key and the request argument; the success callback
            // removes the structure's player tooltip, the failure callback reloads the building
            // from the server.
            long bldgIdx = strCon.mBldgIdx;

            System.Action actSuccess = () =>
            {
                GameObject.Destroy( strCon.playerTooltip );
            };

            System.Action actFail = () =>
            {
                SendBuildingRefresh( strCon );
            };

            if( ManagerBase<StandByMgr>.instance.Add( new StandByBase( StandByType.CollectHelp, strCon, 3009, bldgIdx, actSuccess, actFail ) ) )
            {
                ProtocolMgr.instance.buildProtocol.ReqCollectHelp( bldgIdx );
            }
        }
    }


    public bool IsMainScene()//현재 씬이 나의 섬인가?
    {
        return GlobalSceneController.instance.currentScene == SceneType.Main ? true : false;
    }

    public bool IsFriendScene()//현재 씬이 친구의 섬인가?
    {
        return GlobalSceneController.instance.currentScene == SceneType.AnotherLand ? true : false;
    }

    public void SendItemCheck( GameObject obj )
    {
        // Finds the item this farm produces, then updates the local inventory from the server's
        // count of it and clears the farm.
        StructureController a = obj.GetComponent< StructureController >();
        FarmInfo farmInfo = obj.GetComponent<FarmInfo>();

        if ( a != null && farmInfo != null )
        {
            int itemIndex = 0;
            int itemCount = 0;

            if( farmInfo is PlantFarmInfo )
            {
                PlantFarmInfo plantInfo = farmInfo as PlantFarmInfo;
                itemIndex = plantInfo.mProductIndex;
            }
            else if( farmInfo is RanchFarmInfo )
            {
                RanchFarmInfo ranchInfo = farmInfo as RanchFarmInfo;
                itemIndex = ranchInfo.productInfo.gainItemIndex;
            }
            else if ( farmInfo is FactoryInfo )
            {
                FactoryInfo factory = farmInfo as FactoryInfo;
                itemIndex = factory.productInfo.gainItemIndex;
            }
            else if( farmInfo is AutoFarmInfo )
            {
                // An auto farm with no current item (index 0 or below) yields -1, so no request is
                // sent.
                AutoFarmInfo factory = farmInfo as AutoFarmInfo;
                if (factory.currentItemIndex > 0)
                    itemIndex = factory.currentItemIndex;
                else
                    itemIndex = -1;
            }
            else if ( farmInfo is WorkFarmInfo )
            {
                WorkFarmInfo workfarm = farmInfo as WorkFarmInfo;
                itemIndex = workfarm.mProductIndex;
            }
            
            // itemIndex stays 0 for any other FarmInfo type, which also skips the request.
            if ( itemIndex > 0 )
            {
                // The local count is taken before the request so the reply can add only the
                // difference: local 5 and server 8 add 3; a server count at or below the local one
                // adds nothing, and the farm is cleared either way.
                itemCount = Singleton<InventoryMgr>.instance.GetItemCount( itemIndex );

                System.Action<int> actSuccess = ( count ) =>
                {
                    if (count > itemCount) 
                    {
                        Singleton<InventoryMgr>.instance.AddItem(itemIndex, count - itemCount);
                    }

                    farmInfo.ClearFarm();
                };

                System.Action actFail = () =>
                {

                };

                if( ManagerBase<StandByMgr>.instance.Add( new StandByBase( StandByType.None, 5007, itemIndex, actSuccess, actFail) ) )
                {
                    ProtocolMgr.instance.itemProtocol.ReqItemInfo( itemIndex );
                }
            }
        }
    }

    /// <summary>
    /// Replaces the local count with the server count: every local stack is removed, then the
    /// server count is added when above zero.
    /// </summary>
    public void SendItemRefresh( int itemIndex, bool isItemInit )
    {
        // Non-positive indices are ignored.
        if ( itemIndex > 0 )
        {
            System.Action<int> actSuccess = ( count ) =>
            {
                // Every local stack of the item is taken out, whichever inventory slot is selected.
                ItemBase localItem = Singleton<InventoryMgr>.instance.FindItem( itemIndex );
                // The loop ends as soon as no stack is found or RemoveItem reports failure.
                while ( localItem != null && Singleton<InventoryMgr>.instance.RemoveItem( localItem ) )
                {
                    localItem = Singleton<InventoryMgr>.instance.FindItem( itemIndex );
                }

                if (count > 0)
                {
                    // isItemInit chooses AddItemWithInit over AddItem for the re-added count.
                    if ( isItemInit )
                    {
                        Singleton<InventoryMgr>.instance.AddItemWithInit(itemIndex, count);
                    }
                    else
                    {
                        Singleton<InventoryMgr>.instance.AddItem(itemIndex, count);
                    }
                }
            };

            // The callback goes straight to the protocol call; no StandByBase is registered for
            // this request.
            ProtocolMgr.instance.itemProtocol.ReqItemRefreshInfo( itemIndex, actSuccess );
        }
    }

    /// <summary>
    /// Reloads one building from the server: through buildProtocol on the player's own island,
    /// through friendProtocol in any other scene. A StructureController is sent whatever its index;
    /// any other StructureBase only when its mBldgIdx is above zero.
    /// </summary>
    public void SendBuildingRefresh( StructureBase obj )
    {
        if ( obj != null )
        {
            if( IsMainScene() ) //현재 씬이 나의 타운
            {
                if( obj is StructureController )
                {
                    ProtocolMgr.instance.buildProtocol.ReqEachBuildingInfo( obj.mBldgIdx );
                }
                else
                {
                    if ( obj.mBldgIdx > 0 )
                    {
                        ProtocolMgr.instance.buildProtocol.ReqEachBuildingInfo( obj.mBldgIdx );
                    }
                }
            }
            else //현재 씬이 타 유저의 타운
            {
                if( obj is StructureController )
                {
                    ProtocolMgr.instance.friendProtocol.ReqEachBuildingInfo( obj.mBldgIdx );
                }
                else
                {
                    if ( obj.mBldgIdx > 0 )
                    {
                        ProtocolMgr.instance.friendProtocol.ReqEachBuildingInfo( obj.mBldgIdx );
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same scene split as SendBuildingRefresh, but once the building data arrives SendCollect runs
    /// with Index, which defaults to -1. Apart from StructureController, only a DummyInfo with a
    /// positive index is handled; other StructureBase types send nothing.
    /// </summary>
    public void SendBuildingRefreshAndCollect( StructureBase obj, int Index = -1 )
    {
        System.Action actSuccess = () =>
        {
            ManagerBase<LandMgr>.instance.SendCollect( obj, Index );
        };

        if( obj != null )
        {
            if( IsMainScene() ) //현재 씬이 나의 타운
            {
                if( obj is StructureController )
                {
                    ProtocolMgr.instance.buildProtocol.ReqEachBuildingInfo( obj.mBldgIdx, actSuccess );
                }
                else
                {
                    if ( obj is DummyInfo )
                    {
                        if ( obj.mBldgIdx > 0 )
                        {
                            ProtocolMgr.instance.buildProtocol.ReqEachBuildingInfo( obj.mBldgIdx, actSuccess );
                        }
                    }
                }
            }
            else //현재 씬이 타 유저의 타운
            {
                if( obj is StructureController )
                {
                    ProtocolMgr.instance.friendProtocol.ReqEachBuildingInfo( obj.mBldgIdx, actSuccess );
                }
                else
                {
                    if ( obj is DummyInfo )
                    {
                        if ( obj.mBldgIdx > 0 )
                        {
                            ProtocolMgr.instance.friendProtocol.ReqEachBuildingInfo( obj.mBldgIdx, actSuccess );
                        }
                    }                    
                }
            }
        }
    }

    //2034
    /// <summary>
    /// 타임점프 (섬 주인일때)
    /// </summary>
    /// <param name="obj"></param>
    public void SendTimeLeap( MonoBehaviour obj )
    {
        Debug.Log("SendTimeLeap" + obj);
        if (obj != null)
        {
            // Only a StructureController whose farm is an AutoFarmInfo is handled; both components
            // are disabled while the reply is pending.
            StructureController strCon = obj as StructureController;
            AutoFarmInfo autoInfo = strCon != null ? strCon.farmInfo as AutoFarmInfo : null;

            if (autoInfo != null && strCon != null)
            {
                autoInfo.enabled = false;
                strCon.enabled = false;

                long bldgIdx = strCon.mBldgIdx;

                if (bldgIdx <= 0)
                    return;

                // On success both components are re-enabled, 200 coins drop at the building, the
                // TimeLeap count is raised only when CheckLimitAction returns false, the
                // building's spot is removed, farms are refreshed and the player's tooltip is put
                // on it.
                System.Action actSuccess = () =>
                {
                    if (obj != null)
                    {
                        autoInfo.enabled = true;
                        strCon.enabled = true;

                        DropItemControllPage.DropCoin( obj, 200, 0 );

                        if ( !ManagerBase<SpotMgr>.instance.CheckLimitAction( ESpotType.TimeLeap ) )
                        {
                            ManagerBase<SpotMgr>.instance.AddCount( ESpotType.TimeLeap );
                        }
                            
                        ManagerBase< SpotMgr >.instance.Remove( ESpotType.TimeLeap, obj.gameObject );
                        
                        ManagerBase<FarmMgr,FarmBase>.instance.Refresh();
                        ManagerBase<GUIControlMgr>.instance.CreatePlayerTooltip(strCon, Singleton<UserInfo>.instance.account.uidx, Singleton<UserInfo>.instance.account.nickname);
                    }
                };

                // On failure the components are re-enabled and the building is reloaded from the
                // server.
                System.Action actFail = () =>
                {
                    if (obj != null)
                    {
                        if (strCon != null && autoInfo != null)
                        {
                            autoInfo.enabled = true;
                            strCon.enabled = true;
                        }
                        
                        SendBuildingRefresh( strCon );
                    }
                };

                

                if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.TimeLeap, obj, (int)Protocol.Command.time_leap, bldgIdx, actSuccess, actFail)))
                {
                    ProtocolMgr.instance.friendProtocol.ReqTimeLeap(bldgIdx);
                }
            }


        }
        else
        {
            Debug.Log("obj is null");
        }
    }

    //2036
    /// <summary>
    /// 공장 알바 보내기 (섬 방문했을때)
    /// </summary>
    /// <param name="obj"></param>
    public void SendAlba( MonoBehaviour obj )
    {
        Debug.Log("SendAlba" + obj);
        if (obj != null)
        {
            // An AutoFarmInfo is preferred; a FactoryInfo is used when the object has none.
            FarmInfo AlbaFarmInfo = obj.GetComponent<AutoFarmInfo>();

            if ( AlbaFarmInfo == null )
            {
                AlbaFarmInfo = obj.GetComponent<FactoryInfo>();
            }
            

            StructureController strCon = obj.GetComponent<StructureController>();

            if ( AlbaFarmInfo != null && strCon != null )
            {
                AlbaFarmInfo.enabled = false;
                strCon.enabled = false;

                ManagerBase<FarmMgr, FarmBase>.instance.Refresh();

                long bldgIdx = strCon.mBldgIdx;

                if (bldgIdx <= 0)
                    return;

                // The job is recorded locally before the server answers: a master entry with the
                // visited friend's fIdx, the building index and the current timestamp, plus a
                // slave entry for the building when on a friend's island.
                UserInfo.AlbaMasterInfo albaInfo = new UserInfo.AlbaMasterInfo(ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.fIdx, 0, strCon.mBldgIdx, (long)Singleton<UserInfo>.instance.timestamp);
                Singleton<UserInfo>.instance.Alba_MasterList.Add(albaInfo);
                ManagerBase<FarmMgr,FarmBase>.instance.Refresh();

                if (IsFriendScene())
                {
                    ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.Alba_SlaveList.Add(strCon.mBldgIdx, 0);
                }

                // On success the components come back on, the Alba spot is removed, the player's
                // tooltip is added, 10 hearts drop when the visited friend's level is below 26,
                // the count display is refreshed and the HUD's alba box is hidden.
                System.Action actSuccess = () =>
                {
                    if (obj != null)
                    {
                        AlbaFarmInfo.enabled = true;
                        strCon.enabled = true;

                        ManagerBase< SpotMgr >.instance.Remove( ESpotType.Alba, obj.gameObject );

                        ManagerBase<GUIControlMgr>.instance.CreatePlayerTooltip(strCon, Singleton<UserInfo>.instance.account.uidx, Singleton<UserInfo>.instance.account.nickname);

                        if( ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.level < 26 )
                            DropItemControllPage.DropHeart( obj, 10, 0 );
                        
                        RefreshAlbaCount();
                        GameObject.Find("oHud").GetComponent<OtherLandHUD>().SetAlbaBox( false );
                    }
                };

                // On failure the local records made above are undone: the slave entry in any scene
                // other than the player's own, the master entry (the same instance created above),
                // the Alba count, and all spots, followed by a farm refresh and a building reload.
                System.Action actFail = () =>
                {
                    if (obj != null)
                    {
                        if (strCon != null && AlbaFarmInfo != null)
                        {
                            AlbaFarmInfo.enabled = true;
                            strCon.enabled = true;
                        
                            SendBuildingRefresh( strCon );

                            ManagerBase<SpotMgr>.instance.RemoveCount( ESpotType.Alba );
                        }

                        if (!ManagerBase<LandMgr>.instance.IsMainScene() && ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.Alba_SlaveList.ContainsKey(strCon.mBldgIdx))
                            ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.Alba_SlaveList.Remove(strCon.mBldgIdx);
                        
                        if (Singleton<UserInfo>.instance.Alba_MasterList.Contains(albaInfo))
                        {
                            Singleton<UserInfo>.instance.Alba_MasterList.Remove(albaInfo);
                        }

                        ManagerBase<SpotMgr>.instance.RemoveAll();
                        
                        ManagerBase<FarmMgr,FarmBase>.instance.Refresh();

                        SendBuildingRefresh( strCon );
                    }
                };

                // The Alba count is raised before registration, matching the RemoveCount in the
                // failure callback.
                ManagerBase<SpotMgr>.instance.AddCount( ESpotType.Alba );
                if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.Alba, obj, (int)Protocol.Command.arbeit_request, bldgIdx, actSuccess, actFail)))
                {
                    ProtocolMgr.instance.friendProtocol.ReqAlba(bldgIdx);
                }
            }
        }
        else
        {
            Debug.Log("obj is null");
        }
    }

    /// <summary>
    /// 게시판 글 작성하기
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="_text"></param>
    public void SendBoardText( GameObject obj, string _text )
    {
        if ( obj != null )
        {
            BoardInfo gameObjectInfo = obj.GetComponent<BoardInfo>();

            // Index stays 0 when the object has no BoardInfo, and the text is still sent.
            long Index = 0;
            if ( gameObjectInfo != null )
            {
                Index = gameObjectInfo.UniqueIndex;
            }

            string text = _text;

            // When the server accepts the text, the board's tooltip shows it and the indicator is
            // turned off; BoardInfo is fetched from obj again at that point.
            ProtocolMgr.instance.buildProtocol.ReqBoardTextInfo( Index, text, 
                () =>
                {
                    obj.GetComponent<BoardInfo>().boardTooltip.SetTooltipText( text );
                    EZGUIController.instance.IsIndiCator( false );
        } ) ;
        }
    }
}
