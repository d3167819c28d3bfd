/*
 * Sends the player's harvest, instant-finish, factory, auto-production and level-up requests to
 * the server, and keeps the grid collision table in step with the tagged scene objects. Most Send
 * methods follow one pattern. They disable the structure's controller and farm components, build a
 * completion callback and a failure callback, and register both with StandByMgr under a request
 * type, protocol id and building index. The protocol request is sent only if that registration
 * returns true. The callbacks re-enable the components: completion moves the building to its next
 * state, while failure usually calls SendBuildingRefresh. The collision part gathers objects
 * tagged build and Decoration with their footprint sizes and hands them to CollideMgr, and the
 * IsCollide overloads query that same CollideMgr.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class LandMgr : ManagerBase<LandMgr>
{
    /// <summary>
    /// Harvests a farm only when the land manager is in its normal build state and the main scene
    /// is showing; otherwise nothing happens. The item index shown for the harvest depends on the
    /// subtype: PlantFarmInfo and WorkFarmInfo use mProductIndex, RanchFarmInfo uses
    /// productInfo.gainItemIndex, and AutoFarmInfo uses currentItemIndex.
    /// </summary>
    public void SendCollect(StructureBase obj, int index, FarmBase.EPlantsState state)
    {
        if (IsNoneState() && GlobalSceneController.instance.currentScene == SceneType.Main)
        {
            StructureController strCon = obj as StructureController;
            FarmInfo farmInfo = strCon.farmInfo;
            if (strCon != null && farmInfo != null)
            {
                // Both components stay disabled until one of the callbacks below re-enables them.
                strCon.enabled = false;
                farmInfo.enabled = false;

                // Completion callback: rechecks both references, because Unity objects compare
                // equal to null once destroyed and the response may arrive after that. It resets
                // IsSelectPlant before clearing the plot.
                Action closeFarm = () => 
                {
                    if (strCon != null && farmInfo != null)
                    {
                        strCon.IsSelectPlant = false;
                        strCon.enabled = true;
                        farmInfo.enabled = true;

                        farmInfo.ClearFarm();	
                    }
                };
                // Failure callback: re-enables whichever component still exists and calls
                // SendBuildingRefresh, leaving the plot itself untouched.
                Action failFarm = () => 
                {
                    if(strCon != null)
                    {
                        strCon.enabled = true;
                    }
                    if(farmInfo != null)
                    {
                        farmInfo.enabled = true;
                    }
                    SendBuildingRefresh(strCon);
                };

                // The standby type comes from farmInfo.plantsState: DEAD gives StandByType.Dead
                // and anything else gives Collect. The state argument is used only to set
                // GameInfo.isDead below.
                StandByType type = StandByType.Collect;

                if (farmInfo.plantsState == FarmInfo.EPlantsState.DEAD)
                {
                    Debug.Log(strCon.mBldgIdx + ":Dead");
                    type = StandByType.Dead;
                }

                int itemIndex = 0;//해당 farm 에 표출할 index 받아오기
                if (farmInfo is PlantFarmInfo)
                {
                    // Registers with protocol id 4005 and the building index, and ReqCollect is
                    // sent only when Add returns true. The last ReqCollect argument is 1 here, 2
                    // for ranch and work farms, and 3 for auto farms.
                    if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(type, obj, 4005, strCon.mBldgIdx, closeFarm, failFarm)))
                    {
                        // GameInfo.isDead is set only when registration succeeded and the passed
                        // state is DEAD.
                        if (state == FarmInfo.EPlantsState.DEAD)
                        {
                            Singleton<GameInfo>.instance.isDead = true;
                        }

                        ProtocolMgr.instance.collectProtocol.ReqCollect(strCon.mBldgIdx, 1);
                    }

                    itemIndex = (farmInfo as PlantFarmInfo).mProductIndex;
                    // The AddItem notification with count 1 is raised whether or not Add accepted
                    // the request.
                    EventSystem.instance.Notify(GameEventID.AddItem, itemIndex, 1, 0);
                    // 수확량 이팩트는 서버 수확 응답이후.
                }
                else if (farmInfo is RanchFarmInfo || farmInfo is WorkFarmInfo)
                {
                    if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(type, obj, 4005, strCon.mBldgIdx, closeFarm, failFarm)))
                    {
                        if (state == FarmInfo.EPlantsState.DEAD)
                        {
                            Singleton<GameInfo>.instance.isDead = true;
                        }

                        ProtocolMgr.instance.collectProtocol.ReqCollect(strCon.mBldgIdx, 2);
                    }
                    if (farmInfo is RanchFarmInfo)
                    {
                        itemIndex = (farmInfo as RanchFarmInfo).productInfo.gainItemIndex;
                    }
                    else if (farmInfo is WorkFarmInfo)
                    {
                        itemIndex = (farmInfo as WorkFarmInfo).mProductIndex;
                    }
                    EventSystem.instance.Notify(GameEventID.AddItem, itemIndex, 1, 0);
                    // 수확량 이팩트는 서버 수확 응답이후.
                }
                else if (farmInfo is AutoFarmInfo)
                {
                    // Auto farms use a two-argument completion callback instead of closeFarm. The
                    // index and gold count it receives are used to plant again right after
                    // clearing, so the plot does not stay empty.
                    Action<long,int> replantFarm = (_index,_goldCount) =>
                    {
                        if(strCon != null && farmInfo != null)
                        {
                            strCon.enabled = true;
                            farmInfo.enabled = true;
                            AutoFarmInfo autoInfo = farmInfo as AutoFarmInfo;
                            autoInfo.ClearFarm();
                            autoInfo.PlantFarm(_index,_goldCount);
                        }
                    };

                    if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(type, obj, 4005, strCon.mBldgIdx, replantFarm, failFarm)))
                    {
                        if (state == FarmInfo.EPlantsState.DEAD)
                        {
                            Singleton<GameInfo>.instance.isDead = true;
                        }

                        ProtocolMgr.instance.collectProtocol.ReqCollect(strCon.mBldgIdx, 3);
                    }

                    itemIndex = (farmInfo as AutoFarmInfo).currentItemIndex;
                    EventSystem.instance.Notify(GameEventID.AddItem, itemIndex, 1, 0);
                    // 수확량 이팩트는 서버 수확 응답이후.
                }
            }
        }
    }


    // 즉시 수확 확인 
    public void SendCollectUseCash(GameObject obj)
    {
        // Instant finish paid with cash for a growing farm or a processing building. Only SPROUT
        // and INTERMEDIATE crops qualify. Any other state, or a missing StructureController or
        // FarmInfo, leaves everything as it was.
        StructureController strCon = obj.GetComponent<StructureController>();
        FarmInfo farmInfo = obj.GetComponent<FarmInfo>();
        if (strCon != null && farmInfo != null)
        {
            if (farmInfo.plantsState == FarmInfo.EPlantsState.SPROUT || farmInfo.plantsState == FarmInfo.EPlantsState.INTERMEDIATE)
            {
                strCon.enabled = false;
                farmInfo.enabled = false;

                // Completion callback shared by every branch below: it re-enables the components,
                // sets decayTime to 9999999, and switches the farm to COMPLETE.
                Action closeFarm = () =>
                {
                    if (strCon != null && farmInfo != null)
                    {
                        strCon.enabled = true;
                        farmInfo.enabled = true;
                        farmInfo.decayTime = 9999999;
                        farmInfo.SetState(FarmInfo.EPlantsState.COMPLETE);
                    }
                };

                // This event fires before the subtype is examined, so it is raised even for
                // subtypes that reach the final else and send no request.
                EventSystem.instance.Notify(GameEventID.ImmediatelyBuilding, obj, strCon.structureInfo.buildingType, farmInfo);

                if (farmInfo is PlantFarmInfo)
                {
                    //farmInfo에 필요한 worker 정보 건네 받아서 농장을 이용중인 worker를 복구시킴 
                    WorkerActor wa = ManagerBase<LandWorkerMgr>.instance.FindWorkingWorker(obj);
                    // A worker busy at this farm is switched to FastBuild now, and the failure
                    // callback built below puts it back into build0.
                    if (null != wa)
                    {
                        wa.StateMachine.ChangeState(wa.GetNewState(EActorState.FastBuild));

                        Action failFarm2 = () =>
                        {
                            if (strCon != null && farmInfo != null)
                            {
                                strCon.enabled = true;
                                farmInfo.enabled = true;
                                if(null != wa)
                                {
                                    wa.StateMachine.ChangeState(wa.GetNewState(EActorState.build0));
                                }
                                SendBuildingRefresh(strCon);
                            }
                        };

                        // Plant farms register as FarmImmediately with the s_usecash protocol id
                        // and call ReqUseCash. The worker and workerless branches differ only in
                        // their failFarm2.
                        if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.FarmImmediately, strCon, (int)Protocol.Collect.s_usecash, strCon.mBldgIdx, closeFarm, failFarm2)))
                        {
                            // 서버로 즉시 수확 신청 
                            ProtocolMgr.instance.collectProtocol.ReqUseCash(strCon.mBldgIdx);
                        } 
                    }
                    else
                    {
                        Action failFarm2 = () =>
                        {
                            if (strCon != null && farmInfo != null)
                            {
                                strCon.enabled = true;
                                farmInfo.enabled = true;
                                SendBuildingRefresh(strCon);
                            }
                        };

                        if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.FarmImmediately, strCon, (int)Protocol.Collect.s_usecash, strCon.mBldgIdx, closeFarm, failFarm2)))
                        {
                            // 서버로 즉시 수확 신청 
                            ProtocolMgr.instance.collectProtocol.ReqUseCash(strCon.mBldgIdx);
                        }
                    }
                }
                else if (farmInfo is RanchFarmInfo || farmInfo is WorkFarmInfo || farmInfo is RandAutoFarmInfo)
                {
                    // Ranch, work and RandAutoFarmInfo buildings take the RanchImmediately path,
                    // with protocol id s_fastunion, ReqFastUnion, and no worker handling.
                    // RandAutoFarmInfo is accepted here but not in SendFriendCollectUseCash.
                    Action failFarm2 = () =>
                    {
                        if (strCon != null && farmInfo != null)
                        {
                            strCon.enabled = true;
                            farmInfo.enabled = true;
                            SendBuildingRefresh(strCon);
                        }
                    };

                    if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.RanchImmediately, strCon, (int)Protocol.Collect.s_fastunion, strCon.mBldgIdx, closeFarm, failFarm2)))
                    {
                        // 서버로 즉시 가공 신청 
                        ProtocolMgr.instance.collectProtocol.ReqFastUnion(strCon.mBldgIdx);
                    }

                    // 서버 수확전 로컬에서 판단 할수 없음.
                }
                else
                {
                    // No standby entry is created for this subtype, so the components are
                    // re-enabled here instead of in a callback.
                    Debug.Log("farminfo Can't immediately");
                    strCon.enabled = true;
                    farmInfo.enabled = true;
                }
            }
        }
    }

    // 친구 즉시 수확 
    public void SendFriendCollectUseCash(MonoBehaviour obj)
    {
        // Instant finish on a friend's farm. Unlike SendCollectUseCash, it skips the plantsState
        // check, uses friendProtocol requests keyed by the building index, and its completion
        // callback also rewards the player.
        StructureController strCon = obj as StructureController;
        FarmInfo farmInfo = strCon.farmInfo;
        if (strCon != null && farmInfo != null)
        {
            // The building index is captured once and used both as the standby key and as the
            // argument of every friend request.
            long uidx = strCon.mBldgIdx;
            Vector3 objPos = obj.transform.position;

            strCon.enabled = false;
            farmInfo.enabled = false;

            // Completion callback: re-enables the components and sets decayTime to 999999. It adds
            // a tooltip with the current player's uidx and nickname, marks the crop COMPLETE, and
            // calls DropHeart with UserInfo.RECEIVE_FASTCOMPLETE_HEART at the object. It then
            // counts the Immediately spot and removes it for this object.
            Action closeFarm = () =>
            {
                strCon.enabled = true;
                farmInfo.enabled = true;
                farmInfo.decayTime = 999999;

                ManagerBase<GUIControlMgr>.instance.CreatePlayerTooltip(strCon, Singleton<UserInfo>.instance.account.uidx, Singleton<UserInfo>.instance.account.nickname);
              
                farmInfo.SetState(FarmInfo.EPlantsState.COMPLETE);
                DropItemControllPage.DropHeart(obj, UserInfo.RECEIVE_FASTCOMPLETE_HEART,0);
				
				ManagerBase<SpotMgr>.instance.AddCount(ESpotType.Immediately);
				ManagerBase<SpotMgr>.instance.Remove(ESpotType.Immediately, obj.gameObject);
            };

            if (farmInfo is PlantFarmInfo)
            {
                //farmInfo에 필요한 worker 정보 건네 받아서 농장을 이용중인 worker를 복구시킴 
                WorkerActor wa = ManagerBase<LandWorkerMgr>.instance.FindWorkingWorker(obj.gameObject);
                if (null != wa)
                {
                    wa.StateMachine.ChangeState(wa.GetNewState(EActorState.FastBuild));

                    Action failFarm2 = () =>
                    {
                        if (strCon != null && farmInfo != null)
                        {
                            strCon.enabled = true;
                            farmInfo.enabled = true;
                            if (null != wa)
                            {
                                wa.StateMachine.ChangeState(wa.GetNewState(EActorState.build0));
                            }
                            SendBuildingRefresh(strCon);
                        }
                    };

                    // Friend crops register under Protocol.Command.cropRevival and send
                    // ReqFastProduct. The two branches differ only in whether failFarm2 returns
                    // the worker to build0.
                    if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.FarmImmediately, strCon, (int)Protocol.Command.cropRevival, uidx, closeFarm, failFarm2)))
                    {
                        // 서버로 즉시 수확 신청 
                        ProtocolMgr.instance.friendProtocol.ReqFastProduct(uidx);
                    }
                }
                else
                {
                    Action failFarm2 = () =>
                    {
                        if (strCon != null && farmInfo != null)
                        {
                            strCon.enabled = true;
                            farmInfo.enabled = true;
                            SendBuildingRefresh(strCon);
                        }
                    };
                    if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.FarmImmediately, strCon, (int)Protocol.Command.cropRevival, uidx, closeFarm, failFarm2)))
                    {
                        // 서버로 즉시 수확 신청 
                        ProtocolMgr.instance.friendProtocol.ReqFastProduct(uidx);
                    }
                }
            }
            else if (farmInfo is RanchFarmInfo || farmInfo is WorkFarmInfo)
            {
                Action failFarm2 = () =>
                {
                    if (strCon != null && farmInfo != null)
                    {
                        strCon.enabled = true;
                        farmInfo.enabled = true;
                        SendBuildingRefresh(strCon);
                    }
                };

                // Friend ranch and work buildings register as RanchImmediately with
                // makedFastFinish and call ReqFastUnion.
                if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.RanchImmediately, strCon, (int)Protocol.Command.makedFastFinish, uidx, closeFarm, failFarm2)))
                {
                    // 서버로 즉시 가공 신청 
                    ProtocolMgr.instance.friendProtocol.ReqFastUnion(uidx);
                }
            }
        }
    }


    // 친구 농장 즉시 건축 
    public void SendFriendBuildUseCash(GameObject obj)
    {
        // Instant build on a friend's land, for an unfinished building carrying DummyInfo or, when
        // there is none, a DrumController. The second argument of ReqFastBuild is 0 for the
        // DummyInfo path and 1 for the drum path.
        DummyInfo dummyInfo = obj.GetComponent<DummyInfo>();
        if (dummyInfo != null)
        {
            dummyInfo.enabled = false;

            // Completion callback shared by both DummyInfo branches: it re-enables DummyInfo, sets
            // the build step to complete, and attaches a tooltip naming the current player.
            Action closeFarm = () =>
            {
                if (dummyInfo != null)
                {
                    dummyInfo.enabled = true;
                    dummyInfo.SetBuildState(DummyInfo.BuildStepType.BuildStepType_Complete);
                    dummyInfo.AddToolTip(ManagerBase<GUIControlMgr>.instance.CreatePlayerTooltip( dummyInfo, Singleton<UserInfo>.instance.account.uidx, Singleton<UserInfo>.instance.account.nickname));
                }
            };

            // A worker assigned to this construction site is switched to FastBuild, and its
            // failure callback reverts it to build0 and refreshes the building. Without a worker,
            // failure only re-enables DummyInfo.
            WorkerActor wa = ManagerBase<LandWorkerMgr>.instance.FindWorkingWorker(obj);
            if (wa!= null )
            {
                wa.StateMachine.ChangeState(wa.GetNewState(EActorState.FastBuild));

                Action failFarm2 = () =>
                {
                    if (wa != null)
                    {
                        if (dummyInfo != null)
                        {
                            dummyInfo.enabled = true;
                        }
                        wa.StateMachine.ChangeState(wa.GetNewState(EActorState.build0));
                        SendBuildingRefresh(dummyInfo);
                    }
                };

                if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.BuildImmediately, dummyInfo, (int)Protocol.Command.buildingFastFinish, dummyInfo.mBldgIdx, closeFarm, failFarm2)))
                {
                    ProtocolMgr.instance.friendProtocol.ReqFastBuild(dummyInfo.mBldgIdx,0);
                }
            }
            else
            {
                Action failFarm3 = () =>
                {
                    if (dummyInfo != null)
                    {
                        dummyInfo.enabled = true;
                    }
                };

                if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.BuildImmediately, dummyInfo, (int)Protocol.Command.buildingFastFinish, dummyInfo.mBldgIdx, closeFarm, failFarm3)))
                {
                    ProtocolMgr.instance.friendProtocol.ReqFastBuild(dummyInfo.mBldgIdx,0);
                }
            }
        }
        else 
        {
            // Drum path: the request is registered and sent only while the drum is in
            // ToggleMode.Immediately. On completion, its sign is cleared and its toggle mode
            // becomes Open.
            DrumController drumCon = obj.GetComponent<DrumController>();
            drumCon.enabled = false;

            Action closeFarm = () =>
            {
                drumCon.enabled = true;
                drumCon.ClearSign();
                drumCon.SetToggleMode(DrumController.ToggleMode.Open);
            };

            Action failFarm3 = () =>
            {
                drumCon.enabled = true;
            };

            if (drumCon != null && drumCon.toggleMode == DrumController.ToggleMode.Immediately)
            {
                if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.BuildImmediately, drumCon, (int)Protocol.Command.buildingFastFinish, drumCon.mBldgIdx, closeFarm, failFarm3)))
                {
                    ProtocolMgr.instance.friendProtocol.ReqFastBuild(drumCon.mBldgIdx,1);
                }
            }
        }
    }

    // 가공 수확 확인 
    public void SendCollectUnion(GameObject obj)
    {
        // Collects the output of a RanchFarmInfo building. Plant() runs before the request, so the
        // building changes locally at once. On failure, Plant(true) is called and then
        // SendBuildingRefresh.
        StructureController strCon = obj.GetComponent<StructureController>();
        RanchFarmInfo renchFarmInfo = obj.GetComponent<RanchFarmInfo>();
        if (strCon != null && renchFarmInfo != null)
        {
            strCon.enabled = false;
            renchFarmInfo.enabled = false;

            renchFarmInfo.Plant();

            // Completion callback: RubyFarmInfo buildings also request their building info by
            // mBldgIdx. After that, the CollectUnion event is raised with obj and the product's
            // gainItemIndex.
            Action closeFarm = () =>
            {
                if (strCon != null && renchFarmInfo != null)
                {
                    strCon.enabled = true;
                    renchFarmInfo.enabled = true;
                    if ((renchFarmInfo as RubyFarmInfo))
                    {
                        ProtocolMgr.instance.buildProtocol.ReqEachBuildingInfo(strCon.mBldgIdx);
                    }
                }
                EventSystem.instance.Notify(GameEventID.CollectUnion, obj, renchFarmInfo.productInfo.gainItemIndex, 0);
            };

            Action failFarm = () =>
            {
                if (strCon != null && renchFarmInfo != null)
                {
                    strCon.enabled = true;
                    renchFarmInfo.enabled = true;

                    renchFarmInfo.Plant(true);
                    SendBuildingRefresh(strCon);
                }
            };

            // Registered as FactoryMake with s_union. ReqUnion carries both the building index and
            // productInfo.index.
            if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.FactoryMake, strCon, (int)Protocol.Collect.s_union, strCon.mBldgIdx, closeFarm, failFarm)))
            {
                ProtocolMgr.instance.collectProtocol.ReqUnion(strCon.mBldgIdx,renchFarmInfo.productInfo.index);
            }
        }
    }

    // 디코 아이템 정보 요청 
    public void SendAutoDecoInfo(GameObject obj)
    {
        // Requests an auto-production result without disabling any component. The callback passes
        // the index and count it receives to PlantFarm, and no failure callback is registered.
        StructureController strCon = obj.GetComponent<StructureController>();
        AutoFarmInfo autoInfo = obj.GetComponent<AutoFarmInfo>();

        if (autoInfo != null)
        {
            Action<long,int> closeFarm = (_index,count) =>
            {
                if (autoInfo != null)
                {
                    autoInfo.PlantFarm(_index,count);
                }
            };

            if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.AutoMade, strCon, (int)Protocol.Building.automade, strCon.mBldgIdx, closeFarm, null)))
            {
                ProtocolMgr.instance.buildProtocol.ReqAutoMade(strCon.mBldgIdx);
            }
        }
    }

    // 유저 레벨업 정보 요청
    public void SendLevelUpInfo()
    {
        // Completion callback: applies the new level and exp, then derives limits from the level
        // tables. nextExp changes only when userExpDataTable has the level. For example, a
        // farmTable count of 25 gives a maxFarmCount of 20 because of the cap below, while 12
        // stays 12.
        Action<int, int> closeLevelUp = (_level, _exp) => // 유저 정보 수정
        {
            Singleton<UserInfo>.instance.account.level = _level;
            Singleton<UserInfo>.instance.account.exp = _exp;

            if (Singleton<TableInfo>.instance.userExpDataTable.ContainsKey(_level))// 다음 경험치 양 수정
            {
                TableInfo.UserExpDataInfo userExpDataInfo = Singleton<TableInfo>.instance.userExpDataTable[_level];
                Singleton<UserInfo>.instance.config.nextExp = userExpDataInfo.nextExp;
            }

            Singleton<UserInfo>.instance.config.maxFarmCount = ((TableInfo.FarmsInfo)Singleton<TableInfo>.instance.farmTable[_level]).count;

            if (Singleton<UserInfo>.instance.config.maxFarmCount > 20)
            {
                Singleton<UserInfo>.instance.config.maxFarmCount = 20;
            }

            Singleton<UserInfo>.instance.config.maxWorkerCount = ((TableInfo.FarmsInfo)Singleton<TableInfo>.instance.farmTable[_level]).workerLevel;

            // After updating the castle mark and the status UI, the quest is invoked with a 3.0
            // delay only when no PopupTypeQuestStory full component is found.
            if (MainCastleStrCon != null)
            {
                MainCastleStrCon.MakeMark();
            }

            ManagerBase<UIFullController>.instance.SetStatus();

            PopupTypeQuestStory popupWin = ManagerBase<GUIControlMgr>.instance.GetFullComponent<PopupTypeQuestStory>("UI_Prefab/Quest/PopupObject_QuestStory");

            if (popupWin == null)
            {
                EventSystem.instance.InvokeQuest(3.0f);
            }
        };

        // 스탠바이 설정
        ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.None, 1014, Singleton<UserInfo>.instance.account.uidx, closeLevelUp, null));

        // Unlike the other senders, ReqLevelUp is sent regardless of what Add returned. The entry
        // uses StandByType.None and the player's uidx.
        ProtocolMgr.instance.userProtocol.ReqLevelUp();
    }

    /// <summary>
    /// Spawns two upgrade effect prefabs at the object's position and rotation. Only the second one
    /// is handed to the scene's LandUpdater through DestroyEff.
    /// </summary>
    public void MakeStarFX(GameObject obj)
    {
        UnityEngine.Object effect = UnityEngine.Object.Instantiate(Singleton<ResourceMgr>.instance.Load("Prefab/fx_build_upgrade_001"), obj.transform.position, obj.transform.rotation);

        GameObject tempObj = UnityEngine.Object.Instantiate(Singleton<ResourceMgr>.instance.Load("Prefab/fx_build_upgrade_002"), obj.transform.position, obj.transform.rotation) as GameObject;

        LandUpdater landUpdater = UnityEngine.Object.FindObjectOfType(typeof(LandUpdater)) as LandUpdater;
        landUpdater.DestroyEff(tempObj);
    }

    /// <summary>
    /// True only in EBuildState.BuildState_Normal. SendCollect relies on this to skip harvesting in
    /// every other build state.
    /// </summary>
    public bool IsNoneState()
    {
        if (state == EBuildState.BuildState_Normal)
        {
            return true;
        }
        return false;
    }

    public void ShowHeroInvitePage()
    {
        ManagerBase<UIFullController>.instance.CreateHeroSelect();
    }

    /// <summary>
    /// Returns the first worker in workerActorList that carries the data component for workerType,
    /// and removes it from the list. The scan ends with null as soon as it reaches a worker whose
    /// workList is not empty. For example, with [idle Cat, busy Huka, idle Huka] and type Huka, the
    /// busy worker is reached first and the result is null.
    /// </summary>
    public WorkerActor GetWorker(int workerType)
    {
        for (int i = 0; i < workerActorList.Count; i++)
        {
            if (workerActorList[i].workList.Count > 0)
            {
                return null;
            }

            switch (workerType)
            {
                // Wuka and Beaver (types 0 and 1) never return a worker, even when one matches; those cases just
                // break, and the loop goes on.
                case (int)LandWorkerMgr.WorkerType.Wuka: //주카
                    {
                        if (workerActorList[i].GetComponent<WukaData>() != null)
                        {
                            WorkerActor workerActor = workerActorList[i];
                        }
                        break;
                    }
                case (int)LandWorkerMgr.WorkerType.Beaver: // 비버 
                    {
                        if (workerActorList[i].GetComponent<BeaverData>() != null)
                        {
                            WorkerActor workerActor = workerActorList[i];
                        }
                        break;
                    }
                case (int)LandWorkerMgr.WorkerType.WorkerDragon: //해츨링드래곤 
                    {
                        if (workerActorList[i].GetComponent<WorkerDragonData>() != null)
                        {
							WorkerActor workerActor = workerActorList[i];

							workerActorList.Remove(workerActor);

						    return workerActor;
                        }
                        break;
                    }
                case (int)LandWorkerMgr.WorkerType.Huka:
                    {
                        if (workerActorList[i].GetComponent<HukaData>() != null)
                        {
							WorkerActor workerActor = workerActorList[i];

							workerActorList.Remove(workerActor);

						    return workerActor;
                        }
                        break;
                    }
                case (int)LandWorkerMgr.WorkerType.Winder:
                    {
                        if (workerActorList[i].GetComponent<WinderData>() != null)
                        {
							WorkerActor workerActor = workerActorList[i];

							workerActorList.Remove(workerActor);

						    return workerActor;
                        }
                        break;
                    }
                case (int)LandWorkerMgr.WorkerType.Cat:
                    {
                        if (workerActorList[i].GetComponent<CatData>() != null)
                        {
							WorkerActor workerActor = workerActorList[i];

							workerActorList.Remove(workerActor);

						    return workerActor;
                        }
                        break;
                    }
                default: break;
            }
        }

        return null;
    }

    // 제조법 팝업오픈
    public void OpenCookRecipePage()
    {
        MakeUI();
    }

    public void RefreshCollider()
    {

		// Refreshes the collision cells with every object tagged build or Decoration; when no such
		// object exists, the call is skipped.
		Triple<GameObject, Vector2,bool>[] list = GetObjList("build", "Decoration");

        if (list.Length > 0)
        {
            ManagerBase<CollideMgr>.instance.RefreshCell(list);
        }
    }

    public GameObject CheckWorkerEmployPage()
    {
        // Returns the first build-tagged GameObject whose StructureController has
        // structureInfo.keyString equal to job01, or null when none matches.
        GameObject[] list = GameObject.FindGameObjectsWithTag("build");
        foreach (GameObject go in list)
        {
            if (go != null && go.GetComponent<StructureController>() != null)
            {
                StructureController sp = go.GetComponent<StructureController>();
                if (sp.structureInfo.keyString == "job01")
                {
                    return go;
                }
            }
        }

        return null;
    }

    public void MakeCollide(bool isDebug)
    {


		// Calls MakeTable with isDebug, 0.5f and the object list, then marks the cells with the
		// same list. RefreshCollider repeats only the second call.
		Triple<GameObject, Vector2,bool>[] list = GetObjList("build", "Decoration");

		ManagerBase<CollideMgr>.instance.MakeTable(isDebug, 0.5f,list);
		ManagerBase<CollideMgr>.instance.RefreshCell(list);
    }

	/// <summary>
	/// Pairs each object carrying one of the given tags with its footprint size and a decoration
	/// flag. The tags are queried twice: once to size the array and once to fill it. The j &lt;
	/// enCount check keeps the second pass inside the array if more tagged objects exist by then;
	/// if fewer exist, the trailing slots keep their default value.
	/// </summary>
	private Triple<GameObject, Vector2, bool>[] GetObjList(params string[] strList)
	{
		int enCount = 0;
		for (int i = 0; i < strList.Length; ++i)
		{
			GameObject[] aList = GameObject.FindGameObjectsWithTag(strList[i]);
			enCount += aList.Length;
		}

		Triple<GameObject, Vector2, bool>[] list = new Triple<GameObject, Vector2, bool>[enCount];

		int j = 0;
		for (int i = 0; i < strList.Length; ++i)
		{
			GameObject[] aList = GameObject.FindGameObjectsWithTag(strList[i]);


			for (int k = 0; k < aList.Length; ++k)
			{

				bool isDecoration = false;

				if (j < enCount)
				{
					Vector2 vec = Vector2.zero;
					GameObject obj = aList[k];
					// The size comes from the StructureController's mSize, else from
					// DummyInfo.mSize, else from the transform's x and z scale. For example, a
					// plain object scaled (2, 1, 3) gets a footprint of (2, 3).
					StructureController sp = obj.GetComponent<StructureController>();
					if (sp != null)
					{
						vec = sp.mSize;
						// Only StructureController objects found under the Decoration tag are
						// flagged. Dummies and plain objects always get false.
						if (strList[i] == "Decoration") isDecoration = true;
					}
					else
					{
						DummyInfo dummyInfo = obj.GetComponent<DummyInfo>();
						if (dummyInfo == null)
						{
							vec = new Vector2(obj.transform.localScale.x, obj.transform.localScale.z);
						}
						else
						{
							vec = dummyInfo.mSize;
						}
					}

					list[j] = new Triple<GameObject, Vector2, bool>(aList[k], vec,isDecoration);
				}
				++j;
			}
		

		}
		return list;
	}


	/// <summary>
	/// Each IsCollide overload forwards to the CollideMgr.IsCell overload with the same arguments,
	/// with or without a size and with or without the decoration flag.
	/// </summary>
	public bool IsCollide(Vector3 vPos, Vector2 size, bool isDecoration)
	{
		return ManagerBase<CollideMgr>.instance.IsCell(vPos, size,isDecoration);
	}
	
	public bool IsCollide(Vector3 vPos, Vector2 size)
	{
		return ManagerBase<CollideMgr>.instance.IsCell(vPos, size);
	}
	
	public bool IsCollide(Vector3 pos,bool isDecoration)
	{
		return ManagerBase<CollideMgr>.instance.IsCell(pos, isDecoration);
	}
	
	public bool IsCollide(Vector3 pos)
	{
		return ManagerBase<CollideMgr>.instance.IsCell(pos);
	}

}
