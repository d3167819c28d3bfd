/*
 * Spawns and tracks the small field monsters around the player's land through a lazily created
 * singleton. Awake collects the spawn points and disables the component. StartManager asks the
 * server for the current count, and ProcessLandMon recreates that many monsters, adds catch-up
 * spawns and then enables Update. Update adds land monsters by UserInfo's timestamp and social
 * monsters by Time.time, each up to its cap, while CheckPick turns taps into hero targeting and
 * damage. Each MonSpawnInfo and its LandMonActor reference each other.
 */
using System;
using System.Collections.Generic;
using UnityEngine;




public class LandMonManager : MonoBehaviour
{
	/// <summary>
	/// This is the land spawn interval. It is compared with differences of
	/// UserInfo.instance.timestamp and also becomes each land monster's remainingTime.
	/// </summary>
	private const double landCycleTime = 3600.0;
	/// <summary>
	/// This is the social spawn interval. It is compared with Time.time differences, so 43200 means
	/// 12 hours of play time.
	/// </summary>
	private const float socialCycleTime = 43200.0f;

	private static LandMonManager instance;

	public double latestLandMonSpawnT;					// 마지막으로 Spawn한 시간
	public float latestSocialMonSpawnT;					// 마지막으로 Spawn한 시간
	public int landMonMaxCount;
	public int socialMonMaxCount;
	double startTime;

	float frameKeepTimer;

	List<GameObject> spawnLocList;						// Hierarchy 에서 획득한 LandMonSpawnPoint

	List<MonSpawnInfo> removingList;					// 제거할 몬스터의 리스트
	public List<MonSpawnInfo> landMonList;				// Spawn된 몬스터의 리스트
	public List<MonSpawnInfo> socialMonList;			// Spawn된 몬스터의 리스트



	#region Singleton

	/// <summary>
	/// Init runs from Awake for every new component, including the one AddComponent creates in Instance.
	/// </summary>
	public LandMonManager()	{ }

	public static LandMonManager Instance
	{
		get
		{
			// Only this getter assigns instance. AddComponent runs Awake, and with it Init, before
			// the reference is returned.
			if(instance == null)
			{
				GameObject obj = new GameObject("LandMonManager");
				instance = obj.AddComponent<LandMonManager>();
			}
			
			return instance;
		}
		private set { }
	}

	#endregion

	// @ 근교 몬스터를 총 몇 마리 출력할지 서버에 요청
	public void StartManager ()
	{
		ProtocolMgr.instance.landProtocol.ReqLandMobInfo(ProcessLandMon);
	}
	
	public void Init()
	{
		latestLandMonSpawnT			= UserInfo.instance.timestamp;
		latestSocialMonSpawnT		= Time.time;
		landMonMaxCount				= 5;
		// With a cap of 0 the social check in Update (Count < 0) never passes, unless this public
		// field is raised.
		socialMonMaxCount			= 0;
		removingList 				= new List<MonSpawnInfo>();
		landMonList 				= new List<MonSpawnInfo>();
		socialMonList 				= new List<MonSpawnInfo>();

	}

	public void ProcessLandMon(int monCurCount)
	{
		// Client Create Process
		monCurCount				= Mathf.Clamp(monCurCount, 0, landMonMaxCount);	// @ Ranger에 들어오도록 보정


		// @ 현재 출현된 몬스터 수 만큼 출력
		double monsterSpawnT	= latestLandMonSpawnT;						// Server에서 현재 몬스터 Generator Start Time
		// The start time was saved in monsterSpawnT above because each SpawnLandMonster call
		// resets latestLandMonSpawnT to now. These restored monsters pass false, so the server is
		// not told about them again.
		for(int i=0; i<monCurCount; ++i)
		{
			SpawnLandMonster(false);
		}
		
		// @ 서버가 꺼진 시간동안 출력되어야 할 척후병 수
		double timeGap			= ((UserInfo.instance.timestamp - monsterSpawnT));		// 서버에서 계속 몬스터 출력 시간 갭
		// Example: with a gap of 3.5 cycles and 2 monsters reported, plusCount is 5 − 2 = 3 and
		// Clamp(3, 0, 3) gives 3 extra spawns. A gap of exactly 1.0 adds none because the test is
		// cycle > 1. Init seeds latestLandMonSpawnT with the timestamp at Awake.
		double cycle			= timeGap / landCycleTime;									// 몇 싸이클이 지났는지 체크
		int plusCount			= landMonMaxCount-monCurCount;	// 1시간에 10마리 나온다면, 10만큼 넘어선 값을 출발시키지 않도록 값 보정
		// Catch-up spawns are reported to the server only in the Main scene.
		bool isShowEffect = GlobalSceneController.instance.currentScene == SceneType.Main ? true : false;
		if(cycle > 1 && plusCount > 0)
		{
			plusCount = Mathf.Clamp((int)cycle, 0, plusCount);		// 1시간에 10마리 나온다면, 10 싸이클이 다른 maxCount를 못 넘어서도록 보정
			for(int i=0; i<plusCount; ++i)
			{
				SpawnLandMonster(isShowEffect);
			}
		}

		// Process를 끝냈으니 Update를 시작한다.
		enabled	= true;
	}

