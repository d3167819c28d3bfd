/*
 * Sends building requests and turns the server's building replies into deferred actions on pending
 * client operations. Each Req method sends a JSON array that starts with the account uidx under a
 * Protocol.Building command. Most replies do not change state directly: the handler looks up a
 * StandByBase in StandByMgr by command and the index in info[0], and marks it received. It then
 * stores an ActionCall that later runs ReceiveEvent, plus SetIndexForObject on LandMgr for new
 * buildings. After a Process call completes, the Buildings flag is added to userInfoRequestOption.
 * Error shows a popup and removes the object for failed build starts, and reloads the level after
 * repeated farm-count errors.
 */
using System;
using Protocol;
using UnityEngine;

public class BuildProtocol : Protocol.ProtocolBase
{
    /// <summary>
    /// Counts building_farm_count errors across calls. The first two errors only increment it. The
    /// third takes it to 3, which is above 2, so it resets to 0 and shows the popup whose action
    /// reloads the level.
    /// </summary>
    int farmCountError;
    /// <summary>
    /// One-shot callback set by the two-argument ReqEachBuildingInfo. It runs and is cleared after
    /// the next eachinfo reply, even a reply to the plain overload.
    /// </summary>
    public System.Action ProcessEachBuildingInfoAfterEvent;
    /// <summary>
    /// Set by ReqBoardTextInfo, then run and cleared on the s_boardText reply.
    /// </summary>
    public System.Action ProcessBoardTextInfoInfoAfterEvent;

	public override void Error(VK.JSONObject jsonObject)
	{
		try {
		
            Errno eno = (Errno)(int)jsonObject["errno"].ln;
			
			switch (eno) {
            // All five build-start errors share one handler, which shows the message and removes
            // the object.
            case Errno.building_start_fail:
            case Errno.building_start_gold:
            case Errno.building_start_cash:
            case Errno.building_start_exist:
            case Errno.building_start_asset:
  				ProcessBuildStartErr(jsonObject);
                break;
			// These errors are matched only so they skip the default log; nothing else happens for
			// them.
			case Errno.building_techup_fail:
				break;
			case Errno.building_sale_fail:
				break;
			case Errno.building_move_fail:
				break;
			case Errno.building_usecash_fail:
				break;
            case Errno.building_farm_count:

                // Logged before the increment, so the first error prints 0.
                Debug.Log(farmCountError);
                farmCountError++;

                if (farmCountError > 2)
                {
                    farmCountError = 0;
                    // The popup text comes from LanguageMgr, and the lambda reloads the level
                    // through GlobalSceneController.
                    GUIPopupController.instance.CreateErrorMessageBox(" ", Singleton<LanguageMgr>.instance.GetEtc(50610).explanation, () => { GlobalSceneController.instance.ReloadLevel(); } , null, null);
                }
                
                break;
			default:
				Debug.Log( "BuildErrorProcess Fail! : " + eno );
			break;

			}
		}catch(Exception e)
		{
			Debug.Log( e.ToString() );
			Debug.Log( "BuildProtocol Error() :\n" + jsonObject.print() );
		}
	}
	
