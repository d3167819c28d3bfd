/*
 * Runs a production building through its timed states. _Start loads the product recipe from the
 * table, creates the timer and the harvest button, and starts production. SetState then picks the
 * update mode, restarts the timer and updates the harvest button and exclamation for each state.
 * Clicks branch on scene and state: an empty building opens the ingredient popup, and a finished
 * one is collected through ClearFarm, which drops items and resets to NONE. On another player's
 * land the complete page offers an Alba request with a 90% reward preview; on the main land it
 * shows a progress popup with this building's pearl cost and a summed one. timer and productInfo
 * are set in _Start, and SetState and ClearFarm check timer for null.
 */
using UnityEngine;
using System.Collections.Generic;

public class FactoryInfo : RanchFarmInfo
{
    protected PopupTypeAlba_Renew AlbaPlage;

    public FactoryInfo()    //생성자
    {
    }

    /// <summary>
    /// Has two modes. Outside the main scene it may open an Alba request for the visited building.
    /// In the main scene it opens the production progress popup, and never more than one at a time.
    /// </summary>
    public override void OpenCompletePage()
    {
        if (ManagerBase<LandMgr>.instance.IsMainScene() == false)
        {
			// All four checks must pass: no player tooltip on this building, CheckLimitAction
			// returning false, at least one Alba left today, and an Alba spot on this object.
			// Otherwise nothing opens.
			if(strCon.playerTooltip == null && ManagerBase<SpotMgr>.instance.CheckLimitAction(ESpotType.Alba) == false && Singleton<UserInfo>.instance.GetTodayAlbaCount() > 0 && ManagerBase<SpotMgr>.instance.HasSpot(ESpotType.Alba, gameObject) == true)
			{
					// The friend index and name are read from the stored friend-visit result.
					PopupTypeAlba_Req obj = GUIPopupController.instance.CreateAlbaPopup_Req(ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.fIdx,
																							   strCon.mBldgIdx,
																							   ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.name);

                    // The recipe is looked up by the building's key string, the same key used for
                    // the model and the item name below.
                    TableInfo.FactoryProductInfo makeFinish = Singleton<TableInfo>.instance.GetFactoryProductInfo(strCon.structureInfo.keyString);

                    TableInfo.ItemInfo giveItem = Singleton<TableInfo>.instance.GetItemInfo(makeFinish.gainItemIndex);

                    TableInfo.ItemInfo takeItem;

                    int itemCost = 0;

                    // An index of -1 marks an unused input slot. Each used slot adds sellPrice ×
                    // count to itemCost, for up to three inputs.
                    if (makeFinish.item1Index != -1)
                    {
                        takeItem = Singleton<TableInfo>.instance.GetItemInfo(makeFinish.item1Index);
                        itemCost += takeItem.sellPrice * makeFinish.item1Count;
                    }

                    if (makeFinish.item2Index != -1)
                    {
                        takeItem = Singleton<TableInfo>.instance.GetItemInfo(makeFinish.item2Index);
                        itemCost += takeItem.sellPrice * makeFinish.item2Count;
                    }

                    if (makeFinish.item3Index != -1)
                    {
                        takeItem = Singleton<TableInfo>.instance.GetItemInfo(makeFinish.item3Index);
                        itemCost += takeItem.sellPrice * makeFinish.item3Count;
                    }

                    // Places a model of this building under the popup's BuildingPos child.
                    Singleton<GameInfo>.instance.CreateBuild(obj.gameObject.transform.FindChild("BuildingPos").transform, strCon.structureInfo.keyString, 1f);

                    string itemName = Singleton<LanguageMgr>.instance.GetItem(strCon.structureInfo.keyString).name;

                    // Coin and exp rewards are 90% of the margin, truncated to int. An output
                    // sellPrice of 100 with inputs 2×20 gives (100−40)×0.9 = 54, and exp 15 gives
                    // 13. ClearFarm computes the matching 10% with the same formula.
                    obj.SetReward(itemName,
                                  makeFinish.keyString,
                                  (int)((giveItem.sellPrice - itemCost) * 0.9),
                                  (int)(makeFinish.exp * 0.9),
                                  makeFinish.albaHeart);

                /*****************************************
				 * 알바를 보내기 전 확인 창이 뜨고
				 * 확인창에서 실행 혹은 취소를 누르면
				 * 아래의 동작을 수행한다.
				 * 
                 * ***************************************/
				obj.button1Click = () => { ManagerBase<LandMgr>.instance.SendAlba(this); };
                obj.button2Click = () => {/*취소*/};
		    }
        }
        else
        {
            // The null check keeps a single popup open. Both close paths clear the reference, so
            // the next call can create a new one.
            if (completePageObj == null)
            {
                completePageObj = GUIPopupController.instance.CreateProgressPopup_Renew(ProgressType_R.progress2D);
                completePageObj.SetTitle(Singleton<LanguageMgr>.instance.GetItem(productInfo.gainItemIndex).name);
                completePageObj.SetTimeText(timer.GetStringTime());
                // This building's pearl price is not shown on AnotherLand.
                if (GlobalSceneController.instance.currentScene != SceneType.AnotherLand)
                {
                    completePageObj.SetPearlNumber(TempUtil.GetPerlCount(timer.totalTime));
                }
                completePageObj.SetImageLowleftSize(Singleton<TableInfo>.instance.GetItemImageSize(completePageObj.image64.transform, productInfo.gainItemIndex));
                completePageObj.SetExplanation(Singleton<LanguageMgr>.instance.GetKeyStringLocale(productInfo.keyString).completion);
                // Runs immediatelyClickDelegate, then sends a building refresh for this structure.
                completePageObj.SetImmediateClick(() => {
                    immediatelyClickDelegate();
					StructureBase st = gameObject.GetComponent<StructureBase>();
                    ManagerBase<LandMgr>.instance.SendBuildingRefresh(st);
				});
                completePageObj.SetButtonClick(() => { completePageObj = null; });
                completePageObj.SetExitClick(() => { completePageObj = null; });

                int allPear = 0;

                // Sums pearl costs over every factory that is still producing (SPROUT or
                // INTERMEDIATE) and makes the same product, including this one when it qualifies.
                // For example, two such factories costing 3 and 5 pearls give 8.
                for (int i = 0; i < ManagerBase<FarmMgr, FarmBase>.instance.list.Count; i++)
                {
                    if (ManagerBase<FarmMgr, FarmBase>.instance.list[i] is FactoryInfo)
                    {
                        StructureController strCon = ManagerBase<FarmMgr, FarmBase>.instance.list[i].GetComponent<StructureController>();

                        FactoryInfo facInfo = ManagerBase<FarmMgr, FarmBase>.instance.list[i] as FactoryInfo;

						if (strCon != null && facInfo != null)
						{
							if (facInfo.plantsState == EPlantsState.SPROUT || facInfo.plantsState == EPlantsState.INTERMEDIATE)
							{
								if (facInfo.productInfo.keyString == productInfo.keyString)
								{
									allPear += TempUtil.GetPerlCount(facInfo.timer.totalTime);
								}
							}
						}
                    }
                }
                // AllPearlCount keeps the sum for the all-immediate action wired up next.
                AllPearlCount = allPear;
                completePageObj.SetAllPearlNumber(allPear);
                completePageObj.SetAllImmediateClick(() => {
                    AllImmediatelyClickDelegate();
                });
                // The bar shows totalTime divided by maxTime, cast to float.
                completePageObj.progressBar.Value = (float)(timer.totalTime / timer.maxTime);

                completePageObj.SetButtonType(ButtonType.immediately);
            }
        }
    }

