/*
 * Runs a timed production building that turns ingredients from the factory product table into a
 * gain item, using the entry looked up from the structure's key string. SetState moves it through
 * NONE, SPROUT, COMPLETE and DEAD. Each move restarts the shared timer at the product time or the
 * decay time and swaps the per-frame update delegate, and SetStateUI then shows or hides the
 * harvest and exclamation icons. _Start creates the timer and InitRuby loads itemInfo, so both
 * must run before SetProductTime or ClearFarm. SetProductTime rebuilds the state from server
 * times, and ClearFarm pays out and returns to NONE.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RubyFarmInfo : FactoryInfo
{
	private const int DayMaxAlba = 20;

	/// <summary>
	/// Item table entry set by InitRuby from the index passed to Refresh; ClearFarm drops its type,
	/// and _Start only builds the harvest icon once this is set.
	/// </summary>
	protected TableInfo.ItemInfo itemInfo;

	public RubyFarmInfo()
	{
	}

	public override void OpenCompletePage()
	{
		// Outside the main scene the page becomes an Alba request built from the friend visit
		// result's index and name; in the main scene it is the progress page, opened only while
		// none is showing.
		if (!ManagerBase<LandMgr>.instance.IsMainScene())
		{
			// All of these must hold: no player tooltip on this building, the Alba action not at
			// its limit, the user allowed to ask, and an Alba spot on this object.
			if (strCon.playerTooltip == null && !ManagerBase<SpotMgr>.instance.CheckLimitAction(ESpotType.Alba) && Singleton<UserInfo>.instance.canAlbaAsk() && ManagerBase<SpotMgr>.instance.HasSpot(ESpotType.Alba, base.gameObject))
			{
				PopupTypeAlba_Req popup = GUIPopupController.instance.CreateAlbaPopup_Req(ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.fIdx, strCon.mBldgIdx, ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.name);
				TableInfo.FactoryProductInfo productInfo = Singleton<TableInfo>.instance.GetFactoryProductInfo(strCon.structureInfo.keyString);
				int price = 0;
				TableInfo.ItemInfo itemInfo;
				if (productInfo.item1Index != -1)
				{
					itemInfo = Singleton<TableInfo>.instance.GetItemInfo(productInfo.item1Index);
					price += itemInfo.sellPrice * productInfo.item1Count;
				}
				if (productInfo.item2Index != -1)
				{
					itemInfo = Singleton<TableInfo>.instance.GetItemInfo(productInfo.item2Index);
					price += itemInfo.sellPrice * productInfo.item2Count;
				}
				if (productInfo.item3Index != -1)
				{
					itemInfo = Singleton<TableInfo>.instance.GetItemInfo(productInfo.item3Index);
					price += itemInfo.sellPrice * productInfo.item3Count;
				}
				string name = Singleton<LanguageMgr>.instance.GetItem(strCon.structureInfo.keyString).name;
				popup.AlbaName.Text = name;
				Singleton<GameInfo>.instance.CreateBuild(popup.gameObject.transform.FindChild("BuildingPos").transform, strCon.structureInfo.keyString, 1f);
				// The rewards shown are 90 percent of the product's exp and 60 percent of
				// timer.totalTime; e.g. exp 100 shows "90" and a totalTime of 600 gives 360.
				popup.SetRewardRandom("????", ((float)Singleton<TableInfo>.instance.GetFactoryProductInfo(strCon.structureInfo.keyString).exp * 0.9f).ToString(), timer.totalTime * 0.6, "????");
				// Confirming hands this building to LandMgr.SendAlba; the second button adds no
				// action of its own.
				popup.button1Click = delegate()
				{
					ManagerBase<LandMgr>.instance.SendAlba(this);
				};
				popup.button2Click = delegate()
				{
				};
			}
		}
		else if (this.completePageObj == null)
		{
			// Holding the reference blocks duplicate pages; the button and exit handlers below
			// clear it so the next click can open a new one.
			this.completePageObj = GUIPopupController.instance.CreateProgressPopup_Renew(ProgressType_R.progress2D);
			TableInfo.StructureInfo structureInfo = base.GetComponent<StructureController>().structureInfo;
			this.completePageObj.SetTitle(Singleton<LanguageMgr>.instance.GetItem(structureInfo.keyString).name);
			this.completePageObj.SetTimeText(timer.GetStringTime());
			if (GlobalSceneController.instance.currentScene != SceneType.AnotherLand)
			{
				// The pearl cost of finishing now is derived from timer.totalTime and is left
				// unset on AnotherLand.
				this.completePageObj.SetPearlNumber(TempUtil.GetPerlCount((double)timer.totalTime));
			}
			this.completePageObj.SetImageLowleftSize(Singleton<TableInfo>.instance.GetItemImageSize(this.completePageObj.image64.transform, this.productInfo.gainItemIndex));
			this.completePageObj.SetImagePixelSize(new Vector2(64f, 64f));
			this.completePageObj.SetExplanation(Singleton<LanguageMgr>.instance.GetKeyStringLocale(this.productInfo.keyString).completion);
			this.completePageObj.SetImmediateClick(delegate
			{
				// After the instant-finish handler runs, LandMgr is asked to send a refresh for
				// this building.
				this.immediatelyClickDelegate();
				StructureBase baseBuilding = base.gameObject.GetComponent<StructureBase>();
				ManagerBase<LandMgr>.instance.SendBuildingRefresh(baseBuilding);
			});
			this.completePageObj.SetButtonClick(delegate
			{
				this.completePageObj = null;
			});
			this.completePageObj.SetExitClick(delegate
			{
				this.completePageObj = null;
			});
			// Sums the pearl cost of every RubyFarmInfo in FarmMgr's list that is still growing
			// (SPROUT or INTERMEDIATE) with the same product key; e.g. two such farms costing 3
			// and 5 give 8 for the finish-all button.
			int all = 0;
			for (int i = 0; i < ManagerBase<FarmMgr, FarmBase>.instance.list.Count; i++)
			{
				if (ManagerBase<FarmMgr, FarmBase>.instance.list[i] is RubyFarmInfo)
				{
					StructureController strCon = ManagerBase<FarmMgr, FarmBase>.instance.list[i].GetComponent<StructureController>();
					RubyFarmInfo farm = ManagerBase<FarmMgr, FarmBase>.instance.list[i] as RubyFarmInfo;
					if (strCon != null && farm != null && (farm.plantsState == FarmBase.EPlantsState.SPROUT || farm.plantsState == FarmBase.EPlantsState.INTERMEDIATE))
					{
						if (farm.productInfo.keyString == productInfo.keyString)
						{
							all += TempUtil.GetPerlCount((double)farm.timer.totalTime);
						}
					}
				}
			}
			AllPearlCount = all;
			this.completePageObj.SetAllPearlNumber(all);
			this.completePageObj.SetAllImmediateClick(delegate
			{
				AllImmediatelyClickDelegate();
			});
			// The fill ratio is totalTime over maxTime; e.g. 150 of 600 shows a quarter.
			this.completePageObj.progressBar.Value = (float)(timer.totalTime / timer.maxTime);
			this.completePageObj.SetButtonType(ButtonType.immediately);
		}
	}

	public override void _Start()
	{
		// Skipped while this object is the one LandMgr is placing; only isAnimal is set then.
		if (ManagerBase<LandMgr>.instance.makingObj != base.gameObject)
		{
			productInfo = Singleton<TableInfo>.instance.GetFactoryProductInfo(strCon.structureInfo.keyString);
			// A fresh timer at zero; SetState, InitRuby and SetProductTime all rely on it
			// existing.
			timer = new CustomTimer(0);
			// Harvest icon click: shows an error box when the gain item has neither an existing
			// slot nor an empty one, unless the crop is DEAD; in the main scene a COMPLETE or DEAD
			// crop is collected, and on other lands a DEAD one is revived.
			Action action = delegate()
			{
				bool result = Singleton<InventoryMgr>.instance.GetSlotItemCheck(productInfo.gainItemIndex);
				if (!result && plantsState != EPlantsState.DEAD && !Singleton<InventoryMgr>.instance.GetEmptySlotCheck(productInfo.gainItemIndex))
				{
					GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50074).explanation,
						Singleton<LanguageMgr>.instance.GetEtc(50509).explanation);
					return;
				}
				
				if (GlobalSceneController.instance.currentScene == SceneType.Main)
				{
					if (this.plantsState == EPlantsState.COMPLETE || this.plantsState == EPlantsState.DEAD)
					{
						ManagerBase<LandMgr>.instance.SendCollect(strCon, productInfo.gainItemCount, plantsState);
					}
				}
				else if (this.plantsState == EPlantsState.DEAD)
				{
					ManagerBase<LandMgr>.instance.SendRevival(strCon);
				}
			};
			// A new harvest icon is made only in the main scene and only after InitRuby has set
			// itemInfo; an existing icon is shown again and rebound instead.
			if (GlobalSceneController.instance.currentScene == SceneType.Main && harvest == null && itemInfo != null && itemInfo.keyString != null)
			{
                GUIControllerBase createHarvest = ManagerBase<GUIControlMgr>.instance.CreateHaverst(strCon, ATTACHTYPE.Harvest);
				harvest = createHarvest as HarvestUIPage;
				harvest.harvestImage.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(harvest.harvestImage.transform, productInfo.gainItemIndex));
				harvest.harvestClick = action;
                harvest.Init();
			}
			else if (harvest != null)
			{
				harvest.Show();
				harvest.harvestImage.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(harvest.harvestImage.transform, productInfo.gainItemIndex));
				harvest.harvestClick = action;
			}
			// Copies the table times into the fields SetState uses when it restarts the timer for
			// SPROUT and COMPLETE.
			decayTime = productInfo.decayTime;
			mProductTime = productInfo.productTime;
			PlantFarm(productInfo.index);
		}
		isAnimal = true;
	}
	public override void ClickEvent()
	{

		// A finished crop whose building is listed in Alba_SlaveList with value 0 sends a
		// rejection response instead of harvesting.
		if (GlobalSceneController.instance.currentScene == SceneType.Main && plantsState == FarmBase.EPlantsState.COMPLETE && Singleton<UserInfo>.instance.Alba_SlaveList.ContainsKey(strCon.mBldgIdx) && Singleton<UserInfo>.instance.Alba_SlaveList[strCon.mBldgIdx] == 0)
		{
			Action okAction = delegate()
			{
				Singleton<UserInfo>.instance.Alba_SlaveList.Remove(strCon.mBldgIdx);
				ManagerBase<LandMgr>.instance.SendBuildingRefreshAndCollect(strCon, -1);
			};
			// The response goes out only when StandByMgr accepts the entry; its ok action later
			// removes the list entry and refreshes and collects the building.
			if (ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.AlbaReject, this, (int)Protocol.Command.arbeit_response, strCon.mBldgIdx, okAction, delegate
			{
			})))
			{
				ProtocolMgr.instance.friendProtocol.ResponseAlba(strCon.mBldgIdx, 1);
			}
		}
		else if (plantsState == FarmBase.EPlantsState.NONE)
		{
			// An idle building plays its animation and, in the main scene with a valid product
			// index, opens the ingredient popup.
			PlayAnimation(true);
			if (productInfo.index > -1 && GlobalSceneController.instance.currentScene == SceneType.Main)
			{
				ShowFeedingPopup();
			}
		}
		else
		{
			// Reloads productInfo before the same inventory room check the harvest icon uses, then
			// hands over to BaseClickEvent.
			StructureController strCon = base.GetComponent<StructureController>();
			productInfo = Singleton<TableInfo>.instance.GetFactoryProductInfo(strCon.structureInfo.keyString);
			bool result = Singleton<InventoryMgr>.instance.GetSlotItemCheck(productInfo.gainItemIndex);
			if (!result && plantsState != EPlantsState.DEAD && !Singleton<InventoryMgr>.instance.GetEmptySlotCheck(productInfo.gainItemIndex))
			{
				GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50074).explanation,
					Singleton<LanguageMgr>.instance.GetEtc(50509).explanation);
				return;
			}
			
			BaseClickEvent();
		}

	}

    #region aa

    /// <summary>
    /// Lists held against required counts for the first two ingredients, then either collects at
    /// once for products LandMgr marks as payment products or shows the ingredient popup.
    /// </summary>
    protected override void ShowFeedingPopup()
	{
		var require_countinfos = new List<REQUIRE_COUNTINFO>();

		string building_name		= Singleton<LanguageMgr>.instance.GetItem(productInfo.keyString).name;

		var structProductInfo = Singleton<TableInfo>.instance.GetFactoryProductInfo(productInfo.keyString);

		// Holds the held count of item1, or -1 when the product has no item1; a held count of 0
		// still adds an entry.
		int itemIndex_1 = structProductInfo.item1Index < 0 
			? -1 
			: Singleton<InventoryMgr>.instance.GetItemCount(structProductInfo.item1Index);

		if (itemIndex_1 > -1)
		{
			require_countinfos.Add(GetImageInfo(itemIndex_1, structProductInfo.item1Count));
		}

		int itemIndex_2 = structProductInfo.item2Index < 0
			? -1
			: Singleton<InventoryMgr>.instance.GetItemCount(structProductInfo.item2Index);

		if (itemIndex_2 > -1)
		{
			require_countinfos.Add(GetImageInfo(itemIndex_2, structProductInfo.item2Count));
		}

		if (ManagerBase<LandMgr>.instance.isPaymentProduct(productInfo.index))
		{
			if (GlobalSceneController.instance.currentScene == SceneType.Main)
			{
				ManagerBase<LandMgr>.instance.SendCollectUnion(base.gameObject);
			}
		}
		else
		{
			string building_notEnough	= Singleton<LanguageMgr>.instance.GetKeyStringLocale(productInfo.keyString).notEnough;

			var popup_ingredient = GUIPopupController.instance.CreatePopup_FactoryIngredient(
				building_name,
				building_notEnough,
				require_countinfos,
				structProductInfo.gainItemIndex
				);

			// itemTotalCount + 1 is the icon count: 2 means one ingredient in slot 0 and the
			// product in slot 1, and 3 adds item2 in slot 2 after the product; other counts leave
			// the icon sizes unset.
			if (structProductInfo.itemTotalCount + 1 == 2)
			{
				popup_ingredient.SetIconImageSize(Singleton<TableInfo>.instance.GetItemImageSize(popup_ingredient.mImages[0].transform,
					structProductInfo.item1Index), 0);

				popup_ingredient.SetIconImageSize(Singleton<TableInfo>.instance.GetItemImageSize(popup_ingredient.mImages[1].transform,
					structProductInfo.gainItemIndex), 1);
			}
			else if (structProductInfo.itemTotalCount + 1 == 3)
			{
				
				popup_ingredient.SetIconImageSize(Singleton<TableInfo>.instance.GetItemImageSize(popup_ingredient.mImages[0].transform,
					structProductInfo.item1Index), 0);

				popup_ingredient.SetIconImageSize(Singleton<TableInfo>.instance.GetItemImageSize(popup_ingredient.mImages[1].transform,
					structProductInfo.gainItemIndex), 1);


				popup_ingredient.SetIconImageSize(Singleton<TableInfo>.instance.GetItemImageSize(popup_ingredient.mImages[2].transform,
					structProductInfo.item2Index), 2);

			}

			popup_ingredient.SetStructTime(Singleton<TableInfo>.instance.GetFactoryProductInfo(structProductInfo.keyString).productTime);
		}
	}



	/// <summary>
	/// Shortage is flagged when held is below required; e.g. 3 held of 5 is short, 5 of 5 is not.
	/// </summary>
	private REQUIRE_COUNTINFO GetImageInfo(int count, int make)
	{
		var info = new REQUIRE_COUNTINFO();

		info.mHaveCount = count;
		info.mRequireCount = make;

		if (count >= make) 
		{
			info.isShortage = false;
		}
		else
		{
			info.isShortage = true;
		}
		return info;
	}
    #endregion aa

	public override void Destroy()
	{
		base.Destroy();
	}

	protected override void StateChangeEvent(FarmBase.EPlantsState nextState)
	{
		BaseStateChangeEvent(nextState);

	}

	/// <summary>
	/// The stored state changes only when a timer exists; the switch reads the stored field while
	/// StateChangeEvent and SetStateUI get the argument, so without a timer they can act on
	/// different states.
	/// </summary>
	public override void SetState(FarmBase.EPlantsState _plantsState)
	{
		if (timer != null)
		{
			plantsState = _plantsState;
		}

		switch (plantsState)
		{
			case FarmBase.EPlantsState.NONE:
				UpdateMode = new Action(DefaultUpdateMode);
				break;
			case FarmBase.EPlantsState.SELECTPLANT:
				UpdateMode = new Action(SelectPlantUpdateMode);
				break;
			case FarmBase.EPlantsState.SPROUT:
				if (timer != null)
				{
					// Entering SPROUT restarts the timer at the full product time and clears
					// isWorker.
					timer.SetTimer((double)mProductTime);
				}
				UpdateMode = new Action(GrowUpPlantUpdateMode);
				isWorker = false;
				break;
			case FarmBase.EPlantsState.INTERMEDIATE:
				// INTERMEDIATE keeps whatever update delegate is already set.
				break;
			case FarmBase.EPlantsState.COMPLETE:
				if (timer != null)
				{
					// Entering COMPLETE restarts the timer at decayTime, which SetProductTime may
					// have set just before.
					timer.SetTimer((double)decayTime);
				}
				UpdateMode = new Action(GrowDownPlantUpdateMode);
				break;
			case FarmBase.EPlantsState.DEAD:
				UpdateMode = new Action(DeadPlantUpdateMode);
				break;
			default:
				UpdateMode = new Action(DefaultUpdateMode);
				break;
		}
		StateChangeEvent(_plantsState);
		SetStateUI(_plantsState);
		SetPlayerTooltipAlbaImageState();
	}

	public override void Refresh()
	{
		base.Refresh();
		// Reapplies the current state so the update delegate and icons are rebuilt after the base
		// refresh.
		SetState(plantsState);

	}

	/// <summary>
	/// InitRuby must come first because it loads productInfo and resets the timer that
	/// SetProductTime then adjusts.
	/// </summary>
	public override void Refresh(int index, double completeTime, double _decayTime)
	{
		this.InitRuby(index);
		SetProductTime(completeTime, _decayTime);
	}

	public void SetProductTime(double completeTime, double _decayTime)
	{
		productInfo = Singleton<TableInfo>.instance.GetFactoryProductInfo(strCon.structureInfo.keyString);
		// The growth time from the table; the elapsed time from GetLimitedTime is compared against
		// it.
		double penalty = productInfo.productTime;
		double elapsedTime = ManagerBase<LoadMgr>.instance.GetLimitedTime(completeTime, penalty);

		if (elapsedTime < penalty) // 수확/부화를 시작한지 얼마 안됨.
		{
			timer.CalcTime(elapsedTime);
		}
		else // 수확/부화한지 좀 됨.
		{
			// The remainder is the time spent past completion; e.g. a product time of 600 and 900
			// elapsed leave 300.
			elapsedTime -= penalty;

			// 유효함.
			if (ManagerBase<LandMgr>.instance.dMainTime < _decayTime)
			{
				// decayTime becomes the span from completeTime to _decayTime, raised to the time
				// left until _decayTime if that is larger; e.g. 2000 and 5000 give 3000, and a
				// main time of 4000 (1000 left) keeps 3000.
				decayTime = (int)(_decayTime - completeTime);
				if ((int)(_decayTime - ManagerBase<LandMgr>.instance.dMainTime) > decayTime)
				{
					decayTime = (int)(_decayTime - ManagerBase<LandMgr>.instance.dMainTime);
				}

				// SetState restarts the timer at decayTime first, so the overtime applied next
				// counts from that fresh value.
				SetState(FarmBase.EPlantsState.COMPLETE);

				timer.CalcTime(-elapsedTime);
			}
			else
			{
				// dMainTime has reached _decayTime, so the crop is DEAD.
				SetState(FarmBase.EPlantsState.DEAD);
			}
		}

	}

	public override void OtherLandRefresh()
	{
		// Skips SetState, so the update delegate and icons stay as they were; only the Alba image
		// state is refreshed.
		base.Refresh();
		SetPlayerTooltipAlbaImageState();
	}

	public override void ClearFarm()
	{
		if (plantsState == FarmBase.EPlantsState.DEAD)
		{
			SoundMgr.instance.PlayClip("Sound/Build/Main/se_ui_harvest_decay_001");
		}
		else
		{
			SoundMgr.instance.PlayClip("Sound/sound_effect_myland_harvest");
		}
		// In "friends_scene" only the sound plays; no payout or reset happens.
		if (UnityEngine.Application.loadedLevelName != "friends_scene")
		{
			if (plantObj != null)
			{
				if (plantsState == FarmBase.EPlantsState.COMPLETE)
				{
					// With a player tooltip on the building, the payout waits for inventory room;
					// without room a message box is shown and the state stays COMPLETE.
					if (this.strCon != null && this.strCon.playerTooltip != null)
					{
						if (!Singleton<InventoryMgr>.instance.GetEmptySlotCheck(itemInfo.type, productInfo.gainItemCount))
						{
							var popup = GUIPopupController.instance.CreateMessageBox(string.Empty,
								Singleton<LanguageMgr>.instance.GetEtc(50004).explanation);
							
							popup.SetButtonType(ButtonType.okay);
							return;
						}

						int paymentCoin = 0;
						int expReward = 0;
						if (Singleton<UserInfo>.instance.Alba_SlaveList.ContainsKey(this.strCon.mBldgIdx))
						{
							var ginseng = Singleton<TableInfo>.instance.GetItemInfo(productInfo.gainItemIndex);

							TableInfo.ItemInfo item;
							int price = 0;

							if (productInfo.item1Index != -1)
							{
								item = Singleton<TableInfo>.instance.GetItemInfo(productInfo.item1Index);
								price += (item.sellPrice * productInfo.item1Count);
							}
							if (productInfo.item2Index != -1)
							{
								item = Singleton<TableInfo>.instance.GetItemInfo(productInfo.item2Index);
								price += (item.sellPrice * productInfo.item2Count);
							}
							if (productInfo.item3Index != -1)
							{
								item = Singleton<TableInfo>.instance.GetItemInfo(productInfo.item3Index);
								price += (item.sellPrice * productInfo.item3Count);
							}

							// The bonus coin is 10 percent of the product's sell price minus the
							// ingredient cost, and the bonus exp is 10 percent of its exp; e.g.
							// sell 500, ingredients 2 × 100 and exp 45 give 30 coin and 4 exp.
							paymentCoin = (int)(((int)ginseng.sellPrice - price) * 0.1);
							expReward = (int)(productInfo.exp * 0.1);
						}

						UnityEngine.Object.Destroy(strCon.playerTooltip);

						// When neither bonus is positive, which includes having no Alba_SlaveList
						// entry, the drop call without coin is used.
						if (paymentCoin > 0 || expReward > 0)
						{
							DropItemControllPage.DropItemAndExpAndHeartAndCoin(this, itemInfo.type, productInfo.gainItemCount, productInfo.exp + expReward, 0, paymentCoin);
						}
						else
						{
							DropItemControllPage.DropItemAndExpAndHeart(this, itemInfo.type, productInfo.gainItemCount, productInfo.exp + expReward, 1);
						}
					}
					else 					
					{
						DropItemControllPage.DropItemAndExp(this, itemInfo.type, productInfo.gainItemCount, productInfo.exp);
					}
					
				}

				if (harvest != null)
				{
					harvest.Hide();
				}
				// Whatever the state, a cleared building gets its timer reset to the product time
				// and returns to NONE; a DEAD crop gets no drop.
				if (timer != null)
				{
					timer.SetTimer((double)mProductTime);
				}
				SetState(FarmBase.EPlantsState.NONE);
			}
			else
			{
				UnityEngine.Debug.LogError("plantObj is null");
			}
		}
	}

	public void InitRuby(long itemType)
	{
		// itemInfo depends on the caller's index, while productInfo always comes from the
		// structure's key string.
		itemInfo = Singleton<TableInfo>.instance.GetItemInfo((int)itemType);
		StructureController strCon = base.GetComponent<StructureController>();
		productInfo = Singleton<TableInfo>.instance.GetFactoryProductInfo(strCon.structureInfo.keyString);
		Action action = delegate()
		{
			bool result = Singleton<InventoryMgr>.instance.GetSlotItemCheck(productInfo.gainItemIndex);
			if (!result && plantsState != EPlantsState.DEAD && !Singleton<InventoryMgr>.instance.GetEmptySlotCheck(productInfo.gainItemIndex))
			{
				GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50074).explanation,
					Singleton<LanguageMgr>.instance.GetEtc(50509).explanation);
				return;
			}

			if (GlobalSceneController.instance.currentScene == SceneType.Main)
			{
				if (this.plantsState == EPlantsState.COMPLETE || this.plantsState == EPlantsState.DEAD)
				{
					ManagerBase<LandMgr>.instance.SendCollect(strCon, productInfo.gainItemCount, plantsState);
				}
			}
			else if (this.plantsState == EPlantsState.DEAD)
			{
				ManagerBase<LandMgr>.instance.SendRevival(strCon);
			}
		};
		// Here the icon is initialised before its click is bound; an existing icon is shown again
		// only when the crop is COMPLETE, and its click is not rebound.
		if (GlobalSceneController.instance.currentScene == SceneType.Main && harvest == null && itemInfo.keyString != null)
		{
            GUIControllerBase createHarvest = ManagerBase<GUIControlMgr>.instance.CreateHaverst(strCon, ATTACHTYPE.Harvest);
			harvest = createHarvest as HarvestUIPage;
			harvest.Init();
			harvest.harvestClick = action;
			harvest.harvestImage.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(harvest.harvestImage.transform, productInfo.gainItemIndex));
		}

		else if (GlobalSceneController.instance.currentScene == SceneType.Main && harvest != null && itemInfo.keyString != null && plantsState == EPlantsState.COMPLETE)
		{
			harvest.Show();
			harvest.harvestImage.SetLowerLeftPixel(Singleton<TableInfo>.instance.GetItemImageSize(harvest.harvestImage.transform, productInfo.gainItemIndex));
		}
		// timer is used without a null check, so it must already exist, as _Start provides;
		// plantObj is set because ClearFarm does nothing without it.
		timer.SetTimer((double)productInfo.productTime);
		plantObj = base.gameObject;
	}
	protected override void SetStateUI(FarmBase.EPlantsState nextState)
	{
		// Every state starts with the exclamation hidden; the cases below decide what to show
		// again.
		if (exclamation != null)
		{
			exclamation.Hide();
		}
		switch (nextState)
		{
			case FarmBase.EPlantsState.NONE:
				// For an idle building the harvest icon is hidden only when a player tooltip is
				// present.
				if (strCon.playerTooltip != null)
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
			case FarmBase.EPlantsState.SELECTPLANT:
				// The exclamation shows only with no player tooltip, outside redesign mode, and
				// while no plantObj is set; the harvest icon is hidden in every SELECTPLANT case.
				if (exclamation != null && strCon.playerTooltip == null && ManagerBase<LandMgr>.instance.state != LandMgr.EBuildState.BuildState_Redesign)
				{
					if (plantInfo.keyString == null || plantInfo.keyString != string.Empty)
					{
						if (plantObj == null)
						{
							exclamation.Show();
						}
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
			case FarmBase.EPlantsState.SPROUT:
				if (harvest != null)
				{
					harvest.Hide();
				}
				if (strCon.playerTooltip != null && exclamation != null)
				{
					exclamation.Hide();
				}

				break;
			case FarmBase.EPlantsState.INTERMEDIATE:
				
				break;
			case FarmBase.EPlantsState.COMPLETE:
				// In the main scene a finished crop shows the harvest icon unless a player tooltip
				// is present or redesign is active, in which case both icons are hidden.
				if (harvest != null && ManagerBase<LandMgr>.instance.IsMainScene())
				{
					if (strCon.playerTooltip == null && ManagerBase<LandMgr>.instance.state != LandMgr.EBuildState.BuildState_Redesign)
					{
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
			case FarmBase.EPlantsState.DEAD:
				// A DEAD crop shows the clear icon under the same conditions.
				if (ManagerBase<LandMgr>.instance.IsMainScene() && harvest != null)
				{
					if (strCon.playerTooltip == null && ManagerBase<LandMgr>.instance.state != LandMgr.EBuildState.BuildState_Redesign)
					{
						harvest.ShowClear();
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
				if (strCon.playerTooltip != null)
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