    public override void Process(VK.JSONObject jsonObject)
    {
        // Unlike Error, this method has no try/catch. A handler exception reaches the caller, and
        // the Buildings flag below is not set.
        int cmd = (int)jsonObject["cmd"].ln;
        switch (cmd)
        {
            case (int)Protocol.Building.s_save_inven_structure: ProcessSaveInvenStructure(jsonObject); break;
            case (int)Protocol.Building.s_start: ProcessBuildStart(jsonObject); break;
            case (int)Protocol.Building.s_move: 
            Debug.Log("BuildProcess Process() : Protocol.Building.s_move\n" + jsonObject.print());
            ProcessMove(jsonObject); break;
            
            case (int)Protocol.Building.s_end: CompleteBuild(jsonObject); break;
            // Tech-up has no local handler; it only asks for fresh account info.
            case (int)Protocol.Building.s_techup: ProtocolMgr.instance.userProtocol.ReqInfo(UserProtocol.UserInfoOption.Account); break;
            // The Asset flag is added before the sale standby entry is handled.
            case (int)Protocol.Building.s_sale: Singleton<UserInfo>.instance.userInfoRequestOption |= UserProtocol.UserInfoOption.Asset; ProcessStructureSale(jsonObject); break;
            // Asset info is requested before the standby entry is updated.
            case (int)Protocol.Building.s_usecash: ProtocolMgr.instance.userProtocol.ReqInfo(UserProtocol.UserInfoOption.Asset); ProcessBuildUseCash(jsonObject); break;
            case (int)Protocol.Building.automade: ProcessAutoMade(jsonObject); break;
                // 아이템 빌드
            case (int)Protocol.Building.itembuild: ProcessItemBuild(jsonObject); break;
            case (int)Protocol.Building.s_collecthelp: ProcessCollectHelp(jsonObject); break;
            // The callback runs after the reload and is cleared, so it fires once.
            case (int)Protocol.Building.eachinfo:
                ProcessEachBuildingInfo(jsonObject);
                if (ProcessEachBuildingInfoAfterEvent != null)
                {
                    ProcessEachBuildingInfoAfterEvent();
                    ProcessEachBuildingInfoAfterEvent = null;
                }
                break;
            // The reply body is not read; only the stored callback runs.
            case (int)Protocol.Building.s_boardText: 
                if (ProcessBoardTextInfoInfoAfterEvent != null)
                {
                    ProcessBoardTextInfoInfoAfterEvent();
                    ProcessBoardTextInfoInfoAfterEvent = null;
                }
                break;
        }
        // Applied after every command, including ones with no case.
        Singleton<UserInfo>.instance.userInfoRequestOption |= UserProtocol.UserInfoOption.Buildings;
    }

    void ProcessSaveInvenStructure(VK.JSONObject jsonObject)
    {
        if (!VK.JSONObject.IsNull( jsonObject["info"] ) )
		{
            // Standby entries are keyed by command and the index in info[0]. With no match the
            // reply is dropped.
            StandByBase standby = ManagerBase<StandByMgr>.instance.Find((int)Protocol.Building.s_save_inven_structure, (int)jsonObject["info"][0].ln);
            if (standby == null)
			{
				return;
			}
            standby.bIsRecieve = true;
            // The work is deferred: the lambda is stored on the entry and runs whenever ActionCall
            // is invoked, not here.
            standby.ActionCall = () =>
            {
                standby.ReceiveEvent();
            };
        }
    }

    void ProcessBuildStartErr(VK.JSONObject jsonObject)
    {
        Errno eno = (Errno)(int)jsonObject["errno"].ln;
        string err = string.Empty;
        switch (eno)
        {
            case Errno.building_start_fail:
                err = "DB Error";
                break;
            case Errno.building_start_gold:
                err = "Don't have gold";
                break;
            case Errno.building_start_cash:
                err = "Don't have cash";
                break;
            case Errno.building_start_exist:
                err = "Exist error";
                break;
            case Errno.building_start_asset:
                err = "Asset error";
                break;
            default:
                break;
        }
        // For an errno outside the five start codes, err stays empty and the box shows only the
        // title.
        GUIPopupController.instance.CreateErrorMessageBox("Build Error", err, null, null, null);
        // info[0] is taken as the client instance id, matching the int instanceID that
        // ReqBuildStart sends, and the object with that id is removed.
        int instanceId = (int)jsonObject["info"][0].ln;
        ManagerBase<LandMgr>.instance.RemoveAndDestroyNoneIndexObj(instanceId);
    }
	
