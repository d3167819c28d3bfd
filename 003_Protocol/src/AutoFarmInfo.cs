/*
 * Runs an automatic production building: once a cycle starts, the per-frame update counts a timer
 * down through SPROUT, INTERMEDIATE and COMPLETE, and the harvest marker, progress popup and click
 * handling follow that state. In the main scene, harvesting a finished cycle collects it through
 * LandMgr. ClearFarm then drops the item or coins with experience, and adds items to the
 * inventory. In a visited land, the same states instead offer an Alba request or a Frost action.
 * Refresh(index, completeTime, decayTime) rebuilds the state from server times. _Start must run
 * first, because it creates the timer and loads decoInfo, which later methods read.
 */
using UnityEngine;
using System;

// EFarmType.AUTOFARM, EFarmType.ALLIANCEAUTOFARM 가 사용
public class AutoFarmInfo : FarmInfo
{
    private const Int32 DayMaxAlba = 20;

    /// <summary>
    /// Production row looked up by the structure's keyString in _Start; it supplies productTime,
    /// exp and the item1/item2 indexes.
    /// </summary>
    public TableInfo.DecoProductInfo decoInfo;
    /// <summary>
    /// A value above zero is an item index; zero or less means the cycle produces coins instead of
    /// an item.
    /// </summary>
    public int currentItemIndex = 0;
    protected PopupTypeAlba_Renew AlbaPlage;

    /// <summary>
    /// Amount produced this cycle: 1 for an item, or the goldCount passed to PlantFarm for coins.
    /// </summary>
    int itemCount = 1;

    public override void OpenPlantSelectUI()
    {

        // autoFarm 은 plant 기능이 없음으로 이 함수를 호출하지 않는다.
    }

