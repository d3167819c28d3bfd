/*
 * Sends item requests and routes each reply by its cmd. Most requests store the caller's callback
 * in a public field; Process or a helper runs it when the matching reply arrives and then nulls
 * it, so it fires once. The combine and box-open callbacks are kept after they run. Land-use and
 * item-info replies also mark a StandByBase, found in StandByMgr by reply code and item type, as
 * received. Every reply sets the Inventory bit on UserInfo's request option.
 */
using VK;
using UnityEngine;

public class ItemProtocol : Protocol.ProtocolBase
{
	/// <summary>
	/// Only one callback of each kind is held. A second request with a callback, sent before the
	/// first reply, replaces it, and the reply runs the later one.
	/// </summary>
	public System.Action<int> ProcessItemRefreshAfterEvent;
	public System.Action ProcessSaleAfterEvent;
	public System.Action<int, int> ProcessItemCombineAfterEvent;
	public System.Action ProcessUseLandItemAfterEvent;
	public System.Action ProcessSaleMerchantEvent;
	public System.Action<int, int> ProcessitemOpentBoxAfterEvent;
	public System.Action<JSONObject> ProcessPurchaseHistoryEvent;
	public System.Action ProcessPurchaseItem;

    public ItemProtocol(){}
	
	public override void Error (JSONObject jsonObject)
	{
		try
		{	
			Protocol.Errno errNum = (Protocol.Errno) (int) jsonObject["errno"].ln;
			
			switch(errNum)
			{
                // These item codes end here with no popup and no log, unlike the default branch.
                case Protocol.Errno.item_set_fail:break;
                case Protocol.Errno.item_use_fail:break;
                case Protocol.Errno.item_sale_fail:break;
                case Protocol.Errno.item_combine_fail:break;
                case Protocol.Errno.item_combine_start:break;
                case Protocol.Errno.item_combine_combine:break;
                // Shows the explanation of LanguageMgr etc entry 50419 under an empty title.
                case Protocol.Errno.sale_merchant_fail:
                    GUIPopupController.instance.CreateErrorMessageBox(string.Empty,
                                                                        Singleton<LanguageMgr>.instance.GetEtc(50419).explanation,
                                                                        null, null, null);
                    break;
                case Protocol.Errno.inven_full:
                    GUIPopupController.instance.CreateErrorMessageBox("Full Item", "Inventory Item is Full", null, null, null);
                    Debug.Log ("ItemErrorProcess Fail! : "+errNum);
                    break;
                default: Debug.Log ("ItemErrorProcess Fail! : "+errNum); break;
            }
		}
		catch(System.Exception e)
		{
			Debug.LogError(e.ToString());
			Debug.LogError(string.Concat("ItemProtocol Error() :\n" + jsonObject.print()));
		}
	}
	
