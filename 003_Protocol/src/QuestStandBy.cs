/*
 * A standby for quest replies. SetType picks its text, but the base's parameterless constructor
 * runs, so no StandByProgress bar is created. ReceiveEvent passes the index, watcher state and
 * count to the stored callback, then unregisters from StandByMgr.
 */
using UnityEngine;

public class QuestStandBy : StandByBase
{
	public int questId;
	public int state;
	public int curCount;

	private System.Action<int, int, int> receiveIntIntEvent;// 프로토콜 Header받았을때
	
	public QuestStandBy(StandByType _type, int protocolType, int questId, int watcherState, int curCount, System.Action<int, int, int> _receiveEvent, System.Action _failEvent)
	{
		receiveIntIntEvent = _receiveEvent;
		failEvent = _failEvent;
		Init(questId, watcherState, curCount, _type);
	}
	
	void Init(int _questId, int _watcherState, int _curCount, StandByType _type)
	{
		SetType(_type);
		questId = _questId;
		state = _watcherState;
		curCount = _curCount;
	}
	
	public void ReceiveEvent(int index, int watcherState, int count)
	{
		if (receiveIntIntEvent != null)
			receiveIntIntEvent(index, watcherState, count);
		DestroyMe();
	}

	/// <summary>
	/// Hides the base Update and does no progress timing: it runs CheckAction once when bIsRecieve
	/// is set, then clears the flag.
	/// </summary>
	public void Update()
	{
		if (bIsRecieve)
		{
			CheckAction();
			bIsRecieve = false;
		}
	}
	public void DestroyMe()
	{
		ManagerBase<StandByMgr>.instance.Remove(this);
	}
}