    /// <summary>
    /// Skips the object LandMgr is currently placing. The isStart flag makes the setup run only
    /// once per instance.
    /// </summary>
    public override void _Start()
    {
        //최초 시작위치
        if (LandMgr.instance.makingObj != gameObject)
        {
            if (isStart == true)
                return;
            isStart = true;
            timer = new CustomTimer();
            StructureController strCon = gameObject.GetComponent<StructureController>();
            // decoInfo stays unset when there is no StructureController or no matching table row,
            // and later reads of decoInfo.productTime or exp depend on it.
            if (strCon != null && Singleton<TableInfo>.instance.IsDeconInfo(strCon.structureInfo.keyString))
                decoInfo = Singleton<TableInfo>.instance.GetDecoInfo(strCon.structureInfo.keyString);
            else
                Debug.Log("error!!!");

            // Harvest-marker click: in the main scene it asks LandMgr to collect this building,
            // and in a visited land it routes to ClickEvent so the visitor actions apply.
            Action harvestAction = delegate ()
            {
                if (GlobalSceneController.instance.currentScene == SceneType.Main)
                {
                    LandMgr.instance.SendCollect(strCon, -1);
                }
                else if (GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
                {
                    ClickEvent();
                }
            };
            SetState(EPlantsState.NONE);
            isWorker = true;
            isAnimal = true;

            // The harvest marker is created only in the main scene, so in other scenes harvest
            // stays null and later calls test for that.
            if (GlobalSceneController.instance.currentScene == SceneType.Main)
            {
                GUIControllerBase harvestObj = GUIControlMgr.instance.CreateHaverst(strCon, ATTACHTYPE.Harvest);
                harvest = harvestObj as HarvestUIPage;
                harvest.harvestClick = harvestAction;
                harvest.Init();

                var tmpInfo = Singleton<TableInfo>.instance.GetItemInfo(decoInfo.item1Index);
                if (itemCount == 1)
                {
                    tmpInfo = Singleton<TableInfo>.instance.GetItemInfo(decoInfo.item1Index);
                    // The table's pos is a cell coordinate, and multiplying by 64 turns it into
                    // the pixel offset of a 64-pixel icon cell.
                    harvest.SetHarvestImage(tmpInfo.pos * 64, tmpInfo.imageIndex);
                }
                else
                {
                    tmpInfo = Singleton<TableInfo>.instance.GetItemInfo(decoInfo.item2Index);
                    harvest.SetHarvestImage(tmpInfo.pos * 64, tmpInfo.imageIndex);
                }
            }

        }
    }


    public void ChangeGalleryPicture()
    {
        // Acts only on objects whose name contains "gallery". It loads the visited friend's
        // picture in a friend scene, otherwise the player's own.
        if (gameObject.name.Contains("gallery"))
        {
            Transform picTransform = transform.FindChild("building_production_street_artists_pic");
            if (picTransform != null)
            {
                if (LandMgr.instance.IsFriendScene())
                {
                    var info = ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info;
                    NetworkBase.getInstance().LoadImage(info.fIdx, picTransform);
                }
                else
                {
                    NetworkBase.getInstance().LoadImage(Singleton<UserInfo>.instance.account.uidx, picTransform);
                }
            }
        }
    }

    public void ResetDecoInfo()
    {
        LandMgr.instance.SendAutoDecoInfo(this.gameObject);
    }
    /// <summary>
    /// Runs after the base clear. The drops and inventory add happen only in the main scene and
    /// only for a COMPLETE cycle.
    /// </summary>
    public override void ClearFarm()
    {
        base.ClearFarm();

        //서버통신 해서 수확했을 경우 인벤토리 에 넣어주는 함수 추가함.
        if (GlobalSceneController.instance.currentScene == SceneType.Main)
        {
            if (plantsState == EPlantsState.COMPLETE)
            {
                if (currentItemIndex > 0)
                {
                    if (strCon != null && strCon.playerTooltip != null)
                    {
                        int bonusCount = 0;
                        int bonusExp = 0;
                        int bonusHeart = 0;
                        // A building in Alba_SlaveList gets 10% extra count and exp, truncated,
                        // and one heart less. For example, itemCount 25 and exp 37 give 2 and 3
                        // bonus, and the heart count becomes 0.
                        if (Singleton<UserInfo>.instance.Alba_SlaveList.ContainsKey(strCon.mBldgIdx))
                        {
                            bonusCount = (int)(itemCount * 0.1);
                            bonusExp = (int)(decoInfo.exp * 0.1);
                            bonusHeart = -1;
                        }
                        // The helper's tooltip is removed before the drop, so the Alba bonus
                        // applies once for this harvest.
                        Destroy(strCon.playerTooltip);
                        DropItemControllPage.DropItemAndExpAndHeart(this, currentItemIndex, itemCount + bonusCount, decoInfo.exp + bonusExp, 1 + bonusHeart);
                    }
                    else
                    {
                        DropItemControllPage.DropItemAndExp(this, currentItemIndex, itemCount, decoInfo.exp);
                    }
                    // Only item cycles reach the inventory here; coin cycles are handled by the
                    // coin drop calls below.
                    Singleton<InventoryMgr>.instance.AddItem(currentItemIndex, itemCount);
                }
                else if (strCon != null && strCon.playerTooltip != null)
                {
                    int bonusCount = 0;
                    int bonusExp = 0;
                    int bonusHeart = 0;
                    if (Singleton<UserInfo>.instance.Alba_SlaveList.ContainsKey(strCon.mBldgIdx))
                    {
                        bonusCount = (int)(itemCount * 0.1);
                        bonusExp = (int)(decoInfo.exp * 0.1);
                        bonusHeart = -1;
                    }
                    Destroy(strCon.playerTooltip);
                    DropItemControllPage.DropCoinAndExpAndHeart(this, itemCount + bonusCount, decoInfo.exp + bonusExp, 1 + bonusHeart);
                }
                else
                {
                    DropItemControllPage.DropCoinAndExp(this, itemCount, decoInfo.exp);
                }
            }


            if (harvest != null)
            {
                harvest.Hide();
            }
            SetState(EPlantsState.NONE);
            // Resolves to the one-argument override, which has an empty body.
            PlantFarm(currentItemIndex);

        }
    }

    public override void PlantFarm(int index)
    {

    }

    /// <summary>
    /// Starts a cycle: an item index above zero produces one item, otherwise goldCount coins. The
    /// timer runs for decoInfo.productTime, and the state moves to SPROUT.
    /// </summary>
    public void PlantFarm(double itemIndex, int goldCount)
    {
        currentItemIndex = (int)itemIndex;

        if (itemIndex > 0)
        {
            itemCount = 1;
        }
        else
        {
            itemCount = goldCount;
        }

        timer.SetTimer((double)decoInfo.productTime);
        plantObj = this.gameObject;
        mProductTime = decoInfo.productTime;

        SetState(EPlantsState.SPROUT);
    }


    /// <summary>
    /// Per-frame update while growing: it handles clicks when LandMgr is idle, then advances the
    /// timer.
    /// </summary>
    protected override void GrowUpPlantUpdateMode()
    {
        if (LandMgr.instance.IsNoneState() == true && PickController.instance.isClick(gameObject))
        {
            PickController.instance.GetClickObj();
            ClickEvent();
        }

        if (isWorker || isAnimal)
        {
            if (timer != null && timer.CalcTime(Time.deltaTime))
            {
                if (completePageObj != null && timer != null)
                {
                    completePageObj.SetTimeText(timer.GetStringTime());
                    // Progress is the elapsed fraction. For example, totalTime 30 of maxTime 100
                    // shows 0.7.
                    completePageObj.progressBar.Value = 1 - (float)(timer.totalTime / timer.maxTime);
                }
                // Moves to INTERMEDIATE once 60% or less of the time remains, that is after 40%
                // has elapsed, and only from SPROUT.
                if (timer.totalTime <= timer.maxTime * 0.6f && plantsState == EPlantsState.SPROUT)
                {
                    SetState(EPlantsState.INTERMEDIATE);
                }
            }
            else
            {
                // Reached when CalcTime returns false or the timer is null, which marks the cycle
                // finished.
                SetState(EPlantsState.COMPLETE);
            }
        }

    }

    protected override void GrowDownPlantUpdateMode()
    {
        if (LandMgr.instance.state == LandMgr.EBuildState.BuildState_Normal)
        {
            if (PickController.instance.isClick(this.gameObject))
            {
                PickController.instance.GetClickObj();
                ClickEvent();
            }
        }

    }

    public override void ClickEvent()
    {
        if (GlobalSceneController.instance.currentScene == SceneType.Main)
        {
            // A finished cycle whose Alba_SlaveList entry is 0 is queued as an Alba reject through
            // StandByMgr. The response is sent only if the queue accepts it. On confirmation, the
            // entry is removed and a refresh-and-collect is sent.
            if (plantsState == EPlantsState.COMPLETE && Singleton<UserInfo>.instance.Alba_SlaveList.ContainsKey(strCon.mBldgIdx) && Singleton<UserInfo>.instance.Alba_SlaveList[strCon.mBldgIdx] == 0)
            {
                Action okayReceiveClick = delegate () {
                    Singleton<UserInfo>.instance.Alba_SlaveList.Remove(strCon.mBldgIdx);
                    LandMgr.instance.SendBuildingRefreshAndCollect(strCon, -1);
                };

                if (StandByMgr.instance.Add(new StandByBase(StandByType.AlbaReject, strCon, (int)Protocol.Command.arbeit_response, strCon.mBldgIdx, okayReceiveClick, delegate () { })))
                {
                    ProtocolMgr.instance.friendProtocol.ResponseAlba(strCon.mBldgIdx, 1); // 아이템-고객 거절
                }
            }
            else
            {
                base.ClickEvent();
                switch (plantsState)
                {
                    case EPlantsState.NONE:
                        {
                            // 지역의 경우는 이 함수를 호출하지 않는다.
                            break;
                        }
                    case EPlantsState.SELECTPLANT:
                        {
                            // 지역의 경우는 이 함수를 호출하지 않는다.
                            break;
                        }
                    // While growing in the main scene, a click shows the remaining-time popup.
                    case EPlantsState.SPROUT:
                    case EPlantsState.INTERMEDIATE:
                        {
                            OpenCompletePage();
                            break;
                        }
                    case EPlantsState.COMPLETE:
                        {

                            break;
                        }
                    case EPlantsState.DEAD:
                        {
                            break;
                        }
                }
            }

        }
        else
        {
            switch (plantsState)
            {
                case EPlantsState.SPROUT:
                case EPlantsState.INTERMEDIATE:
                    {
						// Visitor request requires all of the following: no helper tooltip yet,
						// the Alba limit not reached, today's Alba count above zero, and an Alba
						// spot on this building.
						if (strCon.playerTooltip == null && false == SpotMgr.instance.CheckLimitAction(ESpotType.Alba) && Singleton<UserInfo>.instance.GetTodayAlbaCount() > 0 && SpotMgr.instance.HasSpot(ESpotType.Alba, gameObject))
						{
							PopupTypeAlba_Req albareq1 = GUIPopupController.instance.CreateAlbaPopup_Req(ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.fIdx, strCon.mBldgIdx, ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.name);
							TableInfo.DecoProductInfo decoinfo = Singleton<TableInfo>.instance.GetDecoInfo(strCon.structureInfo.keyString);
							Singleton<GameInfo>.instance.CreateBuild(albareq1.gameObject.transform.FindChild("BuildingPos").transform, strCon.structureInfo.keyString, 1);
							string buildingName = Singleton<LanguageMgr>.instance.GetItem(strCon.structureInfo.keyString).name;
							// The reward preview shows 90% of item1Count and exp, truncated. For
							// example, 10 items and exp 25 show 9 and 22.
							albareq1.SetReward(buildingName, decoinfo.keyString, (int)(decoinfo.item1Count * 0.9), (int)(decoinfo.exp * 0.9), decoinfo.albaHeart);

							albareq1.button1Click = delegate () {
								LandMgr.instance.SendAlba(this);
							};
							albareq1.button2Click = delegate () {

							};
						}
                  
                        break;
                    }
                case EPlantsState.COMPLETE:
                    {
						// On a finished building, a visitor with no tooltip present and with the
						// Frost limit not reached may send Frost if the building has a Frost spot.
						if (strCon.playerTooltip == null && !SpotMgr.instance.CheckLimitAction(ESpotType.Frost) && SpotMgr.instance.HasSpot(ESpotType.Frost, gameObject))
                        {
							LandMgr.instance.SendFrost(strCon);
                        }
                        break;
                    }
            }
        }
    }

    protected override void StateChangeEvent(EPlantsState nextState)
    {
        PlayAnimation(false);
    }
    /// <summary>
    /// After every state change, the helper tooltip's Alba image is refreshed, so it always matches
    /// plantsState.
    /// </summary>
    public override void SetState(EPlantsState _plantsState)
    {
        base.SetState(_plantsState);
        SetPlayerTooltipAlbaImageState();
    }
    protected override void SetStateUI(EPlantsState nextState)
    {
        base.SetStateUI(nextState);

        // On COMPLETE in a visited land, the harvest marker is shown only for a Frost spot with no
        // tooltip. In the main scene, an item2 cycle shows the clear marker instead of the harvest
        // marker.
        if (nextState == EPlantsState.COMPLETE){
            // 수확창 띄우기
            if (!LandMgr.instance.IsMainScene() && harvest != null)
            {
                if (SpotMgr.instance.HasSpot(ESpotType.Frost, gameObject) && strCon.playerTooltip == null)
                    harvest.ShowHarvest();
                else
                    harvest.Hide();
            }
            else {
                if (harvest != null && strCon.playerTooltip == null)
                {
                    if (currentItemIndex == decoInfo.item2Index)
                        harvest.ShowClear();
                    else
                        harvest.ShowHarvest();
                }

                // 강제수확
                if (harvest != null && strCon.playerTooltip != null && Singleton<UserInfo>.instance.Alba_SlaveList.ContainsKey(strCon.mBldgIdx) && Singleton<UserInfo>.instance.Alba_SlaveList[strCon.mBldgIdx] < 2)
                {
                    Destroy(strCon.playerTooltip);
                    if (currentItemIndex == decoInfo.item2Index)
                        harvest.ShowClear();
                    else
                        harvest.ShowHarvest();
                }
            }
        }
    }

    public void HideHarvest()
    {
        if (harvest != null)
        {
            harvest.Hide();
        }
    }

    public override void OpenCompletePage()
    {
        // Opens at most one popup, only in the main scene. Both exit paths null completePageObj so
        // the next click can reopen it.
        if (LandMgr.instance.IsMainScene() == true && completePageObj == null)
        {
            TableInfo.StructureInfo stucInfo = gameObject.GetComponent<StructureController>().structureInfo;
            completePageObj = GUIPopupController.instance.CreateProgressPopup_Renew(ProgressType_R.progress2D);
            completePageObj.SetProductType(ProductType.etc);
            completePageObj.SetTimeText(timer.GetStringTime());
            completePageObj.SetExplanation(Singleton<LanguageMgr>.instance.GetKeyStringLocale(stucInfo.keyString).completion);
            completePageObj.SetTitle(Singleton<LanguageMgr>.instance.GetItem(stucInfo.keyString).name);
            if (currentItemIndex > 0)
            {
                var itemInfo = Singleton<TableInfo>.instance.GetItemInfo(currentItemIndex);
                Singleton<MtrlMgr>.instance.ItemSetTexture(completePageObj.image64.transform, itemInfo.imageIndex);
                completePageObj.SetImageLowleftSize(itemInfo.pos * 64);
                completePageObj.SetImagePixelSize(new Vector2(64, 64));
            }
            else
            {
                Singleton<MtrlMgr>.instance.ItemSetTexture(completePageObj.image64.transform, (int)ItemSubType.Gold);
                // Coin cycles use the gold texture at cell (2,0), which gives a pixel offset of
                // (128,0).
                completePageObj.SetImageLowleftSize(new Vector2(2, 0) * 64);
                completePageObj.SetImagePixelSize(new Vector2(64, 64));
            }
            completePageObj.SetButtonClick(delegate () { completePageObj = null; });
            completePageObj.SetExitClick(delegate () { completePageObj = null; });
            completePageObj.progressBar.Value = 1 - (float)(timer.totalTime / timer.maxTime);
            completePageObj.SetButtonType(ButtonType.okay);
        }
    }

    protected override void immediatelyClickDelegate()
    {
        // Destroys the popup when the first UI hit this click is its first button.
        if (completePageObj != null && PickController.instance.firstUI == completePageObj.button1.gameObject)
        {
            Destroy(completePageObj.gameObject);
        }
    }

    public override void Refresh()
    {
        base.Refresh();
        // Reapplying the current state re-runs SetStateUI and the tooltip update without changing
        // the state.
        SetState(plantsState);
    }

    public void OtherLandRefresh()
    {
        base.Refresh();
        // Refreshes the base data and tooltip image without calling SetState, so the harvest UI
        // stays as it is.
        SetPlayerTooltipAlbaImageState();
    }

    public override void Refresh(int index, double completeTime, double decayTime)
    {
        base.Refresh(index, completeTime, decayTime);
        if (gameObject.name == "building_production_FirecrackerShop_001(Clone)")
            Debug.Log("building_production_FirecrackerShop_001(Clone)");

        // The comparison relies on the enum order: any state before SPROUT is lifted to SPROUT.
        if (plantsState < EPlantsState.SPROUT)
        {
            SetState(EPlantsState.SPROUT);
        }
        
        // ctime is the current server time, in the same units as completeTime and decayTime.
        double ctime = LandMgr.instance.dMainTime / 1.0;

        if (timer != null)
        {
            timer.Reset();

            // 진행상황
            if (ctime < completeTime)
            {
                SetState(EPlantsState.SPROUT);
                // Advances the reset timer by the elapsed time. For example, productTime 600 with
                // 200 left until completeTime advances it by 400.
                timer.CalcTime((float)(decoInfo.productTime - (completeTime - ctime)));
            }
            else if (ctime < decayTime)
            {
                SetState(EPlantsState.COMPLETE);
                // Between completion and decay, the cycle is COMPLETE; past decayTime it becomes
                // DEAD.
                timer.CalcTime((float)(ctime - completeTime));
            }
            // 시드자체가 오래 걸릴 시.
            else
            {
                SetState(EPlantsState.DEAD);
            }
        }
    }

}