	public override void Process (JSONObject jsonObject)
	{		
        // The cases compare against ResponseIdx values, while the requests below send Req codes.
        int cmd = (int)jsonObject["cmd"].ln;

		switch (cmd) 
		{
            case (int)Protocol.ResponseIdx.ITEM_SET:
				break;
            case (int)Protocol.ResponseIdx.ITEM_USE: {
				// Use replies also set the Asset bit, on top of the Inventory bit added after the
				// switch.
				Singleton<UserInfo>.instance.userInfoRequestOption |= UserProtocol.UserInfoOption.Asset;
				break;
			}
			case (int)Protocol.ResponseIdx.ITEM_SALE:
			{
				if(ProcessSaleAfterEvent != null) {
					ProcessSaleAfterEvent();
					// The field is nulled after running, so a later sale reply without a new
					// callback runs nothing.
					ProcessSaleAfterEvent = null;
				}
				break;
			}
            case (int)Protocol.ResponseIdx.SALE_MERCHANT_DOC:
                {
                    if (ProcessSaleMerchantEvent != null)
                    {
                        ProcessSaleMerchantEvent();
                        ProcessSaleMerchantEvent = null;
                    }
                    break;
                }
            case (int)Protocol.ResponseIdx.ITEM_BUY_LIST: {
                PurchaseItemListAck(jsonObject);
				break;
			}
			case (int)Protocol.ResponseIdx.ITEM_SYS_COMBINE:
			{
				ProcessItemCombine(jsonObject);
				break;
			}
			case (int)Protocol.ResponseIdx.REGEN_USE:
			{
				ProcessUseLandItem(jsonObject);
				break;
			}
            case (int)Protocol.ResponseIdx.REGEN_INFO: {
				ProcessItemInfo(jsonObject);
				break;
			}
			case (int)Protocol.ResponseIdx.ITEM_REFRESH:{
				if(ProcessItemRefreshAfterEvent != null) {
					// The callback receives info[1] as an int; info[0] is not read here.
					ProcessItemRefreshAfterEvent((int)jsonObject["info"][1].ln);
					ProcessItemRefreshAfterEvent = null;
				}
				break;
			}
            case (int)Protocol.ResponseIdx.ITEM_OPEN:
                {
                    // Box-open replies are parsed only while a callback is waiting. The callback
                    // is not nulled, so it also runs for later open replies.
                    if (ProcessitemOpentBoxAfterEvent != null)
                    {
                        ProcessItemOpen(jsonObject);
                    }
				break;
                }
            case (int)Protocol.ResponseIdx.ITEM_HISTORY:{
                if(ProcessPurchaseHistoryEvent != null) {
					ProcessPurchaseHistoryEvent(jsonObject);
					ProcessPurchaseHistoryEvent = null;
				}
                break;
                }
            case (int)Protocol.ResponseIdx.ITEM_PURCHASE:
                {
                    if (ProcessPurchaseItem != null)
                    {
                        ProcessPurchaseItem();
                        ProcessPurchaseItem = null;
                    }
				break;
			}
			default:
				break;
		}
		
		// The bit is added after every reply, known cmd or not, and the bits build up.
		Singleton<UserInfo>.instance.userInfoRequestOption |= UserProtocol.UserInfoOption.Inventory ;
	}
	
	public void ProcessItemCombine(JSONObject jsonObject)
	{
        // The info layout is [0] building index, [1] type for the callback, [2] seconds, [3] item
        // to add and [4] its count. For [5, 12, 0, 30, 2] the callback gets (5, 12) and 2 of item
        // 30 are added.
        if (JSONObject.IsNull(jsonObject["info"]) == false)
		{
			int blds_idx = (int)jsonObject["info"][0].ln;
			int inv_type = (int)jsonObject["info"][1].ln;
			long blds_upgradeRemainSec = jsonObject["info"][2].ln;
			int inv_type2 = (int)jsonObject["info"][3].ln;
			int item_count = (int)jsonObject["info"][4].ln;
			
			// This callback is not cleared, so it also runs for later combine replies.
			if(ProcessItemCombineAfterEvent != null)
				ProcessItemCombineAfterEvent(blds_idx, inv_type);

			// Nothing is added unless both the item and the count are positive.
			if(inv_type2 > 0 && item_count > 0)
				Singleton<InventoryMgr>.instance.AddItem((int)inv_type2, item_count);
		}
	}

	public void ProcessItemOpen(JSONObject jsonObject)
	{
        if (JSONObject.IsNull(jsonObject["info"]) == false)
        {
            int invidx = (int)jsonObject["info"][0].ln;

            int onlytwotime = (int)jsonObject["info"][1].ln;

			// No null check here; Process calls this method only while the callback is set.
			ProcessitemOpentBoxAfterEvent(invidx, onlytwotime);
        }
    }

