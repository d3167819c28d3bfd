/*
 * Places and removes marker icons over game objects, keeping one Hashtable per spot type that maps
 * each target GameObject to its spawned marker. Add picks a prefab path and a motion for the type,
 * attaches the marker through GUIControlMgr and records the pair. Remove destroys markers and,
 * once a type's action limit is reached, clears every marker of that type. The per-type action
 * counters live in the friend-visit result held by ProtocolMgr, so the count and limit methods
 * read and write that shared state rather than fields of this class.
 */
using UnityEngine;
using System;
using System.Collections;

public class SpotMgr : ManagerBase<SpotMgr> {
	/// <summary>
	/// Indexed by (int)ESpotType, so every type used must be below ESpotType.Count. The constructor
	/// replaces this array and fills each slot with an empty table.
	/// </summary>
	public Hashtable[]			spotList = new Hashtable[(int)ESpotType.Count];
	/// <summary>
	/// Add skips its standby check for the building whose mBldgIdx equals this value.
	/// </summary>
	public long					mBuildUidx = -1;
	
	public SpotMgr()
	{
		spotList = new Hashtable[(int)ESpotType.Count];
		
		for(int i = 0; i < spotList.Length; ++i)
		{
			spotList[i] = new Hashtable();
		}
	}
	
	public void Add(ESpotType spotType, GameObject obj)
	{
		// Every type except Etc needs the friend-visit info.both value to be at least 1. Etc
		// markers pass this guard regardless.
		if(spotType != ESpotType.Etc && ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.both < 1)
		{
			return;
		}

		if(obj == null) return;
		int index = (int)spotType;
		
		// In the AnotherLand scene, a Frost marker is skipped for objects carrying
		// RandAutoFarmInfo, and any type whose action limit is reached gets no marker.
		if(GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
		{
			if(spotType == ESpotType.Frost && obj.GetComponent<RandAutoFarmInfo>() != null) return;
			
			if(CheckLimitAction(spotType)) return;
		}

		// An object that already has a marker of this type is left alone, so repeated Add calls
		// don't stack markers.
		if(spotList[index].Contains(obj) == false)
		{
			string path; SpotControllPage.MoveType moveType;
			switch(spotType)
			{
			case ESpotType.Revival:
				path = ResourceMgr.uiSpotPath + "RevivalSpot";
				moveType = SpotControllPage.MoveType.Heartbeat;
				break;
				
			case ESpotType.Frost:
				path = ResourceMgr.uiSpotPath + "HeartSpot";
				moveType = SpotControllPage.MoveType.Heartbeat;
				break;
				
			case ESpotType.Stamp:
				path = ResourceMgr.uiSpotPath + "HeartSpot";
				moveType = SpotControllPage.MoveType.Heartbeat;
				break;
				
			case ESpotType.Treasure:
				path = ResourceMgr.uiSpotPath + "LottoSpot";
				moveType = SpotControllPage.MoveType.Heartbeat;
				break;
				
			case ESpotType.OldDrum:

                path = ResourceMgr.uiSpotPath + "OldDrumSpot";
                moveType = SpotControllPage.MoveType.Heartbeat;
				break;
					
			case ESpotType.TimeLeap:
			case ESpotType.CloudStamp:
					path = ResourceMgr.uiSpotPath + "CloudSpot";
				moveType = SpotControllPage.MoveType.Heartbeat;
				break;
				
   			case ESpotType.Alba:
					path = ResourceMgr.uiSpotPath + "AlbaSpot";
				moveType = SpotControllPage.MoveType.Heartbeat;
				break;
				
			// Immediately never gets a marker, and the early return leaves spotList unchanged.
			case ESpotType.Immediately:
				return;
				
			// Etc, and any type without its own case, falls back to the quest help marker with
			// vertical motion.
			default:
				path = ResourceMgr.uiQuestPath + "HelpSpot";
				moveType = SpotControllPage.MoveType.Vertical;
				break;
			}
				
			StructureBase	controller = obj.GetComponent<StructureBase>();
			SignBase		board = obj.GetComponent<SignBase>();
			// target stays null when the object has neither StructureBase nor SignBase, but the
			// marker is still attached.
			MonoBehaviour	target = null;
			
			if(controller != null)
			{
				// A building with a pending standby entry, as found by SpotStandByCheck, gets no
				// marker unless it is the building recorded in mBuildUidx.
				if(controller.mBldgIdx != mBuildUidx && SpotStandByCheck(spotType, controller.mBldgIdx))
				{
					return;
				}
				target =  controller;
			}
			
			else if(board != null)
			{
				target = board;
			}

			GUIControllerBase spot = ManagerBase<GUIControlMgr>.instance.AddAttachObj(path, target, ATTACHTYPE.Exclamation);
			SpotControllPage page = spot.GetComponent<SpotControllPage>();

			// A StructureController keeps a reference to its page and GameInfo.CheckMainCamerView
			// handles it. Any other target has its page enabled directly.
			if(controller is StructureController)
			{
				StructureController target_controller = controller as StructureController;
				target_controller.spot = page;
				Singleton<GameInfo>.instance.CheckMainCamerView(target_controller,target_controller.spot);
			}
			else page.enabled = true;

			// Every marker gets destY 30 and speed 80; only moveType varies by spot type.
			page.destY			= 30.0f;
			page.speed			= 80.0f;
			page.moveType		= moveType;
			
			spotList[index].Add(obj, spot.gameObject);
		}
	}
	
	/// <summary>
	/// Only Revival and Frost map to a standby protocol. For every other type standByBase stays
	/// null and the result is false. True means StandByMgr holds a pending entry for that building.
	/// </summary>
	private bool SpotStandByCheck(ESpotType spotType, long buildUidx)
	{
		StandByBase standByBase = null;
		
		switch(spotType)
		{
		case ESpotType.Revival:
			standByBase = ManagerBase<StandByMgr>.instance.Find((int)Op.BLDG_RESURRECTION, buildUidx);
			break;
		case ESpotType.Frost:
			standByBase = ManagerBase<StandByMgr>.instance.Find((int)Op.DELAYED_RESOURCES_REQ, buildUidx);
			break;
		}
		
		if(standByBase == null)
		{
			return false;
		}
		
		return true;
	}

	public void Remove(ESpotType spotType, GameObject obj) {
		int index = (int)spotType;
		
		// An object without a marker of this type is ignored. Otherwise the marker is destroyed
		// and the pair forgotten, and if the type has hit its limit, every remaining marker of
		// that type is removed too.
		if(spotList[index].Contains(obj))
		{
			GameObject spot = spotList[index][obj] as GameObject;
			
			GameObject.Destroy(spot);
			
			
			spotList[index].Remove(obj);
			
			if(CheckLimitAction(spotType))
			{
				Remove(spotType);
			}
		}
	}
	
	public void Remove(ESpotType spotType)
	{
		int index = (int)spotType;
		
		if(spotList[index].Count > 0)
		{
			// Markers are destroyed while enumerating and the table is cleared only afterwards,
			// because removing keys inside the foreach would invalidate the enumerator.
			foreach(DictionaryEntry item in spotList[index])
			{
				GameObject.Destroy(item.Value as GameObject);
			}
			
			spotList[index].Clear();
		}
	}
	
	public void RemoveAll()
	{
		for(int i = 0; i < (int)ESpotType.Count; ++i)
		{
			Remove((ESpotType)i);
		}
	}
	
	public void AddCount(ESpotType spotType)
	{
		// The counters are stored in the received friend-visit result's actionCountList, indexed
		// by (int)spotType, not in this class.
		++ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.actionCountList[(int)spotType];
	}
	
	public void RemoveCount(ESpotType spotType)
	{
		--ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.actionCountList[(int)spotType];
	}
	
	public int GetCount(ESpotType spotType)
	{
		return ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.actionCountList[(int)spotType];
	}
	
	public bool CheckLimitAction(ESpotType spotType)
	{
		// Without info.both of at least 1, every type counts as limited. Frost and Revival allow
		// counts up to 1, so a count of 2 returns true. Stamp, Treasure and TimeLeap allow only 0,
		// and Alba allows up to the user's total Alba maximum. Any other type is never limited by
		// its count.
		if(ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.both < 1) return true;
		int count = GetCount(spotType);
		
		if((spotType == ESpotType.Frost && count > 1) ||
			(spotType == ESpotType.Revival && count > 1) ||
			(spotType == ESpotType.Stamp && count > 0) ||
			(spotType == ESpotType.Treasure && count > 0) ||
			(spotType == ESpotType.TimeLeap && count > 0) ||
			(spotType == ESpotType.Alba && count > Singleton<UserInfo>.instance.GetMyTotalAlbaMaxCount()))
		{
			return true;
		}
		
		return false;
	}
	
	public bool HasSpot(ESpotType spotType, GameObject obj)
	{
		// The length check makes a type at or beyond the array length return false instead of
		// throwing.
		if(spotList.Length > (int)spotType &&
			spotList[(int)spotType].Contains(obj))
		{
			return true;
		}
		
		return false;
	}
}
