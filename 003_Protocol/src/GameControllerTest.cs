/*
 * Runs a single boss battle scene as a state machine driven from Update. Awake builds everything
 * in one pass: the start locations, the boss stats read from the monster table by a computed row
 * index, hero records from the inspector's playersList, the spawned hero and boss objects with
 * their data and actor components, and the camera modes for the scene. Start shows a countdown and
 * sets Ready. Update then moves through Ready, StartGame, Update, EndGame, Result and NextScene,
 * and ends the battle on time-out, hero wipe or boss death. bossActor, the remaining time and the
 * slot counters are shared state read across these steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameControllerTest : MonoBehaviour {

	public enum GameState
	{
		None,
		Ready,
		StartGame,
		EndGame,
		Update,
		NextScene,
		Result,
		Pause
	};
	
	public GameState previousState = GameState.None;
	public GameState currentState = GameState.None;
	
	[HideInInspector]
	public BattlePagePanel battlePanel;
	private GameObject battlePanelObj;
	private UIStateToggleBtn startCountToggle;

	/// <summary>
	/// Latch so the hurry-up banner appears once, on the first Update frame with under 30 seconds
	/// left.
	/// </summary>
	private bool canHurryUp = true;

	private List<StartLocation.StartLocData> meleeLocationList;
	private List<StartLocation.StartLocData> rangeLocationList;
	private StartLocation.StartLocData bossLocation;
	
	public struct MonsterInfo
	{
		public string name;
		public string actorName;
		public string resourceName;
		public float limitTime;
		public string skinTextureName;
		public int Hp;
		public int AtkDamage;
		public float AtkSpeed;
		public int RangeAtk;
		public int SkillAtk;
	};
	
	/// <summary>
	/// Holds one entry. InitMonsterInfo fills index 0 and CreateBattleEnvironment spawns one NPC
	/// per entry, so there is a single boss.
	/// </summary>
	private MonsterInfo[] monsterInfos = new MonsterInfo[1];

	private int currentBossIndex;
	public BattleActor bossActor;

	/// <summary>
	/// Indices into the melee and range location lists, filled by AdjustStartLocation. With five
	/// entries, at most five heroes of each kind get a slot.
	/// </summary>
	private int[] meleePosIdx = new int[5];
	private int[] rangePosIdx = new int[5];
	
	/// <summary>
	/// The num counts come from the hero list. The used counters advance as GetPositionFitedByRole
	/// hands out slots, in hero list order.
	/// </summary>
	private int numMeleeViking = 0, numRangeViking = 0;
	private int usedMeleePos = 0, usedRangePos = 0;


	public BattleTeamInfo[] heroInfoList;
	
	[Serializable]
	public class CharSelTest
	{
		public CharClass playerClass;
		public int helmetType;
		public int armorType;
		public int weaponType;
	};
	
	public CharSelTest[] playersList;
	public SceneType currentSceneType;
	public int bossIndex;

	public BattleMode bossMode;
	public float remainingGameTime;
	/// <summary>
	/// Seconds the Ready state waits before the battle starts, counted from when Start sets Ready.
	/// The countdown animation takes 3.5 of them.
	/// </summary>
	private float gameStartDelayT = 4f;

	/// <summary>
	/// Seconds of scaled game time between EndGame and the Result state. It is set to infinity once
	/// it expires.
	/// </summary>
	public float endingDelay = 10f;

	public bool isGameStarted = false;
	public bool isBattleEnd = false;
	
	private string filePathName = "Prefab/";
	public CameraController camController;

	private float accumTimer = 0f;

	public string GetBossName()
	{
		return monsterInfos[0].name;
	}
	
	/// <summary>
	/// The cast makes the division floating point, so hp 500 of maxHp 1000 gives 0.5 instead of
	/// integer 0. CreateNpc sets both values to 99999, so a fresh boss reads 1.
	/// </summary>
	public float GetBossHPRate()
	{
		return (float)bossActor.pawnBaseData.hp / bossActor.pawnBaseData.maxHp;
	}
	
	/// <summary>
	/// Order matters: the start locations, boss info and hero list must exist before
	/// CreateBattleEnvironment spawns and places the actors.
	/// </summary>
	void Awake()
	{
		GlobalSceneController.instance.enabled = false;
		GlobalSceneController.instance.SetCurrentScene(currentSceneType);
		EventSystem.instance.enabled = false;
		currentState = GameState.None;
		
		System.GC.Collect();
		
		MessageDispatcher.Instance.Reset();
		BattleAreaManager.Instance.Init();
		
		InitStartLocation();
		InitMonsterInfo();
		
		InitVikingInfo();
		
		Singleton<SkillActivationData>.instance.LoadData();
				
		CreateBattleEnvironment();
		
		Singleton<UserInfo>.instance.battles.accumSkillPoint = 0;
		Singleton<UserInfo>.instance.battles.numPotion = Singleton<InventoryMgr>.instance.GetItemCount(107);
		Singleton<UserInfo>.instance.battles.numResurrection = Singleton<InventoryMgr>.instance.GetItemCount(108);

		SetupCamera();
	}

	void InitStartLocation()
	{
		meleeLocationList = StartLocation.GetLocations(StartLocation.VikingType.MeleeViking);
		rangeLocationList = StartLocation.GetLocations(StartLocation.VikingType.RangeViking);
		bossLocation = StartLocation.GetLocation(StartLocation.VikingType.NPCBoss);
	}

	void InitMonsterInfo()
	{
		// Row index in the monster table. With bossIndex 2, monDivideSection 3 and bossMode cast
		// to 1, the row is 2*3+1+1 = 8. The index is also stored on the user's battle info.
		currentBossIndex = bossIndex*Singleton<GameInfo>.instance.monDivideSection + (int)bossMode + 1;
		Singleton<UserInfo>.instance.battles.curBattleIndex = currentBossIndex;
		Singleton<UserInfo>.instance.battles.curBattleMode = bossMode;
		
		ParseXmlTable monsterTable = Singleton<TableInfo>.instance.monsterTable; 
		string xmlName = "Monster";
		
		monsterInfos[0].resourceName = monsterTable.GetStringFromTable(xmlName, "CharResName", currentBossIndex);
		monsterInfos[0].name = monsterTable.GetStringFromTable(xmlName, "Name", currentBossIndex);
		monsterInfos[0].actorName = monsterTable.GetStringFromTable(xmlName, "ActorName", currentBossIndex);
		// TimeLimit is parsed as an integer, so text with a decimal point throws FormatException.
		// The value seeds remainingGameTime below.
		monsterInfos[0].limitTime = int.Parse(monsterTable.GetStringFromTable(xmlName, "TimeLimit", currentBossIndex));
		monsterInfos[0].Hp = int.Parse(monsterTable.GetStringFromTable(xmlName, "Hp", currentBossIndex));
		monsterInfos[0].AtkDamage = int.Parse(monsterTable.GetStringFromTable(xmlName, "AtkDamage", currentBossIndex));
		monsterInfos[0].AtkSpeed = float.Parse(monsterTable.GetStringFromTable(xmlName, "AtkSpeed", currentBossIndex));
		monsterInfos[0].RangeAtk = int.Parse(monsterTable.GetStringFromTable(xmlName, "RangeAtk", currentBossIndex));
		monsterInfos[0].SkillAtk = int.Parse(monsterTable.GetStringFromTable(xmlName, "SkillAtk", currentBossIndex));

		Debug.Log("MonsterInfo : " + monsterInfos[0].resourceName + " : " + monsterInfos[0].name + " :  : " + monsterInfos[0].limitTime);
		
		remainingGameTime = monsterInfos[0].limitTime;
	}
		
	void InitVikingInfo()
	{
		// Creates one BattleTeamInfo per inspector entry, named Player0, Player1 and so on, with
		// the hero index matching the array position.
		heroInfoList = new BattleTeamInfo[playersList.Length];
		for(int i = 0; i < playersList.Length; i++)
		{
			CharSelTest charSelInfo = playersList[i];
			
			BattleTeamInfo battleTeamInfo;
			battleTeamInfo = new BattleTeamInfo();
			battleTeamInfo.name = "Player" + i;
			battleTeamInfo.hero = new UserInfo.HeroInfo(i, (int)charSelInfo.playerClass, 30, 30, charSelInfo.helmetType, charSelInfo.armorType, charSelInfo.weaponType);
						
			heroInfoList[i] = battleTeamInfo;
		}
	}
	
	void CreateBattleEnvironment()
	{	
		// Warrior and Berserker count as melee and every other class as range.
		// GetPositionFitedByRole uses the same test, so these counts match the slots it consumes.
		foreach(BattleTeamInfo vikingInfo in heroInfoList)
		{
			if(vikingInfo.hero.type == (int)CharClass.Warrior || vikingInfo.hero.type == (int)CharClass.Berserker)
				numMeleeViking++;
			else
				numRangeViking++;
		}
		
		AdjustStartLocation();

		
		foreach(BattleTeamInfo teamInfo in heroInfoList)
		{
			GameObject player = CreateViking(teamInfo);
			
			// Each call takes the next slot for the hero's kind. The hero is then turned toward
			// the boss spawn point.
			player.transform.position = GetPositionFitedByRole((CharClass)teamInfo.hero.type);
			player.transform.forward = Vector3.Normalize(bossLocation.position - player.transform.position);
		}
		
		foreach(MonsterInfo monsterInfo in monsterInfos)
		{
			GameObject monster = CreateNpc(monsterInfo);
			monster.name = monsterInfo.name;

			// The as cast stores the boss as a BattleActor. It yields null if the added actor
			// component is of another type.
			bossActor = monster.GetComponent<BaseActor>() as BattleActor;
			
			monster.transform.position = bossLocation.position;
			// The boss faces melee slot 2, the middle of the five melee locations, so the melee
			// list needs at least three entries.
			monster.transform.forward = Vector3.Normalize(meleeLocationList[2].position - monster.transform.position);
		}
	}
	
	GameObject CreateViking(BattleTeamInfo btInfo)
	{
		CharClass charClass = (CharClass)btInfo.hero.type;
		// Builds a hero from class-specific names: the prefab path, then data and actor components
		// added by class name. The data gets upgrades from the hero record, then damage, defence
		// and a damage-rate range from the hero table row for its class.
		GameObject body = Instantiate(Singleton<ResourceMgr>.instance.Load(filePathName + CommonData.GetVikingResourceName(charClass))) as GameObject;

		PawnBaseData pawnData = body.AddComponent(CommonData.GetVikingDataClassName(charClass)) as PawnBaseData;
		pawnData.SetCharClass(charClass);
		pawnData.upgradeAttack = btInfo.hero.atk;
		pawnData.upgradeDefense = btInfo.hero.def;
		pawnData.Init(body);
		TableInfo.HeroDataInfo info = (TableInfo.HeroDataInfo)Singleton<TableInfo>.instance.heroDataInfoTable[btInfo.hero.type];
		pawnData.damage = info.damage;
		pawnData.defense = info.defence;
		// The table stores percentages, so 80 and 120 become rates of 0.8 and 1.2.
		pawnData.minDamageRate = info.attackMinimumDamageRange/100.0f;
		pawnData.maxDamageRate = info.attackMaximumDamageRange/100.0f;
		
		BaseActor actor = body.AddComponent(CommonData.GetVikingActorClassName(charClass)) as BaseActor;
		actor.Init(pawnData, battlePanel);
		
		BattleActor battle = body.GetComponent<BattleActor>();
		if(battle != null)
		{
			// All parts are hidden before the chosen weapon, armor and helmet are applied.
			battle.HideAllParts();
			battle.ChangeParts(btInfo.hero.weaponType);
			battle.ChangeParts(btInfo.hero.armorType);
			battle.ChangeParts(btInfo.hero.helmetType);
		}

		MessageDispatcher.Instance.AddReceiver(actor);
		SkillControllerNew skillC = new SkillControllerNew();
		skillC.Init(actor, null, pawnData.charClass);
		
		// Heroes stay in the Default state until StartGame switches them to Idle.
		actor.StateMachine.ChangeState(actor.GetNewState(EActorState.Default));
		
		body.name = btInfo.name;
		
		return body;
	}

	void AdjustStartLocation()
	{
		// Spreads the heroes of each kind symmetrically across five slots. One hero uses slot 2;
		// two use 1 and 3; three use 0, 2 and 4; four skip the middle; five fill all slots. A
		// count of 0 or above 5 leaves the array unchanged.
		switch(numMeleeViking)
		{
		case 1:
			meleePosIdx[0] = 2;
			break;
		case 2:
			meleePosIdx[0] = 1;
			meleePosIdx[1] = 3;
			break;
		case 3:
			meleePosIdx[0] = 0;
			meleePosIdx[1] = 2;
			meleePosIdx[2] = 4;
			break;
		case 4:
			meleePosIdx[0] = 0;
			meleePosIdx[1] = 1;
			meleePosIdx[2] = 3;
			meleePosIdx[3] = 4;
			break;
		case 5:
			meleePosIdx[0] = 0;
			meleePosIdx[1] = 1;
			meleePosIdx[2] = 2;
			meleePosIdx[3] = 3;
			meleePosIdx[4] = 4;
			break;
		}
		
		switch(numRangeViking)
		{
		case 1:
			rangePosIdx[0] = 2;
			break;
		case 2:
			rangePosIdx[0] = 1;
			rangePosIdx[1] = 3;
			break;
		case 3:
			rangePosIdx[0] = 0;
			rangePosIdx[1] = 2;
			rangePosIdx[2] = 4;
			break;
		case 4:
			rangePosIdx[0] = 0;
			rangePosIdx[1] = 1;
			rangePosIdx[2] = 3;
			rangePosIdx[3] = 4;
			break;
		case 5:
			rangePosIdx[0] = 0;
			rangePosIdx[1] = 1;
			rangePosIdx[2] = 2;
			rangePosIdx[3] = 3;
			rangePosIdx[4] = 4;
			break;
		}
	}
	
	Vector3 GetPositionFitedByRole(CharClass charClass)
	{
		if(charClass == CharClass.Warrior || charClass == CharClass.Berserker)
		{
			// Post-increment: the first melee hero gets meleePosIdx[0] and the next gets
			// meleePosIdx[1]. A sixth hero of one kind would index past the five-element array.
			return meleeLocationList[meleePosIdx[usedMeleePos++]].position;
		}
		else
		{
			return rangeLocationList[rangePosIdx[usedRangePos++]].position;
		}
	}
	
	GameObject CreateNpc(MonsterInfo npcInfo)
	{
		GameObject body = Instantiate(Singleton<ResourceMgr>.instance.Load(filePathName + npcInfo.resourceName)) as GameObject;

		// Component type names are built from the table's ActorName plus a Data or Actor suffix.
		PawnBaseData pawnData = body.AddComponent(npcInfo.actorName + "Data") as PawnBaseData;
		pawnData.Init(body);
		// Hp and maxHp are fixed at 99999 here, and the Hp parsed from the table is not applied.
		pawnData.hp = 99999;
		pawnData.maxHp = 99999;
		pawnData.damage = npcInfo.AtkDamage; // 공격력
		pawnData.rangeDmg = npcInfo.RangeAtk; // 원거리 공격력
		pawnData.skillDmg = npcInfo.SkillAtk; // 스킬 공격력
		pawnData.attackSpeed = npcInfo.AtkSpeed; // 공격속도
		
		BaseActor actor  = body.AddComponent(npcInfo.actorName + "Actor") as BaseActor;
		actor.Init(pawnData, battlePanel);
		// Both attack clips play at the attack speed, so an AtkSpeed of 1.5 runs them at 1.5 times
		// normal speed.
		AnimationController.GetAnimState(actor, EAnimNames.attack01).speed = pawnData.attackSpeed;
		AnimationController.GetAnimState(actor, EAnimNames.attack02).speed = pawnData.attackSpeed;

		MessageDispatcher.Instance.AddReceiver(actor);
		
		Debug.Log(name + ": CreateNpc() : " + npcInfo.actorName);
		Debug.Log(string.Format("Hp : {0}, Dmg : {1}, RangeDmg : {2}, AtkSpeed : {3}", pawnData.hp, pawnData.damage, pawnData.rangeDmg, pawnData.attackSpeed));
		
		return body;
	}
	
	void SetupCamera()
	{
		GameObject cameraObj = GameObject.Find("Main Camera");
		camController = cameraObj.GetComponent<CameraController>();
		
		// Each scene gets two modes. Mode 0 is the intro view, whose OnEnter plays the boss
		// animation and shakes the camera. Mode 1 is the higher battle view. Both share one
		// boundary rect. A scene not listed in the switch leaves both entries null.
		camController.cameraMode = new CameraInfo[2];
		
		Debug.Log ("SetupCamera()");
		
		switch(GlobalSceneController.instance.currentScene)
		{
		case SceneType.Battle_Pig:
			camController.cameraMode[0] = new CameraInfo( new Vector3(0.6f, 4, -29), new Vector3(2, 0, 0.5f), 33.4f );
			camController.cameraMode[0].OnEnter = () => {
				StartCoroutine(AnimateDelayedBossAnim(1f));
				camController.ShakeCameraAlvevik(2.0f, 0.7f, 40, 10);
			};
			camController.cameraMode[1] = new CameraInfo( new Vector3(0, 50, -40), new Vector3(45, 0, 0), 30, null, false, true, true);

			camController.cameraMode[0].cameraBoundary = new Rect(-7f, -50f, 10f, -15f);
			camController.cameraMode[1].cameraBoundary = camController.cameraMode[0].cameraBoundary;
			break;
		case SceneType.Battle_Bear:
			camController.cameraMode[0] = new CameraInfo( new Vector3(46, 13, 1), new Vector3(20, 270, 0), 33.4f );
			camController.cameraMode[0].OnEnter = () => {
				// Bear plays the boss animation at once. The other scenes delay it by one second
				// through AnimateDelayedBossAnim.
				AnimationController.Play(bossActor, EAnimNames.other);
				camController.ShakeCameraAlvevik(2.0f, 0.7f, 40, 10);
			};
			camController.cameraMode[1] = new CameraInfo( new Vector3(60, 50, 0), new Vector3(45, 270, 0), 30, null, false, true, true);

			camController.cameraMode[0].cameraBoundary = new Rect(30f, -30f, 110f, 25f);
			camController.cameraMode[1].cameraBoundary = camController.cameraMode[0].cameraBoundary;
			break;
		case SceneType.Battle_Cow:
			camController.cameraMode[0] = new CameraInfo( new Vector3(46, 10, 5), new Vector3(10, 270, 0), 33.4f );
			camController.cameraMode[0].OnEnter = () => {
				StartCoroutine(AnimateDelayedBossAnim(1f));
				camController.ShakeCameraAlvevik(2.0f, 0.7f, 40, 10);
			};
			camController.cameraMode[1] = new CameraInfo( new Vector3(60, 50, 5), new Vector3(45, 270, 0), 30, null, false, true, true);

			camController.cameraMode[0].cameraBoundary = new Rect(35f, -10f, 80f, 10f);
			camController.cameraMode[1].cameraBoundary = camController.cameraMode[0].cameraBoundary;
			break;
		case SceneType.Battle_Crab:
			camController.cameraMode[0] = new CameraInfo( new Vector3(46, 10, 5), new Vector3(10, 270, 0), 33.4f );
			camController.cameraMode[0].OnEnter = () => {
				StartCoroutine(AnimateDelayedBossAnim(1f));
				camController.ShakeCameraAlvevik(2.0f, 0.7f, 40, 10);
			};
			camController.cameraMode[1] = new CameraInfo( new Vector3(60, 50, 5), new Vector3(45, 270, 0), 30, null, false, true, true);

			camController.cameraMode[0].cameraBoundary = new Rect(35f, -10f, 75f, 12f);
			camController.cameraMode[1].cameraBoundary = camController.cameraMode[0].cameraBoundary;
			break;
		case SceneType.Battle_Dragon:
			camController.cameraMode[0] = new CameraInfo( new Vector3(46, 6, 1), new Vector3(2, 270, 0), 33.4f );
			camController.cameraMode[0].OnEnter = () => {
				StartCoroutine(AnimateDelayedBossAnim(1f));
				camController.ShakeCameraAlvevik(2.0f, 0.7f, 40, 10);
			};
			camController.cameraMode[1] = new CameraInfo( new Vector3(60, 50, 0), new Vector3(45, 270, 0), 30, null, false, true, true);

			camController.cameraMode[0].cameraBoundary = new Rect(10f, -30f, 85f, 25f);
			camController.cameraMode[1].cameraBoundary = camController.cameraMode[0].cameraBoundary;
			break;
		}
	}
	
	IEnumerator AnimateDelayedBossAnim(float time)
	{
		yield return new WaitForSeconds(time);
		AnimationController.Play(bossActor, EAnimNames.other);
	}
	
	/// <summary>
	/// Runs as a coroutine after Awake. It loads the countdown UI and waits for unused assets to
	/// unload plus 2 seconds. It then sets Ready, which lets Update begin the start delay.
	/// </summary>
	IEnumerator Start()
	{
		GameObject showCountObj = Singleton<ResourceMgr>.instance.LoadAndIns(ResourceMgr.uiBattlePath + "BattleStartCounter") as GameObject;
		startCountToggle = showCountObj.GetComponent<UIStateToggleBtn>();

		AsyncOperation operation = Resources.UnloadUnusedAssets();

		yield return operation;
		
		yield return new WaitForSeconds(2f);
		
		currentState = GameState.Ready;

		StartCoroutine(StartCountAnim());
				
		Debug.Log(name + " finished Start()");
	}

	/// <summary>
	/// Shows states 0 to 3, each with a sound, one second apart, then hides after half a second.
	/// That is 3.5 seconds in total, inside the 4-second start delay.
	/// </summary>
	IEnumerator StartCountAnim()
	{
		startCountToggle.Hide(false);
		startCountToggle.SetToggleState(0);
		SoundMgr.instance.PlayClip("Sound/Battle/Ready_3");
		yield return new WaitForSeconds(1f);
		startCountToggle.SetToggleState(1);
		SoundMgr.instance.PlayClip("Sound/Battle/Ready_2");
		yield return new WaitForSeconds(1f);
		startCountToggle.SetToggleState(2);
		SoundMgr.instance.PlayClip("Sound/Battle/Ready_1");
		yield return new WaitForSeconds(1f);
		startCountToggle.SetToggleState(3);
		SoundMgr.instance.PlayClip("Sound/Battle/Ready_go");
		yield return new WaitForSeconds(0.5f);
		startCountToggle.Hide(true);
	}
	
	/// <summary>
	/// Runs once, from the StartGame state.
	/// </summary>
	void StartGame()
	{
		isGameStarted = true;
		
		List<BattleActor> meleeVikingList = new List<BattleActor>();
		List<BattleActor> rangeVikingList = new List<BattleActor>();
		
		foreach(BattleActor viking in MessageDispatcher.Instance.vikingList)
		{
			// Each hero picks a target and goes Idle. Warriors and Berserkers are sorted into the
			// two lists; other classes go into neither.
			viking.aggroSys.CheckNewTarget(true);
			viking.StateMachine.ChangeState(viking.GetNewState(EActorState.Idle));
			
			if(viking.pawnBaseData.charClass == CharClass.Warrior)
				meleeVikingList.Add(viking);
			else if(viking.pawnBaseData.charClass == CharClass.Berserker)
				rangeVikingList.Add(viking);
		}
		
		if(meleeVikingList.Count > 0)
			bossActor.aggroSys.AddTarget(meleeVikingList[0].gameObject, meleeVikingList[0].pawnBaseData.GetDamage());
		else if(rangeVikingList.Count > 0)
			bossActor.aggroSys.AddTarget(rangeVikingList[0].gameObject, rangeVikingList[0].pawnBaseData.GetDamage());
		
		bossActor.aggroSys.CheckNewTarget(true);
		bossActor.aggroSys.SetCoolTime(10f);
		bossActor.StateMachine.ChangeState(bossActor.GetNewState(EActorState.Idle));
		
		foreach(BattleActor viking in MessageDispatcher.Instance.vikingList)
		{
			// Outside auto mode, heroes become draggable: a PickableMover is added, and a sphere
			// collider, if present, is enlarged to radius 1.2.
			if(!Singleton<GameInfo>.instance.isAutoMode)
			{
				PickableMover move =  viking.gameObject.AddComponent<PickableMover>();
				SphereCollider col = viking.collider as SphereCollider;

				if(col != null)
					col.radius = 1.2f;
			}
		}
				
		InitForStartGame();
		
		EventSystem.instance.Notify(GameEventID.Battle_GameReady, 0, 0, 0);
		Debug.Log(name + " : StartGame()");
	}

	void InitForStartGame()
	{
		foreach(BattleActor viking in MessageDispatcher.Instance.vikingList)
		{
			viking.StartCoroutine(AutoDoSkill(viking));
		}
	}
	
	IEnumerator AutoDoSkill(BattleActor actor)
	{
		SkillControllerNew SC = actor.skillController;
		// The controller is disabled, and skills fire from this endless loop instead, for as long
		// as the actor's coroutine runs.
		SC.SetEnabled(false);
		
		while( true )
		{
			// Integer Random.Range excludes the upper bound, so the wait is a whole 5 to 9 seconds
			// and the index below is always 0.
			yield return new WaitForSeconds( (float)UnityEngine.Random.Range(5, 10) );
			SC.skillBase[UnityEngine.Random.Range(0, 1)].UseSkill();
		}
	}
	
	/// <summary>
	/// Slows time to 0.4 for the given number of seconds of scaled time. WaitForSeconds uses scaled
	/// time, so 2 seconds last 5 real ones. fixedDeltaTime is scaled too, so 0.02 becomes 0.008 and
	/// physics steps per real second stay the same. Afterwards timeScale is reset to 1, not to its
	/// earlier value.
	/// </summary>
	public IEnumerator SlowGame(float time)
	{
		// 현재 물리 프레임.
        float savedFDT = Time.fixedDeltaTime;
        // 시간 왜곡.
        Time.timeScale = 0.4f;
        // timeScale에 맞춰 물리 프레임 보정.
        Time.fixedDeltaTime = savedFDT * Time.timeScale;

		yield return new WaitForSeconds(time);

		// 복원.
		Time.timeScale = 1.0f;
		Time.fixedDeltaTime = savedFDT;
	}

	public void EndGame(bool bWin)
	{
		// The slow motion also stretches endingDelay, which counts scaled time.
		StartCoroutine(SlowGame(2f));

		isBattleEnd = true;
		SoundMgr.instance.PlayClip(bWin ? "Sound/Battle/bgm_battle_win_001" : "Sound/Battle/bgm_battle_lose_001");

		// Numbers the Other start locations handed to surviving heroes on a win, starting at 1.
		int bossPosCnt = 1;

		foreach(BattleActor viking in MessageDispatcher.Instance.vikingList)
		{
			if(viking.skillController != null)
				viking.skillController.DisappearSkill();

			if(!viking.IsDie())
			{
				if(bWin)
				{
					viking.pawnBaseData.actorType = ActorType.Boss;
					if(viking.hpProgress != null)
						viking.hpProgress.Hide(true);

					viking.StateMachine.globalState = null;
					viking.canMoveAway = false;
					viking.enableMoveAway = false;
					viking.aggroSys = null;
					viking.SetTarget(null);

					if(viking.myRigid != null)
						viking.myRigid.detectCollisions = false;

					// A two-node path from the hero's current position to its assigned location.
					// currentPathIndex 0 starts it at the first node.
					viking.nodeList = new Vector3[2];
					viking.nodeList[0] = viking.gameObject.transform.position;

					viking.nodeList[1] = StartLocation.GetLocation(StartLocation.VikingType.Other, bossPosCnt).position;
					bossPosCnt++;

					viking.currentPathIndex = 0;

					viking.StateMachine.ChangeState(viking.GetNewState(EActorState.MoveToUsePathNode));
				}
				else
				{
					// On a loss, a living hero is marked dead directly.
					viking.isDie = true;
				}

				// Both outcomes set the EndGame state, carrying the result, as the next state
				// rather than entering it. On a win, the path-move state entered above is current.
				BattleActor.BattleEndGameState winner = viking.GetNewState(EActorState.EndGame) as BattleActor.BattleEndGameState;
				winner.isWin = bWin;

				viking.StateMachine.SetNextState(winner);
			}
		}
		
		foreach(BattleActor npc in MessageDispatcher.Instance.enemyList)
		{
			if(npc != null && !npc.IsDie())
			{
				npc.StateMachine.ChangeState(npc.GetNewState(EActorState.EndGame));
			}
		}
		
		// All actors are disabled after their states are set.
		foreach(BaseActor actor in MessageDispatcher.Instance.actorList)
		{
			actor.enabled = false;
		}
		

		currentState = GameState.EndGame;
		// This first Battle_GameEnd notice carries the result. Update sends a second one, with 0
		// and 1, when the ending delay runs out.
		EventSystem.instance.Notify(GameEventID.Battle_GameEnd, bWin, 0, currentBossIndex );
		
		Debug.Log(name + " : EndGame()");
	}
	
	/// <summary>
	/// Public teardown: clears the location lists, resets the dispatcher, destroys the battle area,
	/// sweeps resources and forces a collection, logging heap figures.
	/// </summary>
	public void RemoveAll()
	{
		meleeLocationList.Clear();
		rangeLocationList.Clear();
		bossLocation = null;

		MessageDispatcher.Instance.Reset();
		BattleAreaManager.Instance.Destroy();

		Singleton<ResourceMgr>.instance.SweepMemory();
		
		int frame = System.GC.CollectionCount(0);
		Debug.Log("EndGame() - System.GC.CollectionCount[0] : " + frame + " Max Generation : " + System.GC.MaxGeneration);
		System.GC.Collect();
		Debug.Log("EndGame() - System.GC.CollectionCount[0] : " + frame + " Max Generation : " + System.GC.MaxGeneration);
		Debug.Log( name + " : RemoveAll() - used heap : " + Profiler.usedHeapSize );
	}
	
	void CheckEndBattle()
	{
		if(isBattleEnd)
			return;
		
		// This is an else-if. When the time runs out or all heroes die in the same frame the
		// boss dies, EndGame runs once, as a loss.
		if(IsTimeOver() || IsPlayerAllDied())
		{
			EndGame(false);
		}
		else if(IsBossDied())
		{
			EndGame(true);
		}
	}

	bool IsPlayerAllDied()
	{
		foreach(BaseActor viking in MessageDispatcher.Instance.vikingList)
		{
			if(!viking.IsDie())
				return false;
		}
		
		return true;
	}

	bool IsNpcAllDied()
	{
		foreach(BaseActor npcEnemy in MessageDispatcher.Instance.enemyList)
		{
			if(!npcEnemy.IsDie())
				return false;
		}
		
		return true;
	}
			
	bool IsBossDied()
	{
		return bossActor.IsDie();
	}
	
	bool IsTimeOver()
	{
		// The test is strictly below zero, so exactly 0 seconds left is not yet over.
		return (remainingGameTime < 0f);
	}
	
	void Update()
	{	
		accumTimer += Time.deltaTime;

		if(accumTimer > 4f)
		{
			accumTimer = 0f;

			if(Singleton<UserInfo>.instance.battles.accumSkillPoint > 0)
			{
			}
		}


		// Ready counts down the start delay, StartGame runs for one frame, and Update ticks the
		// clock and checks for the end. EndGame waits out endingDelay, Result installs the result
		// callback, and NextScene does nothing.
		switch(currentState)
		{
		case GameState.Ready:
			gameStartDelayT -= Time.deltaTime;
			
			if(gameStartDelayT < 0f)
			{
				currentState = GameState.StartGame;

				if(camController != null)
					camController.SwitchNextCamera();
				
				Debug.Log(name + " finished GameState.Ready");
			}
			break;
			
		case GameState.StartGame:
			StartGame();
			currentState = GameState.Update;
			
			Debug.Log(name + " finished GameState.StartGame");
			break;
			
		case GameState.Update:
			if(!isBattleEnd)
				remainingGameTime -= Time.deltaTime;

			// Fires once when under 30 seconds remain: the countdown sprite is resized, shown with
			// the Hurry state and destroyed 1.7 seconds later.
			if(remainingGameTime < 30f && canHurryUp)
			{
				SpriteRoot sprite = startCountToggle as SpriteRoot;
				sprite.SetSize(409, 68);
				sprite.UpdateUVs();

				startCountToggle.Hide(false);
				startCountToggle.SetToggleState("Hurry");

				GameObject.Destroy(startCountToggle, 1.7f);
				canHurryUp = false;
			}

			CheckEndBattle();
			break;
			
		case GameState.Result:
			// The callback runs later, when the battle protocol processes its end result. It opens
			// the result UI and logs an error if no hero results arrived.
			ProtocolMgr.instance.battleProtocol.ProcessEndResultEvent = () => {
				if( Singleton<UserInfo>.instance.battles.resultInfoList.herolist.Count == 0 )
				{
					Debug.LogError("Battle - BattleResultInfo.Count is 0!!!!");
				}

				ManagerBase<UIFullController>.instance.CreateBattleResult();	
			};

			// Moving on at once means the callback is assigned only one time.
			currentState = GameState.NextScene;

			break;
			
		case GameState.EndGame:
			endingDelay -= Time.deltaTime;
			if(endingDelay < 0f)
			{
				// Infinity keeps the delay from expiring again.
				endingDelay = float.PositiveInfinity;
				currentState = GameState.Result;
				EventSystem.instance.Notify(GameEventID.Battle_GameEnd, 0, 1, currentBossIndex );
			}
			break;
			
		case GameState.NextScene:
			break;
		}
	}
}