	// Generator Monster
	private void SpawnLandMonster(bool canNetwork)
	{
		// 유저 레벨 10 레벨까지만 등장
		if (UserInfo.instance.account.level > 10 || GlobalSceneController.instance.currentScene == SceneType.AnotherLand) return;

		// Execution reaches here only at level 10 or below and outside AnotherLand, so the loops
		// in ProcessLandMon can add fewer monsters than they iterate.
		MonSpawnInfo spawnInfo = new MonSpawnInfo();
		spawnInfo.type			= LandMonType.Land;
		spawnInfo.remainingTime	= (float)landCycleTime;
		spawnInfo.monsterObj	= GeneratorLandMonster(1, GetRandomSpawnTransform());
		// Links the actor back to its entry so that CheckPick can read the spawn type from a
		// clicked monster.
		spawnInfo.monsterObj.GetComponent<LandMonActor>().spawnInfo = spawnInfo;
		landMonList.Add(spawnInfo);

		latestLandMonSpawnT		= UserInfo.instance.timestamp;

		if(canNetwork)
		ProtocolMgr.instance.landProtocol.ReqLandMobAdd(1,		delegate(int monCurCount)
																{
																}
														);
	}
	private void SpawnSocialMonster()
	{
		MonSpawnInfo spawnInfo = new MonSpawnInfo();
		spawnInfo.type			= LandMonType.Social;
		spawnInfo.remainingTime	= socialCycleTime;
		spawnInfo.monsterObj	= GeneratorSocialMonster(1, GetRandomSpawnTransform());
		spawnInfo.monsterObj.GetComponent<LandMonActor>().spawnInfo = spawnInfo;

		// 몬스터 머터리얼 색상 변환
		SkinnedMeshRenderer skinnedMeshRenderer = spawnInfo.monsterObj.GetComponentInChildren<SkinnedMeshRenderer>();
		// Reading material gives this renderer its own material copy, so the cyan tint marks only
		// this monster.
		if(skinnedMeshRenderer.material != null)
		{
			skinnedMeshRenderer.material.color = Color.cyan;
		}

		socialMonList.Add(spawnInfo);
		latestSocialMonSpawnT	= Time.time;
	}

	void Awake()
	{
		Init ();

		// Find 'LandMonSpawnPoint' In Hierarchy
		spawnLocList				= new List<GameObject>();
		// FindObjectsOfType returns only active objects. Every object named LandMonSpawnPoint
		// becomes a spawn point, and the renderer of its Cube child is hidden.
		GameObject [] objects		= FindObjectsOfType(typeof (GameObject)) as GameObject[];
		foreach ( GameObject loc in objects )
		{
			if ( loc.name == "LandMonSpawnPoint" )
			{
				loc.transform.FindChild("Cube").GetComponent<Renderer>().enabled = false;
				spawnLocList.Add ( loc );
			}
		}
		
		enabled = false;
	}

	void Start ()
	{
		startTime = UserInfo.instance.timestamp;
	}


	// Update is called once per frame
	void Update () 
	{
		CheckPick();
		
		frameKeepTimer += Time.deltaTime;
		// The spawn checks run on every frame where the accumulated time is 1 s or less. On the
		// frame it passes 1 s, the timer resets to 0 and the checks are skipped.
		if( frameKeepTimer > 1.0f )
		{
			frameKeepTimer = 0.0f;
		}
		else
		{
			double newTime			= UserInfo.instance.timestamp;
			startTime				= newTime;
			
			// At most one land monster spawns per frame, and only when a full cycle has passed
			// since the last spawn and fewer than landMonMaxCount exist.
			if(newTime - latestLandMonSpawnT > landCycleTime && landMonList.Count < landMonMaxCount)
			{
				SpawnLandMonster(true);
			}
			if(newTime - latestSocialMonSpawnT > socialCycleTime && socialMonList.Count < socialMonMaxCount)
			{
				SpawnSocialMonster();
			}
		}
	}

	