    /// <summary>
    /// Skipped for the object LandMgr is currently placing, so that object starts no production.
    /// isAnimal is set in both cases.
    /// </summary>
    public override void _Start()
    {
        if (ManagerBase<LandMgr>.instance.makingObj != gameObject)
        {
			StructureController strCon = GetComponent<StructureController>();
            {
                productInfo = Singleton<TableInfo>.instance.GetFactoryProductInfo(strCon.structureInfo.keyString);
                // The timer starts at 0; SetState later sets it to the production or decay time.
                timer = new CustomTimer(0);
                // Harvest-button action. It checks the inventory first: with no existing slot for
                // the product and no empty slot, an error box is shown unless the building is
                // DEAD. In the main scene, COMPLETE and DEAD both go to SendCollect and return, so
                // SendRevival is reached only for DEAD outside the main scene.
                System.Action immediatelyClickDelegate = () =>
                {
                    if (!Singleton<InventoryMgr>.instance.GetSlotItemCheck(productInfo.gainItemIndex)
                        && plantsState != EPlantsState.DEAD
                        && !Singleton<InventoryMgr>.instance.GetEmptySlotCheck(productInfo.gainItemIndex))
                    {
                        GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50074).explanation, Singleton<LanguageMgr>.instance.GetEtc(50509).explanation, null, null, null);
                        return;
                    }

                    if (GlobalSceneController.instance.currentScene == SceneType.Main)
                    {
                        if (plantsState == EPlantsState.COMPLETE || plantsState == EPlantsState.DEAD)
                        {    //재화나 이런거 처리
                            ManagerBase<LandMgr>.instance.SendCollect(strCon, productInfo.gainItemCount, plantsState);
                            return;
                        }
					}
					if (plantsState == EPlantsState.DEAD)
					{
						ManagerBase<LandMgr>.instance.SendRevival(strCon);
					}
                };

                // The harvest button is created once, only in the main scene, with the product's
                // icon from the table.
                if (GlobalSceneController.instance.currentScene == SceneType.Main && harvest == null)
                {
                    GUIControllerBase controller = ManagerBase<GUIControlMgr>.instance.CreateHaverst(strCon, ATTACHTYPE.Harvest);

                    harvest = controller as HarvestUIPage;
                    harvest.Init();
                    TableInfo.ItemInfo item = Singleton<TableInfo>.instance.GetItemInfo(productInfo.gainItemIndex);
                    harvest.SetHarvestImage(item.pos * 64, item.imageIndex);
                    harvest.harvestClick = immediatelyClickDelegate;
                }

                // SetState restarts the timer from mProductTime and decayTime, so both are copied
                // from the recipe here, ahead of PlantFarm.
                decayTime = productInfo.decayTime;
                mProductTime = productInfo.productTime;
                PlantFarm(productInfo.index);

            }
        }

        isAnimal = true;
    }

    /// <summary>
    /// Three paths: reject a pending Alba on a finished building, open the ingredient popup on an
    /// empty one, or run the inventory check and pass to BaseClickEvent.
    /// </summary>
    public override void ClickEvent()
    {
        // A finished main-scene building whose Alba_SlaveList entry is 0 is rejected here instead
        // of collected.
        if (GlobalSceneController.instance.currentScene == SceneType.Main && plantsState == EPlantsState.COMPLETE && Singleton<UserInfo>.instance.Alba_SlaveList.ContainsKey(strCon.mBldgIdx) && Singleton<UserInfo>.instance.Alba_SlaveList[strCon.mBldgIdx] == 0)
		{
            System.Action act = () =>
			{
                Singleton<UserInfo>.instance.Alba_SlaveList.Remove(strCon.mBldgIdx);
                ManagerBase<LandMgr>.instance.SendBuildingRefreshAndCollect(strCon, -1);
            };
            // The response is sent only when StandByMgr accepts the entry. act goes into the
            // standby entry keyed by arbeit_response and this building index; it removes the Alba
            // entry and sends refresh-and-collect with -1. The second callback does nothing.
            if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.AlbaReject, this, (int)Protocol.Command.arbeit_response, strCon.mBldgIdx, act, ()=>{})))
			{
                ProtocolMgr.instance.friendProtocol.ResponseAlba(strCon.mBldgIdx, 1);
			}
		}
		else
		{
			if (plantsState == EPlantsState.NONE)
			{
				PlayAnimation(true);
				// The feeding popup needs a recipe index above -1 and the main scene.
				if (productInfo.index > -1 && GlobalSceneController.instance.currentScene == SceneType.Main)
				{
					ShowFeedingPopup();
				}
			}
			else
			{
				if (GlobalSceneController.instance.currentScene == SceneType.Main)
				{
					StructureController strCon = GetComponent<StructureController>();
					// The recipe is reloaded from the table before the inventory check.
					productInfo = Singleton<TableInfo>.instance.GetFactoryProductInfo(strCon.structureInfo.keyString);
					// Only a COMPLETE building is blocked here, when the product has neither an
					// existing slot nor an empty slot. Other states pass straight to
					// BaseClickEvent.
					if (!Singleton<InventoryMgr>.instance.GetSlotItemCheck(productInfo.gainItemIndex)
						&& plantsState == EPlantsState.COMPLETE
						&& !Singleton<InventoryMgr>.instance.GetEmptySlotCheck(productInfo.gainItemIndex))
					{
						GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50074).explanation, Singleton<LanguageMgr>.instance.GetEtc(50509).explanation, null, null, null);
						return;
					}
				}

				BaseClickEvent();
			}
		}
    }

    /// <summary>
    /// Lists held versus required counts for the first two inputs. Then it either collects directly
    /// for payment products or opens the ingredient popup.
    /// </summary>
    protected override void ShowFeedingPopup()
    {
        List<REQUIRE_COUNTINFO> require = new List<REQUIRE_COUNTINFO>();

        string itemName = Singleton<LanguageMgr>.instance.GetItem(productInfo.keyString).name;
        string explanation;
        var factory = Singleton<TableInfo>.instance.GetFactoryProductInfo(productInfo.keyString);

        // A negative input index yields -1, which keeps that slot out of the list.
        int haveItem1Count = factory.item1Index >= 0 ? Singleton<InventoryMgr>.instance.GetItemCount(factory.item1Index) : -1;
        if (haveItem1Count > -1)
        {
            require.Add(GetImageInfo(haveItem1Count, factory.item1Count));
        }

        int haveItem2Count = factory.item2Index >= 0 ? Singleton<InventoryMgr>.instance.GetItemCount(factory.item2Index) : -1;
        if (haveItem2Count > -1)
        {
            require.Add(GetImageInfo(haveItem2Count, factory.item2Count));
        }

        // When isPaymentProduct accepts the product, no popup opens. SendCollectUnion is sent only
        // in the main scene; elsewhere nothing happens.
        if (ManagerBase<LandMgr>.instance.isPaymentProduct(productInfo.index) == true)
        {
            if (GlobalSceneController.instance.currentScene == SceneType.Main)
            {
                ManagerBase<LandMgr>.instance.SendCollectUnion(gameObject);
            }
        }
        else
        {
            explanation = Singleton<LanguageMgr>.instance.GetKeyStringLocale(productInfo.keyString).notEnough;
            Popup_FactoryIngredient makePop = GUIPopupController.instance.CreatePopup_FactoryIngredient(itemName, explanation, require, factory.gainItemIndex);
            // itemTotalCount + 1 counts the inputs plus the output. Icons are laid out as first
            // input, output, second input, and any count other than 2 or 3 leaves the icon sizes
            // unset.
            if (factory.itemTotalCount + 1 == 2)
            {
                makePop.SetIconImageSize(Singleton<TableInfo>.instance.GetItemImageSize(makePop.mImages[0].transform, factory.item1Index)
                    , 0);
                makePop.SetIconImageSize(Singleton<TableInfo>.instance.GetItemImageSize(makePop.mImages[1].transform, factory.gainItemIndex)
                    , 1);
            }
            else if (factory.itemTotalCount + 1 == 3)
            {
                makePop.SetIconImageSize(Singleton<TableInfo>.instance.GetItemImageSize(makePop.mImages[0].transform, factory.item1Index)
                    , 0);
                makePop.SetIconImageSize(Singleton<TableInfo>.instance.GetItemImageSize(makePop.mImages[1].transform, factory.gainItemIndex)
                    , 1);
                makePop.SetIconImageSize(Singleton<TableInfo>.instance.GetItemImageSize(makePop.mImages[2].transform, factory.item2Index)
                    , 2);
            }
            makePop.SetStructTime(Singleton<TableInfo>.instance.GetFactoryProductInfo(factory.keyString).productTime);
        }
    }

    /// <summary>
    /// Marks a shortage when the held count is below the required one. Have 3, need 5 gives
    /// isShortage true; have 5, need 5 gives false.
    /// </summary>
    REQUIRE_COUNTINFO GetImageInfo(int count, int make)
    {
        REQUIRE_COUNTINFO registerImageInfo;

        registerImageInfo = new REQUIRE_COUNTINFO();
        registerImageInfo.mHaveCount = count;
        registerImageInfo.mRequireCount = make;

        if (count >= make)
        {
            registerImageInfo.isShortage = false;
        }
        else
        {
            registerImageInfo.isShortage = true;
        }

        return registerImageInfo;
    }

    public override void Destroy()
    {
        base.Destroy();
    }

    protected override void StateChangeEvent(EPlantsState nextState)
    {
        BaseStateChangeEvent(nextState);
    }

    /// <summary>
    /// plantsState is updated only when timer is not null. The switch uses the stored plantsState,
    /// while StateChangeEvent and SetStateUI receive _plantsState as passed.
    /// </summary>
    public override void SetState(EPlantsState _plantsState)
    {
        if (null != timer)
        {
            plantsState = _plantsState;
        }

        switch (plantsState)
        {
            case EPlantsState.NONE:
                UpdateMode = DefaultUpdateMode;
                break;
            case EPlantsState.SELECTPLANT:
                UpdateMode = SelectPlantUpdateMode;
                break;
            // Entering SPROUT restarts the timer at the production time and clears isWorker.
            case EPlantsState.SPROUT:
                if (null != timer)
                {
                    timer.SetTimer(mProductTime);
                }
                UpdateMode = GrowUpPlantUpdateMode;
                isWorker = false;
                break;
            // INTERMEDIATE keeps the current update mode and timer.
            case EPlantsState.INTERMEDIATE:
                break;
            // Entering COMPLETE restarts the timer with decayTime instead of the production time.
            case EPlantsState.COMPLETE:
                if (null != timer)
                {
                    timer.SetTimer(decayTime);
                }

                UpdateMode = GrowDownPlantUpdateMode;
                break;
            case EPlantsState.DEAD:
                UpdateMode = DeadPlantUpdateMode;
                break;
            default:
                UpdateMode = DefaultUpdateMode;
                break;
        }

        StateChangeEvent(_plantsState);
        SetStateUI(_plantsState);
		SetPlayerTooltipAlbaImageState();
    }

    /// <summary>
    /// Re-applies the current state after the base refresh so update mode and UI match it again.
    /// For SPROUT and COMPLETE this also restarts the timer.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();

        SetState(plantsState);
    }

    /// <summary>
    /// Does the base refresh and updates the tooltip Alba image without re-running SetState, so
    /// timer and update mode stay as they are.
    /// </summary>
    public virtual void OtherLandRefresh()
    {
        base.Refresh();
        SetPlayerTooltipAlbaImageState();
    }

    /// <summary>
    /// Plays the harvest sound, drops rewards only when COMPLETE, then hides the button, resets the
    /// timer and returns the building to NONE.
    /// </summary>
    public override void ClearFarm()
    {
        // The sound is chosen before any other check, so it plays even when the friends scene or a
        // missing plantObj stops the rest.
        if (plantsState == EPlantsState.DEAD)
        {
            SoundMgr.instance.PlayClip("Sound/Build/Main/se_ui_harvest_decay_001");
        }
        else
        {
            SoundMgr.instance.PlayClip("Sound/sound_effect_myland_harvest");
        }

        // In the friends scene only the sound plays.
        if (Application.loadedLevelName != "friends_scene")
        {
            if (plantObj != null)
            {
                // Only COMPLETE drops items; DEAD and other states go straight to the reset below.
                if (plantsState == EPlantsState.COMPLETE)
                {
                    // With a player tooltip on the building the Alba share path is used; without
                    // one the plain item-and-exp drop runs.
                    if (strCon != null && strCon.playerTooltip != null)
                    {
                        // Checks room for the full gainItemCount. On failure it returns before the
                        // tooltip is destroyed or the state is reset, so the building stays
                        // COMPLETE.
                        if (!Singleton<InventoryMgr>.instance.GetEmptySlotCheck(productInfo.gainItemIndex, productInfo.gainItemCount))
                        {
                            PopupTypeWarning warning = GUIPopupController.instance.CreateMessageBox(string.Empty, Singleton<LanguageMgr>.instance.GetEtc(50004).explanation);
                            warning.SetButtonType(ButtonType.okay);
                            return;
                        }

                        int popupNum_fValue = 0;
                        int popupNum_f = 0;
                        // Only a building listed in Alba_SlaveList gets the 10% bonus.
                        if (Singleton<UserInfo>.instance.Alba_SlaveList.ContainsKey(strCon.mBldgIdx))
                        {
                            var gain = Singleton<TableInfo>.instance.GetItemInfo(productInfo.gainItemIndex);
                            TableInfo.ItemInfo take;

                            int itemCost = 0;

                            if (productInfo.item1Index != -1)
                            {
                                take = Singleton<TableInfo>.instance.GetItemInfo(productInfo.item1Index);
                                itemCost += take.sellPrice * productInfo.item1Count;
                            }

                            if (productInfo.item2Index != -1)
                            {
                                take = Singleton<TableInfo>.instance.GetItemInfo(productInfo.item2Index);
                                itemCost += take.sellPrice * productInfo.item2Count;
                            }

                            if (productInfo.item3Index != -1)
                            {
                                take = Singleton<TableInfo>.instance.GetItemInfo(productInfo.item3Index);
                                itemCost += take.sellPrice * productInfo.item3Count;
                            }

                            // Takes 10% of the margin and exp, truncated. A sellPrice of 100 with
                            // inputs costing 40 gives 6 coins, and exp 15 gives 1, so the drop
                            // carries exp 16. A recipe whose inputs cost more than its output
                            // gives zero or a negative value.
                            popupNum_fValue = (int)((gain.sellPrice - itemCost) * 0.1);
                            popupNum_f = (int)(productInfo.exp * 0.1);
                        }

                        UnityEngine.Object.Destroy(strCon.playerTooltip);

                        // If either bonus is above zero, the coin drop is used. Otherwise the
                        // heart drop is used with a value of 1.
                        if (popupNum_fValue > 0 || popupNum_f > 0)
                        {
                            DropItemControllPage.DropItemAndExpAndHeartAndCoin(this, productInfo.gainItemIndex, productInfo.gainItemCount
                                                                                    , productInfo.exp + popupNum_f, 0
                                                                                    , popupNum_fValue);
                        }
                        else
                        {
                            DropItemControllPage.DropItemAndExpAndHeart(this, productInfo.gainItemIndex, productInfo.gainItemCount
                                                                           , productInfo.exp + popupNum_f, 1);
                        }
                    }
                    else
                    {
                        DropItemControllPage.DropItemAndExp(this, productInfo.gainItemIndex, productInfo.gainItemCount, productInfo.exp);
                    }
                }

                if (harvest != null)
                {
                    harvest.Hide();
                }

                // The timer is reset to the production time here, because SetState(NONE) does not
                // touch it.
                if (null != timer)
                {
                    timer.SetTimer(mProductTime);
                }

                SetState(EPlantsState.NONE);
            }
            else
            {
                Debug.LogError("plantObj is null");
            }
        }
    }

    /// <summary>
    /// Hides the exclamation first on every call. Each case then shows at most one indicator, and
    /// only when no player tooltip is on the building and LandMgr is not in redesign.
    /// </summary>
    protected override void SetStateUI(EPlantsState nextState)
    {
		if (exclamation != null)
		{
			exclamation.Hide();
		}

        switch (nextState)
        {
            case EPlantsState.NONE:
				if (null != strCon.playerTooltip)
				{
					if (exclamation != null)
					{
						exclamation.Hide();
					}
					if (harvest != null)
					{
						harvest.Hide();
					}
				}
				break;
            case EPlantsState.SELECTPLANT:
				// The exclamation appears only when plantObj is null. The harvest button is hidden
				// on every SELECTPLANT path.
				if (exclamation != null && strCon.playerTooltip == null && ManagerBase<LandMgr>.instance.state != LandMgr.EBuildState.BuildState_Redesign)
                {
					if (plantObj == null)
					{
						exclamation.Show();
					}
                }
				else
				{
					if (exclamation != null)
					{
						exclamation.Hide();
					}
					if (harvest != null)
					{
						harvest.Hide();
					}
				}

                if (harvest != null)
                {
                    harvest.Hide();
                }
                break;
            case EPlantsState.SPROUT:
                if (harvest != null)
                {
                    harvest.Hide();
                }

				if (null != strCon.playerTooltip && exclamation != null)
				{
					exclamation.Hide();
				}
                break;
            case EPlantsState.INTERMEDIATE:
                break;
            case EPlantsState.COMPLETE:
                // Showing the harvest button also requires the main scene. Its icon is refreshed
                // from the product's table entry before it is shown.
                if (harvest != null && ManagerBase<LandMgr>.instance.IsMainScene() == true)
				{
					if (strCon.playerTooltip == null && ManagerBase<LandMgr>.instance.state != LandMgr.EBuildState.BuildState_Redesign)
					{
						TableInfo.ItemInfo item = Singleton<TableInfo>.instance.GetItemInfo(productInfo.gainItemIndex);
						harvest.SetHarvestImage(item.pos * 64, item.imageIndex);
						harvest.ShowHarvest();
					}
					else
					{
                        Debug.Log(strCon.playerTooltip);
						if (exclamation != null)
						{
							exclamation.Hide();
						}
						if (harvest != null)
						{
							harvest.Hide();
						}
					}
                }
                break;
            case EPlantsState.DEAD:
				// DEAD shows the clear variant of the harvest button with a fixed icon, under the
				// same scene, tooltip and redesign conditions as COMPLETE.
				if (ManagerBase<LandMgr>.instance.IsMainScene() == true && harvest != null)
				{
					if (strCon.playerTooltip == null && ManagerBase<LandMgr>.instance.state != LandMgr.EBuildState.BuildState_Redesign)
					{
						harvest.ShowClear();
						harvest.SetHarvestImage(new Vector2(448, 64), 3);
					}
					else
					{
						if (exclamation != null)
						{
							exclamation.Hide();
						}
						if (harvest != null)
						{
							harvest.Hide();
						}
					}
				}
                break;
            default:
				if (null != strCon.playerTooltip)
				{
					if (exclamation != null)
					{
						exclamation.Hide();
					}
					if (harvest != null)
					{
						harvest.Hide();
					}
				}
				break;
        }
    }
}
