/*
 * Builds the land scene's objects (structures, workers, stamps, heroes and a gift marker) from the
 * player's own account data in the Main scene, or from the received friend-visit result when
 * visiting. Structures come from table prefabs and are parented under container objects that are
 * created on first use. MakeStructure stores the position of a buildingType 1 structure in
 * basePos, and MakeWorker falls back to that position, so such a structure should be made before
 * workers. Unfinished buildings become dummy objects with countdown timers; ReloadStructure later
 * refreshes a structure's farm state or replaces a finished dummy with the real structure through
 * MakeStructure.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static FriendProtocol;

public class LoadMgr : ManagerBase<LoadMgr>
{
	
	/// <summary>
	/// Upper bound for the tech level; CheckTech clamps to it and walks ground levels 1 through
	/// MaxTech-1.
	/// </summary>
	const int MaxTech = 6;

	/// <summary>
	/// Static, so it keeps its value across calls; it stays the zero vector until a structure with
	/// buildingType 1 has been made.
	/// </summary>
	static Vector3 basePos;
	
	public List<FriendHeroListResult> frList;
	
	List<GameObject> buildingObjList;
	
	/// <summary>
	/// Backing field for mBuildingObjs; finished structures, the drum and the gift object are
	/// parented under it, while dummies made in MakeStructure are not.
	/// </summary>
	GameObject buildingObjs;
	GameObject workerObjs;
	GameObject landMonObjs;
	
	
	/// <summary>
	/// Unity's overloaded == treats a destroyed GameObject as null, so a new container is made if
	/// the old one was destroyed, for example by a scene unload.
	/// </summary>
	public GameObject mBuildingObjs
	{
		get
		{
			if (buildingObjs == null)
			{
				buildingObjs = new GameObject("BuildingObjs");
			}
			
			return buildingObjs;
		}
	}
	
	public GameObject mWorkerObjs
	{
		get
		{
			if (workerObjs == null)
			{
				workerObjs = new GameObject("WorkerObjs");	
			}
			
			return workerObjs;
		}
	}
	
	public GameObject mLandMonObjs
	{
		get
		{
			if (landMonObjs == null)
			{
				landMonObjs = new GameObject("LandMonObjs");	
			}
			
			return landMonObjs;
		}
	}
	
	/// <summary>
	/// Swaps the generic "base01" entry for the tech-specific base entry; tech 3 gives key
	/// "base03". Tech comes from the account in Main and from the friend-visit result in any other
	/// scene. MakeStructure repeats this logic inline.
	/// </summary>
	TableInfo.StructureInfo searchBuildingInfoByTech(TableInfo.StructureInfo info, int tech)
	{
		if(info.keyString == "base01")
		{
			string tempKey = "base0";
			
			if(GlobalSceneController.instance.currentScene == SceneType.Main)
				tempKey += Singleton<UserInfo>.instance.account.tech;
			else
				tempKey += ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.tech;
			
			info = Singleton<TableInfo>.instance.GetStructureInfo(tempKey);
		}
		return info;
	}

	/// <summary>
	/// Returns null and logs when typeIndex is not in the table. The branch is chosen by key and
	/// time: a cloud_factory whose time is still at or after the timestamp is built for real and
	/// wired up; old_drum gets its own setup; any other structure whose time has been reached is
	/// built in full; otherwise a dummy placeholder with a build timer is made.
	/// </summary>
	public StructureBase MakeStructure(int typeIndex, Vector3 vPos, int time, long index, int tech)
	{
		if (Singleton<TableInfo>.instance.structureInfoTable.ContainsKey(typeIndex))
		{
			TableInfo.StructureInfo structureInfo = Singleton<TableInfo>.instance.structureInfoTable[typeIndex];
			
			string infokey = string.Empty;
			if(structureInfo.keyString == "base01")
			{
				infokey = "base0";
				
				if(GlobalSceneController.instance.currentScene == SceneType.Main)
					infokey += Singleton<UserInfo>.instance.account.tech;
				else
					infokey += ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.tech;
				
				structureInfo = Singleton<TableInfo>.instance.GetStructureInfo(infokey);
			}
			
			// Remembers where the base structure stands so MakeWorker can spawn workers there.
			if (structureInfo.buildingType == 1)
				basePos = vPos;
			
			// An unfinished cloud factory is still instantiated as a real structure rather than a
			// dummy, then handed to FactoryController.
			if (structureInfo.keyString == "cloud_factory" && Singleton<UserInfo>.instance.timestamp <= time)
			{
				StructureBase fObj = Singleton<ResourceMgr>.instance.LoadFromTable<StructureBase>(structureInfo.keyString);
				// Raised 0.04 units on y above vPos; the other branches use the same offset.
				StructureBase structure = UnityEngine.Object.Instantiate(fObj, vPos + new Vector3(0f, 0.04f, 0f), fObj.transform.rotation) as StructureBase;				
				
				structure.tag = "build";
				
				CloudController factoryS = structure.GetComponent<CloudController>();
				if (factoryS != null)
				{
					FactoryController(factoryS, structureInfo, index, time, structure.gameObject);
				}
				StructureController strCon = structure.GetComponent<StructureController>();
				structure.mBldgIdx = index;
				if (strCon != null)
				{
					strCon.structureInfo = structureInfo;
					strCon.InfoKeyString = string.Empty;
				}
				
				structure.transform.parent	= mBuildingObjs.transform;

				return structure;
			}
			else if (structureInfo.keyString == "old_drum")
			{
				// Any existing OldDrum spot is removed first and re-added only in AnotherLand when
				// the visitor has not signed and fewer than 8 signs exist.
				ManagerBase<SpotMgr>.instance.Remove(ESpotType.OldDrum);
				GameObject fObj = Singleton<ResourceMgr>.instance.LoadFromTable(structureInfo.keyString) as GameObject;
				GameObject structure = UnityEngine.Object.Instantiate(fObj, vPos + new Vector3(0f, 0.04f, 0f), fObj.transform.rotation) as GameObject;
				// Overwrites the position with the prefab's own position, so vPos and the offset
				// have no effect for the drum.
				structure.transform.position = fObj.transform.position;
				structure.tag = "Sign";
				structure.transform.parent = LoadMgr.instance.mBuildingObjs.transform;
				
				DrumController drumCon = structure.GetComponent<DrumController>();
				if (drumCon != null)
				{
					drumCon.ClearSign();
					drumCon.structureInfo = structureInfo;
					drumCon.mBldgIdx = index;
					// Runs after the drum's signs are cleared and its index is set, so the stored
					// stamps are added again through LandMgr's index lookup.
					MakeStamp();
					
					if (!drumCon.HasSign(Singleton<UserInfo>.instance.account.uidx) && drumCon.GetSignCount() < 8 && GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
						ManagerBase<SpotMgr>.instance.Add(ESpotType.OldDrum, structure);
				}
				
				// A reached time opens the drum. Otherwise the timer gets dMainTime - (time -
				// 86400); with dMainTime 1000 and time 1500 that is 1000 - (1500 - 86400) = 85900.
				if (Singleton<UserInfo>.instance.timestamp >= time)
				{
					drumCon.SetToggleMode(DrumController.ToggleMode.Open);
				}
				else
				{
					drumCon.SetToggleMode(DrumController.ToggleMode.Immediately);
					
					Debug.Log(GetLimitedTime(time, 86400));
					drumCon.timer.CalcTime(GetLimitedTime(time, 86400));
				}
			}
			else if(Singleton<UserInfo>.instance.timestamp >= time)
			{
				StructureBase fObj = Singleton<ResourceMgr>.instance.LoadFromTable<StructureBase>(structureInfo.keyString);
				StructureBase structure = UnityEngine.Object.Instantiate(fObj, vPos + new Vector3(0f, 0.04f, 0f), fObj.transform.rotation) as StructureBase;				
				
				StructureController strCon = structure as StructureController;
				// Ready cloud factories and social_candypang_001 get factory wiring through
				// strCon.cloudCon.
				if(structureInfo.keyString == "cloud_factory" || structureInfo.keyString ==  "social_candypang_001")
				{
					structure.tag = "Sign";
					
					CloudController factoryS = strCon.cloudCon;
					if (factoryS != null)
					{
						FactoryController(factoryS, structureInfo, index, time, structure.gameObject);
					}
				}
				
				// Chests on a friend's land become Treasure spots; once CheckLimitAction reports
				// true, the chest effect is hidden.
				if(structureInfo.keyString == "chest01" && GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
				{
					ManagerBase<SpotMgr>.instance.Add(ESpotType.Treasure, structure.gameObject);
					
					if(ManagerBase<SpotMgr>.instance.CheckLimitAction(ESpotType.Treasure))
					{
						TreasureChest chest = strCon.chest;
						if(chest != null)
						{
							chest.HideEffect();
						}
					}
					
				}				
				// Three fishing-hole grid points get fixed heights. The exact float comparison of
				// x and z means only those exact coordinates match; others keep the 0.04 offset.
				if(structureInfo.keyString == "fishinghole")
				{
					if(vPos.x == 43 && vPos.z == -33)
					{
						structure.transform.position = new Vector3(vPos.x,-0.9197205f,vPos.z);
					}
					else if(vPos.x == 42 && vPos.z == -22)
					{
						structure.transform.position = new Vector3(vPos.x,-4.456143f,vPos.z);
					}
					else if(vPos.x == 38 && vPos.z == -48)
					{
						structure.transform.position = new Vector3(vPos.x,-3.357202f,vPos.z);
					}
				}
				
				// This tag replaces the Sign tag set above unless the type is Stamp.
				if(structureInfo.type == TableInfo.StructureType.DecoObject)
				{
					structure.tag = "Decoration";
				}
				else if(structureInfo.type == TableInfo.StructureType.Stamp)
				{
					structure.tag = "Sign";
				}
				else
				{
					structure.tag = "build";
				}
				
				// Copies the y of the first scene object "Artifact1" to "Artifact7" whose x and z
				// exactly equal the structure's.
				if(structureInfo.keyString == "artifact")
				{
					for (int i = 0 ; i < 7 ; i ++)
					{
						GameObject artifact = GameObject.Find("Artifact" + (i + 1).ToString());
						if(artifact != null)
						{
							if (artifact.transform.position.x == structure.transform.position.x)
							{
								if (artifact.transform.position.z == structure.transform.position.z)
								{
									structure.transform.position = new Vector3(structure.transform.position.x, artifact.transform.position.y, structure.transform.position.z);
									break;
								}
							}
						}
					}
				}
				
				structure.mBldgIdx = index;
				if (structure != null)
				{					
					if (strCon != null)
					{
						strCon.structureInfo = structureInfo;
						strCon.InfoKeyString = string.Empty;
						
						// A base structure in the Main scene is registered with LandMgr as the
						// main castle.
						if(structureInfo.keyString.StartsWith("base0") && GlobalSceneController.instance.currentScene == SceneType.Main)
						{
							ManagerBase<LandMgr>.instance.MainCastleStrCon = strCon;
						}
					}
					
					// New farm structures start in SELECTPLANT state.
					FarmInfo farmInfo = strCon.farmInfo;
					if(farmInfo != null)
					{
						farmInfo.SetState(FarmBase.EPlantsState.SELECTPLANT);
					}
					
					// Matches keys that contain "board" and are longer than five characters, such
					// as "board01"; the plain key "board" is excluded.
					if(structureInfo.keyString.Contains("board")
					   && structureInfo.keyString.Length > ("board").Length)
					{
						
						BoardInfo boardInfo = structure.GetComponent<BoardInfo>();
						if(boardInfo != null)
						{
							boardInfo.UniqueIndex = index;
							if(boardInfo.boardTooltip == null)
							{
								boardInfo.boardTooltip = BoardTooltipPage.Create(structure.gameObject, boardInfo.backgroundType);
							}
							
							// Every stored message with this building index is applied in turn, so
							// the last match sets the tooltip text.
							for(int i=0; i < Singleton<UserInfo>.instance.boardMsgInfo.Count; i++)
							{
								if(structure.mBldgIdx == Singleton<UserInfo>.instance.boardMsgInfo[i].idx)
								{
									boardInfo.boardTooltip.SetTooltipText(Singleton<UserInfo>.instance.boardMsgInfo[i].text);
								}
							}
						}
					}
					
					structure.transform.parent = mBuildingObjs.transform;

					return structure;
				}
			}
			else
			{
				//Create Factory DummyObject
				StructureBase fObj = Singleton<ResourceMgr>.instance.LoadFromTable<StructureBase>(structureInfo.keyString);
				// The dummy comes from LandMgr.MakeDummyObj and is not parented under
				// mBuildingObjs here.
				StructureBase structure = LandMgr.instance.MakeDummyObj(fObj, structureInfo) as StructureBase;
				structure.transform.position = vPos + new Vector3(0f, 0.04f, 0f);
				DummyInfo dummyCon = structure as DummyInfo;
				dummyCon.structureInfo = structureInfo;
				dummyCon.mBldgIdx = index;
				
				if (dummyCon != null)
				{
					// GetLimitedTime gives dMainTime minus the start time; with dMainTime 1000,
					// time 1300 and buildTime 600 this is 1000 - (1300 - 600) = 300.
					double buildTime = GetLimitedTime(time, structureInfo.buildTime);
					
					dummyCon.timer = new CustomTimer((int)structureInfo.buildTime);
					dummyCon.timer.CalcTime(buildTime);
					
					if (LandWorkerMgr.instance.IsPopWorker(structure.gameObject))
					{
						LandWorkerMgr.instance.PopWork(structure.gameObject);
					}
				}
				
				return structure;
			}
		}
		else
		{
			Debug.Log("Don't contain " + typeIndex);
		}
		
		return null;
	}
	
	/// <summary>
	/// Copies the table info, index and time (as reuseTime) onto the sign component. In AnotherLand
	/// it requests the stamp list through LandMgr.SendStampList. On success it hides the indicator,
	/// re-enables picking, refreshes the signs and adds a CloudStamp spot if the visitor has not
	/// signed, fewer than 16 signs exist and reuseTime is before the timestamp. The failure
	/// callback does nothing.
	/// </summary>
	public void FactoryController(SignBase dCon, TableInfo.StructureInfo info, long index, int time, GameObject obj)
	{
		if (dCon != null)
		{
			dCon.structureInfo = info;
			dCon.mBldgIdx = index;
			dCon.reuseTime = time;
			
			if(GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
			{
				LandMgr.instance.SendStampList(obj, () => {
					// The scene is checked again because the callback runs after the request, when
					// the scene may have changed.
					if(GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
					{
						// Unity's overloaded == also catches a component destroyed while the
						// request was pending.
						if (dCon == null)
							return;
						
						EZGUIController.instance.IsIndiCator (false);
						PickController.instance.enabled = true;
						
						dCon.RefreshSign();
						if (!dCon.HasSign(Singleton<UserInfo>.instance.account.uidx) && dCon.GetSignCount() < 16 && dCon.reuseTime < Singleton<UserInfo>.instance.timestamp)
						{
							ManagerBase<SpotMgr>.instance.Add(ESpotType.CloudStamp, obj);
						}
					}
				}, () => {});
			}
		}
	}
	
	/// <summary>
	/// Levels below tech are upgraded and the rest are passed false. With tech 3, levels 1 and 2
	/// are upgraded and 3 to 5 are not; with tech 0 or 1, none are.
	/// </summary>
	public void CheckTech()
	{
		int tech = 0;
		
		if(GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
		{
			tech = ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.tech;	
		}
		else
		{
			tech = Singleton<UserInfo>.instance.account.tech;
		}
		
		if (tech > MaxTech) //Max Tech
			tech = MaxTech;
		
		for (int i = 1 ; i < MaxTech ; i ++)
		{
			if (i < tech)
				LandMgr.instance.UpgradeGround(i);
			else
				LandMgr.instance.UpgradeGround(i, false);
		}
	}

	/// <summary>
	/// Each of count workers tries up to three random positions within the adjusted bound and uses
	/// the first one that does not collide; after three collisions it spawns at basePos.
	/// </summary>
	public void MakeWorker(int type, int count)
	{
		for (int j = 0 ; j < count ; j ++)
		{
			bool bSuccessCreateWorkerAroundBase = false;
			
			for(int i = 0; i < 3; ++i)
			{
				Vector3 worldPos = RandomPatrolMgr.instance.MakeRandomPos(0, RandomPatrolMgr.instance.GetAdjustBound());
				bool bCollider = LandMgr.instance.IsCollide(worldPos);		
				
				if(!bCollider)
				{
					GameObject worker = LandMgr.instance.MakeWorker(worldPos, type);
					worker.transform.parent	= mWorkerObjs.transform;
					
					bSuccessCreateWorkerAroundBase = true;
					break;
				}
			}
			
			if(!bSuccessCreateWorkerAroundBase)
			{
				GameObject worker = LandMgr.instance.MakeWorker(basePos, type);
				worker.transform.parent	= mWorkerObjs.transform;
			}
		}
	}
	
	/// <summary>
	/// The stamp source depends on the scene; any scene other than Main or AnotherLand, or a null
	/// list, adds nothing.
	/// </summary>
	public void MakeStamp()
	{
		if (GlobalSceneController.instance.currentScene == SceneType.Main)
		{
			if (Singleton<UserInfo>.instance.stamp != null)
			{
				int cnt = Singleton<UserInfo>.instance.stamp.Count; 
				
				for (int i = 0 ; i < cnt ; i ++ )
				{
					MakeStamp(Singleton<UserInfo>.instance.stamp[i].Key, Singleton<UserInfo>.instance.stamp[i].Value);
				}
			}
		}
		else if(GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
		{
			List<KeyValuePair<long, SignBase.SignInfo>> stamp = ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.stamp;
			
			if(stamp != null)
			{
				int cnt = stamp.Count; 
				for(int i = 0; i < cnt; i++)
				{
					MakeStamp(stamp[i].Key, stamp[i].Value);
				}
			}
		}
	}
	
	/// <summary>
	/// A building index with no sign object found is skipped.
	/// </summary>
	void MakeStamp(long bldgIdx, SignBase.SignInfo signInfo)
	{
		GameObject objStamp = LandMgr.instance.GetSignObjFromIndex(bldgIdx);
		if (objStamp != null)
		{
			SignBase signCon = objStamp.GetComponent<SignBase>();
			
			signCon.AddSign(signInfo);
		}
	}
	
	/// <summary>
	/// Loading progress goes from 0.2 to 0.3 across the worker entries; four entries give 0.225,
	/// 0.25, 0.275 and 0.3. An empty list jumps straight to 0.3, while a null Main list leaves
	/// progress at 0.2.
	/// </summary>
	public void MakeWorker()
	{
		EZGUIController.instance.SetLoadingProgress(0.2f);
		
		float runProgerss = 1f;
		if (GlobalSceneController.instance.currentScene == SceneType.Main)
		{
			if (Singleton<UserInfo>.instance.workers != null && Singleton<UserInfo>.instance.workers.Count == 0)
			{
				EZGUIController.instance.SetLoadingProgress(0.3f);
				Debug.Log("Worker is null");
				return;
			}
			
			if (Singleton<UserInfo>.instance.workers != null)
			{
				foreach(UserInfo.WorkerInfo info in Singleton<UserInfo>.instance.workers)
				{
					EZGUIController.instance.SetLoadingProgress(0.2f + (0.1f / Singleton<UserInfo>.instance.workers.Count) * runProgerss);
					
					MakeWorker(info.type, info.count);
					runProgerss++;
				}
			}
		}
		else if(GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
		{
			// A friend index of 0 or an empty worker list ends loading at 0.3 with no workers.
			if (ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.fIdx == 0 ||
			 ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.workers.Count == 0)
			{
				EZGUIController.instance.SetLoadingProgress(0.3f);
				return;
			}
			
			List<UserInfo.WorkerInfo> friendWorkersInfo = ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.workers;
			for (int i = 0 ; i < friendWorkersInfo.Count ; i ++)
			{
				EZGUIController.instance.SetLoadingProgress(0.2f + (0.1f / friendWorkersInfo.Count) * (i + 1));
				
				MakeWorker(friendWorkersInfo[i].type, friendWorkersInfo[i].count);
			}
		}
	}
	
	/// <summary>
	/// Returns dMainTime - (destTime - buildTime), measured from the moment the build started;
	/// destTime 1300, buildTime 600 and dMainTime 1000 give 300.
	/// </summary>
	public double GetLimitedTime(double destTime, double buildTime)
	{
		double remainTime = LandMgr.instance.dMainTime - (destTime - buildTime);

		return remainTime;
	}
	
	/// <summary>
	/// Only the Main scene creates heroes; the AnotherLand branch does nothing.
	/// </summary>
	public void MakeHero()
	{
		if (GlobalSceneController.instance.currentScene == SceneType.Main)
		{
			if (Singleton<UserInfo>.instance.heros == null || Singleton<UserInfo>.instance.heros.Count == 0)
			{
				Debug.Log("LoadMgr MakeProduct() : hero is null!!!");
				return;
			}
			
			for(int i=0; i < Singleton<UserInfo>.instance.heros.Count; i++)
			{
				GameObject hero = LandMgr.instance.CreateHero(Singleton<UserInfo>.instance.heros[i].type, false);
				
				UserInfo.HeroInfo tempHeroInfo = Singleton<UserInfo>.instance.heros[i];
				tempHeroInfo.obj = hero;
				// Insert at i followed by RemoveAt(i+1) writes the updated entry back in place of
				// the old one, keeping the list order and count.
				Singleton<UserInfo>.instance.heros.Insert(i, tempHeroInfo);
				Singleton<UserInfo>.instance.heros.RemoveAt(i+1);
				
				// Hero i gets layer 10+i, so each hero has its own layer for its camera.
				TempUtil.SetLayerWithChildren(hero, 10 + i);
				
				BattleActor cHero = hero.GetComponent<BattleActor>();
				
				if (cHero != null)
				{
					cHero.HideAllParts();
					cHero.ChangeParts(tempHeroInfo.weaponType);
					cHero.ChangeParts(tempHeroInfo.armorType);
					cHero.ChangeParts(tempHeroInfo.helmetType);	
				}
				
				LandMgr.instance.AddHeroCamera(hero, (CharClass)((int)tempHeroInfo.type));
			}
		}
		else if(GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
		{
		}
	}
	
	/// <summary>
	/// Only in Main with hasGift: places the gift at (12, 0, -42) with a 45 degree yaw and scale 2,
	/// then attaches an exclamation popup whose sprite starts at pixel (3, 4) * 64 = (192, 256).
	/// </summary>
	public void MakeRecieveGiftObject()
	{
		if (GlobalSceneController.instance.currentScene != SceneType.Main)
			return;
		
		if (Singleton<UserInfo>.instance.hasGift)
		{
			GameObject giftObj = UnityEngine.Object.Instantiate(Singleton<ResourceMgr>.instance.Load("Prefab/building_event_gift_001"), 
				new Vector3(12, 0f, -42f), Quaternion.Euler(new Vector3(0, 45, 0))) as GameObject;
			
			
			giftObj.transform.localScale = new Vector3(2, 2, 2);
			giftObj.transform.parent = mBuildingObjs.transform;
			
			
			StructureController strCon = giftObj.GetComponent<StructureController>();
			
			
			GUIControllerBase giftMark = ManagerBase<GUIControlMgr>.instance.AddAttachObj("UI_Prefab/ShipPopup", strCon, ATTACHTYPE.Exclamation) as GUIControllerBase;
			giftMark.transform.parent = giftObj.transform;
			
			SimpleSprite sp = giftMark.transform.FindChild("harvestImage").GetComponent<SimpleSprite>();
			sp.SetLowerLeftPixel(new Vector2(3, 4)*64);
		}
		else
			Debug.Log("Doesn't have anygift");
	}
	
	/// <summary>
	/// Does nothing when the named scene object or its PopCon is absent.
	/// </summary>
	public void MakeBoardNewMark()
	{
		GameObject boardObj = GameObject.Find("building_base_guest_001");
		if(boardObj != null)
		{
			PopCon boardCon = boardObj.transform.GetComponent<PopCon>();
			if (boardCon != null)
			{
				boardCon.CreateMark();
			}
		}
	}
	
	/// <summary>
	/// Looks up the object by building index. A real structure gets its player tooltip rebuilt and
	/// its farm refreshed; a dummy whose buildCompleteTime is at or before dMainTime is destroyed
	/// and rebuilt through MakeStructure. Returns null on every path.
	/// </summary>
	public GameObject ReloadStructure(long bldgIdx, int buildCompleteTime, long fIdx, int plantIdx, long plantCompleteTime, long plantDecayTime, int ranchIdx, long ranchCompleteTime, long ranchDecayTime, string frinedNickName, long randdomProudctIndex)
	{	
		Debug.Log("ReloadStructure");
		
		GameObject dummyObjectObj = LandMgr.instance.GetObjectFromIndex(bldgIdx);
		
		if (dummyObjectObj != null)
		{
			StructureController strCon = dummyObjectObj.GetComponent<StructureController>();
			if (strCon != null)
			{
				if(strCon.playerTooltip != null)
				{
					UnityEngine.Object.DestroyImmediate(strCon.playerTooltip.gameObject);
				}
				
				// The tooltip is created only for a positive friend index with a non-empty
				// nickname; the old one is destroyed first either way.
				if(fIdx > 0 && frinedNickName != string.Empty)
				{
					strCon.playerTooltip = ManagerBase<GUIControlMgr>.instance.CreatePlayerTooltip(strCon, fIdx, frinedNickName);
				}

				TableInfo.StructureInfo info = strCon.structureInfo;
				
				Vector3 vPos = dummyObjectObj.transform.position;
				vPos.y = 0;
				
				if (strCon.mBldgIdx > 0)
				{
					Singleton<ResourceMgr>.instance.LoadFromTable(info.keyString);
					
					int plantIndex = 0;
					long endTime = 0;
					long decayTime = 0;
					
					// Order of preference: plant index, then ranch index, then ranch times, then
					// plant times. With plantIdx 0 and ranchIdx 5, the ranch index and ranch times
					// are used.
					if (plantIdx > 0)
					{
						plantIndex = plantIdx;
						endTime = plantCompleteTime;
						decayTime = plantDecayTime;
					}
					else if (ranchIdx > 0)
					{
						plantIndex = ranchIdx;
						endTime = ranchCompleteTime;
						decayTime = ranchDecayTime;
					}
					else if (ranchCompleteTime != 0)
					{
						endTime = ranchCompleteTime;
						decayTime = ranchDecayTime;
					}
					else if(plantCompleteTime != 0)
					{
						endTime = plantCompleteTime;
						decayTime = plantDecayTime;
					}
					
					FarmInfo farmInfo = dummyObjectObj.GetComponent<FarmInfo>();
					if (farmInfo != null)
					{
						farmInfo.Refresh(plantIndex, (double)endTime, (double)decayTime);
						
						if(randdomProudctIndex != 0 && farmInfo as RubyFarmInfo)
						{
							RubyFarmInfo rubyinfo = farmInfo as RubyFarmInfo;
							Debug.Log("RubyFarmInfo info = farmInfo as RubyFarmInfo; productIdx = " + plantIndex);
							rubyinfo.InitRuby(randdomProudctIndex);
						}
					}
				}
			}
			else
			{
				DummyInfo dObj = dummyObjectObj.GetComponent<DummyInfo>();
				
				if (dObj != null)
				{
					double localTime = LandMgr.instance.dMainTime;
					
					if (buildCompleteTime <= localTime)
					{
						TableInfo.StructureInfo info = dObj.structureInfo;
						Vector3 vPos = dummyObjectObj.transform.position;
						// Unity's Destroy is deferred to the end of the frame, so the dummy and
						// the new structure both exist until then.
						UnityEngine.Object.Destroy(dummyObjectObj);
						
						// The info's buildingType is passed as the table index for the new
						// structure.
						StructureBase structure = MakeStructure(info.buildingType, vPos, buildCompleteTime, dObj.mBldgIdx, 0);
						
						if(fIdx > 0 && frinedNickName != string.Empty)
						{
							ManagerBase<GUIControlMgr>.instance.CreatePlayerTooltip(structure, fIdx, frinedNickName);
						}
					}
				}
			}
		}
		
		return null;
	}
}
