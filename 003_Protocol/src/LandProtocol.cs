/*
 * Sends land mob and worker requests and hands each reply's number to the callback stored for it.
 * Most request kinds keep one callback in a slot of afterDelegateArray, which PostProcess runs
 * once and then clears. Kill requests instead queue their callbacks in afterMonKillFuncs, which
 * replies take from in order. Mob info replies also store the mob-add remaining time on
 * LandMonManager.
 */
using VK;
using UnityEngine;
using System.Collections.Generic;

public class LandProtocol : Protocol.ProtocolBase {

	/// <summary>
	/// The array has one slot per Protocol.Land name plus one. Requests write fixed slots 1, 2, 4
	/// and 5, and PostProcess reads slot (value - 9000), so a slot is reached only if the matching
	/// Land value is 9000 plus that slot.
	/// </summary>
	private System.Action<int>[] afterDelegateArray;
	private List<System.Action<int>> afterMonKillFuncs;

	public LandProtocol ()
	{
		// Init
		afterDelegateArray = new System.Action<int>[System.Enum.GetNames(typeof(Protocol.Land)).Length + 1];
		for (int i = 0; i < afterDelegateArray.Length; i++) {
			afterDelegateArray[i] = null;
		}
		afterMonKillFuncs = new List<System.Action<int>>();
	}

	// Process
	public override void Error (JSONObject jsonObject)
	{
		try
		{	
			Protocol.Errno errNum = (Protocol.Errno) (int) jsonObject["errno"].ln;
			switch(errNum)
			{
			default: Debug.Log ("FriendErrorProcess Fail! : "+errNum); break;
			}
		}
		catch(System.Exception e)
		{
			Debug.LogError(e.ToString());
			Debug.LogError(string.Concat("LandProtocol Error() :\n" + jsonObject.print()));
		}
	}

	public override void Process (JSONObject jsonObject)
	{		
		int cmd 	= (int) jsonObject["cmd"].ln;
		
		switch (cmd) {
            case (int)Protocol.Req.MY_LAND_MOB_INFO:
                ProcessLandMobInfo(jsonObject);
                break;
            case (int)Protocol.Req.MY_LAND_MOB_ADD:
                ProcessLandMobAdd(jsonObject);
                break;
            case (int)Protocol.Req.MY_LAND_MOB_KILL:
                ProcessLandMobKill(jsonObject);
                break;
            case (int)Protocol.Req.MY_LAND_WORKER_INFO:
                break;
            case (int)Protocol.Req.MY_LAND_WORKER_ADD:
                ProcessWorkerAdd(jsonObject);
                break;
            default: break;
        }
	}
	
	// Request
	public void ReqLandMobInfo(System.Action<int> afterFunc)
	{		
		// A second info request before the reply overwrites this callback.
		afterDelegateArray[1] = afterFunc;
		JSONObject jsonData = CreateUidxJson();

        // The main scene sends the user's own uidx. Elsewhere it sends the friend index from
        // friendProtocol's last visit result, which must already exist.
        if (GlobalSceneController.instance.currentScene == SceneType.Main)
        {
            jsonData.AddField(Singleton<UserInfo>.instance.account.uidx);
        }
        else
        {
            jsonData.AddField(ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.fIdx);
        }

		SendJsonDataObject((int)Protocol.Req.MY_LAND_MOB_INFO, jsonData);
	}
	
	public void ReqLandMobAdd(int addedCount, System.Action<int> afterFunc)
	{
		afterDelegateArray[2] = afterFunc;
		JSONObject jsonData = CreateUidxJson();
		jsonData.AddField(addedCount);

		SendJsonDataObject((int)Protocol.Req.MY_LAND_MOB_ADD, jsonData);
	}

    public void ReqLandMobKill(System.Action<int> afterFunc)
    {
        // Each kill request appends its callback, null included, so the queue holds one entry per
        // kill request not yet answered.
        afterMonKillFuncs.Add(afterFunc);

        JSONObject jsonData = CreateUidxJson();

        SendJsonDataObject((int)Protocol.Req.MY_LAND_MOB_KILL, jsonData);
    }

    public void ReqWorkerInfo(System.Action<int> afterFunc)
    {
        afterDelegateArray[4] = afterFunc;

        SendJsonDataObject((int)Protocol.Req.MY_LAND_WORKER_INFO, CreateUidxJson());
    }

    public void ReqWorkerAdd(int _type, int _addedCount, System.Action<int> afterFunc)
    {
        afterDelegateArray[5] = afterFunc;

        int add_type = _type;
        int addedCount = _addedCount;

        JSONObject jsonData = CreateUidxJson();

        jsonData.AddField(add_type);
        jsonData.AddField(addedCount);

		SendJsonDataObject((int)Protocol.Req.MY_LAND_WORKER_ADD, jsonData);
    }

	// Response
	public void ProcessLandMobInfo(JSONObject jsonObject)
	{
        // A reply without info returns before PostProcess, so the stored callback stays until a
        // later reply.
        if (JSONObject.IsNull(jsonObject["info"]) == true)
		{
			return;
		}
		int mobAddCount 		= (int) jsonObject["info"][0].ln; // 몹 추가 횟수
		long mobAddRemainSec 	= jsonObject["info"][1].ln; // 몹 추가 남은 시간( 몹 추가 했을 때 유효 ) 
        // The remaining time goes only to LandMonManager; the callback receives just the add
        // count.
        LandMonManager.Instance.latestLandMonSpawnT = mobAddRemainSec;

		PostProcess(Protocol.Land.landmob_info, mobAddCount);
	}
	
	public void ProcessLandMobAdd(JSONObject jsonObject)
	{
        if (JSONObject.IsNull(jsonObject["info"]) == true)
		{
            return;
        }

        PostProcess(Protocol.Land.s_landmob_add, 0);
	}
	
	public void ProcessLandMobKill(JSONObject jsonObject)
	{
        if (JSONObject.IsNull(jsonObject["info"]) == true)
		{
			return;
		}

        // Replies are matched to requests in order. The head entry is removed even when it is
        // null, so it never blocks the later callbacks.
        if (afterMonKillFuncs.Count > 0)
        {
            if (afterMonKillFuncs[0] != null)
            {
                afterMonKillFuncs[0]((int)jsonObject["info"][0].ln);
            }
            afterMonKillFuncs.RemoveAt(0);
        }

        // A kill reply runs both the queued callback and any slot callback for s_landmob_kill,
        // each with info[0].
        PostProcess(Protocol.Land.s_landmob_kill, (int)jsonObject["info"][0].ln);
    }

    public void ProcessWorkerAdd(JSONObject jsonObject)
    {
        PostProcess(Protocol.Land.s_worker_add, 0);
    }
	
	private void PostProcess(Protocol.Land land, int arg1)
	{
		// For a value of 9002 this is slot 2, the one ReqLandMobAdd fills. The slot is nulled
		// after the call, so each stored callback fires once.
		if (afterDelegateArray[(int)land - 9000] != null) {
			afterDelegateArray[(int)land - 9000](arg1);
			afterDelegateArray[(int)land - 9000] = null;
		}
	}
}