	public void ProcessBuildStart(VK.JSONObject jsonObject)
	{
		if ( !VK.JSONObject.IsNull( jsonObject["info"] ) )
		{
            StandByBase standby = ManagerBase<StandByMgr>.instance.Find((int)Protocol.Building.s_start, (int)jsonObject["info"][0].ln);
            if (standby == null)
			{
				return;
			}
            standby.bIsRecieve = true;
            standby.ActionCall = () =>
            {
                standby.ReceiveEvent();

                // jsonObject is captured, so info[0] and info[1] are read only when the action
                // runs. The object with instance id info[0] is then given server index info[1].
                ManagerBase<LandMgr>.instance.SetIndexForObject((int)jsonObject["info"][0].ln, jsonObject["info"][1].ln);
            };
		}
	}
	
	void ProcessMove(VK.JSONObject jsonObject)
	{
		if( !VK.JSONObject.IsNull( jsonObject["info"] ) )
		{
            // Here info[0] is passed as a long, while ProcessSaveInvenStructure and
            // ProcessBuildStart cast it to int first.
            StandByBase standby = ManagerBase<StandByMgr>.instance.Find((int)Protocol.Building.s_move, jsonObject["info"][0].ln);
            if (standby == null)
			{
				return;
			}
            standby.bIsRecieve = true;
            standby.ActionCall = () =>
            {
                standby.ReceiveEvent();
            };
		}
	}

    void ProcessStructureSale(VK.JSONObject jsonObject)
	{
        if (!VK.JSONObject.IsNull(jsonObject["info"]))
		{
            StandByBase standby = ManagerBase<StandByMgr>.instance.Find((int)Protocol.Building.s_sale, jsonObject["info"][0].ln);
            
            if (standby == null)
			{
				return;
			}
            standby.bIsRecieve = true;
            standby.ActionCall = () =>
            {
                standby.ReceiveEvent();
            };
		}
	}

    void ProcessBuildUseCash(VK.JSONObject jsonObject)
	{
        if (!VK.JSONObject.IsNull(jsonObject["info"]))
		{
            StandByBase standby = ManagerBase<StandByMgr>.instance.Find((int)Protocol.Building.s_usecash, jsonObject["info"][0].ln);
            
            if (standby == null)
			{
				return;
			}
            standby.bIsRecieve = true;
            standby.ActionCall = () =>
            {
                standby.ReceiveEvent();
            };
		}
	}

    void ProcessAutoMade(VK.JSONObject jsonObject)
	{
        if (!VK.JSONObject.IsNull(jsonObject["info"]))
		{
            // info is [widx, item index, unread field, item count]; field 2 is not used.
            var widx = jsonObject["info"][0].ln;
            var itemIndex = jsonObject["info"][1].ln;
            var itemCount = (int)jsonObject["info"][3].ln;
            StandByBase standby = ManagerBase<StandByMgr>.instance.Find((int)Protocol.Building.automade, widx);

            if (standby == null)
            {
                return;
            }
            standby.bIsRecieve = true;
            standby.ActionCall = () =>
            {
                // The item index and count read above are passed through to ReceiveEvent.
                standby.ReceiveEvent(itemIndex, itemCount);
            };
        }
	}

    void ProcessCollectHelp(VK.JSONObject jsonObject)
    {
        if (!VK.JSONObject.IsNull(jsonObject["info"]))
        {
            var structureIdx = jsonObject["info"][0].ln;
            StandByBase standby = ManagerBase<StandByMgr>.instance.Find((int)Protocol.Building.s_collecthelp, structureIdx);

            if (standby == null)
            {
                return;
            }
            standby.bIsRecieve = true;
            standby.ActionCall = () =>
            {
                standby.ReceiveEvent();
            };
        }
    }

	void CompleteBuild(VK.JSONObject jsonObject)
	{
		if( !VK.JSONObject.IsNull( jsonObject["info"] ) )
		{
            // Completion is matched on the s_end command and info[0].
            StandByBase standby = ManagerBase<StandByMgr>.instance.Find((int)Protocol.Building.s_end, jsonObject["info"][0].ln);
            
            if (standby == null)
            {
                return;
			}
            standby.bIsRecieve = true;
            standby.ActionCall = () =>
            {
                standby.ReceiveEvent();
            };
		}
	}

