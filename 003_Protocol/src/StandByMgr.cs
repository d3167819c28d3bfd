/*
 * Keeps pending request entries grouped by protocol number and updates them each frame. Each key
 * of standbyTable holds either a List<StandByBase> or a List<QuestStandBy>. Because generic lists
 * are invariant, the is checks tell the two kinds apart, and each Add, Find and Remove overload
 * works only on its own kind. Remove only queues an entry in destroyTable; Update applies the
 * queued removals first and then updates every remaining entry. Clear runs the fail callback of
 * each non-quest entry.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class StandByMgr : ManagerBase<StandByMgr> {
	
	public bool	bIsQuestFarm = false;

	/// <summary>
	/// The first Add for a key decides which kind of list it holds. A later Add of the other kind
	/// for that key returns false.
	/// </summary>
	Hashtable standbyTable = new Hashtable();
	/// <summary>
	/// Holds entries waiting to be taken out of their lists at the start of the next Update.
	/// QuestStandBy entries fit here because the quest Remove adds them, so they are StandByBase
	/// subtypes.
	/// </summary>
	List<StandByBase> destroyTable = new List<StandByBase>();


	public StandByMgr(){
		// CROP_HARVEST_REQ starts with an empty StandByBase list, so quest entries can't be added
		// under that key.
		standbyTable.Add((int)Op.CROP_HARVEST_REQ, new List<StandByBase>());
	}
	public override void Update()
	{
		// Queued removals run before the update pass, so an entry queued during the last frame
		// gets no further Update call.
		foreach(StandByBase standbyBase in destroyTable){
			foreach(DictionaryEntry item in standbyTable){
				if(item.Value is List<StandByBase>){
					List<StandByBase> list = item.Value as List<StandByBase>;
					if(standbyBase != null && list.Contains(standbyBase)){
						list.Remove(standbyBase);
					}
				}else if(item.Value is List<QuestStandBy>){
					List<QuestStandBy> list = item.Value as List<QuestStandBy>;
					if(standbyBase != null && list.Contains(standbyBase as QuestStandBy)){
						list.Remove(standbyBase as QuestStandBy);
					}
				}
			}
		}
		if(destroyTable.Count > 0)	destroyTable.Clear();
		
		foreach(DictionaryEntry item in standbyTable){
			if(item.Value == null) {
				standbyTable.Remove(item.Key);
			}
			else if(item.Value != null && item.Value is List<StandByBase>){
				List<StandByBase> list = item.Value as List<StandByBase>;
				// Null entries are removed in place, and i-- makes sure the element shifted into
				// slot i is still visited. With [a, null, b], slot 1 is removed and b is then
				// updated at index 1.
				for(int i=0;i<list.Count;i++)
				{
					if(list[i] != null){
						list[i].Update();
					}else{
						list.RemoveAt(i);
						i--;
					}
				}
			}
			else if(item.Value != null && item.Value is List<QuestStandBy>){
				List<QuestStandBy> list = item.Value as List<QuestStandBy>;
				for(int i=0;i<list.Count;i++)
				{
					if(list[i] != null){
						list[i].Update();
					}else{
						list.RemoveAt(i);
						i--;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Allows one entry per structureIndex per protocol. A second entry for the same structure
	/// destroys itself through DestroyMe and returns false, leaving the first in place. If the key
	/// holds quest entries, the call returns false without destroying the new entry.
	/// </summary>
	public bool Add(StandByBase standbyBase)
    {
		
		if(!standbyTable.Contains(standbyBase.protocolType)){
			List<StandByBase> standbyList = new List<StandByBase>();
			standbyList.Add(standbyBase);
			standbyTable.Add(standbyBase.protocolType,standbyList);
			return true;
		}else{
			if(standbyTable[standbyBase.protocolType] is List<StandByBase>){
				List<StandByBase> standbyList = standbyTable[standbyBase.protocolType] as List<StandByBase>;
				for(int i=0;i<standbyList.Count;i++){
					if(standbyList[i].structureIndex == standbyBase.structureIndex){
						standbyBase.DestroyMe();
						return false;
					}
				}
				standbyList.Add(standbyBase);
				return true;
			}
		}
		
		return false;
    }
	
	/// <summary>
	/// Only queues the entry, which can still be found through Find until the next Update. Returns
	/// false when the entry isn't in any StandByBase list or is already queued.
	/// </summary>
	public bool Remove(StandByBase item)
    {
		foreach(DictionaryEntry standbyTable_item in standbyTable){
			if(standbyTable_item.Value is List<StandByBase>){
				List<StandByBase> standbyList = standbyTable_item.Value as List<StandByBase>;
				if(standbyList.Contains(item) && !destroyTable.Contains(item)){
					destroyTable.Add(item);
					return true;
				}
			}
		}
		
        return false;
    }
	
	/// <summary>
	/// Returns the first entry with that structureIndex under protocolType. Returns null when the
	/// key is missing or holds quest entries.
	/// </summary>
	public StandByBase Find(int protocolType, double structureIndex)
	{
		
		if(standbyTable.Contains(protocolType) && standbyTable[protocolType] is List<StandByBase>){
			List<StandByBase> standbyList = standbyTable[protocolType] as List<StandByBase>;
			foreach(StandByBase item in standbyList){
				if(item.structureIndex == structureIndex){
					return item;
				}
			}
		}
		
		return null;
	}

	public StandByBase Find(int protocolType, double structureIndex,int _Index)
	{
		
		if(standbyTable.Contains(protocolType) && standbyTable[protocolType] is List<StandByBase>){
			List<StandByBase> standbyList = standbyTable[protocolType] as List<StandByBase>;
			foreach(StandByBase item in standbyList){
				if(item.structureIndex == structureIndex){
					return item;
				}
			}
		}
		
		return null;
	}

	/// <summary>
	/// Quest entries count as duplicates only when questId, state and curCount all match, so the
	/// same quest and watcher state at another count is added as a separate entry. A key that
	/// already holds a StandByBase list makes this return false.
	/// </summary>
	public bool Add(StandByType _type, int protocolType,int questId,int watcherState,int curCount, Action<int,int,int> completeEvent, Action failEvent)
    {
		
		if(!standbyTable.Contains(protocolType)){
			List<QuestStandBy> standbyList = new List<QuestStandBy>();
			for(int i=0;i<standbyList.Count;i++){
				if(standbyList[i].questId == questId&&standbyList[i].state == watcherState){
					return false;
				}
			}
			standbyList.Add(new QuestStandBy(_type, protocolType,questId,watcherState,curCount,completeEvent, failEvent));
			standbyTable.Add(protocolType,standbyList);
			return true;
		}else{
			if(standbyTable[protocolType] is List<QuestStandBy>){
				List<QuestStandBy> standbyList = standbyTable[protocolType] as List<QuestStandBy>;
				for(int i=0;i<standbyList.Count;i++){
					if(standbyList[i].questId == questId&&standbyList[i].state == watcherState&&standbyList[i].curCount == curCount){
						return false;
					}
				}
				standbyList.Add(new QuestStandBy(_type, protocolType,questId,watcherState,curCount,completeEvent, failEvent));
				return true;
			}
		}
		
		return false;
    }

	public QuestStandBy FindByQuest(int protocolType, int questId,int watcherState,int curCount)
	{
		
		if(standbyTable.Contains(protocolType) && standbyTable[protocolType] is List<QuestStandBy>){
			List<QuestStandBy> standbyList = standbyTable[protocolType] as List<QuestStandBy>;
			foreach(QuestStandBy item in standbyList){
				if(item.questId == questId && item.state == watcherState && item.curCount == curCount){
					return item;
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Ignores curCount. Lists keep insertion order, so when several counts exist for one quest
	/// state, the oldest entry is returned.
	/// </summary>
	public QuestStandBy FindByQuest(int protocolType, int questId,int watcherState)
	{
		
		if(standbyTable.Contains(protocolType) && standbyTable[protocolType] is List<QuestStandBy>){
			List<QuestStandBy> standbyList = standbyTable[protocolType] as List<QuestStandBy>;
			foreach(QuestStandBy item in standbyList){
				if(item.questId == questId && item.state == watcherState){
					return item;
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Applies the same deferred removal as the StandByBase overload, but searches only quest
	/// lists. A null item returns false.
	/// </summary>
	public bool Remove(QuestStandBy item)
    {
		foreach(DictionaryEntry standbyTable_item in standbyTable){
			if(standbyTable_item.Value is List<QuestStandBy>){
				List<QuestStandBy> standbyList = standbyTable_item.Value as List<QuestStandBy>;
				if(standbyList.Contains(item) && item != null && !destroyTable.Contains(item)){
					destroyTable.Add(item);
					return true;
				}
			}
		}
		
        return false;
    }

	/// <summary>
	/// Runs FailEvent on every entry of each non-quest list but leaves the entries and keys in the
	/// table. Quest entries are not touched.
	/// </summary>
	public void Clear(){
		if(standbyTable != null){
			foreach(DictionaryEntry item in standbyTable){
				if(item.Value != null && !(item.Value is List<QuestStandBy>)){
					List<StandByBase> list = item.Value as List<StandByBase>;
					foreach(StandByBase standBy in list){
						standBy.FailEvent();
					}
				}
			}
		}
	}
}
