/*
 * Provides the shared state machine and helpers for tutorial quest watchers. State 0 shows the
 * quest message and summary panels, then waits for this quest's summary panel to close before
 * entering state 1. State 240 shows the complete panel; once it closes, the quest completes, and
 * the callback runs the overridable NextQuest() and removes the quest. Subclasses add their own
 * states in OnEvent and chain follow-up quests through NextQuest(int) or AssignedNextQuest.
 * Quest-mark objects stay in helpImageList until ClearUI destroys them.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialBase : EventWatcher
{
	/// <summary>
	/// Every quest mark created by the CreateHelpUI overloads, kept so ClearUI can destroy them;
	/// entries may already be destroyed, which the clearing loops skip.
	/// </summary>
	List<GameObject> helpImageList = new List<GameObject>();
	
	public override void DispatchEvent (ref QuestEvent evt)
	{
		base.DispatchEvent (ref evt);
	}
	protected override void OnEvent (ref QuestEvent evt)
	{
		// Only states 0 and 240 are handled here; other state numbers are left to subclasses.
		switch(state) {
			case 0:
				State0(ref evt);
				break;
			
			case 240 :
				State240(ref evt);
				break;
		}		
	}
	
	protected virtual void State0(ref QuestEvent evt)
	{
		switch((GameEventID) evt.eventID) {
			case GameEventID.StateEnter:
			{
				Watch(GameEventID.UI_Close_Panel, true);
				// Events are polled faster while the panels are up; RestoreUpdateInterval undoes
				// this once the matching summary panel closes.
				EventSystem.instance.updateInterval = 0.1f;
				EventSystem.AddQuestMessagePanel(this.relatedQuest);
				EventSystem.AddQuestSummaryPanel(this.relatedQuest);
				break;
			}
			case GameEventID.UI_Close_Panel:
			{
				Debug.Log(this.GetType().ToString() + ": State0() : " + evt.eventID + " : " + (string)evt.param0
					+ " == QuestSummaryPanel : " + evt.param1  + " == " + this.relatedQuest.questId);
				// Closing any other panel, or the summary panel of another quest, re-arms the
				// watch and stays in state 0.
				if ((string)evt.param0 == "QuestSummaryPanel" && (int) evt.param1 == this.relatedQuest.questId){
					this.EnterState(1);
					Watch(GameEventID.UI_Close_Panel, false);
					EventSystem.instance.RestoreUpdateInterval();
				} else {
					Watch(GameEventID.UI_Close_Panel, true);
				}
				break;
			}
			case GameEventID.StateExit:
			{
				Watch(GameEventID.UI_Close_Panel, false);
				break;
			}
		}
	}
	
	protected virtual void State240(ref QuestEvent evt)
	{
		switch((GameEventID) evt.eventID) {
			case GameEventID.StateEnter:
			{
				Watch(GameEventID.UI_Close_Panel, true);
				EventSystem.AddQuestCompletePanel(this.relatedQuest);
				break;
			}
			case GameEventID.UI_Close_Panel:
			{
				Debug.Log(this.GetType().ToString() + ": State240() : " + evt.eventID + " : " + (string)evt.param0
					+ " == QuestSummaryPanel : " + evt.param1  + " == " + this.relatedQuest.questId);
				// Only this quest's complete panel finishes it; NextQuest() runs before the quest
				// is removed, both inside the Complete callback.
				if ((string)evt.param0 == "QuestCompletePanel" && (int) evt.param1 == this.relatedQuest.questId){
					this.relatedQuest.Complete(true, delegate (int arg1, int arg2, int arg3) {
						NextQuest();
						EventSystem.instance.RemoveQuest(this.relatedQuest);
					});
					Watch(GameEventID.UI_Close_Panel, false);
				} else {
					Watch(GameEventID.UI_Close_Panel, true);
				}
				break;
			}
		}
	}
	
	protected void NextQuest(int questIdx)
	{
		// Stops this watcher first, then starts the next quest only if questInfoList has no entry
		// with that index; an existing entry is logged and left alone.
		Stop();
		UserInfo.QuestInfo info = UserInfo.instance.questInfoList.Find(delegate(UserInfo.QuestInfo _info) {
			return _info.questIndex == questIdx;
		});
		if (info.questIndex != 0 && info.questIndex == questIdx) {
			Debug.Log("exist a Quest : " + questIdx);
			return;
		}
		
		Quest quest = Quest.CreateQuest(questIdx);
		EventSystem.instance.StartQuest(quest, quest.questId);
		EventWatcher watcher = EventSystem.CreateWatcher(quest);
		// relatedQuest must be set before EnterState(0), because state 0 reads it to open the
		// quest panels.
		watcher.relatedQuest = quest;
		EventSystem.instance.AddWatcher(watcher);
		watcher.EnterState(0);
	}
	
	protected void AssignedNextQuest()
	{
		// A nextQuestId of 0 or less ends the chain by stopping this watcher.
		if (this.relatedQuest.nextQuestId > 0)
			this.NextQuest(this.relatedQuest.nextQuestId);
		else
			this.Stop();
	}
	
	/// <summary>
	/// Called from the completion callback in state 240; it is empty here, so each subclass chains
	/// its own next quest.
	/// </summary>
	protected virtual void NextQuest()
	{
		
	}
	
	public virtual void CheckStatus()
	{
		
	}
	
	
	public static CameraController GetCameraController()
	{
		CameraController controller = null;
		// Returns null when there is no main camera or it has no CameraController.
		if (Camera.main != null && Camera.main.gameObject != null) {
			controller = Camera.main.gameObject.GetComponent<CameraController>();
		}
		return controller;
	}
	
	public static List<StructureController> GetStructureList(int buildingType)
	{
		List<StructureController> list = new List<StructureController>();
		// Linear scan of LandMgr's structures; returns an empty list when nothing matches.
		for (int i = 0; i < LandMgr.instance.structureList.Count; i++) {
			if (LandMgr.instance.structureList[i].structureInfo.buildingType == buildingType) {
				list.Add(LandMgr.instance.structureList[i]);
			}
		}
		return list;
	}
	
	public static List<StructureController> GetStructureList(string keyString)
	{
		List<StructureController> list = new List<StructureController>();
		for (int i = 0; i < LandMgr.instance.structureList.Count; i++) {
			if (LandMgr.instance.structureList[i].structureInfo.keyString == keyString) {
				list.Add(LandMgr.instance.structureList[i]);
			}
		}
		return list;		
	}
	
	public static StructureController GetStructureOne(int buildingType) 
	{
		// First match in list order, or null.
		for (int i = 0; i < LandMgr.instance.structureList.Count; i++) {
			if (LandMgr.instance.structureList[i].structureInfo.buildingType == buildingType ){
				return LandMgr.instance.structureList[i];
			}
		}
		return null;
	}
	
	public static List<DummyInfo> GetBuildingDummyList(int buildingType)
	{
		List<DummyInfo> list = new List<DummyInfo>();
		// FindObjectsOfType scans every loaded object of that type, so this is costly to call
		// often.
		DummyInfo[] searchResult = UnityEngine.Object.FindObjectsOfType(typeof(DummyInfo)) as DummyInfo[];
		for (int i = 0; i < searchResult.Length; i++) {
			if (searchResult[i] is DummyInfo) {
				if (searchResult[i].structureInfo.buildingType == buildingType) {
					list.Add(searchResult[i]);
				}
			}
		}
		return list;
	}
	
	
	
	
	public GameObject CreateHelpUI(IUIObject posObj)
	{
		return CreateHelpUI(posObj, new Vector3(0, 20, -15));
	}
	/// <summary>
	/// Parents a new quest mark under posObj at local (0, 40, 0), copies posObj's active state onto
	/// it and tracks it for ClearUI.
	/// </summary>
	public GameObject CreateHelpUI(IUIObject posObj, Vector3 offset)
	{
		GUIControllerBase info;
		info = ManagerBase<GUIControlMgr>.instance.AddEffectObj("UI_Prefab/Quest/QuestMark");
		info.transform.parent = posObj.gameObject.transform;
		info.transform.localPosition = new Vector3(0, 40, 0);
		info.gameObject.SetActiveRecursively(posObj.gameObject.active);
		helpImageList.Add(info.gameObject);
		return info.gameObject;
	}
	
	public GameObject CreateHelpUI(GameObject posObj, Vector3 offset)
	{
		GUIControllerBase info;
		info = ManagerBase<GUIControlMgr>.instance.AddEffectObj("UI_Prefab/Quest/QuestMark");
		info.transform.parent = posObj.gameObject.transform;
		info.transform.localPosition = new Vector3(0, 40, 0);
		helpImageList.Add(info.gameObject);
		return info.gameObject;
	}
	
	/// <summary>
	/// Like the two-argument overload, but places the mark at UIpos and leaves its active state as
	/// created.
	/// </summary>
	public GameObject CreateHelpUI(IUIObject posObj, Vector3 offset, Vector3 UIpos)
	{
		GUIControllerBase info;
		info = ManagerBase<GUIControlMgr>.instance.AddEffectObj("UI_Prefab/Quest/QuestMark");
		info.transform.parent = posObj.gameObject.transform;
		info.transform.localPosition = UIpos;
		helpImageList.Add(info.gameObject);
		return info.gameObject;
	}
	
	public GameObject CreateHelpUIOn3D(float x, float y, MonoBehaviour mono)
	{
		GUIControllerBase info;
		// The mark is attached to mono through AddAttachObj as an exclamation type, not parented
		// here.
		info = ManagerBase<GUIControlMgr>.instance.AddAttachObj("UI_Prefab/Quest/QuestMark", mono, ATTACHTYPE.Exclamation);
		helpImageList.Add(info.gameObject);
		return info.gameObject;
	}
	
	public void ClearUI()
	{
		// DestroyImmediate removes the marks within this frame; the list is emptied afterwards.
		for (int i = 0; i < helpImageList.Count; i++) {
			GameObject go = helpImageList[i] as GameObject;
			if (go != null) {
				UnityEngine.Object.DestroyImmediate(go);
			}
		}
		helpImageList.Clear();
	}
	
	public void ClearUI(IUIObject targetObj)
	{
		int index = -1;
		// Destroys each mark whose UITargetChaser is parented under targetObj's transform and
		// removes the entry at the last matched index from the list.
		for (int i = 0; i < helpImageList.Count; i++) {
			if (helpImageList[i] == null) continue;
			UITargetChaser chaser = (UITargetChaser) helpImageList[i].GetComponent<UITargetChaser>();
			if (chaser != null && chaser.transform.parent == targetObj.transform) {
				UnityEngine.Object.DestroyImmediate(chaser.gameObject);
				index = i;
			}
		}
		if (index != -1) {
			helpImageList.RemoveAt(index);	
		}
	}
	
	public void ClearUI(GameObject targetObj)
	{
		int index = -1;
		for (int i = 0; i < helpImageList.Count; i++) {
			if (helpImageList[i] == null) continue;
			UITargetChaser chaser = helpImageList[i].GetComponent<UITargetChaser>();
			// Same as the IUIObject overload, but matches on the chaser's target object.
			if (chaser != null && chaser.target.gameObject == targetObj) {
				UnityEngine.Object.DestroyImmediate(chaser.gameObject);
				index = i;
			}
		}
		if (index != -1) {
			helpImageList.RemoveAt(index);	
		}
	}
	
	public GameObject FindHelpUI(GameObject findingObj)
	{
		// Returns findingObj if it is tracked, otherwise null.
		return helpImageList.Find(delegate(GameObject compareObj) {
			return compareObj == findingObj;	
		});
	}
}