    void ProcessItemBuild(VK.JSONObject jsonObject)
    {
        if (!VK.JSONObject.IsNull(jsonObject["info"]))
        {
            var widx = (int)jsonObject["info"][0].ln;
            StandByBase standby = ManagerBase<StandByMgr>.instance.Find((int)Protocol.Building.itembuild, widx);
            if (standby == null)
            {
                return;
            }
            standby.bIsRecieve = true;
            standby.ActionCall = () =>
            {
                // The errno is checked only when the action runs. A failed item build still
                // reaches its standby entry, which gets FailEvent instead of ReceiveEvent.
                if (jsonObject["errno"].ln == 0)
                {
                    standby.ReceiveEvent();
                    // Links objects the same way as ProcessBuildStart: instance id info[0] gets
                    // server index info[1].
                    ManagerBase<LandMgr>.instance.SetIndexForObject((int)jsonObject["info"][0].ln, jsonObject["info"][1].ln);
                }
                else
                {
                    standby.FailEvent();
                }
            };
        }
    }

    void ProcessEachBuildingInfo(VK.JSONObject jsonObject)
    {
        if (!VK.JSONObject.IsNull(jsonObject))
        {
            // Fields 0 to 10 are always read, and field 9 holds comment text run through
            // UserInfo.UTFDecode.
            var widx = jsonObject["info"][0].ln;
            var type = (int)jsonObject["info"][1].ln;
            var resOut = jsonObject["info"][2].ln;
            var resOutTime = (int)jsonObject["info"][3].ln;
            var sTime = jsonObject["info"][4].ln;
            var eTime = jsonObject["info"][5].ln;
            var lv = (int)jsonObject["info"][6].ln;
            var posX = jsonObject["info"][7].ln;
            var posY = jsonObject["info"][8].ln;
            var commentInfo = Singleton<UserInfo>.instance.UTFDecode(jsonObject["info"][9].str);
            var sTime2 = jsonObject["info"][10].ln;
            long ut_ext_resmax = 0L;

            // Field 11 is optional, so an info of exactly eleven fields leaves ut_ext_resmax at 0.
            if (jsonObject["info"].list.Count > 11)
            {
                ut_ext_resmax = jsonObject["info"][11].ln;
            }            
            
            // LandMgr.dMainTime is set from field 10 before the structure is reloaded.
            ManagerBase<LandMgr>.instance.dMainTime = sTime2;
            ManagerBase<LoadMgr>.instance.ReloadStructure(widx, type, resOut, resOutTime, sTime, eTime, lv, posX, posY, commentInfo, ut_ext_resmax);
        }
    }

	public void ReqSaveInven(long structureIndex)
	{
		VK.JSONObject sendData = CreateUidxJson();
		sendData.AddField(structureIndex);
        SendJsonDataObject((int)Protocol.Building.s_save_inven_structure, sendData);
	}
    public void ReqBuildStart(long structureIndex, int x, int y, int tech, int instanceID)
    {
        VK.JSONObject sendData = CreateUidxJson();
        // The payload order is [uidx, structureIndex, tech, x, y, instanceID]. ProcessBuildStart
        // and ProcessBuildStartErr treat info[0] of the reply as this id.
        sendData.AddField(structureIndex);
        sendData.AddField(tech);
        sendData.AddField(x);
        sendData.AddField(y);
        sendData.AddField(instanceID);
        SendJsonDataObject((int)Protocol.Building.s_start, sendData);
    }

    public void ReqMove(long structureIndex, int x, int y)
    {
        VK.JSONObject sendData = CreateUidxJson();
        sendData.AddField(structureIndex);
        sendData.AddField(x);
        sendData.AddField(y);
        SendJsonDataObject((int)Protocol.Building.s_move, sendData);
    }

