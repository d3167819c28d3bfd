/*
 * Tracks the player's quests and tutorial watchers in one singleton that survives scene loads.
 * Server quest replies come in through ProcessQuestList, StartQuest, ProcessQuestInfo and
 * ProcessQuestComplete. These fill mEndQuestList and mDoingQuestList, and then pick forced quests,
 * alarms and story popups from the quest table. A second track restores saved Quest objects, each
 * with an EventWatcher: Notify routes game events to the watchers, and Update polls them every
 * updateInterval seconds once isInit is set and the user's quest info is loaded. GameEventBitSet,
 * Quest and the Condition classes supply the event flags, quest data and completion tests.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EventSystem : MonoBehaviour
{
	public QuestAlram mQuestAlarm;
	
	/// <summary>
	/// RefIDs of completed quests, and in-progress quests keyed by RefID. Both are rebuilt from
	/// scratch by ProcessQuestList.
	/// </summary>
	public List<uint> mEndQuestList = new List<uint>();
	public Dictionary<uint, QuestInfo> mDoingQuestList = new Dictionary<uint, QuestInfo>();
	
	/// <summary>
	/// Read by DelayInokeQuest; set just before that coroutine starts.
	/// </summary>
	private float mDelay;

	/// <summary>
	/// Watchers that receive events from Notify. Inactive ones are pruned by UpdateList, not at the
	/// moment they stop.
	/// </summary>
	List<EventWatcher> watcherList;
 	public EventWatcher curWatcher;
	
	// Notify가 일어나는 동안에 내부로직이 변경되면 안되기 때문에 그걸 방지해주기 위함.
	int notifyCount;

    public bool isInit = false; // 튜토리얼 중에 Init 돼서 게임 실행해야 할 때가 있다.
	
	public static EventSystem instance {
		get;
		private set;
	}
	
	/// <summary>
	/// Runs before the first use of any static member, so instance points to an existing
	/// EventSystem in the scene or to one on a newly created GameObject.
	/// </summary>
	static EventSystem()
	{
		instance = (EventSystem)GameObject.FindObjectOfType(typeof(EventSystem));
		
		if(instance == null)
		{
            instance = (new GameObject("EventSystem", new System.Type[] { typeof(EventSystem) })).GetComponent<EventSystem>();
		}
	}
	
	#region EventSystem_Quest
	public void ReqQuestList()
	{
		ProtocolMgr.instance.questProtocol.ReqQuestList();
	}

	/// <summary>
	/// Rebuilds both quest collections from a quest-list reply. Each doing_list entry is read as
	/// [RefID, start_sec, par0, par1, usedPearl, countID, goalID]; note that the QuestInfo
	/// constructor takes them in a different order. The method ends with InvokeQuest, which
	/// refreshes the alarm and may force-start a quest.
	/// </summary>
	public void ProcessQuestList(VK.JSONObject obj)
	{
		// Clearing first means Dictionary.Add below throws only if the same RefID appears twice
		// within this one reply.
		QuestSystemClear();
		
		if (obj["quest"].GetField("cmpl_list") != null)
		{
			for (int i = 0, count = obj["quest"]["cmpl_list"].list.Count; i < count ; ++i)
			{
				mEndQuestList.Add((uint)obj["quest"]["cmpl_list"][i].ln);
			}
		}

		if (obj["quest"].GetField("doing_list") != null)
		{
			for (int i = 0, count = obj["quest"]["doing_list"].list.Count; i < count ; ++i)
			{
				uint RefID = (uint)obj["quest"]["doing_list"][i][0].ln;
				uint start_sec = (uint)obj["quest"]["doing_list"][i][1].ln;
				uint par0 = (uint)obj["quest"]["doing_list"][i][2].ln;
				uint par1 = (uint)obj["quest"]["doing_list"][i][3].ln;
				
				uint usedPearl = (uint)obj["quest"]["doing_list"][i][4].ln;
				uint countID = (uint)obj["quest"]["doing_list"][i][5].ln;
				uint goalID = (uint)obj["quest"]["doing_list"][i][6].ln;

				mDoingQuestList.Add(RefID, new QuestInfo(RefID, start_sec, usedPearl, par0, countID, par1, goalID));
				
				// 실행중인 퀘스트들 띄워줌
				instance.CheckWatcher((int)RefID, Singleton<TableInfo>.instance.QuestList[RefID].IndiName);
			}
		}

		InvokeQuest();
	}
	
	/// <summary>
	/// Passes an outgoing request to every in-progress quest, in dictionary order.
	/// </summary>
	public void AddQuestInfo(int command, ref VK.JSONObject obj)
	{
		foreach(var iter in mDoingQuestList)
		{
			iter.Value.AddQuestInfo(command, ref obj);
		}
	}
	
	/// <summary>
	/// Runs in two passes. First, each in-progress quest that is linked to this reply's cmd and
	/// counted by the server causes every doing_list entry in the reply to be applied through
	/// UpdateQuestInfo. Second, at most one finished quest gets its story popup.
	/// </summary>
	public void ProcessQuestInfo(ref VK.JSONObject json)
	{
		// 데이터를 받았다면 요청한 패킷에 맞는 퀘스트의 정보를 갱신한다.
		foreach(var iter in mDoingQuestList)
		{
			if (iter.Value.IsLinkedPacket((int)json["cmd"].ln))
			{
				if (iter.Value.IsServerCount())
				{
					VK.JSONObject quest = json.GetField("quest");
					
					if (quest != null)
					{
						for (int i = 0, count = quest["doing_list"].list.Count ; i < count ; ++i)
						{
							UpdateQuestInfo((uint)quest["doing_list"][i][0].ln, quest["doing_list"][i]);
						}
					}
				}
			}
		}
		
		foreach(var iter in mDoingQuestList)
		{
			// Quest key 1 is excluded from the popup. mSendPacket marks a quest whose popup was
			// already shown, so later replies skip it.
			if (iter.Value.IsComplete() && 
			    !iter.Value.mSendPacket &&
			    iter.Key != 1)
			{
				
				// 한번 보내면 더이상 패킷을 보내지 않도록 했음!!, WaitPacket[1000]을 막아주기 위해
				// 한번에 하나의 Quest만 보이도록 break 걸어줌
				if (GlobalSceneController.instance.currentScene == SceneType.AnotherLand
				    ||  GlobalSceneController.instance.currentScene == SceneType.Main)
				{
					ManagerBase<UIFullController>.instance.CreateQuestStory(iter.Key, false);
					
					iter.Value.mSendPacket = true;
					
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Moves the quest to the completed list, then requests the inventory unless the TemplePage
	/// full-screen component is found.
	/// </summary>
	public void ProcessQuestComplete(ref VK.JSONObject obj)
	{
		SetComplteQuest(obj);

		// 인벤토리 리스트 요청해줌.
		if (ManagerBase<GUIControlMgr>.instance.GetFullComponent<TemplePage>("UI_Prefab/TemplePage") == null)
		{
			ProtocolMgr.instance.userProtocol.ReqInfo(UserProtocol.UserInfoOption.Inventory);
		}
	}
	
	/// <summary>
	/// Rebuilds the alarm, then scans the quest table for the first quest that is neither done nor
	/// in progress and whose prerequisite is 0 or completed. The quest must also have the account
	/// level inside [MinLevel, MaxLevel] inclusive and ForceStart == 1. A start request is sent for
	/// that quest only, and the scan stops there.
	/// </summary>
	public void InvokeQuest()
	{
		CreateQuestAlarm();
		
		foreach (var iter in Singleton<TableInfo>.instance.QuestList)
		{
			if (IsCompleteQuest(iter.Key))
				continue;
			if (IsDoingQuest(iter.Key)) 
				continue;
			if (!IsCompleteQuest(iter.Value.PreQ) && iter.Value.PreQ != 0) 
				continue;
			
			if (iter.Value.MinLevel <= (long)Singleton<UserInfo>.instance.account.level &&
			    Singleton<UserInfo>.instance.account.level <= iter.Value.MaxLevel)
			{
				if (iter.Value.ForceStart == 1)
				{
					ProtocolMgr.instance.questProtocol.ReqStartQuest(iter.Key, null);
					break;
				}
			}
		}
	}

	// 렙업시 퀘스트 정보 읽지도 않았는데 퀘스트가 계속 돌게되는 현상이 발생해서 렙업 퀘스트만 
	// 몇초 뒤에 시작하도록 바꾸었습니다...(awake OnReload 부분에서 호출하는 InvokeQuest)
	// 원인: 이전 패킷을 읽기 전에 퀘스트 게시판을 챙기기 때문에 호출됨.. 임시 방편으로 몇초 뒤에 시작하도록 바꿨음
	public void InvokeQuest(float delay)
	{
		mDelay = delay;
		StartCoroutine(DelayInokeQuest());
	}


	/// <summary>
	/// After the wait this requests the quest list again rather than calling InvokeQuest directly.
	/// </summary>
	IEnumerator DelayInokeQuest()
	{
		yield return new WaitForSeconds (mDelay);

		ProtocolMgr.instance.questProtocol.ReqQuestList ();
	}
	
	public void VisibleQuestAlarm(bool IsVisible)
	{
		if (mQuestAlarm != null)
		{
			mQuestAlarm.gameObject.SetActiveRecursively(IsVisible);
		}
	}
	
	/// <summary>
	/// Any existing alarm is always destroyed. A new one is created only when IsVisibleQuestAlarm
	/// is true: in Main, the QuestAlarm prefab under MainHud; elsewhere, FriendQuestAlarm under an
	/// "oHud" object, and only if that object exists.
	/// </summary>
	public void CreateQuestAlarm()
	{
		if (!IsVisibleQuestAlarm())
		{
			if (mQuestAlarm != null)
			{
				GameObject.Destroy(mQuestAlarm.gameObject);
				mQuestAlarm = null;
			}
		}
		else
		{
			if (mQuestAlarm != null)
			{
				GameObject.Destroy(mQuestAlarm.gameObject);
				mQuestAlarm = null;
			}
			
			if (GlobalSceneController.instance.currentScene == SceneType.Main)
			{
				GameObject QuestAlarm = GameObject.Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/Quest/QuestAlarm")) as GameObject;
				
				mQuestAlarm = QuestAlarm.GetComponent<QuestAlram>();
				// Only the Main-scene alarm is registered with MainHud. The other-land alarm is
				// only reparented.
				MainHud.instance.questAlarm = mQuestAlarm;
				MainHud.instance.SetParent(QuestAlarm);
			}
			else
			{
				GameObject hud = GameObject.Find("oHud");
				if (hud != null)
				{
					GameObject QuestAlarm = GameObject.Instantiate(Singleton<ResourceMgr>.instance.Load("UI_Prefab/Quest/FriendQuestAlarm")) as GameObject;
					mQuestAlarm = QuestAlarm.GetComponent<QuestAlram>();
					
					OtherLandHUD otherHud = hud.GetComponent<OtherLandHUD>();
					otherHud.SetParent(QuestAlarm);
				}
			}
		}
	}
	
	/// <summary>
	/// Only the first doing_list entry of a successful start reply is used. Dictionary.Add throws
	/// if that RefID is already in progress.
	/// </summary>
	public void StartQuest(VK.JSONObject obj)
	{
		if (obj["errno"].ln == 0)
		{
			if (obj["quest"].GetField("doing_list") != null)
			{
				uint RefID = (uint)obj["quest"]["doing_list"][0][0].ln;
				uint start_sec = (uint)obj["quest"]["doing_list"][0][1].ln;
				uint par0 = (uint)obj["quest"]["doing_list"][0][2].ln;
				uint par1 = (uint)obj["quest"]["doing_list"][0][3].ln;
				
				uint usedPearl = (uint)obj["quest"]["doing_list"][0][4].ln;
				uint countID = (uint)obj["quest"]["doing_list"][0][5].ln;
				uint goalID = (uint)obj["quest"]["doing_list"][0][6].ln;
				
				mDoingQuestList.Add(RefID, new QuestInfo(RefID, start_sec, usedPearl, par0, countID, par1, goalID));
				
				// The true flag marks this as a fresh start. ProcessQuestInfo passes false when a
				// quest is finished.
				ManagerBase<UIFullController>.instance.CreateQuestStory(RefID, true);
				
				// 퀘스트 Watcher
				instance.CheckWatcher((int)RefID, Singleton<TableInfo>.instance.QuestList[RefID].IndiName);
			}
		}
	}
	
	/// <summary>
	/// Same filter as InvokeQuest, but without its PreQ == 0 exemption: a PreQ of 0 passes only if
	/// 0 is in mEndQuestList.
	/// </summary>
	public bool EnableQuest(KeyValuePair<uint, TableStructure.QuestData> QuestData)
	{
		if (IsCompleteQuest(QuestData.Value.RefID))
			return false;
		if (IsDoingQuest(QuestData.Value.RefID)) 
			return false;
		if (!IsCompleteQuest(QuestData.Value.PreQ)) 
			return false;
		
		if (QuestData.Value.MinLevel <= (long)Singleton<UserInfo>.instance.account.level &&
		    Singleton<UserInfo>.instance.account.level <= QuestData.Value.MaxLevel)
		{
			return true;
		}
		
		return false;
	}
	
	public QuestInfo GetDoingQuestInfo(uint RefID)
	{
		if (mDoingQuestList.ContainsKey(RefID))
		{
			return mDoingQuestList[RefID];
		}
		else
		{
			return null;
		}
	}
	
	/// <summary>
	/// False both for quests not in progress and for quests still in progress but not finished.
	/// </summary>
	public bool CompleteQuest(uint RefID)
	{
		QuestInfo QuestInfo = GetDoingQuestInfo(RefID);
		if (QuestInfo == null)
		{
			return false;
		}
		
		return QuestInfo.IsComplete();
	}
	
	public bool IsCompleteQuest(uint RefID)
	{
		bool answer = mEndQuestList.Contains(RefID);

		return answer;
	}
	
	public bool IsDoingQuest(uint RefID)
	{
		return mDoingQuestList.ContainsKey(RefID);
	}
	
	public void QuestSystemClear()
	{
		mEndQuestList.Clear();
		mDoingQuestList.Clear();
	}
	
	/// <summary>
	/// Ignores updates for RefIDs that are not in progress.
	/// </summary>
	public void UpdateQuestInfo(uint RefID, VK.JSONObject json)
	{
		if (!IsDoingQuest(RefID))
			return;
		
		mDoingQuestList[RefID].UpdateCondition(json);
	}
	
	/// <summary>
	/// On errno 0, the reply's "quest" field is the RefID. The quest's watchers clear their UI, the
	/// quest moves from doing to done, and InvokeQuest may then force-start a follow-up quest.
	/// </summary>
	public void SetComplteQuest(VK.JSONObject obj)
	{
		if (obj["errno"].ln == 0)
		{
			uint RefID = (uint)obj["quest"].ln;
			instance.RemoveWatcher(RefID);
			
			mEndQuestList.Add(RefID);
			mDoingQuestList.Remove(RefID);
			
			instance.InvokeQuest();
		}
	}
	
	/// <summary>
	/// True as soon as any table quest passes EnableQuest; otherwise true only if some quest is in
	/// progress.
	/// </summary>
	public bool IsVisibleQuestAlarm()
	{
		foreach (var iter in Singleton<TableInfo>.instance.QuestList)
		{
			if (!instance.EnableQuest(iter))
				continue;
			
			return true;
		}
		
		return (mDoingQuestList.Count != 0);
	}
	#endregion
	
	#region EventSystem_EventWatcher
	/// <summary>
	/// A new watcher is built from IndiName every time, and is discarded if a watcher with the same
	/// refid already exists. Unknown names, for which CreateWatcher returns null, and "None" add
	/// nothing.
	/// </summary>
	public void CheckWatcher(int refid, string IndiName)
	{// 게임 시작시 자신이 해야할 일을 알려주기 위해서 호출됨.
		if (IndiName == "None")
			return;
		
		EventWatcher watcher = CreateWatcher(IndiName);
		if (watcher != null)
		{
			watcher.RefID = refid;
			// 만약 EventWatcher에 해당 퀘가 있으면 패스
			bool bFind = false;
			foreach(var iter in instance.watcherList)
			{
				if (iter.RefID == refid)
				{
					bFind = true;
				}
			}

			if (!bFind)
			{
				instance.AddWatcher(watcher);
				// A new watcher starts at state -1, so entering state 0 dispatches only
				// StateEnter.
				watcher.EnterState(0);
			}
		}
	}
	#endregion

	public EventPanelManager panelMgr {
		get;
		private set;
	}
	public void AddPage(GameObject panelObj) {
		panelMgr.AddPanel(panelObj);
	}


    void Awake()
    {
        // The panel manager, watcher list and quest list live as long as this object, across scene
        // loads.
        DontDestroyOnLoad(this);

		watcherList = new List<EventWatcher>();
		notifyCount = 0;
		
		panelMgr = new EventPanelManager();
		
		quests = new List<Quest>();
		
		curTime = Time.time;
		// Update polls at most once every 2 seconds. RestoreUpdateInterval resets the interval to
		// this value.
		updateInterval = 2.0f;
	}

	public void RestoreUpdateInterval()
	{
		updateInterval = 2.0f;
	}

	void Print()
	{
		foreach(EventWatcher watcher in watcherList)
		{
			Debug.Log(watcher.ToString() + " : " + watcher.relatedQuest.questId + " ; " + watcher.relatedQuest.name);
		}
	}
	
	/// <summary>
	/// The most recently added watcher becomes curWatcher, which BattleCancelTutorial checks.
	/// </summary>
	public void AddWatcher(EventWatcher watcher)
	{
		watcherList.Add(watcher);
		
		curWatcher = watcher;
	}
	
	public void RemoveWatcher(EventWatcher watcher)
	{
		if (watcherList.Contains(watcher))
		{
			watcherList.Remove(watcher);
		}
	}

	public void WatcherClear()
	{
		if (watcherList != null)
		{
			watcherList.Clear();
		}
	}

	/// <summary>
	/// Does not take watchers out of watcherList; it only casts each matching watcher to
	/// TutorialBase and clears its UI. The cast throws for a matching watcher of any other type.
	/// </summary>
	public void RemoveWatcher(uint refID)
	{
		foreach(EventWatcher watcher in watcherList)
		{
			if (watcher.RefID == refID)
			{
                TutorialBase tutoWatcher = (TutorialBase)watcher;
				tutoWatcher.ClearUI();
			}
		}
	}
	
	/// <summary>
	/// Acts only when the current watcher's quest id equals questIdx. It drops both that quest and
	/// that watcher.
	/// </summary>
	public void BattleCancelTutorial(int questIdx)
	{
		if(curWatcher != null && curWatcher.relatedQuest != null && curWatcher.relatedQuest.questId == questIdx)
		{
			RemoveQuest(curWatcher.relatedQuest);
			instance.RemoveWatcher(curWatcher);
			curWatcher = null;
		}
	}

	/// <summary>
	/// Iterates over a copy so that inactive watchers can be removed during the loop.
	/// </summary>
	void UpdateList()
	{
		foreach (EventWatcher watcher in watcherList.ToArray())
		{
			if (!watcher.isActive)
			{
				Debug.Log("EventSystem : remove - " + watcher + " : " + watcher.state + " : " + watcherList.Count);
				Debug.Log("EventSystem : remove - " + watcherList.Remove(watcher));
				Debug.Log("EventSystem : remove - " + watcherList.Count);
			}
		}
	}
	
	/// <summary>
	/// notifyCount is above 0 while DispatchEvent runs, so a Notify triggered from inside a handler
	/// skips pruning and watcherList is not changed under the outer call. A waiting event goes only
	/// to the first watcher that waits for it without also watching it, and that watcher's wait
	/// flag is cleared first. Every watcher that watches the event receives it.
	/// </summary>
	public void Notify(GameEventID eventId, object param0 = null, object param1 = null, object param2 = null)
	{
		if (notifyCount == 0)
			UpdateList();

		++notifyCount;

		QuestEvent questEvent = new QuestEvent(eventId, param0, param1, param2);
		
		bool already = false;

		// The loop runs over a snapshot, so watchers added by handlers during this call do not
		// receive the current event.
		foreach (EventWatcher watcher in watcherList.ToArray())
		{
			bool isWaiting = watcher.IsWaiting(eventId);
			bool isWatching = watcher.IsWatching(eventId);
			if (isWaiting && !already && !isWatching)
			{
				watcher.Wait(eventId, false);
				watcher.DispatchEvent(ref questEvent); // 이쪽 로직에서 Check를 호출해서 state-flow에 따른 행동을 한다.
				already = true;
			}
			
			if (isWatching)
			{
				watcher.DispatchEvent(ref questEvent);
			}
		}

		--notifyCount;
	}
	
	void OnApplicationQuit()
	{
		DestroyImmediate(this);
	}

	/// <summary>
	/// Throttle example: with curTime 10.0 and interval 2.0, a frame at 11.5 returns early, and a
	/// frame at 12.1 updates curTime and continues.
	/// </summary>
	void Update()
	{
		if (Time.time - curTime <= updateInterval)
			return;
		curTime = Time.time;

		// 대기중인 유져정보 패킷이 없을 경우... 퀘스트 패킷이 올 수 도 있으나,......
		if (Singleton<UserInfo>.instance.questInfoList.Count <= 0)
		{
			return;
		}


		// Panels update in any scene once initialised, but quest and watcher polling happens only
		// in Main.
		if (!isInit)
			return;

		panelMgr.Update();
		
		if (GlobalSceneController.instance.currentScene != SceneType.Main)
			return;
		
		UpdateQuest();
		// CheckCounters
		CheckQuestStatus();
	}

	/// <summary>
	/// Clamps out-of-range indexes. With 3 quests, index 7 returns quests[2] and -1 returns
	/// quests[0]. An empty list returns null.
	/// </summary>
	public Quest GetQuest(int index)
	{
		if(quests.Count == 0)
		{
			return null;
		}
		index = Mathf.Clamp(index, 0, quests.Count - 1);
		
		return quests[index];
	}
	public List<Quest> quests;

	public Quest FindQuest(int questId)
	{
		for (int i = 0; i < quests.Count; i++)
		{
			if(quests[i].questId == questId)
			{
				return quests[i];
			}
		}
		
		return null;
	}
	
	// 퀘스트 하나를 추가하고 시작함.
	public void StartQuest(Quest quest, int questIndex)
	{
		quests.Add(quest);
		
		quest.Start(questIndex); // 누적카운트 : relatedQuest.countList 가 원탁이므로 최초 1회만 호출해야한다.
	}
	
	public bool RemoveQuest(Quest quest)
	{
		return quests.Remove(quest);
	}
	
	public float updateInterval;
	float curTime;
	
	/// <summary>
	/// Moves Complete to Complete_End, so a completion is seen by one poll only. Canceled and
	/// Failed quests stay in the list unchanged.
	/// </summary>
	public void UpdateQuest()
	{
		foreach (Quest quest in quests.ToArray())
		{
			quest.Update();
			
			if (quest.state == QuestState.Started || quest.state == QuestState.Complete_End)
				continue;
			
			switch (quest.state)
			{
			case QuestState.Canceled:
				break;
			case QuestState.Complete:
				quest.state = QuestState.Complete_End;
				break;
			case QuestState.Failed:
				break;
			}
		}
	}
	
	// 퀘스트의 상태를 로드함.
	public void LoadQuest(int questIdx, int watcherState = 0, int curCount = 0, int actuallyCnt = -1)
	{
		Quest quest = Quest.CreateQuest(questIdx);
		if (quest.questId < 0)
		{
			Debug.LogWarning("doesn't exist QuestData!");
			return;
		}

		Quest q = instance.FindQuest(questIdx);
		if (q != null && q.questId == questIdx)
		{
			Debug.LogWarning("EventSystem.LoadQuest : exist QuestData!");
			return;
		}

		
		StartQuest(quest, quest.questId); // startCount 만큼 카운트 하는 quest 들은 카운트 증가함(quest.curCount가 처음 할당됨)
		
		// The counters are restored after Start, so that saved values override whatever OnStart
		// set.
		quest.curCount = curCount; // serial처럼 시작 카운트가 나오는 것들은 curCount를 복원해준다.
		quest.actuallyIdxCount = actuallyCnt;
		
		EventWatcher watcher = CreateWatcher(quest);
		watcher.relatedQuest = quest;
		
		instance.AddWatcher(watcher);
		 // 대기 상태를 복원해줌. -> 다시 OnEnter 상태로 넘어가면 Cancel이 되버린다.
		watcher.EnterState(watcherState);
	}
	
	/// <summary>
	/// watcherState 255 marks a finished quest. For such a quest, its next quest is loaded fresh
	/// only if it has no saved entry, and a questIndex of 0 from Find is treated as not found.
	/// Quest 3 is skipped unless finished. The other saved quests are restored with their state and
	/// counters.
	/// </summary>
	public void LoadQuests()
	{
		if (Singleton<UserInfo>.instance.questInfoList.Count == 0)
			return;

		for (int i = 0, count = Singleton<UserInfo>.instance.questInfoList.Count; i < count; ++i)
		{
			UserInfo.QuestInfo info = Singleton<UserInfo>.instance.questInfoList[i];
			if (info.watcherState == 255) // EventWatcher.STATE_COMPLETE
			{	
				int nextIndex = Quest.GetIndexForNextQuest(info.questIndex);
				if (nextIndex != 0)
				{
					UserInfo.QuestInfo nextQ = Singleton<UserInfo>.instance.questInfoList.Find(qInfo => qInfo.questIndex == nextIndex);
					if (nextQ.questIndex == 0)
					{
						LoadQuest(nextIndex, 0, 0, -1);
					}
				}
			}
			else
			{
				// TUTO_TUMB 메인 시작 이후 건물을 만들면 Sumb 연출중에 다음 퀘스트가 로드 되버린다.
				if (info.questIndex == 3 && info.watcherState != 255) // EventWatcher.STATE_COMPLETE
				{				
					continue;
				}
				
				LoadQuest(info.questIndex, info.watcherState, info.curCount, info.actuallyIdxCount);
			}
		}

		CheckOtherQuest();
	}

	/// <summary>
	/// Prunes inactive watchers, asks each watcher that has entered a state to check its status,
	/// and then loads any quest unlocked by the current level.
	/// </summary>
	public void CheckQuestStatus()
	{
		//watcherList 순회하며 이벤트 Notifying을 호출한다.
		UpdateList(); // !isActive를 모두 지워버린다.
		
		foreach (TutorialBase watcher in watcherList)
		{
			if (watcher.state == -1)
				continue;
			
			watcher.CheckStatus(); // 최초 시작시 자신의 일을 Event로 날림.
		}

        instance.CheckLevelAndLoadQuest(Singleton<UserInfo>.instance.account.level);
	}
	
	/// <summary>
	/// For every level from 1 up to _level, loads each table quest whose index is not 0 and that
	/// has no saved entry. For example, at level 3, quests for levels 1, 2 and 3 are checked.
	/// LoadQuest skips any that are already in quests.
	/// </summary>
	public void CheckLevelAndLoadQuest(int _level)
	{
		// 튜토리얼 퀘스트는 거르도록 돼 있다.
		if (Singleton<UserInfo>.instance.questInfoList.Count <= 0)
		{
            Debug.Log("CheckLevelAndLoadQuest() : UserInfo.instance.questInfoList <= 0");
			return;
		}
	
		for (int level = 1; level <= _level; ++level)
		{
			List<TableInfo.QuestDataInfo> questData = Singleton<TableInfo>.instance.GetQuestsDataForLevel(level);
			foreach (TableInfo.QuestDataInfo dataInfo in questData)
			{
				if (dataInfo.index == 0)
					continue;
				UserInfo.QuestInfo findInfo = Singleton<UserInfo>.instance.questInfoList.Find((info) => { return info.questIndex == dataInfo.index; } );
				if (findInfo.questIndex == 0)
				{
					LoadQuest(dataInfo.index, 0, 0, -1); // watcher.EnterState(0);
				}
			}
		}
	}
	
	public void CheckOtherQuest()
	{
		// Quest 58 is loaded only when the user has a gift and has no saved entry for it. The
		// gift-list request below is sent in every case.
		if (Singleton<UserInfo>.instance.hasGift)
		{
			UserInfo.QuestInfo findInfo = Singleton<UserInfo>.instance.questInfoList.Find((info) => { return info.questIndex == 58; } );
			if (findInfo.questIndex == 0)
			{
				LoadQuest(58, 0, 0, 0);
			}
		}

		// 서버로 직접 내가 받은 선물리스트를 보내서 받은 바구니가 없으면 상자 아이콘 내리도록 하는 패킷.
		ProtocolMgr.instance.friendProtocol.ReqFriendGiftList(
				delegate()
				{
				}
		);
	}
	
	public void CheckNickName()
	{
		// A nickname starting with "_" loads quest 76, unless it already has a saved entry.
		if (Singleton<UserInfo>.instance.account.nickname.StartsWith("_"))
		{
			UserInfo.QuestInfo findInfo = Singleton<UserInfo>.instance.questInfoList.Find((info) => { return info.questIndex == 76; } );
			if (findInfo.questIndex == 0)
			{
				LoadQuest(76, 0, 0, 0);
			}
		}
	}

	/// <summary>
	/// Clears only the watcher and Quest track. mEndQuestList and mDoingQuestList are left as they
	/// are.
	/// </summary>
	public void QuestsReset()
	{
		watcherList.Clear();
		quests.Clear();
		
		if (panelMgr != null)
		{
			panelMgr.Reset();
		}
	}

	/// <summary>
	/// Maps an IndiName to its tutorial watcher class. Any other name returns null.
	/// </summary>
	public static EventWatcher CreateWatcher(string IndiName)
	{
		switch (IndiName)
		{
		// 튜토리얼
		case "KillDragon":
			return new Tutorials2();
		case "Employ":
			return new Tutorials4();
		case "MakeWheat":
			return new Tutorials6();
		case "Helmet":
			return new Tutorials83();
		case "MakeCow":
			return new Tutorials84();
		case "MakeFarm":
			return new Tutorials5();
		case "FriendPlus":
			return new Tutorials86();
		case "SellYogurt":
			return new Tutorials7();
		default:
			break;
		}
		
		return null;
	}

	/// <summary>
	/// For questType value 0, only quest 3 gets a watcher and any other id returns null. Every
	/// other type gets a watcher, with Tutorials1 for types not listed.
	/// </summary>
	public static EventWatcher CreateWatcher(Quest quest)
	{
		int questId = quest.questId;
		if ((int)quest.questType == 0)
		{
			switch (questId)
			{
			// 튜토리얼
			case 3:  // 마을을 빨리 완성해야 진행되는 부분이 발생해서 이와 같이 처리
				return new Tutorials3();
			}
		}
		else
		{
			switch (quest.questType)
			{
                case QuestType.BuildStructure:  // 특정 건물을 만들라(짓기 완료)
                    return new CustomQuest.BuildingStructureWatcher();

                case QuestType.Hire:            // 직원을 고용하라(수령하기(최종 고용 과정))
                    return new CustomQuest.HireWorkerWatcher();

                case QuestType.Making:          // 즉시 만들기를 제외한 특정 아이템을 만들라.(즉시 만들기를 제외한 만들기완료)
                    return new CustomQuest.MakingWatcher();

                case QuestType.MakingNow:       // 즉시 만들기 특정 아이템 만들라(즉시 만들기 완료)
                    return new CustomQuest.MakingNowWatcher();

                case QuestType.Hunting:         // 사냥터를 몇회 정복하라
                    return new CustomQuest.HuntingWatcher();

                case QuestType.UpgradeHero:     // 영웅을 몇 레벨까지 성장시키라
                    return new CustomQuest.UpgradeHeroWatcher();

                case QuestType.UpgradeCityHall: // 마을의 레벨을 몇 레벨까지 성장시키라
                    return new CustomQuest.UpgradeCityHallWatcher();

                default:
                    return new Tutorials1();
			}
		}
		return null;
	}
	
	/// <summary>
	/// The panel is created inactive and handed to panelMgr, which controls when it shows. The
	/// summary, complete and viewer panels below follow the same pattern.
	/// </summary>
	public static GameObject AddQuestMessagePanel(Quest _quest)
	{
		GameObject go = GameObject.Instantiate(Singleton<ResourceMgr>.instance.LoadForPlatform(ResourceMgr.uiQuestPath + "QuestMessagePanel")) as GameObject;
		( (QuestMessagePanel)go.GetComponent<QuestMessagePanel>() ).SetQuest(_quest);
		
		go.SetActiveRecursively(false);
		
		EventSystem.instance.AddPage(go);
		
		return go;
	}

	/// <summary>
	/// Unlike the panels, the help popup comes from UIFullController and is not registered with
	/// panelMgr.
	/// </summary>
	public static GameObject AddQuestHelpMessage(Quest _quest, int helpIndex, bool doPause)
	{
		GameObject go = ManagerBase<UIFullController>.instance.CreateQuestBattleStory();

		PopupTypeQuestBattleStory pHelp =  (PopupTypeQuestBattleStory)go.GetComponent<PopupTypeQuestBattleStory>();
		pHelp.SetQuestForHelp(_quest, helpIndex, doPause);
		
		return go;
	}
	
	public static GameObject AddQuestSummaryPanel(Quest _quest)
	{
		GameObject go = GameObject.Instantiate(Singleton<ResourceMgr>.instance.LoadForPlatform(ResourceMgr.uiQuestPath + "QuestSummaryPanel")) as GameObject;
		( (QuestSummaryPanel)go.GetComponent<QuestSummaryPanel>() ).SetQuest( _quest);

		go.SetActiveRecursively(false);
		
		EventSystem.instance.AddPage(go);
		
		return go;
	}
	
	public static GameObject AddQuestCompletePanel(Quest _quest)
	{
		GameObject go = GameObject.Instantiate(Singleton<ResourceMgr>.instance.LoadForPlatform(ResourceMgr.uiQuestPath + "QuestCompletePanel")) as GameObject;
		( (QuestCompletePanel)go.GetComponent<QuestCompletePanel>() ).SetQuest(_quest);

		go.SetActiveRecursively(false);
		
		EventSystem.instance.AddPage(go);
		
		return go;
	}
	
	public static GameObject AddQuestViewerPanel()
	{
		GameObject go = GameObject.Instantiate(Singleton<ResourceMgr>.instance.LoadForPlatform(ResourceMgr.uiQuestPath + "QuestViewerPanel")) as GameObject;
		
		EventSystem.instance.AddPage(go);
		
		return go;
	}
}

/// <summary>
/// state -1 means no state has been entered yet. Every watcher watches ChangedScene from
/// construction. It stays in EventSystem's list until Stop clears isActive and UpdateList prunes
/// it.
/// </summary>
public class EventWatcher // 구 EventTrigger
{
	public int RefID = -1;

	public Quest relatedQuest;
	
	public GameEventBitSet waitingEvents;
	public GameEventBitSet watchingEvents;

	public bool isActive;

	public int state;

	public EventWatcher()
	{
		waitingEvents = new GameEventBitSet();
		watchingEvents = new GameEventBitSet();
		watchingEvents.Set(GameEventID.ChangedScene, true);

		state = -1;

		isActive = true;
	}
	
	public bool IsWaiting(GameEventID eventId)
	{
		return waitingEvents.Contains(eventId);
	}
	
	public void Wait(GameEventID eventId, bool flag)
	{
		waitingEvents.Set(eventId, flag);
	}
	
	public bool IsWatching(GameEventID eventId)
	{
		return watchingEvents.Contains(eventId);
	}
	
	public void Watch(GameEventID eventId, bool flag)
	{
		watchingEvents.Set(eventId, flag);
	}

	public void Stop()
	{
		isActive = false;
	}

	/// <summary>
	/// Re-entering the current state only logs a warning, so StateExit and StateEnter are not
	/// dispatched twice.
	/// </summary>
	public void EnterState(int _state)
	{
		if(state == _state)
		{
			Debug.LogWarning("EventWatcher Warning " + state + " == " + _state);
			return;
		}
		
		ProcessEnterState(_state);
	}
	
	/// <summary>
	/// StateExit is dispatched while this.state still holds the old value, and StateEnter after the
	/// new value is set. For example, going from 2 to 3 sends Exit seen at state 2, then Enter seen
	/// at state 3. From -1 only Enter is sent.
	/// </summary>
	public void ProcessEnterState(int state)
	{
		QuestEvent questEvent = new QuestEvent(GameEventID.None, 0, 0, 0);
		if (this.state != -1)
		{
			questEvent.eventID = GameEventID.StateExit;

			DispatchEvent(ref questEvent);
		}

		this.state = state;
		
		questEvent.eventID = GameEventID.StateEnter;
		
		DispatchEvent(ref questEvent);
	}
	
	public virtual void DispatchEvent(ref QuestEvent evt)
	{
		OnEvent(ref evt);
	}
	
	protected virtual void OnEvent(ref QuestEvent evt) {}
}

/// <summary>
/// Holds one slot per GameEventID value, indexed by the enum's integer value. Any value of 85 or
/// more throws IndexOutOfRangeException in Set, Contains and Remove.
/// </summary>
public class GameEventBitSet
{
	GameEventID[] events;
	bool[] flags;
	
	public GameEventBitSet()
	{
		int count = 85;  // 등록되지 않은 이벤트 받아서 System.IndexOutOfRangeException로 죽더라. 여유둡시다.
		events = new GameEventID[count];
		flags = new bool[count];
		
		Clear();
	}
	
	public void Clear()
	{
		for (int i = 0; i < events.Length; ++i)
		{
			events[i] = GameEventID.None;
			flags[i] = false;
		}
	}
	
	public void Set(GameEventID evtId, bool flag)
	{
		events[(int)evtId] = evtId;
		flags[(int)evtId] = flag;
	}
	
	/// <summary>
	/// True only when the flag is set and the slot does not hold End_GameEventID. Setting a flag to
	/// false leaves the id in its slot.
	/// </summary>
	public bool Contains(GameEventID evtId)
	{
		return (events[(int)evtId] != GameEventID.End_GameEventID && flags[(int)evtId]);
	}
	
	public void Remove(GameEventID evtId)
	{
		events[(int)evtId] = GameEventID.None;
		flags[(int)evtId] = false;
	}
	
	public int GetNumCount()
	{
		return events.Length;
	}
}

public class Quest
{
	public int questId;
	public int nextQuestId;
	
	public string name;
	public string title;
	public List<string> startMsg;
	public List<string> resultMsg;
	public List<string> failMsg;
	
	public List<string>[] helpMsgLists;
	
	public int rewardExp, rewardGold, rewardHeart;
	
	public int curCount;
	public int RequireCount;
	
	public int actuallyIdxCount;

	public List<int> conditionIdxList;
	
	public QuestType questType;


	public int requireLevel;
	
	public QuestState state;
	
	public Quest()
	{
		state = QuestState.None;
		
		questId = -1;
		nextQuestId = -1;
		
		rewardExp = 0;
		rewardGold = 0;
		rewardHeart = 0;
		
		curCount = 0;
		RequireCount = 0;
		
		// -1 is the default that LoadQuest also passes for quests that have no saved count.
		actuallyIdxCount = -1; // curCount는 무조건 +1을 시켜줌, 완료조건이 검사되는데 퀘스트 창안의 카운트 디스플레이에는 이상이 없다.
	}

	/// <summary>
	/// True when itemIndex appears in the quest's conditionIdxList.
	/// </summary>
	public bool CheckCondition(int itemIndex)
	{
		foreach (int depositReq in conditionIdxList)
		{
			if (depositReq == itemIndex) // 조건에 해당되는 아이템이 인벤의 아이템 리스트에 존재하는지 이터레이션 검사중...
			{
				return true;
			}
		}
		return false;
	}
	
	public void Start(int id)
	{
		questId = id;
		
		state = QuestState.Started;
		
		OnStart();
	}
	
	public void Cancel()
	{
		state = QuestState.Canceled;
		
		OnCanceled();
	}
	
	/// <summary>
	/// OnCompleted runs before the state changes. A failure replaces resultMsg with failMsg, and
	/// UpdateQuest later turns Complete into Complete_End.
	/// </summary>
	public void Complete(bool isSuccess, System.Action<int, int, int> completeFunc)
	{	
		OnCompleted();
		
		if (!isSuccess)
		{
			resultMsg = failMsg;
		}
		
		state = QuestState.Complete;
	}
	
	public void Update()
	{
		OnUpdate();
	}
	
	protected virtual void OnStart() {}
	protected virtual void OnCanceled() {}
	protected virtual void OnCompleted()
	{
	}
	
	protected virtual void OnUpdate() {}
	
	public override string ToString()
	{
		return base.ToString() + string.Format("Quest.CreateQuest : {0} : {1} : {2} : {3} : {4} : {5} : {6}", 
                                               questId, 
		                                       name, 
		                                       title, 
		                                       RequireCount, 
		                                       rewardExp, 
		                                       rewardGold, 
		                                       rewardHeart);
	}
	
	/// <summary>
	/// Copies one row of the quest table into a new Quest in state None. LoadQuest treats a
	/// negative questId here as a missing row.
	/// </summary>
	public static Quest CreateQuest(int questIdx)
	{
		TableInfo.QuestDataInfo questData = Singleton<TableInfo>.instance.GetQuestDataInfo(questIdx);
		
		Quest quest = new Quest();
		quest.questId = questData.index;
		quest.name = questData.name;// IndiName
		quest.title = questData.title;
		quest.startMsg = questData.startMsg;
		quest.resultMsg = questData.resultMsg;
		quest.failMsg = questData.failMsg;
		
		quest.RequireCount = questData.requireCount;

		quest.rewardExp = questData.rewardExp;
		quest.rewardGold = questData.rewardGold;
		quest.rewardHeart = questData.rewardHeart;
		quest.nextQuestId = questData.nextQuestIndex;

        quest.conditionIdxList = questData.questItemIdxList; //필요한 인덱스
        quest.questType = questData.questType;
        quest.requireLevel = questData.requireLevel; 

		quest.helpMsgLists = questData.helpMsg;


		return quest;
	}
	
	/// <summary>
	/// Returns the nextQuestIndex from the table. LoadQuests treats 0 as having no next quest.
	/// </summary>
	public static int GetIndexForNextQuest(int questIdx)
	{
		TableInfo.QuestDataInfo questData = Singleton<TableInfo>.instance.GetQuestDataInfo(questIdx);
		
		return questData.nextQuestIndex;
	}
}

public class QuestIndicator : MonoBehaviour
{
	
}

/// <summary>
/// mParam0 is progress and mParam1 the target. For example, 3 of 5 is not complete and 5 of 5 is. A
/// mUsedPearl of 1 makes the condition complete whatever the counts are.
/// </summary>
public class Condition {
	
	public uint mParam0;
	public uint mParam1;
    public string mGoalID = String.Empty;
	public uint mUsedPearl;
	
	public virtual bool IsComplete()
	{
		if (mUsedPearl == 1)
		{
			return true;
		}
		else
		{
			return (GetParam0() >= GetParam1());
		}
	}
	
	public void InitCondition(uint Param0, uint Param1, string GoalID, uint UsedPearl)
	{
		this.mParam0 = Param0;
		this.mParam1 = Param1;
		this.mGoalID = GoalID;
		this.mUsedPearl = UsedPearl;
	}
	
	/// <summary>
	/// Changes only progress and mUsedPearl. The target and mGoalID keep the values set by
	/// InitCondition.
	/// </summary>
	public virtual void UpdateCondition(uint Param0, uint UsedPearl)
	{
		this.mParam0 = Param0;
		this.mUsedPearl = UsedPearl;
	}
	
	/// <summary>
	/// Subclasses list the protocol commands whose replies can change their count. The base class
	/// matches none.
	/// </summary>
	public virtual bool IsLinkPacked(uint command)
	{
		return false;
	}
	
	public virtual bool IsServerCount()
	{
		return true;
	}
	
	public virtual uint GetParam0()
	{
		return this.mParam0;
	}
	
	public virtual uint GetParam1()
	{
		return this.mParam1;
	}
	
}

public class MakeBeginCondition : Condition {
	public override bool IsLinkPacked(uint command)
	{
		return (command == (uint) Protocol.Collect.s_start || command == (uint) Protocol.Collect.s_union);
	}
}

public class MakeItemCondition : Condition {
	public override bool IsLinkPacked(uint command)
	{
		return (command == (uint) Protocol.Collect.s_collect || command == (uint) Protocol.Collect.s_collectall || command == (uint) Protocol.Item.s_combine);
	}
}

public class HaveBldgCondition : Condition {
    public uint val;
	
	public override bool IsLinkPacked(uint command)
	{
		return (command == (uint) Protocol.Building.s_end || command == (uint) Protocol.Building.itembuild);
	}
	
	public override bool IsServerCount()
	{
		return false;
	}
	
	/// <summary>
	/// Sums the building counts for every comma-separated type in mGoalID. For example, "12,15"
	/// with 2 and 1 buildings gives 3. Each part must parse as a uint, or uint.Parse throws.
	/// Outside Main the count is not stored in val, and the last stored Main value (0 at first) is
	/// returned.
	/// </summary>
	public override uint GetParam0()
	{
        uint count = 0;
		string[] arr = this.mGoalID.Split(',');
		foreach(string i in arr)
		{
			count += ManagerBase<LandMgr>.instance.GetMyBuildingCountByType(uint.Parse(i));
		}

		if (GlobalSceneController.instance.currentScene == SceneType.Main)
            val = count;

		return val;
	}
}

public class SellItemCondition : Condition {
	public override bool IsLinkPacked(uint command)
	{
		return (command == (uint) Protocol.Item.s_sale);
	}
}

public class SellBldgCondition : Condition {
	public override bool IsLinkPacked(uint command)
	{
		return (command == (uint) Protocol.Building.s_sale);
	}
}