	private void ProcessUseLandItem(JSONObject jsonObject)
	{
        if (JSONObject.IsNull(jsonObject["info"]) == false)
        {
            long inv_type = (int)jsonObject["info"][0].ln;
            int count = (int)jsonObject["info"][1].ln;

            // 403 and 404 set the coin multiplier to 2 and 4; 401 and 402 set the exp multiplier
            // to double_exp and 4. Both read the duration from info[2] and pass the multiplier by
            // ref to CheckMultipleTime. Any other type skips this and goes straight to the standby
            // lookup.
            if (inv_type == 403 || inv_type == 404)
            {
                if (inv_type == 403)
                {
                    Singleton<UserInfo>.instance.account.coinMultiple = 2;
                }
                else
                {
                    Singleton<UserInfo>.instance.account.coinMultiple = 4 ;
                }
                Singleton<UserInfo>.instance.account.coinMltipleTime = (int)jsonObject["info"][2].ln;
                Singleton<GameInfo>.instance.CheckMultipleTime(ref Singleton<UserInfo>.instance.account.coinMultiple,
                                                                                Singleton<UserInfo>.instance.account.coinMltipleTime);
            }
            else if (inv_type == 401 || inv_type == 402)
            {
                if (inv_type == 401)
                {
                    Singleton<UserInfo>.instance.account.expMultiple = (int)MultipleType.double_exp;
                }
                else
                {
                    Singleton<UserInfo>.instance.account.expMultiple = 4;
                }
                    Singleton<UserInfo>.instance.account.expMltipleTime = (int)jsonObject["info"][2].ln;
                Singleton<GameInfo>.instance.CheckMultipleTime(ref Singleton<UserInfo>.instance.account.expMultiple,
                                                Singleton<UserInfo>.instance.account.expMltipleTime);
            }
            // The standby is found by reply code and item type. Its ActionCall captures count, so
            // the value from this reply is delivered whenever the standby runs it.
            StandByBase standby = ManagerBase<StandByMgr>.instance.Find((int)Protocol.ResponseIdx.REGEN_USE, inv_type);

			if(standby != null) {
				standby.bIsRecieve = true;
				standby.ActionCall = delegate() {
					standby.ReceiveEvent(count);
				};
			}
			
			if(ProcessUseLandItemAfterEvent != null)	{
				ProcessUseLandItemAfterEvent();
				ProcessUseLandItemAfterEvent = null;
			}
        }

	}

    private void ProcessItemInfo(JSONObject jsonObject)
    {
		Debug.LogWarning("ProcessItemInfo");
        // Unlike the land-use case, the closure captures the whole reply and reads info[1] only
        // when ActionCall runs.
        StandByBase standby = ManagerBase<StandByMgr>.instance.Find((int)Protocol.ResponseIdx.REGEN_INFO, jsonObject["info"][0].ln);

        if (standby != null)
        {
            standby.bIsRecieve = true;

            standby.ActionCall = delegate()
            {
				standby.ReceiveEvent((int)jsonObject["info"][1].ln);
            };
        }
    }


    // Request Item Set
    public void ReqSetItem(int itemIndex, int count)
    {
        JSONObject jsonData = CreateUidxJson();

        jsonData.AddField(itemIndex);
        jsonData.AddField(count);

        SendJsonDataObject((int)Protocol.Req.ITEM_SET, jsonData);
    }

    // Request Item MoveMerchant
    public void ReqSellMerchantItem(int itemIndex,int count,int price, System.Action afterSaleMerchantEvent)
    {
        JSONObject jsonData = CreateUidxJson();

        jsonData.AddField(itemIndex);
        jsonData.AddField(count);
        jsonData.AddField(price);

        SendJsonDataObject((int)Protocol.Req.SALE_MERCHANT_DOC, jsonData);

        // The callback is stored after sending, even when null, so a null here clears an earlier
        // merchant callback.
        ProcessSaleMerchantEvent = afterSaleMerchantEvent;
    }

    public void ReqPurchase_Item(string item, System.Action func)
    {
        JSONObject jsonData = CreateUidxJson();
        jsonData.AddField(false, item);

        // The callback is stored before sending, so it is in place for the reply.
        ProcessPurchaseItem = func;

        SendJsonDataObject((int)Protocol.Req.ITEM_PURCHASE, jsonData);
    }

    public void ReqPurchaseHistory(System.Action<JSONObject> func)
    {
        JSONObject jsonData = CreateUidxJson();

        ProcessPurchaseHistoryEvent = func;

        SendJsonDataObject((int)Protocol.Req.ITEM_HISTORY, jsonData);
    }

	// Request Item Sale
	public void ReqSaleItem(int itemIndex, int count)
	{
		ReqSaleItem(itemIndex, count, null);
	}

	public void ReqSaleItem(int itemIndex, int count, System.Action afterSaleEvent)
	{
		JSONObject jsonData = CreateUidxJson();
		
		jsonData.AddField(itemIndex);
		jsonData.AddField(count);
		
		SendJsonDataObject((int)Protocol.Req.ITEM_SALE, jsonData);
		// The SaleItem event fires as soon as the request is sent, before any reply and whatever
		// the reply is.
		EventSystem.instance.Notify(GameEventID.SaleItem, itemIndex, count, 0);

		// A null callback leaves any earlier one in place.
		if(afterSaleEvent != null)
			ProcessSaleAfterEvent = afterSaleEvent;
	}
	