	public void ReqSale(long structureIndex)
	{
		VK.JSONObject sendData = CreateUidxJson();
		sendData.AddField(structureIndex);
        SendJsonDataObject((int)Protocol.Building.s_sale, sendData);
	}

    public void ReqUpgrade(long structureIndex)
    {
        VK.JSONObject sendData = CreateUidxJson();
		sendData.AddField(structureIndex);
        SendJsonDataObject((int)Protocol.Building.s_techup, sendData);
    }
	
	public void ReqBuildEnd(long structureIndex)
	{
		// An index of 0 or below is logged as a warning and not sent.
		if( structureIndex > 0 )
		{
			VK.JSONObject sendData = CreateUidxJson();
			sendData.AddField(structureIndex);
            SendJsonDataObject((int)Protocol.Building.s_end, sendData);
		}
		else
		{
			Debug.LogWarning( "BuildProtocol ReqBuildEnd() : Wrong structureIndex!!! " + structureIndex);
		}
	}

    public void ReqFastBuild(long structureIndex, int flag)
    {
        VK.JSONObject sendData = CreateUidxJson();
        sendData.AddField(structureIndex);
        // flag is sent as given; the reply is handled by ProcessBuildUseCash.
        sendData.AddField(flag);
        SendJsonDataObject((int)Protocol.Building.s_usecash, sendData);
    }

	public void ReqAutoMade( long structureIndex )
	{
		VK.JSONObject sendData = CreateUidxJson();
		sendData.AddField(structureIndex);
        SendJsonDataObject((int)Protocol.Building.automade, sendData);
	}

    public void ReqItemBuild(int type, int posX, int posY, int instanceID)
    {
        // One item of this type is taken from the inventory before the request is sent. Nothing in
        // this class puts it back when ProcessItemBuild gets a nonzero errno.
        Singleton<InventoryMgr>.instance.AddItem(type, -1);

        VK.JSONObject sendData = CreateUidxJson();
        sendData.AddField(type);
        sendData.AddField(posX);
        sendData.AddField(posY);
        sendData.AddField(instanceID);
        SendJsonDataObject((int)Protocol.Building.itembuild, sendData);
    }

    public void ReqCollectHelp(long bldgIdx)
    {
        VK.JSONObject sendData = CreateUidxJson();
        sendData.AddField(bldgIdx);
        SendJsonDataObject((int)Protocol.Building.s_collecthelp, sendData);
    }

    public void ReqEachBuildingInfo(long bldgIdx)
    {
        // This overload leaves ProcessEachBuildingInfoAfterEvent untouched, so a callback stored
        // earlier fires on this reply.
        VK.JSONObject sendData = CreateUidxJson();
        sendData.AddField(bldgIdx);
        SendJsonDataObject((int)Protocol.Building.eachinfo, sendData);
    }

    public void ReqEachBuildingInfo(long bldgIdx, System.Action AfterEvent)
    {
        VK.JSONObject sendData = CreateUidxJson();
        sendData.AddField(bldgIdx);
        SendJsonDataObject((int)Protocol.Building.eachinfo, sendData);

        // Stored after sending; a second call before the reply replaces the first callback.
        ProcessEachBuildingInfoAfterEvent = AfterEvent;
    }

    public void ReqBoardTextInfo(long buildindId, string text, System.Action AfterEvent)
    {
        VK.JSONObject sendData = CreateUidxJson();
        sendData.AddField(buildindId);
        // The text is sent as Base64 of its UTF-8 bytes. For example, "Hi" becomes bytes 0x48 0x69
        // and the string "SGk=".
        byte[] encodedText = System.Text.Encoding.UTF8.GetBytes(text);
        sendData.AddField(false, Convert.ToBase64String(encodedText));

        SendJsonDataObject((int)Protocol.Building.s_boardText, sendData);
        // Runs when the s_boardText reply arrives, whatever its content.
        ProcessBoardTextInfoInfoAfterEvent = AfterEvent;
    }
}
