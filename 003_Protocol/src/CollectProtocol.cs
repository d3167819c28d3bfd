/*
 * Builds farm-collection requests, sends them to the server and routes the replies back to the
 * waiting structures. Each Req method packs a user-index JSON object with values appended in order
 * and sends it under a Protocol.Collect command number; Process dispatches replies on their cmd
 * field, and Error dispatches on their errno. Every reply except the coupon reply is matched to a
 * StandByBase in StandByMgr, keyed by command number and building index; the handler marks it
 * received and stores an ActionCall that finishes the work. ReqAllimmediate and ReqCollectAll scan
 * every farm in FarmMgr, and the collect-all reply clears farms one after another on a timer. The
 * methods share three pieces of state: the coupon callback, the CanCollectAll flag and a temporary
 * list of item indices for a collect-all request.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectProtocol : Protocol.ProtocolBase
{
	/// <summary>
	/// Set by ReqCoupon and invoked by ProcessCoupon with three ints read from the reply. Each
	/// ReqCoupon call replaces it, and it is not cleared after use.
	/// </summary>
	private System.Action<int, int, int> mCouponEvent;
	/// <summary>
	/// ProcessCollectAll sets this to false once it finds a collect-all standby. ClearFarm sets it
	/// back to true when the reply has no entries or when its last delayed clear has run.
	/// </summary>
	public bool CanCollectAll = true;
	/// <summary>
	/// Holds item indices recorded during the first pass of ReqCollectAll. The list is cleared at
	/// the start of each call and again by RemoveAllCollectTempFarm.
	/// </summary>
	private List<int> tempAddItemList = new List<int>();

	public override void Process(VK.JSONObject jsonObject)
	{
		// The command arrives as a long and is narrowed to int to compare with the enum values.
		// s_end and s_gobad replies are accepted but do nothing, and s_candy replies go to
		// ProcessCloud.
		switch ((int)jsonObject["cmd"].ln)
		{
			case (int)Protocol.Collect.s_start: ProcessSetStart(jsonObject); break;
			case (int)Protocol.Collect.s_usecash: ProcessFastProduct(jsonObject); break;
			case (int)Protocol.Collect.s_end: break;
			case (int)Protocol.Collect.s_gobad: break;
			case (int)Protocol.Collect.s_collect: ProcessSetCollect(jsonObject); break;
			case (int)Protocol.Collect.s_union: ProcessUnion(jsonObject); break;
			case (int)Protocol.Collect.s_heartbox: ProcessHeartBox(jsonObject); break;
			case (int)Protocol.Collect.s_fastunion: ProcessFastUnion(jsonObject); break;
			case (int)Protocol.Collect.s_olddrum: ProcessOldDrum(jsonObject); break;
			case (int)Protocol.Collect.s_collectall: ProcessCollectAll(jsonObject); break; 
			case (int)Protocol.Collect.s_cloud: ProcessCloud(jsonObject); break;
			case (int)Protocol.Collect.s_Allimmediate: ProcessAllimmediate(jsonObject); break;
			case (int)Protocol.Collect.s_candy: ProcessCloud(jsonObject); break;
			case (int)Protocol.Collect.s_coupon: ProcessCoupon(jsonObject); break;
		}
	}

	public override void Error(VK.JSONObject jsonObject)
	{
		// The indicator is hidden before the switch, so it goes away for every error, including
		// codes that have no case.
		EZGUIController.instance.IsIndiCator(false);
		switch ((Protocol.Errno)jsonObject["errno"].ln)
		{
			// Most collect failures take no action here; only the no-plant code and the two coupon
			// codes are handled.
			case Protocol.Errno.collect_start_fail: break;
			case Protocol.Errno.collect_usecash_fail: break;
			case Protocol.Errno.collect_end_fail: break;
			case Protocol.Errno.collect_gobad_fail: break;
			case Protocol.Errno.collect_union_fail: break;
			case Protocol.Errno.collect_collect_fail: break;
			case Protocol.Errno.collect_heartbox_fail: break;
			case Protocol.Errno.collect_noneplant: ErrorProcessNonePlant(jsonObject); break;
			case Protocol.Errno.collect_coupon_fail:
				// Both coupon errors show an okay-only message box built from localized entries,
				// and the two differ only in the body text.
				PopupTypeWarning textPopup5 = GUIPopupController.instance.CreateMessageBox(
					Singleton<LanguageMgr>.instance.GetEtc(51055).explanation,
					Singleton<LanguageMgr>.instance.GetEtc(50491).explanation);
				textPopup5.SetButtonType(new ButtonType[] { ButtonType.okay });
				break;
			case Protocol.Errno.collect_userAddCoupon:
				PopupTypeWarning textPopup6 = GUIPopupController.instance.CreateMessageBox(
					Singleton<LanguageMgr>.instance.GetEtc(51055).explanation,
					Singleton<LanguageMgr>.instance.GetEtc(50492).explanation);
				textPopup6.SetButtonType(new ButtonType[] { ButtonType.okay });
				break;
		}
	}

	#region REQ
	public void ReqCoupon(string Id, System.Action<int, int, int> CouponAction)
	{
		VK.JSONObject jsonObject = CreateUidxJson();
		jsonObject.AddField(false, Id);

		// The callback is stored before sending so that the reply can reach it. A second request
		// sent before the first reply arrives replaces it.
		mCouponEvent = CouponAction;

		SendJsonDataObject((int)Protocol.Collect.s_coupon, jsonObject);
	}

	public void ReqStart(long structureIndex, int typeIndex)
	{
		VK.JSONObject jsonObject = CreateUidxJson();
		jsonObject.AddField(structureIndex);
		jsonObject.AddField(typeIndex);
		SendJsonDataObject((int)Protocol.Collect.s_start, jsonObject);
	}

	public void ReqUseCash(long structureIndex)
	{
		VK.JSONObject jsonObject = CreateUidxJson();
		jsonObject.AddField(structureIndex);
		SendJsonDataObject((int)Protocol.Collect.s_usecash, jsonObject);
	}

	public void ReqEnd(int typeIndex, long structureIndex)
	{
		// Values are appended unnamed, so their order is the message layout: here the type comes
		// first and the structure second, the reverse of ReqStart.
		VK.JSONObject jsonObject = CreateUidxJson();
		jsonObject.AddField(typeIndex);
		jsonObject.AddField(structureIndex);
		SendJsonDataObject((int)Protocol.Collect.s_end, jsonObject);
	}

	public void ReqGobad(int typeIndex, long structureIndex)
	{
		VK.JSONObject jsonObject = CreateUidxJson();
		jsonObject.AddField(typeIndex);
		jsonObject.AddField(structureIndex);
		SendJsonDataObject((int)Protocol.Collect.s_gobad, jsonObject);
	}

	public void ReqUnion(long buildingIndex, int unionIndex)
	{
		VK.JSONObject jsonObject = CreateUidxJson();
		jsonObject.AddField(buildingIndex);
		jsonObject.AddField(unionIndex);
		SendJsonDataObject((int)Protocol.Collect.s_union, jsonObject);
	}

	public void ReqCollect(long structureIndex, int collectType)
	{
		VK.JSONObject jsonObject = CreateUidxJson();
		jsonObject.AddField(structureIndex);
		jsonObject.AddField(collectType);
		SendJsonDataObject((int)Protocol.Collect.s_collect, jsonObject);
	}

	public void ReqHeartBox(int _buyType)
	{
		VK.JSONObject jsonObject = CreateUidxJson();
		jsonObject.AddField(_buyType);
		SendJsonDataObject((int)Protocol.Collect.s_heartbox, jsonObject);
	}

	/// <summary>
	/// Asks the server to finish at once every farm in the sprout or intermediate state that grows
	/// the same thing as info. Ranch farms match on productInfo.keyString and go into the ranch
	/// array; other farms match on plantInfo.keyString and go into the farm array. Each match is
	/// disabled and given a standby under s_Allimmediate and its building index; the standby's
	/// callbacks re-enable the farm and then either complete it or refresh it.
	/// </summary>
	public void ReqAllimmediate(FarmInfo info)
	{
		VK.JSONObject jsonObject = new VK.JSONObject(VK.JSONObject.Type.ARRAY);
		VK.JSONObject jsonRanch = new VK.JSONObject(VK.JSONObject.Type.ARRAY);

		if (info is RanchFarmInfo)
		{
			RanchFarmInfo ranchInfo = (RanchFarmInfo)info;
			for (int i = 0; i < ManagerBase<FarmMgr, FarmBase>.instance.list.Count; i++)
			{
				StructureController strCon = ManagerBase<FarmMgr, FarmBase>.instance.list[i].GetComponent<StructureController>();
				RanchFarmInfo factoryInfo = ManagerBase<FarmMgr, FarmBase>.instance.list[i] as RanchFarmInfo;

				if (strCon != null && factoryInfo != null)
				{
					if (factoryInfo.plantsState == FarmBase.EPlantsState.SPROUT || factoryInfo.plantsState == FarmBase.EPlantsState.INTERMEDIATE)
					{
						if (factoryInfo.productInfo.keyString == ranchInfo.productInfo.keyString)
						{
							GameObject parent = ManagerBase<FarmMgr, FarmBase>.instance.list[i].gameObject;
							if(parent != null)
							{
								// Both components stay disabled while the request is pending, and
								// either callback re-enables them.
								strCon.enabled = false;
								factoryInfo.enabled = false;
								
								System.Action recieve = delegate ()
								{
									// Unity's overloaded null comparison makes a destroyed
									// component read as null, so the callback then does nothing.
									if (strCon != null && factoryInfo != null)
									{
										strCon.enabled = true;
										factoryInfo.enabled = true;
										factoryInfo.decayTime = 9999999;
										factoryInfo.SetState(FarmBase.EPlantsState.COMPLETE);
									}
								};

								System.Action fail = delegate ()
								{
									if (strCon != null && factoryInfo != null)
									{
										strCon.enabled = true;
										factoryInfo.enabled = true;
										ManagerBase<LandMgr>.instance.SendBuildingRefresh(strCon);
									}
								};

								StandByBase standby = new StandByBase(StandByType.RanchImmediately, strCon, (int)Protocol.Collect.s_Allimmediate, strCon.mBldgIdx, recieve, fail);
								// Only a standby that StandByMgr accepts adds its index to the
								// request. The components are disabled and the event below is sent
								// whether or not Add succeeds.
								if (ManagerBase<StandByMgr>.instance.Add(standby))
								{
									jsonRanch.AddField(strCon.mBldgIdx);
								}
								EventSystem.instance.Notify(GameEventID.ImmediatelyBuilding, parent, strCon.structureInfo.buildingType, ManagerBase<FarmMgr, FarmBase>.instance.list[i]);
							}
						}
					}
				}
			}
		}
		else
		{
			for (int i = 0; i < ManagerBase<FarmMgr, FarmBase>.instance.list.Count; i++)
			{
				StructureController strCon = ManagerBase<FarmMgr, FarmBase>.instance.list[i].GetComponent<StructureController>();
				FarmInfo farmInfo = ManagerBase<FarmMgr, FarmBase>.instance.list[i] as FarmInfo;
				if (strCon != null && farmInfo != null)
				{
					if (farmInfo.plantsState == FarmBase.EPlantsState.SPROUT || farmInfo.plantsState == FarmBase.EPlantsState.INTERMEDIATE)
					{
						// Farms without plant info are skipped before the key comparison would
						// read it.
						if (farmInfo.plantInfo == null)
							continue;

						if (farmInfo.plantInfo.keyString == info.plantInfo.keyString)
						{
							// This branch finds the scene object by building index, while the
							// ranch branch uses the farm's own gameObject.
							GameObject parent = ManagerBase<LandMgr>.instance.GetObjectFromIndex(strCon.mBldgIdx);
							if (parent != null)
							{
								strCon.enabled = false;
								farmInfo.enabled = false;

								System.Action recieve = delegate ()
								{
									if (strCon != null && farmInfo != null)
									{
										strCon.enabled = true;
										farmInfo.enabled = true;
										farmInfo.decayTime = 9999999;
										farmInfo.SetState(FarmBase.EPlantsState.COMPLETE);
									}
								};

								System.Action fail = delegate ()
								{
									if (strCon != null && farmInfo != null)
									{
										strCon.enabled = true;
										farmInfo.enabled = true;
										ManagerBase<LandMgr>.instance.SendBuildingRefresh(strCon);
									}
								};

								StandByBase standby = new StandByBase(StandByType.FarmImmediately, strCon, (int)Protocol.Collect.s_Allimmediate, strCon.mBldgIdx, recieve, fail);
								if (ManagerBase<StandByMgr>.instance.Add(standby))
								{
									jsonObject.AddField(strCon.mBldgIdx);
								}
							}
						}
					}
				}
			}
		}

		// An empty array is sent as [-1] so both arrays are always present; a ranch request
		// therefore sends [-1] in the farm slot, and a farm request sends it in the ranch slot.
		if (jsonObject.list.Count == 0)
		{
			jsonObject.AddField(-1);
		}

		if (jsonRanch.list.Count == 0)
		{
			jsonRanch.AddField(-1);
		}

		// The message is laid out as the user-index fields, then the farm array, then the ranch
		// array.
		VK.JSONObject mainJson = CreateUidxJson();
		mainJson.Add(jsonObject);
		mainJson.Add(jsonRanch);

		SendJsonDataObject((int)Protocol.Collect.s_Allimmediate, mainJson);
	}

	void SaveTempCollectFarm(int itemIndex)
	{
			tempAddItemList.Add(itemIndex);
	}

	/// <summary>
	/// Rolls back ReqCollectAll by calling RemoveItem with -1 for every index recorded so far, then
	/// empties the list.
	/// </summary>
	void RemoveAllCollectTempFarm()
	{
		foreach(var data in tempAddItemList){
			Singleton<InventoryMgr>.instance.RemoveItem (data, -1);
		}
		tempAddItemList.Clear ();
	}
	
	/// <summary>
	/// Builds one request that collects every finished farm. The first pass sorts COMPLETE farms by
	/// type and checks for an inventory slot for each product; the first failed check shows an
	/// error, rolls back and returns without sending. The second pass raises AddItem events. No
	/// standby is registered here, although ProcessCollectAll looks one up under s_collectall and
	/// -1.
	/// </summary>
	public void ReqCollectAll(long buildingIdx)
	{
		// The list starts empty so that a rollback only touches indices from this call.
		tempAddItemList.Clear ();
		List<FarmBase> farmList = ManagerBase<FarmMgr, FarmBase>.instance.list;

		VK.JSONObject jsonObject = new VK.JSONObject(VK.JSONObject.Type.ARRAY);
		VK.JSONObject jsonAuto = new VK.JSONObject(VK.JSONObject.Type.ARRAY);
		VK.JSONObject jsonAutoFarm = new VK.JSONObject(VK.JSONObject.Type.ARRAY);

		for (int i = 0; i < farmList.Count; i++)
		{
			StructureController strCon = farmList[i].GetComponent<StructureController>();
			if (strCon != null && farmList[i].plantsState == FarmBase.EPlantsState.COMPLETE)
			{
				long bldgIdx = strCon.mBldgIdx;

				// Plant farms go into the first array, ranch and work farms share the second, and
				// auto farms go into the third. Auto farms skip the slot check and are not
				// recorded.
				if (farmList[i] is PlantFarmInfo)
				{
					// Each farm is checked on its own. For example, with plants A and B finished
					// and no slot for B, A's index is recorded, B fails, and the rollback covers
					// A.
					if (Singleton<InventoryMgr>.instance.GetEmptySlotCheck(((PlantFarmInfo)farmList[i]).mProductIndex)) {
						jsonObject.AddField (bldgIdx);
						int itemIndex = ((PlantFarmInfo)farmList [i]).mProductIndex;
						SaveTempCollectFarm (itemIndex);
					} else {
						GUIPopupController.instance.CreateErrorMessageBox (Singleton<LanguageMgr>.instance.GetEtc (50074).explanation, Singleton<LanguageMgr>.instance.GetEtc (50509).explanation);
						RemoveAllCollectTempFarm ();
						return;
					}
				}
				else if (farmList[i] is RanchFarmInfo)
				{
					// A ranch farm's product index comes from the table entry for the structure's
					// key, not from the farm component.
					TableInfo.FactoryProductInfo factoryInfo = Singleton<TableInfo>.instance.GetFactoryProductInfo(strCon.structureInfo.keyString);

					if (Singleton<InventoryMgr>.instance.GetEmptySlotCheck(factoryInfo.gainItemIndex)) {
						jsonAuto.AddField (bldgIdx);
						int itemIndex = factoryInfo.gainItemIndex;
						SaveTempCollectFarm (itemIndex);
					} else {
						GUIPopupController.instance.CreateErrorMessageBox (Singleton<LanguageMgr>.instance.GetEtc (50074).explanation, Singleton<LanguageMgr>.instance.GetEtc (50509).explanation);
						RemoveAllCollectTempFarm ();
						return;
					}
				}
				else if (farmList[i] is WorkFarmInfo)
				{
					if (Singleton<InventoryMgr>.instance.GetEmptySlotCheck(((WorkFarmInfo)farmList[i]).mProductIndex)) {
						jsonAuto.AddField (bldgIdx);
						int itemIndex = ((WorkFarmInfo)farmList [i]).mProductIndex;
						SaveTempCollectFarm (itemIndex);
					} else {
						GUIPopupController.instance.CreateErrorMessageBox (Singleton<LanguageMgr>.instance.GetEtc (50074).explanation, Singleton<LanguageMgr>.instance.GetEtc (50509).explanation);
						RemoveAllCollectTempFarm ();
						return;
					}
				}
				else if (farmList[i] is AutoFarmInfo)
				{
					jsonAutoFarm.AddField (bldgIdx);
				}
			}
		}

		// This pass runs only when every slot check passed. It also includes DEAD farms, which the
		// first pass left out, and raises one AddItem event with a count of 1 for each plant or
		// ranch farm; work and auto farms raise none.
		for (int i = 0; i < farmList.Count; i++)
		{
			StructureController strCon = farmList[i].GetComponent<StructureController>();
			if (strCon != null)
			{
				if (farmList[i].plantsState == FarmBase.EPlantsState.COMPLETE || farmList[i].plantsState == FarmBase.EPlantsState.DEAD)
				{
					long bldgIdx = strCon.mBldgIdx;
					if (farmList[i] is PlantFarmInfo)
					{
						int itemIndex = ((PlantFarmInfo)farmList[i]).mProductIndex;
						EventSystem.instance.Notify(GameEventID.AddItem, itemIndex, 1, 0);
					}
					else if (farmList[i] is RanchFarmInfo)
					{
						TableInfo.FactoryProductInfo factoryInfo = Singleton<TableInfo>.instance.GetFactoryProductInfo(strCon.structureInfo.keyString);
						int itemIndex = factoryInfo.gainItemIndex;
						EventSystem.instance.Notify(GameEventID.AddItem, itemIndex, 1, 0);
					}
					else if (farmList[i] is WorkFarmInfo)
					{
						continue;
					}
				}
			}
		}

		// Each empty array is padded with -1 so that all three slots are present.
		if (jsonObject.list.Count == 0)
		{
			jsonObject.AddField(-1);
		}

		if (jsonAuto.list.Count == 0)
		{
			jsonAuto.AddField(-1);
		}

		if (jsonAutoFarm.list.Count == 0)
		{
			jsonAutoFarm.AddField(-1);
		}

		// The layout is the user-index fields, the plant array, the ranch and work array, the auto
		// array, and then buildingIdx as a single value.
		VK.JSONObject mainJson = CreateUidxJson();
		mainJson.Add(jsonObject);
		mainJson.Add(jsonAuto);
		mainJson.Add(jsonAutoFarm);
		mainJson.Add(new VK.JSONObject(buildingIdx));

		SendJsonDataObject((int)Protocol.Collect.s_collectall, mainJson);
	}

	public void ReqFastUnion(long structureIndex)
	{
		VK.JSONObject jsonObject = CreateUidxJson();
		jsonObject.AddField(structureIndex);
		SendJsonDataObject((int)Protocol.Collect.s_fastunion, jsonObject);
	}

	public void ReqOpenOldDrum(long structureIndex)
	{
		VK.JSONObject jsonObject = CreateUidxJson();
		jsonObject.AddField(structureIndex);
		SendJsonDataObject((int)Protocol.Collect.s_olddrum, jsonObject);
	}

	public void ReqOpenCloud(long structureIndex)
	{
		VK.JSONObject jsonObject = CreateUidxJson();
		jsonObject.AddField(structureIndex);
		SendJsonDataObject((int)Protocol.Collect.s_cloud, jsonObject);
	}

	/// <summary>
	/// Candy requests are sent under their own command number, but Process hands their replies to
	/// ProcessCloud.
	/// </summary>
	public void ReqOpenCandy(long structureIndex)
	{
		VK.JSONObject jsonObject = CreateUidxJson();
		jsonObject.AddField(structureIndex);
		SendJsonDataObject((int)Protocol.Collect.s_candy, jsonObject);
	}
	#endregion

	#region RECIEVE

	/// <summary>
	/// Acts only when info is non-null and a standby waits under s_collectall with index -1.
	/// CanCollectAll is cleared at once, but the farm updates wait in ActionCall: infos entries are
	/// cleared on a timer by ClearFarm, errors entries are refreshed by ReloadFarm, and then
	/// ReceiveEvent runs.
	/// </summary>
	void ProcessCollectAll(VK.JSONObject jsonObject)
	{
		if(!VK.JSONObject.IsNull(jsonObject["info"]))
		{
			StandByBase standBy = ManagerBase<StandByMgr>.instance.Find((int)Protocol.Collect.s_collectall, -1);
			if(standBy != null)
			{
				CanCollectAll = false;

				standBy.bIsRecieve = true;
				standBy.ActionCall = delegate ()
				{
					if(!VK.JSONObject.IsNull(jsonObject["infos"]))
					{
						ClearFarm(jsonObject);
					}

					if (!VK.JSONObject.IsNull(jsonObject["errors"]))
					{
						ReloadFarm(jsonObject);
					}

					standBy.ReceiveEvent();
				};
			}
		}
	}

	/// <summary>
	/// Marks the standby received for each building index in infos whose scene object still exists.
	/// Asset values are read only when infos is present, and the third SetAssetData argument comes
	/// from asset_ext.pl_ext rather than from the asset array.
	/// </summary>
	void ProcessAllimmediate(VK.JSONObject jsonObject)
	{
		if (!VK.JSONObject.IsNull(jsonObject["infos"]))
		{
			for (int i = 0; i < jsonObject["infos"].list.Count; i++)
			{
				GameObject parent = ManagerBase<LandMgr>.instance.GetObjectFromIndex(jsonObject["infos"][i].ln);
				if (parent != null)
				{
					StandByBase standBy = ManagerBase<StandByMgr>.instance.Find((int)Protocol.Collect.s_Allimmediate, jsonObject["infos"][i].ln);
					if (standBy != null)
					{
						standBy.bIsRecieve = true;
						standBy.ActionCall = delegate ()
						{
							standBy.ReceiveEvent();
						};
					}
				}
			}
				
			if (!VK.JSONObject.IsNull(jsonObject["asset"]))
			{
				Singleton<UserInfo>.instance.SetAssetData((int)jsonObject["asset"][0].ln, (int)jsonObject["asset"][1].ln, (int)jsonObject["asset_ext"]["pl_ext"].ln, (int)jsonObject["asset"][2].ln, (int)jsonObject["asset"][3].ln, (int)jsonObject["asset"][4].ln);
			}
		}
	}
	/// <summary>
	/// Single-building replies follow this pattern: info entry 0 is the building index, the
	/// matching standby is marked received, and ActionCall is set to finish it. Nothing happens if
	/// no standby is waiting.
	/// </summary>
	void ProcessSetStart(VK.JSONObject jsonObject)
	{
		if (!VK.JSONObject.IsNull(jsonObject["info"]))
		{
			//현재 작물이 심어졌습니다
			StandByBase standBy = ManagerBase<StandByMgr>.instance.Find((int)Protocol.Collect.s_start, jsonObject["info"][0].ln);
			if (standBy != null)
			{
				standBy.bIsRecieve = true;
				standBy.ActionCall = delegate ()
				{
					standBy.ReceiveEvent();
				};
			}
		}
	}

	void ProcessFastProduct(VK.JSONObject jsonObject)
	{
		if (!VK.JSONObject.IsNull(jsonObject["info"]))
		{
			//현재 슈퍼베리즙가 만들어졌습니다 (재료x)
			StandByBase standBy = ManagerBase<StandByMgr>.instance.Find((int)Protocol.Collect.s_usecash, jsonObject["info"][0].ln);
			if (standBy != null)
			{
				standBy.bIsRecieve = true;
				standBy.ActionCall = delegate ()
				{
					standBy.ReceiveEvent();
				};
			}
		}
	}

	/// <summary>
	/// The length of info decides the reply shape. Fewer than five entries is an item collect, more
	/// than five passes entries 4 and 5 to ReceiveEvent, and exactly five matches neither branch
	/// and is ignored.
	/// </summary>
	void ProcessSetCollect(VK.JSONObject jsonObject)
	{
		if (!VK.JSONObject.IsNull(jsonObject["info"]))
		{
			if(jsonObject["info"].list.Count < 5)
			{
				StandByBase standBy = ManagerBase<StandByMgr>.instance.Find((int)Protocol.Collect.s_collect, jsonObject["info"][0].ln);
								
				if (standBy == null)
					return;
				
				standBy.bIsRecieve = true;
				standBy.ActionCall = delegate () {
					
					// When the game's isDead flag is set, the standby finishes without adding an
					// item, and the flag is reset so it affects only this one collect.
					if(Singleton<GameInfo>.instance.isDead) {
						standBy.ReceiveEvent();
						Singleton<GameInfo>.instance.isDead = false;
						return;
					}
					
					// Entries 1 and 2 go to AddItem and then to the CollectItem event, so the
					// inventory is updated before the standby finishes and before the event fires.
					Singleton<InventoryMgr>.instance.AddItem((int)jsonObject["info"][1].ln, (int)jsonObject["info"][2].ln);
					standBy.ReceiveEvent();
					EventSystem.instance.Notify(GameEventID.CollectItem, (int)jsonObject["info"][1].ln, (int)jsonObject["info"][2].ln, 0);
				};
			}
			else if(jsonObject["info"].list.Count > 5)
			{
				StandByBase standBy = ManagerBase<StandByMgr>.instance.Find((int)Protocol.Collect.s_collect, jsonObject["info"][0].ln);
				
				if (standBy == null)
					return;
				
				standBy.bIsRecieve = true;
				standBy.ActionCall = delegate () {
					standBy.ReceiveEvent(jsonObject["info"][4].ln, (int)jsonObject["info"][5].ln);
				};
			}
		}
	}

	void ProcessUnion(VK.JSONObject jsonObject)
	{
		if (!VK.JSONObject.IsNull(jsonObject["info"]))
		{
			//현재 유니온이 제작되었습니다 (건물idx)
			StandByBase standBy = ManagerBase<StandByMgr>.instance.Find((int)Protocol.Collect.s_union, jsonObject["info"][0].ln);
			if (standBy != null)
			{
				standBy.bIsRecieve = true;
				standBy.ActionCall = delegate ()
				{
					standBy.ReceiveEvent();
				};
			}
		}
	}

	void ProcessFastUnion(VK.JSONObject jsonObject)
	{
		if (!VK.JSONObject.IsNull(jsonObject["info"]))
		{
			//요기사업즉시완료(station_idx)
			StandByBase standBy = ManagerBase<StandByMgr>.instance.Find((int)Protocol.Collect.s_fastunion, jsonObject["info"][0].ln);
			if (standBy != null)
			{
				standBy.bIsRecieve = true;
				standBy.ActionCall = delegate ()
				{
					standBy.ReceiveEvent();
				};
			}
		}
	}

	void ProcessOldDrum(VK.JSONObject jsonObject)
	{
		if (!VK.JSONObject.IsNull(jsonObject["info"]))
		{
			//오래된통 (건물idx)
			StandByBase standBy = ManagerBase<StandByMgr>.instance.Find((int)Protocol.Collect.s_olddrum, jsonObject["info"][0].ln);
			if (standBy != null)
			{
				standBy.bIsRecieve = true;
				standBy.ActionCall = delegate ()
				{
					// Both values are read from the captured reply when ActionCall runs, not when
					// the reply arrives; the second comes from asset_ext.pl_ext.
					standBy.ReceiveEvent(jsonObject["info"][1].ln, (int)jsonObject["asset_ext"]["pl_ext"].ln);
				};
			}
		}
	}

	void ProcessCloud(VK.JSONObject jsonObject)
	{
		if (!VK.JSONObject.IsNull(jsonObject["info"]))
		{
			//구름제거해제 (건물Idx)
			StandByBase standBy = ManagerBase<StandByMgr>.instance.Find((int)Protocol.Collect.s_cloud, jsonObject["info"][0].ln);
			if (standBy != null)
			{
				standBy.bIsRecieve = true;
				standBy.ActionCall = delegate ()
				{
					// For both cloud and candy replies, entry 1 of info and entry 1 of asset are
					// passed to ReceiveEvent.
					standBy.ReceiveEvent(jsonObject["info"][1].ln, (int)jsonObject["asset"][1].ln);
				};
			}
		}
	}

	void ProcessHeartBox(VK.JSONObject jsonObject)
	{
		if (!VK.JSONObject.IsNull(jsonObject["info"]))
		{
			//하트상자뽑기 (건물idx)
			long bldgIdx = jsonObject["info"][0].ln;
			long _type = jsonObject["info"][1].ln;
			int _itemType = (int)jsonObject["info"][2].ln;
			int itemindex = (int)jsonObject["info"][3].ln;
			int itemcount = (int)jsonObject["info"][4].ln;

			StandByBase standBy = ManagerBase<StandByMgr>.instance.Find((int)Protocol.Collect.s_heartbox, bldgIdx);
			if (standBy != null)
			{
				standBy.bIsRecieve = true;
				standBy.ActionCall = delegate ()
				{
					standBy.ReceiveEvent((int)_type, _itemType, itemindex, itemcount);
				};
			}
		}
	}

	void ProcessCoupon(VK.JSONObject jsonObject)
	{
		//쿠폰Idx
		if (!VK.JSONObject.IsNull(jsonObject["info"]))
		{
			// Entry 0 of info is not read. Entries 1 to 3 go to the stored callback, which is
			// skipped if ReqCoupon was never called.
			int buyingIdx = (int)jsonObject["info"][1].ln;
			int basketIdx = (int)jsonObject["info"][2].ln;
			int couponType = (int)jsonObject["info"][3].ln;

			if(mCouponEvent != null)
				mCouponEvent.Invoke(buyingIdx, basketIdx, couponType);
		}
	}
	#endregion

	#region ERROR PROCESS
	/// <summary>
	/// On a no-plant error, the collect standby waiting for that structure is failed and the
	/// building gets an item check, each only if it is found.
	/// </summary>
	void ErrorProcessNonePlant(VK.JSONObject jsonObject)
	{
		if (!VK.JSONObject.IsNull(jsonObject["info"]))
		{
			long structureIdx = jsonObject["info"][0].ln;
			StandByBase standBy = ManagerBase<StandByMgr>.instance.Find((int)Protocol.Collect.s_collect, structureIdx);
			if (standBy != null)
			{
				standBy.FailEvent();
			}

			GameObject parent = ManagerBase<LandMgr>.instance.GetObjectFromIndex(structureIdx);
			if (parent != null)
			{
				LandMgr.instance.SendItemCheck(parent);
			}
		}
	}
	#endregion
	/// <summary>
	/// Each infos entry holds seven values: building index, a kind, item index and count, gold, and
	/// the next item and gold. Entries are scheduled with delays of 0, 0.2, 0.4 seconds and so on.
	/// Each one clears a finished or dead farm, adds its item unless it is an auto farm, and
	/// replants auto farms with the next values.
	/// </summary>
	void ClearFarm(VK.JSONObject jsonObject)
	{
		int cnt = 0;
		int Count = 0;
		int count = jsonObject["infos"].list.Count;

		// An empty list schedules nothing, so the flag is restored here instead.
		if (count == 0)
		{
			CanCollectAll = true;
		}
		else
		{
			for (int i = 0; i < count; i++)
			{
				long bldgIdx = jsonObject["infos"][i][0].ln;
				int kind = (int)jsonObject["infos"][i][1].ln;
				int itemIdx = (int)jsonObject["infos"][i][2].ln;
				int itemCnt = (int)jsonObject["infos"][i][3].ln;
				int gold = (int)jsonObject["infos"][i][4].ln;

				int nextItem = (int)jsonObject["infos"][i][5].ln;
				int nextGold = (int)jsonObject["infos"][i][6].ln;

				GameObject obj = ManagerBase<LandMgr>.instance.GetObjectFromIndex(bldgIdx);
				TempUtil.StartCoroutine(delegate ()
				{
					if (obj != null)
					{
						FarmInfo farmInfo = obj.GetComponent<FarmInfo>();
						if (farmInfo != null)
						{
							if (farmInfo.plantsState == FarmBase.EPlantsState.COMPLETE || farmInfo.plantsState == FarmBase.EPlantsState.DEAD)
							{
								farmInfo.ClearFarm();

								// An item index of 0 or below adds nothing, and auto farms never
								// add items here.
								if (itemIdx > 0 && !(farmInfo is AutoFarmInfo))
								{
									Singleton<InventoryMgr>.instance.AddItemWithInit(itemIdx, itemCnt);
								}

								// Auto farms are cleared twice: once by the common call above and
								// again before PlantFarm.
								if (farmInfo is AutoFarmInfo)
								{
									AutoFarmInfo autoFarm = farmInfo as AutoFarmInfo;
									autoFarm.ClearFarm();
									autoFarm.PlantFarm(nextItem, nextGold);
								}
							}
						}
					}

					// i is the single for-loop variable shared by all these delegates, so once the
					// loop has ended it reads count. Count counts the earlier callbacks, so only
					// the last one restores the flag: with three entries Count goes 0, 1, 2, and
					// the callback at 0.4 s sees 2 == 3 - 1.
					if (Count == i - 1)
					{
						CanCollectAll = true;
					}
					else
					{
						Count++;
					}
				}, cnt++ * .2f);
			}
		}
	}

	/// <summary>
	/// Refreshes each building listed under errors whose scene object still exists; only value 0 of
	/// each error entry is read.
	/// </summary>
	void ReloadFarm(VK.JSONObject jsonObject)
	{
		for (int i = 0; i < jsonObject["errors"].list.Count; i++)
		{
			long bldgIdx = jsonObject["errors"][i][0].ln;
			GameObject obj = ManagerBase<LandMgr>.instance.GetObjectFromIndex(bldgIdx);
			if (obj != null)
			{
				StructureBase stBase = obj.GetComponent<StructureBase>();
				LandMgr.instance.SendBuildingRefresh(stBase);
			}
		}
	}
}
