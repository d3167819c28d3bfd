/*
 * Runs the hero, worker and building actions for the land scene. Heroes are built from table data
 * with class-specific components, upgraded against gold, banished, and given a portrait camera.
 * Most building and worker actions pair a success callback with an undo callback in a StandByBase,
 * register it with StandByMgr, and send the protocol request only when that registration returns
 * true. Local state such as build counts, inventory items, tags and worker counts is often changed
 * before the server answers. The undo callbacks reverse those changes on failure.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public partial class LandMgr : ManagerBase<LandMgr>{

	/// <summary>
	/// Builds a hero from the heroDataInfoTable row at index. It returns null when the index is not
	/// in the table or the class has no case. A new hero gets its PickableMover disabled and stays
	/// in its initial state, while any other hero is sent to Patrol.
	/// </summary>
	public GameObject CreateHero(int index, bool isNew) {
		if (Singleton<TableInfo>.instance.heroDataInfoTable.Contains(index) == true) {
			TableInfo.HeroDataInfo heroData = Singleton<TableInfo>.instance.heroDataInfoTable[index] as TableInfo.HeroDataInfo;
			
			CharClass type = (CharClass)heroData.typeIndex;
			string prefabPath = "Prefab/";

			// The prefab is loaded from "Prefab/" plus the resource name CommonData gives for the
			// class, then instantiated.
			GameObject rsltObj = UnityEngine.Object.Instantiate(Singleton<ResourceMgr>.instance.Load(prefabPath + CommonData.GetVikingResourceName(type))) as GameObject;
			rsltObj.tag = "hero";
			rsltObj.name = heroData.name;

			rsltObj.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
			
			// Bounds on skinned meshes keep updating while the hero is off camera, so it is not
			// culled by stale bounds while animating.
			SkinnedMeshRenderer[] smsRenders = rsltObj.GetComponentsInChildren<SkinnedMeshRenderer>(); 
			foreach(SkinnedMeshRenderer smc in smsRenders){
				smc.updateWhenOffscreen = true;
			}
			
			PawnBaseData pawn;
			BaseActor actor;
			
			// Each class gets a matching data and actor component pair, which later code reaches
			// only through the PawnBaseData and BaseActor types.
			switch (type){
			case CharClass.Warrior:
				#region WARRIOR
				pawn = rsltObj.AddComponent<WarriorData>();
				actor = rsltObj.AddComponent<WarriorActor>();
				#endregion
				break;
				
			case CharClass.Archer:
				#region ARCHER
				pawn = rsltObj.AddComponent<ArcherData>();
				actor = rsltObj.AddComponent<ArcherActor>();
				#endregion
				break;
				
			case CharClass.Wizard:
				#region WIZARD
				pawn = rsltObj.AddComponent<WizardData>();
				actor = rsltObj.AddComponent<WizardActor>();
				#endregion
				break;
				
			case CharClass.Sorcerer:
				#region SORCERER
				pawn = rsltObj.AddComponent<SorceressData>();
				actor = rsltObj.AddComponent<SorceressActor>();
				#endregion
				break;
				
			case CharClass.Berserker:
				#region BERSERKER
				pawn = rsltObj.AddComponent<BerserkerData>();
				actor = rsltObj.AddComponent<BerserkerActor>();
				#endregion
				break;
				
			default:
				#region Default;
				// The warrior components are still attached to the spawned object before the
				// method logs and returns null.
				pawn = rsltObj.AddComponent<WarriorData>();
				actor = rsltObj.AddComponent<WarriorActor>();
				Debug.LogError("LandMgr CreateHero() : Wrong Hero Class!!! " + type);
				return null;
				#endregion
			}
			
			if (pawn != null && actor != null){
				pawn.SetCharClass(type);
				pawn.Init(rsltObj);
				
				pawn.hasRigidbody = false;
				Vector3 rsltPos = new Vector3(12, 1, -36);
				
				// Clamp keeps damage at 1 or more: a table damage of 0 becomes 1, and 5 stays 5.
				pawn.damage = Mathf.Clamp(heroData.damage, 1, heroData.damage);
				
				actor.Init(pawn, null);
				
				// Every hero starts at (12, 1, -36), because both branches of the isNew test add
				// zero.
				rsltObj.transform.position = rsltPos + (isNew ? Vector3.zero : Vector3.zero);
				
				//==== Pickable Script 부착
				if(GlobalSceneController.instance.currentScene == SceneType.Main) { 
					PickableMover pm =  actor.gameObject.AddComponent<PickableMover>();
					if(isNew == true)
						pm.enabled = false;
					
					//===== Sphere Collider제거, Box Collider 부착.
					SphereCollider sphereCol =  actor.gameObject.AddComponent<SphereCollider>();
					// The box is 1.5 wide and 2.5 tall, centred 1.25 up, so its bottom rests at
					// the hero's pivot.
					if(sphereCol != null) {
						UnityEngine.Object.DestroyImmediate(sphereCol);
						BoxCollider boxCol =  rsltObj.AddComponent<BoxCollider>();
						boxCol.center = new Vector3(0.0f, 1.25f, 0.0f);
						boxCol.size = new Vector3(1.5f, 2.5f, 1.5f);
					}
				}
				else if(GlobalSceneController.instance.currentScene == SceneType.AnotherLand) {
					BoxCollider boxCol =  rsltObj.AddComponent<BoxCollider>();
					boxCol.center = new Vector3(0.0f, 1.25f, 0.0f);
					boxCol.size = new Vector3(1.5f, 2.5f, 1.5f);
				}
				
				if(!isNew)
					actor.StateMachine.ChangeState(actor.GetNewState(EActorState.Patrol));
				
				return rsltObj;
			}


		}
		return null;
	}
	
	/// <summary>
	/// Removes only the first hero in the user's list. That hero's BattleActor is switched to
	/// Discharge before the entry is dropped, and an empty list does nothing.
	/// </summary>
	public void BanisHero()
	{
		int i = 0;
		if(Singleton<UserInfo>.instance.heros.Count > i)
		{
			UserInfo.HeroInfo hero = Singleton<UserInfo>.instance.heros[i];
			
			BattleActor ba = hero.obj.GetComponent<BattleActor>();
			ba.StateMachine.ChangeState(new BattleActor.Discharge(ba));
			Singleton<UserInfo>.instance.heros.Remove(hero);
		}

	}
	
	/// <summary>
	/// Upgrades attack (isWeapon) or defense of the first hero by one level. The price is read from
	/// the heroUpgradeDataTable row for the next level. For example, atk 3 reads row 4 and pays
	/// that row's atk value. Once isPayment passes, the request is sent, and the level, gold and UI
	/// are then updated locally without waiting for a reply.
	/// </summary>
	public void HeroUpgrade(bool isWeapon)
	{
		if(Singleton<UserInfo>.instance.heros.Count > 0)
		{
			UserInfo.HeroInfo hero = Singleton<UserInfo>.instance.heros[0];
			
			if(isWeapon)
			{
				if(Singleton<TableInfo>.instance.heroUpgradeDataTable.Contains(hero.atk+1) == true)
				{
					TableInfo.HeroUpgradeDataInfo info = Singleton<TableInfo>.instance.heroUpgradeDataTable[hero.atk+1] as TableInfo.HeroUpgradeDataInfo;
					int price = info.atk;
					
					if(isPayment(price,0))
					{
						// The second argument picks the stat: 1 is attack, and the defense branch
						// sends 2.
						ProtocolMgr.instance.heroProtocol.ReqUpgrade(hero.hIdx, 1);

						// The level stops rising once it reaches the number of rows in the upgrade
						// table.
						if(hero.atk < Singleton<TableInfo>.instance.heroUpgradeDataTable.Count)
							hero.atk++;
							
						// The updated hero is inserted at index 0. The entry that shifts to index
						// 1 is then removed, so the list length is unchanged.
						Singleton<UserInfo>.instance.heros.Insert(0,hero);
						Singleton<UserInfo>.instance.heros.RemoveAt(1);
						
						Singleton<UserInfo>.instance.account.gold -= price;
						
						if(GlobalSceneController.instance.currentScene == SceneType.Main)
						{
							ManagerBase<UIFullController>.instance.SetStatus();
						}

						// The second event argument marks the stat, 1 for attack and 0 for
						// defense, and the third carries the new level.
						EventSystem.instance.Notify(GameEventID.UpgradeHero, 1, hero.atk, 0);


					}
				}
			}
			else
			{
				if(Singleton<TableInfo>.instance.heroUpgradeDataTable.Contains(hero.def+1) == true)
				{
					TableInfo.HeroUpgradeDataInfo info = Singleton<TableInfo>.instance.heroUpgradeDataTable[hero.def+1] as TableInfo.HeroUpgradeDataInfo;
					            
					int price = info.def;

					            
					if(isPayment(price,0))
					{
						ProtocolMgr.instance.heroProtocol.ReqUpgrade(hero.hIdx, 2);

						if(hero.def < Singleton<TableInfo>.instance.heroUpgradeDataTable.Count)
							hero.def++;
						
						
						
						Singleton<UserInfo>.instance.heros.Insert(0,hero);
						Singleton<UserInfo>.instance.heros.RemoveAt(1);
						
						Singleton<UserInfo>.instance.account.gold -= price;
						
						if(GlobalSceneController.instance.currentScene == SceneType.Main)
						{
							ManagerBase<UIFullController>.instance.SetStatus();
						}

						EventSystem.instance.Notify(GameEventID.UpgradeHero, 0, hero.def, 0);

					}
				}
			}

		}
		
	}



	/// <summary>
	/// Attaches a render camera under the hero object and stores it as the manager's
	/// firstRenderCamera. A later call replaces that reference. The camera is placed for the class
	/// and then left inactive, and a null obj does nothing.
	/// </summary>
	public void AddHeroCamera(GameObject obj, CharClass type)
	{
		if(obj != null)
		{
			GameObject go = UnityEngine.Object.Instantiate(Singleton<ResourceMgr>.instance.Load("ProcessedPrefab/HeroRenderCamera")) as GameObject;
			
			if(go != null)
			{
				go.name = "FirstRenderCamera";
				go.transform.parent = obj.transform;
				
				ManagerBase<LandMgr>.instance.firstRenderCamera = go.GetComponent<Camera>();
				
				SetHeroCamer(type, ManagerBase<LandMgr>.instance.firstRenderCamera);
				// The culling mask keeps only the hero's own layer. For example, layer 9 gives
				// mask 512.
				ManagerBase<LandMgr>.instance.firstRenderCamera.cullingMask = 1 << obj.layer;
				
				
				ManagerBase<LandMgr>.instance.firstRenderCamera.gameObject.SetActiveRecursively(false);
			}

		}

	}
	
	/// <summary>
	/// Sets orthographic size, local position and tilt per class, then shifts the camera left in
	/// world space by (ratio − 1.33) × size. With ratio 1.78 and a Warrior, that is 0.45 × 3.8 ≈
	/// 1.71. Classes without a case keep xPos 0 and get only the base rotation and unit scale.
	/// </summary>
	public static void SetHeroCamer(CharClass type, Camera camer)
	{
		float defaultRatio = 1.33f;
		float xPos = 0;
		
		camer.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
		camer.transform.localScale = Vector3.one;
		
		switch (type)
		{
		
		case CharClass.Warrior:
		case CharClass.Archer:
		case CharClass.Sorcerer:
			camer.orthographicSize = 3.8f;
			xPos = (ManagerBase<GUIControlMgr>.instance.ratio - defaultRatio) * camer.orthographicSize;
			camer.transform.localPosition = new Vector3( -2.4f, 3.8f, 4);

			camer.transform.localRotation = Quaternion.Euler(new Vector3(14, 180, 0));
			break;
		case CharClass.Wizard:
			camer.orthographicSize = 4.5f;
           	xPos = (ManagerBase<GUIControlMgr>.instance.ratio - defaultRatio) * camer.orthographicSize;
			camer.transform.localPosition = new Vector3( -2.9f, 3.8f, 4);

			camer.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
			break;
		case CharClass.Berserker:
			camer.orthographicSize = 5f;
            xPos = (ManagerBase<GUIControlMgr>.instance.ratio - defaultRatio) * camer.orthographicSize;
			camer.transform.localPosition = new Vector3( -3f, 4.5f, 4);

			camer.transform.localRotation = Quaternion.Euler(new Vector3(14, 180, 0));
			break;
		}
		
		camer.transform.position += Vector3.left * xPos;
	}

	///////////////////////////////////////////////////////////////////////
	
	public bool IsWoker() {
		// A worker is free only while the worker list holds more actors than workingWorkerCount.
		if(workerActorList.Count > 0 && workerActorList.Count > workingWorkerCount) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Requests a new structure, keyed by the object's instance ID because no building index exists
	/// yet. The position is multiplied by 10 and truncated to int, so x 1.25 is sent as 12. The
	/// limit count is raised before the request, and the StartedBuilding event fires even when
	/// StandByMgr refuses the entry.
	/// </summary>
	void SendBuildStart(TableInfo.StructureInfo info, StructureBase obj, bool itemBuild, bool consecutively) {
		Vector3 createPos = obj.transform.position * 10;

		Singleton<LimitBuildMgr>.instance.AddBuildCount(info.keyString);


		// On success the object is listed in noneIndexObjList. A waiting worker is released for
		// non-farm structures that take build time, and with consecutively set a further build
		// starts unless a quest window is open.
		Action donFunc = () => {
			if(obj != null) {
				noneIndexObjList.Add(obj.gameObject);

				if(obj.GetComponent<FarmInfo>() == null && info.buildTime > 0 && ManagerBase<LandWorkerMgr>.instance.IsPopWorker(obj.gameObject)) {
					ManagerBase<LandWorkerMgr>.instance.PopWork(obj.gameObject);
				}
			}

			if(consecutively) {
				if(ManagerBase<UIFullController>.instance.mQuestInfo == null && ManagerBase<UIFullController>.instance.mQuestList == null && ManagerBase<UIFullController>.instance.mQuestStory == null) {
					//build3 상태로
					StartBuild(info.keyString, 3, itemBuild);
				} else {
					BuildStateEnd();
				}
			}
		};
		
		// The second callback undoes the build on failure. The build count added above is
		// subtracted, the object is removed when it still exists, then asset info is requested
		// again so gold and resources match the server.
		Action dragFunc = () => {
			if(consecutively) {
				BuildStateEnd();
			}
			Singleton<LimitBuildMgr>.instance.SubBuildCount(info.keyString);
			if(obj != null) {
				ManagerBase<LandWorkerMgr>.instance.RemoveWaitingList(obj.gameObject);
				UnityEngine.Object.DestroyImmediate(obj.gameObject);
			}
			RefreshCollider();
			
			ProtocolMgr.instance.userProtocol.ReqAssetInfo();
		};
		
		// The waiting-list entry and the worker snapshot are taken only when the stand-by entry is
		// accepted, so a refused entry sends nothing.
		if(ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.Build, obj, (int)Protocol.Building.s_start, obj.gameObject.GetInstanceID(), donFunc, dragFunc))) {
			if(info.buildTime > 0) {
				ManagerBase<LandWorkerMgr>.instance.AddWaitingList(obj);
			}
			workingWorkerCount = ManagerBase<LandWorkerMgr>.instance.GetWorkerCount();
			
			ProtocolMgr.instance.buildProtocol.ReqBuildStart(info.buildingType, (int)createPos.x, (int)createPos.z, 1, obj.gameObject.GetInstanceID());
		}
		
		EventSystem.instance.Notify(GameEventID.StartedBuilding, 0, 0, info.buildingType);
		
	}

	/// <summary>
	/// Asks the server to add one worker of workerType. The new worker appears half the structure's
	/// width to the right of its position once the reply arrives, while the WorkerCreated event
	/// fires immediately after the request.
	/// </summary>
	void SendMakeWorker(GameObject obj, int workerType) {
		StructureController strContr = obj.GetComponent<StructureController>();
		
		Vector3 pos = obj.transform.position;
		pos.x += strContr.mSize.x * 0.5f;
		
		// The reply stops the worker timer and clears makeWorker before spawning. Types below 4
		// also raise totalWorkerCount, while WorkerCount rises for every type.
		Action<int> donFunc = (int i) => {
			if(obj != null) {
				WorkerTimer(false);
				makeWorker = false;
				Debug.LogWarning(obj.gameObject.name + " : ");
				if(obj.gameObject.animation != null){
					obj.gameObject.animation.Play();
				}
				
				//담당 workhouse에 현재 작업이 완료됨을 보여준다.
				Singleton<UserInfo>.instance.WorkerCount++;
				if(workerType < 4) 
					Singleton<UserInfo>.instance.totalWorkerCount++;
				
				MakeWorker(pos, workerType);
				
				obj.transform.FindChild("building_social_workhouse_001").GetComponent<Animation>().Play();
				
			}
		};
		
		ProtocolMgr.instance.landProtocol.ReqWorkerAdd(workerType, 1, donFunc);
		
		EventSystem.instance.Notify(GameEventID.WorkerCreated, (int)workerType, 0, 0);
	}
	
	
	/// <summary>
	/// The coroutine runs on EZGUIController's MonoBehaviour, because this manager starts it
	/// through that object.
	/// </summary>
	public void WorkerTimer(bool isStart) {
		if(isStart) {
			EZGUIController.instance.StartCoroutine(CheckWorkerTimer());
		} else {
			EZGUIController.instance.StopCoroutine("CheckWorkerTimer");
		}
	}
	
	/// <summary>
	/// Clears makeWorker after 3 seconds, so that flag cannot stay set if no reply arrives.
	/// </summary>
	IEnumerator CheckWorkerTimer() {
		yield return new WaitForSeconds(3);
		
		makeWorker = false;
	}
	
	
	/// <summary>
	/// Only a WorkerActor in standby can be discharged. The server is sent a count of −1, and the
	/// reply moves the actor to Discharge, lowers the counters (totalWorkerCount only for types
	/// below 4), and removes it from LandWorkerMgr.
	/// </summary>
	public void SendDischargeWorker(MonoBehaviour destWorker, int workerType) {
		WorkerActor actor = destWorker as WorkerActor;
		
		if(actor != null && actor.isStandBy) {

			ProtocolMgr.instance.landProtocol.ReqWorkerAdd(workerType, -1, (int debug) => {
				if(actor != null) {
					actor.StateMachine.ChangeState(actor.GetNewState(EActorState.Discharge));
					Singleton<UserInfo>.instance.WorkerCount--;
					if(workerType < 4) 
						Singleton<UserInfo>.instance.totalWorkerCount--;
					
					ManagerBase<LandWorkerMgr>.instance.RemoveWorker(actor);
				}
			});
		}
	}

	/// <summary>
	/// Sends a move for a placed building, in coordinates scaled by 10 and truncated. Success snaps
	/// the object to destPos and failure puts it back at prePos, with both callbacks skipping an
	/// object that has since been destroyed.
	/// </summary>
	void SendMove(StructureBase obj, Vector3 destPos, Vector3 prePos) {
		if(obj == null) {
			return;
		}

		Action donFunc = () => {
			if(obj != null) {
				obj.transform.position = destPos;
			}
		};//정상
		Action revFunc = () => {
			if(obj != null) {
				obj.transform.position = prePos;
			}
		};//에러
		if(ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.Build, obj, (int)Protocol.Building.s_move, obj.mBldgIdx, donFunc, revFunc))) {
			ProtocolMgr.instance.buildProtocol.ReqMove(obj.mBldgIdx, (int)(destPos.x*10f), (int)(destPos.z*10f));
		}
	}

	/// <summary>
	/// Moves a placed structure into the inventory. With no empty slot for its item type, the build
	/// ends and an error box is shown. Otherwise the item is added at once and the object is tagged
	/// "worker" while the reply is pending.
	/// </summary>
	void SendInvenStructure(GameObject obj) {
		StructureBase destStrBase = obj.GetComponent<StructureBase>();
		TableInfo.StructureInfo info = destStrBase.structureInfo;
		TableInfo.ItemInfo itemData = Singleton<TableInfo>.instance.itemDataTableKey[info.keyString] as TableInfo.ItemInfo;
		                  
		if(!Singleton<InventoryMgr>.instance.GetEmptySlotCheck(itemData.type)) {
			EndBuild(false, false);
   			GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50231).explanation, Singleton<LanguageMgr>.instance.GetEtc(50412).explanation, null, null, null);
			return;
		}
		Singleton<InventoryMgr>.instance.AddItem(itemData.type, 1);
		if(obj != null) {
			obj.tag = "worker";
		}

		// Success lowers the build limit count, scales the object to zero over one second, then
		// deletes its help mark and destroys it.
		Action donFunc = () => {
			Singleton<LimitBuildMgr>.instance.SubBuildCount(info.keyString);
			Action deleteFunc = () => {
				//마을 클리어 관련 정보 삭제
				Singleton<GameInfo>.instance.DeleteHelpMark(obj);
				UnityEngine.Object.Destroy(obj);
			};

			if(obj != null) {
				obj.tag = "Untagged";
				iTween.ScaleBy(obj, iTween.Hash("amount",new Vector3(0,0,0), "time", 1f, "easetype", iTween.EaseType.easeInElastic));
				TempUtil.StartCoroutine(deleteFunc, 1.0f);
			}
			RefreshCollider();
		};//정상
		
		
		// Failure takes back the item added earlier and restores the object's color and its
		// "worker" tag.
		Action revFunc = () => {
			Singleton<InventoryMgr>.instance.AddItem(itemData.type, -1);
			ChangeColor(obj, defaultColor);
			if(obj != null) {
				obj.tag = "worker";
			}
		};//에러
		
		if(ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.StructureInvenMove, destStrBase, (int)Protocol.Building.s_save_inven_structure, destStrBase.mBldgIdx, donFunc, revFunc))) {
			ProtocolMgr.instance.buildProtocol.ReqSaveInven(destStrBase.mBldgIdx);
		}
	}
	
	/// <summary>
	/// Sells a structure for its sellCost. A "job01" structure is refused while fewer than two
	/// exist, so a count of 1 blocks the sale and clears destRedesignObj. A structure not marked
	/// isSell only has its color restored.
	/// </summary>
	void SendSellStructure(MonoBehaviour obj) {
		StructureBase strBase = obj.GetComponent<StructureBase>();
		TableInfo.StructureInfo info = strBase.structureInfo;
		if(info.keyString == "job01" && Singleton<LimitBuildMgr>.instance.GetCount(info.keyString) < 2) {
			destRedesignObj = null;
			return;
		}
			if(info.isSell) {
				
			// The position is cached so the coins can still drop there if the object is gone by
			// the time the reply arrives.
			Vector3 vPos = obj.transform.position;
			Action donFunc = () => {
				EventSystem.instance.Notify(GameEventID.SellStructure, info.buildingType, strBase.mBldgIdx, 0);
				Singleton<LimitBuildMgr>.instance.SubBuildCount(info.keyString);
			
				if(obj != null) {
					DropItemControllPage.DropCoin(obj, info.sellCost, 0);
				} else {
					DropItemControllPage.DropCoin(vPos, info.sellCost, 0);
				}
				
				if(obj != null) {
					obj.tag = "Untagged";
					iTween.ScaleBy(obj.gameObject, iTween.Hash("amount",new Vector3(0,0,0), "time", 1f, "easetype", iTween.EaseType.easeInElastic));
					TempUtil.StartCoroutine( () => {
						UnityEngine.Object.Destroy(obj.gameObject);
					}, 1.0f );
				}
				RefreshCollider();
			};//정상
			
			
			Action revFunc = () => {
				ChangeColor(obj.gameObject , defaultColor);
			};//에러
			
			if(ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.StructureSell, strBase, (int)Protocol.Building.s_sale, strBase.mBldgIdx, donFunc, revFunc))) {
				ProtocolMgr.instance.buildProtocol.ReqSale(strBase.mBldgIdx);
			}
		  } else {
			ChangeColor(obj.gameObject, defaultColor);
		}
	}
	
	
	//=============================================
	
	public void SendFastBuildStructure(GameObject obj) {
		// A DummyInfo object is a structure under construction, and a DrumController is handled
		// through a separate branch. Protocol id 3006 is used for both, and the last ReqFastBuild
		// argument is 0 for the first and 1 for the drum.
		DummyInfo dummyInfo = obj.GetComponent<DummyInfo>();
		if(dummyInfo != null) {
			Vector3 originalPos = obj.transform.position;
			// While redesigning, the completed structure is put back at redesignPrePos instead of
			// where it is being dragged.
			if(state == EBuildState.BuildState_Redesign) {
				originalPos = redesignPrePos;
			}
			
			Action donFunc = () => {
				if(obj != null && dummyInfo != null) {
					obj.transform.position = originalPos;
					dummyInfo.SetBuildState(DummyInfo.BuildStepType.BuildStepType_Complete);
					MakeStarFX(obj);
				}
			};
			
			EventSystem.instance.Notify(GameEventID.ImmediatelyBuilding, dummyInfo.mBldgIdx, dummyInfo.structureInfo.buildingType, 0);
			
			WorkerActor workerActor = ManagerBase<LandWorkerMgr>.instance.FindWorkingWorker(obj);
			// The builder is switched to FastBuild at once, and the failure callback sets it back
			// to build0 and refreshes the building. With no builder there is no failure callback.
			if(workerActor != null) {
				workerActor.StateMachine.ChangeState(workerActor.GetNewState(EActorState.FastBuild));
				Action addFunc = () => {
					if(workerActor != null && obj != null) {
						workerActor.StateMachine.ChangeState(workerActor.GetNewState(EActorState.build0));
					}
					SendBuildingRefresh(dummyInfo);
				};
				if(ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.BuildImmediately, dummyInfo , 3006, dummyInfo.mBldgIdx, donFunc, addFunc))) {
					ProtocolMgr.instance.buildProtocol.ReqFastBuild(dummyInfo.mBldgIdx, 0);
				}
			} else {
				if(ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.BuildImmediately, dummyInfo , 3006, dummyInfo.mBldgIdx, donFunc, null))) {
					ProtocolMgr.instance.buildProtocol.ReqFastBuild(dummyInfo.mBldgIdx, 0);
				}
			}
		} else {
			DrumController drumInfo = obj.GetComponent<DrumController>();
			
			if(drumInfo != null) {
					
				// Success clears the drum's signs, opens it, and empties the user's stamp
				// collection.
				Action donFunc = () => {
					drumInfo.ClearSign();
					drumInfo.SetToggleMode(DrumController.ToggleMode.Open);
					Singleton<UserInfo>.instance.stamp.Clear();
				};
				
				if(ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.BuildImmediately, drumInfo , 3006, drumInfo.mBldgIdx, donFunc, null))) {
					ProtocolMgr.instance.buildProtocol.ReqFastBuild(drumInfo.mBldgIdx, 1);
				}
					
			}
		}
	}
	
	/// <summary>
	/// Finishes a normal build with protocol id 3002. Unlike the fast path, redesignPrePos is used
	/// only when this object is the one being made.
	/// </summary>
	public void SendEndBuildStructure(GameObject obj) {
		DummyInfo dummyInfo = obj.GetComponent<DummyInfo>();
		if(dummyInfo != null) {
			
			Vector3 originalPos = obj.transform.position;
			if(state == EBuildState.BuildState_Redesign && makingObj == obj) {
				originalPos = redesignPrePos;
			}
			
			Action donFunc = () => {
				if(obj != null) {
					obj.transform.position = originalPos;
					dummyInfo.SetBuildState(DummyInfo.BuildStepType.BuildStepType_Complete);
					MakeStarFX(obj);
				}
			};
			
			if(ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.Build, dummyInfo , 3002, dummyInfo.mBldgIdx, donFunc, null))) {
				ProtocolMgr.instance.buildProtocol.ReqBuildEnd(dummyInfo.mBldgIdx);
			}
			
		}
		
	}

	/// <summary>
	/// Starts planting plantIndex on a farm. Farming mode begins before any check. The controller
	/// and farm are disabled while waiting and re-enabled on every early exit and in both
	/// callbacks.
	/// </summary>
	public void SendCollectStart(StructureController strCon, int plantIndex) {
		FarmInfo farmInfo = strCon.farmInfo;
		StartFarmingMode(plantIndex);
		
		if(strCon != null && farmInfo != null) {
			strCon.enabled = false;
			farmInfo.enabled = false;

			if(Singleton<TableInfo>.instance.plantTable.Contains(plantIndex)) {
				TableInfo.PlantInfo plantData = Singleton<TableInfo>.instance.plantTable[plantIndex] as TableInfo.PlantInfo;
				
				//Get Plant Data
				int price = plantData.price;
				
				UserInfo.UserAccountInfo clientData = Singleton<UserInfo>.instance.account;
				
				// The price is only compared with gold here, not subtracted. Equal gold passes,
				// and any shortfall cancels farming mode and returns the first UI.
				if(price > clientData.gold) {
					GUIPopupController.instance.CreateErrorMessageBox(Singleton<LanguageMgr>.instance.GetEtc(50035).explanation, Singleton<LanguageMgr>.instance.GetEtc(50001).explanation, null, null, null);
					
					inputCapter = false;
					
					ManagerBase<PickController>.instance.GetFirstUI();
					
					ManagerBase<LandMgr>.instance.CancelFarmingMode();
					
					strCon.enabled = true;
					farmInfo.enabled = true;
					return;
				}
			} else {
				GUIPopupController.instance.CreateErrorMessageBox("Error", "Unknown plantindex:" + plantIndex, null, null, null);
				strCon.enabled = true;
				farmInfo.enabled = true;
				return;
			}

			Action donFunc = () => {
				if(strCon != null && farmInfo != null) {
					strCon.enabled = true;
					farmInfo.enabled = true;
					farmInfo.PlantFarm(plantIndex);
				}	
			};
			
			// Failure clears IsSelectPlant, refreshes the building, and removes it from the worker
			// waiting list.
			Action revFunc  = () => {
				if(strCon != null && farmInfo != null) {
					strCon.enabled = true;
					strCon.IsSelectPlant = false;
					farmInfo.enabled = true;
					SendBuildingRefresh(strCon);
				}
				ManagerBase<LandWorkerMgr>.instance.RemoveWaitingList(strCon.gameObject);
			};
			
			if(ManagerBase<StandByMgr>.instance.Add(new StandByBase(StandByType.Harvest, strCon , 4001, strCon.mBldgIdx, donFunc, revFunc))) {
				
				// A structure that already has a plant selected sends no second request, though
				// its stand-by entry has already been added.
				if(strCon.IsSelectPlant) {
					return;
				}
				strCon.IsSelectPlant = true;
				
				workingWorkerCount = ManagerBase<LandWorkerMgr>.instance.GetWorkerCount();
				ManagerBase<LandWorkerMgr>.instance.AddWaitingList(strCon);
				
				ProtocolMgr.instance.collectProtocol.ReqStart(strCon.mBldgIdx, plantIndex);
				
				ReadyFarmCheck();
			}
		}
	}
	
	/// <summary>
	/// Passes EPlantsState.NONE as the state, and index defaults to −1.
	/// </summary>
	public void SendCollect(StructureBase obj, int index = -1) {
		SendCollect(obj, index, FarmBase.EPlantsState.NONE);
	}

}