	// Request Item Use
	public void ReqUseItem(int itemIndex)
	{
		// Uses a count of 1.
		ReqUseItem(itemIndex, 1);
	}
	
	// Request Item Use
	public void ReqUseItem(int itemIndex, int count)
	{
		JSONObject jsonData = CreateUidxJson();
		
		jsonData.AddField(itemIndex);
        jsonData.AddField(count);

		SendJsonDataObject((int)Protocol.Req.ITEM_USE, jsonData);
	}
	
	// Request Buy List
	public void ReqPurchaseItemList()
	{
		JSONObject jsonData = CreateUidxJson();
        jsonData.AddField(1);
        SendJsonDataObject((int)Protocol.Req.ITEM_BUY_LIST, jsonData);
	}
	
	// Response Buy Item
	public void PurchaseItemListAck(JSONObject jsonObject)
	{
        if(JSONObject.IsNull(jsonObject["info"]) == false)
		{
            // Each info row is read by position and only logged; nothing is stored.
            for (int i = 0; i < jsonObject["info"].list.Count; i++)
            {
                string invenId = jsonObject["info"][i][1].str;
                string itemId = jsonObject["info"][i][1].str;
                string itemEndTime = jsonObject["info"][i][2].str;
                // The count arrives as a number and is turned into a string only for the log.
                string itemCount = jsonObject["info"][i][3].ln.ToString();
                int itemRefresh = (int)jsonObject["info"][i][4].ln;

                Debug.Log("PurchaseItemListAck " + invenId + " " + itemId + " " + itemEndTime + " " + itemCount + " " + itemRefresh);
            }
		}
	}
	
	// Request Item Combine
	public void ReqCombineItem(long bldgIdx, int recipeIndex, System.Action<int, int> ItemCombineAfterEvent)
	{
        JSONObject jsonData = CreateUidxJson();
		
        jsonData.AddField(bldgIdx);
        jsonData.AddField(recipeIndex);

		SendJsonDataObject((int)Protocol.Req.ITEM_SYS_COMBINE, jsonData);
		
		// Set after sending and only when non-null, so a null keeps the previous combine callback.
		if(ItemCombineAfterEvent != null) {
			ProcessItemCombineAfterEvent = ItemCombineAfterEvent;
		}
	}

    // Request Item Land Use
    public void ReqUseLandItem(int itemIndex)
	{
		ReqUseLandItem(itemIndex, null);
	}
	

	
    // Request Item Land Use
    public void ReqUseLandItem(int itemIndex, System.Action UseLandItemAfterEvent)
    {
        JSONObject jsonData = CreateUidxJson();
		
        jsonData.AddField(itemIndex);

		SendJsonDataObject((int)Protocol.Req.REGEN_USE, jsonData);
		
		if(UseLandItemAfterEvent != null) {
			ProcessUseLandItemAfterEvent = UseLandItemAfterEvent;
		}
    }
	
	// Request Item Info
	public void ReqItemInfo(int itemIndex)
	{
		JSONObject jsonData = CreateUidxJson();
		
		jsonData.AddField(itemIndex);
		
		SendJsonDataObject((int)Protocol.Req.REGEN_INFO, jsonData);
	}

	// Request Item Refresh
	public void ReqItemRefreshInfo(int itemIndex, System.Action<int> itemRefreshAfterEvent)
	{
        JSONObject jsonData = CreateUidxJson();

        jsonData.AddField(itemIndex);
		SendJsonDataObject((int)Protocol.Req.ITEM_REFRESH, jsonData);
		
		if(itemRefreshAfterEvent != null)
		{
			ProcessItemRefreshAfterEvent = itemRefreshAfterEvent;
		}
	}

	// Request Item ItemOpen
	public void ReqItemOpentBox(int itemIndex, System.Action<int, int>itemOpentBoxAfterEvent)
	{
		JSONObject jsonData = CreateUidxJson();


		jsonData.AddField(itemIndex);
		SendJsonDataObject((int)Protocol.Req.ITEM_OPEN, jsonData);

		if(itemOpentBoxAfterEvent != null)
		{
			ProcessitemOpentBoxAfterEvent = itemOpentBoxAfterEvent;
		}
	}
}