	private void CheckPick()
	{
		// Only objects tagged landMon are handled, and a dead monster is ignored after a log
		// entry.
		if (ManagerBase<PickController>.instance.clickObj != null && ManagerBase<PickController>.instance.clickObj.tag == "landMon")
		{
			PawnBaseData pbData	= ManagerBase<PickController>.instance.GetClickObj().GetComponent<PawnBaseData>();
			LandMonActor monActor	= pbData.ActorOwner as LandMonActor;
			if(monActor.IsDie())
			{
				Debug.Log(name + " : monActor.IsDie()");
				return;
			}
			
			if(pbData == null)
				return;

			// Hero targeting and tap damage apply only to land-type monsters in the Main scene.
			if(monActor.spawnInfo.type == LandMonType.Land && GlobalSceneController.instance.currentScene == SceneType.Main)
			{
				BattleActor heroActor = null;

				// The loop keeps overwriting heroActor, so the last hero in
				// UserInfo.instance.heros is the one used.
				foreach (UserInfo.HeroInfo heroInfo in UserInfo.instance.heros)
					heroActor = heroInfo.obj.GetComponent<BattleActor>() as BattleActor;

				if (heroActor != null)
				{
					// A hero that is not mid-attack drops its target, which lets the checks below
					// retarget it to this monster.
					if (!(heroActor.StateMachine.currentState is BattleActor.BattleAttackState))
					{
						heroActor.SetTarget(null);
					}

					if (heroActor.targetActor != monActor)
					{
						monActor.wasTargeting = false;
					}

					// The hero is sent only when it has no target and this monster has not already
					// drawn it, so repeated taps do not restart the move state.
					if (heroActor != null && heroActor.targetActor == null && !monActor.wasTargeting)
					{
						heroActor.SetTarget(pbData.ActorOwner);
						
						BattleActor.BattleMoveState newState = heroActor.GetNewState(EActorState.MoveToAttack) as BattleActor.BattleMoveState;
						
						newState.isForceMove = true;
						heroActor.StateMachine.ChangeState(newState);

						monActor.wasTargeting = true;
						
						// @ MainScene의 QuestInfo Target에 이 몬스터를 Target으로 잡을 수 있는지.
						EventSystem.instance.Notify(GameEventID.TouchMonster, monActor, heroActor, 0);
					}
				}

				// 퀘스트-줄도마뱀 죽이기
				UserInfo.QuestInfo tempQInfo = UserInfo.instance.questInfoList.Find(delegate(UserInfo.QuestInfo info) { return info.questIndex == 2; });
				
				// A missing quest entry with questIndex 2 comes back as an empty value (watcherState
				// 0). With no hero and watcherState 1, the damage equals full hp so the monster dies
				// at once. Otherwise each tap deals 15.
				if (heroActor == null && tempQInfo.watcherState == 1)
				{
					//quest 진행중일때 hero 주변에 없는 상태면 무조건 바로 죽게하기
					MessageDispatcher.Instance.Discharge(monActor, null, new AttackEvent(monActor.pawnBaseData.hp, EDamageType.Magical));
				}
				else
				{
					MessageDispatcher.Instance.Discharge(monActor, null, new AttackEvent(15, EDamageType.Magical));
				}
			}
			else if(monActor.spawnInfo.type == LandMonType.Social && GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
			{
			}
		}
	}




	// Spawn 시간당 몬스터들의 남은 시간을 감소시킨다.
	// 남은 시간이 0 보다 작으면 removingList에 담아둔다.
	void DecreaseRemainingTimes(float dcreaseTime)
	{
		// Entries are only collected here because RemoveMonster edits landMonList and
		// socialMonList, and those lists cannot change while they are being enumerated.
		foreach(MonSpawnInfo info in landMonList)
		{
			info.remainingTime -= dcreaseTime;
			if(info.remainingTime < 0.0f)
			{
				Debug.Log("landMonList : remove this : " + info.monsterObj.GetInstanceID() + " : " + info.monsterObj.GetHashCode());
				removingList.Add(info);
			}
		}
		foreach(MonSpawnInfo info in socialMonList)
		{
			info.remainingTime -= dcreaseTime;
			if(info.remainingTime < 0.0f)
			{
				Debug.Log("socialMonList : remove this : " + info.monsterObj.GetInstanceID() + " : " + info.monsterObj.GetHashCode());
				removingList.Add(info);
			}
		}

		// Remove Spawned Monster or Destory Not Spawned GameObject
		foreach(MonSpawnInfo info in removingList)
		{
			LandMonActor monsterActor = info.monsterObj.GetComponent<LandMonActor>();
			// A monster with an actor is switched to the Die state unless it is already there. An
			// object without an actor is removed and destroyed directly.
			if(monsterActor != null)	// Spawn 된 몬스터 처리
			{
				if(monsterActor.StateMachine.currentState is LandMonActor.LandMonDieState == false)
				{
					monsterActor.StateMachine.ChangeState(monsterActor.GetNewState(EActorState.Die));
				}
			}
			else						// Spawn 되지 않은 GameObject 처리
			{
				RemoveMonster(info.monsterObj);
			}
		}
		removingList.Clear();
	}
	public bool RemoveMonster(GameObject obj)
	{
		MonSpawnInfo remove		= null;
		bool isRemoveSucess				= false;
		// Searches the land list first and then the social list. The returned flag is the result
		// of the last List.Remove call, and obj itself is destroyed at the end even when neither
		// list held it.
		foreach(MonSpawnInfo info in landMonList)
		{
			if(info.monsterObj == obj)
			{
				remove = info;
			}
		}
		if(remove != null)
		{
			isRemoveSucess	= landMonList.Remove(remove);
			Debug.Log("monsterObj : " + obj);
			Destroy(remove.monsterObj);
			Debug.Log("Destory monsterObj : " + obj);
		}
		foreach(MonSpawnInfo info in socialMonList)
		{
			if(info.monsterObj == obj)
			{
				remove = info;
			}
		}
		if(remove != null)
		{
			isRemoveSucess	= socialMonList.Remove(remove);
			Debug.Log("monsterObj : " + obj);
			Destroy(remove.monsterObj);
			Debug.Log("Destory monsterObj : " + obj);
		}
		if(obj != null)
		{
			Destroy(obj);
		}

		return isRemoveSucess;
	}

	// Generator GameObject
	private GameObject GeneratorLandMonster(int monsterNo, Transform spawnTrans)
	{
		GameObject obj = Instantiate(Singleton<ResourceMgr>.instance.Load(GetMonsterResPath(monsterNo)) ) as GameObject;
		// A random offset of 0 to 2 units on X and Z spreads out monsters that share a spawn
		// point.
		obj.transform.position			= spawnTrans.position + new Vector3(UnityEngine.Random.Range(0.0f, 2.0f), 0.0f, UnityEngine.Random.Range(0.0f, 2.0f));
		obj.transform.rotation			= spawnTrans.rotation;

		BoxCollider collider		= obj.AddComponent<BoxCollider>();
		// The 2 × 4 × 2 trigger box, centred 2 units up, spans from the monster's feet to 4 units
		// high.
		collider.size				= new Vector3(2, 4, 2);
		collider.center				= new Vector3(0, 2, 0);
		collider.isTrigger			= true;
		PawnBaseData info			= obj.AddComponent<LandDragonData>();
		info.Init(obj);
		LandMonActor fsm	= obj.AddComponent<LandMonActor>();
		// Init runs before hp is set, so the 40 assigned below replaces the LandDragonData value,
		// while maxHp stays as Init set it.
		fsm.Init(info, null);

		//새끼용의 hp설정
		info.hp						= 40;
		
		obj.transform.parent		= LoadMgr.instance.mLandMonObjs.transform;
		return obj;
	}

	private GameObject GeneratorSocialMonster(int monsterNo, Transform spawnTrans)
	{
		GameObject obj = Instantiate(Singleton<ResourceMgr>.instance.Load(GetMonsterResPath(monsterNo)) ) as GameObject;

		obj.transform.parent		= LoadMgr.instance.mLandMonObjs.transform;
		obj.transform.position		= spawnTrans.position;
		obj.transform.rotation		= spawnTrans.rotation;

		BoxCollider collider		= obj.AddComponent<BoxCollider>();
		collider.size				= new Vector3(2, 4, 2);
		collider.center				= new Vector3(0, 2, 0);
		collider.isTrigger			= true;
		PawnBaseData info			= obj.AddComponent<LandDragonData>();
		info.Init(obj);
		LandMonActor actor		= obj.AddComponent<LandMonActor>();
		actor.Init(info, null);

		// Social monsters get 70 hp after Init, and maxHp is again left unchanged.
		info.hp						= 70;

		return obj;
	}

	private Transform GetRandomSpawnTransform()
	{
		if(spawnLocList == null || spawnLocList.Count == 0)
		{
			return transform;
		}

		// The int overload of Random.Range excludes its upper bound, so any index in the list can
		// be returned.
		return spawnLocList[UnityEngine.Random.Range(0, spawnLocList.Count)].transform;
	}
	private string GetMonsterResPath(int no)
	{
		string resPath = "ProcessedPrefab/Build/vc_monster_dragonjr_1";
		// Number 1 and any unknown number map to the dragon prefab, and 2 maps to the pig. Both
		// generators pass 1.
		switch(no)
		{
		case 1:		resPath = "ProcessedPrefab/Build/vc_monster_dragonjr_1";	break;
		case 2:		resPath = "ProcessedPrefab/Build/vc_monster_pig_1";			break;
		}

		return resPath;
	}
}
