/*
 * Sends quest requests and routes replies by cmd. List, completion and start replies go to
 * EventSystem, and a pearl completion reply runs the callback stored by ReqSetPearlComplete. The
 * completion, start and pearl requests build their own envelope: cmd, the uidx JSON under info,
 * and a quest array. They send it through NetworkBase directly.
 */
using VK;
using UnityEngine;
using System.Collections.Generic;

public class QuestProtocol : Protocol.ProtocolBase
{
	System.Action<PopupTypeQuestInfo.PearlInfo> QuestSetPearlCompleteSuccFunc;
	uint ForceStartQuestID;
	PopupTypeQuestInfo.PearlInfo mPearlInfo;
	
	
	private Dictionary<int, List<System.Action<int, int>>> afterDelegateTable;

    public QuestProtocol()
    {
		afterDelegateTable = new Dictionary<int, List<System.Action<int, int>>>();
    }
	
	public override void Error (JSONObject jsonObject)
	{
		try
		{	
			Protocol.Errno errNum = (Protocol.Errno) (int) jsonObject["errno"].ln;
			switch(errNum)
			{
			default: Debug.Log ("QuestErrorProcess Fail! : "+errNum); break;
			}
		}
		catch(System.Exception e)
		{
			Debug.LogError(e.ToString());
			Debug.LogError(string.Concat("QuestProtocol Error() :\n" + jsonObject.print()));
		}
	}
	
	public override void Process (JSONObject jsonObject)
	{		
		int cmd     = (int) jsonObject["cmd"].ln;
		
		switch (cmd) {
		case (int)Protocol.ResponseIdx.QUEST_LIST:
			EventSystem.instance.ProcessQuestList(jsonObject);
			break;
		case (int)Protocol.ResponseIdx.QUEST_SYS_COMPLETE:
			EventSystem.instance.ProcessQuestComplete(ref jsonObject);
			break;
		case (int)Protocol.ResponseIdx.QUEST_START:
			EventSystem.instance.StartQuest(jsonObject);
			break;
		case (int)Protocol.ResponseIdx.QUEST_SET_COMPLETE:
			if(QuestSetPearlCompleteSuccFunc != null)
				QuestSetPearlCompleteSuccFunc(mPearlInfo);
			// The callback is cleared after every pearl reply, whether or not one ran.
			QuestSetPearlCompleteSuccFunc = null;
			break;
		}
	}
	
	public void ReqQuestList()
	{		
		JSONObject jsonData = CreateUidxJson();

		// The list request is sent with the ResponseIdx code, the same value Process matches.
		SendJsonDataObject((int)Protocol.ResponseIdx.QUEST_LIST, jsonData);
	}

    public void ReqQuestComplte(uint questID)
    {
		JSONObject jsonData = JSONObject.obj;
		
		jsonData.AddField("cmd", (long)Protocol.ResponseIdx.QUEST_SYS_COMPLETE);
		jsonData.AddField("info", CreateUidxJson());
		
		jsonData.AddField("quest", JSONObject.arr);

   		jsonData["quest"].AddField((long)questID);
		Debug.Log(jsonData);
		NetworkBase.getInstance().SendData(jsonData);
	}

	public void ReqStartQuest(uint questID, System.Action<uint> _QuestStartFunc = null)
	{		
		JSONObject jsonData = JSONObject.obj;
		
		jsonData.AddField("cmd", (long)Protocol.ResponseIdx.QUEST_START);
		jsonData.AddField("info", CreateUidxJson());
		
		jsonData.AddField("quest", JSONObject.arr);
		
		jsonData["quest"].AddField((long)questID);
		Debug.Log(jsonData);
		NetworkBase.getInstance().SendData(jsonData);
	}
	
	public void ReqSetPearlComplete(PopupTypeQuestInfo.PearlInfo info, System.Action<PopupTypeQuestInfo.PearlInfo> resultFunc)
	{
		// The stored info is what the callback receives, so a second call before the reply makes
		// the reply report the later info.
		mPearlInfo = info;

		JSONObject jsonData = JSONObject.obj;
		
		jsonData.AddField("cmd", (long)Protocol.ResponseIdx.QUEST_SET_COMPLETE);
		jsonData.AddField("info", CreateUidxJson());
		
		jsonData.AddField("quest", JSONObject.arr);
		
		jsonData["quest"].AddField((long)mPearlInfo.questID);
		// The condition index goes out one higher: condi 0 is sent as 1.
		jsonData["quest"].AddField((long)(mPearlInfo.condi + 1));
		Debug.Log(jsonData);
		QuestSetPearlCompleteSuccFunc = resultFunc;
		NetworkBase.getInstance().SendData(jsonData);
	}
}
