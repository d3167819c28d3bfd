/*
 * Runs one boss battle scene. Awake reads the boss stats from the monster table, spawns the
 * player's vikings on role-based start slots and the boss NPCs, and builds the battle panel and
 * camera modes, in an order where each step uses fields set by the step before it. Start shows the
 * loading handoff and the 3-2-1-GO countdown. Update then drives a state machine: Ready →
 * StartGame → Update → EndGame → Result → NextScene. It counts down remainingGameTime and checks
 * for a win or loss each frame. The state shared across these steps is currentState,
 * remainingGameTime, isBattleEnd and bossActors.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using static StartLocation;

public class GameControllerAlvevik : MonoBehaviour
{
	public enum GameState
	{
		None, Ready, StartGame, EndGame, Update, NextScene, Result, Pause,
	}
	public GameState previousState;
	public GameState currentState;
	/// <summary>
	/// Backing cache for the landUpdater property; it starts null and is filled on first access.
	/// </summary>
	LandUpdater mLandUpdater;

	/// <summary>
	/// Searches the scene only while the cache is null, so a failed search is retried on the next
	/// access.
	/// </summary>
	LandUpdater landUpdater
	{
		get
		{
			if ( mLandUpdater == null )
				return mLandUpdater = FindObjectOfType ( typeof ( LandUpdater ) ) as LandUpdater;
			return mLandUpdater;
		}
	}

	// Display Ui
	[HideInInspector]
	public BattlePagePanel battlePanel;
	/// <summary>
	/// Created in Awake and destroyed inside the protocol callback set in the Result state, just
	/// before the result panel is built.
	/// </summary>
	private GameObject battlePanelObj;
    /// <summary>
    /// Created in Start, so the countdown coroutine that writes to it must only run after Start has
    /// loaded the counter prefab.
    /// </summary>
    private SpriteText startCountText;

    /// <summary>
    /// One monster-table row per boss. InitMonsterInfo fills it and CreateNpc turns it into actor
    /// data. limitTime also seeds remainingGameTime and the elapsed time reported at battle end.
    /// </summary>
    public struct MonsterInfo
    {
        public string name;
        public string actorName;
        public string resourceName;//"fishOrg";
        public float limitTime;    //300
        public string skinTextureName;// = "BossSkin1";
        public int Hp;           //	= 900000;
        public int AtkDamage;    //	= 125;
        public float AtkSpeed;   //	= 0.1f;
        public int RangeAtk;     //	= 10;
        public int SkillAtk;     //	= 200;
        public int grade;        //monster difficuly grade
    };

    /// <summary>
    /// Slot lists from StartLocation; vikings pick slots through meleePosIdx and rangePosIdx.
    /// meleeLocationList[2] is also the point every boss turns to face.
    /// </summary>
    private List<StartLocData> meleeLocationList = null;
	private List<StartLocData> rangeLocationList = null;
	private StartLocData bossLocation = null;
    /// <summary>
    /// Table row read for every boss entry; it is also passed with the end-of-battle events.
    /// </summary>
    int currentBossIndex; //current battle index
    int bossCount; //a number of boss viking is fighting.
    public BattleActor[] bossActors;
    public MonsterInfo[]	monsterInfos;

    /// <summary>
    /// Maps the nth viking of a role to a slot index 0..4 in that role's location list. Only five
    /// entries exist, so each role supports at most five vikings.
    /// </summary>
    private int[] meleePosIdx = new int[5];
    private int[] rangePosIdx = new int[5];
    /// <summary>
    /// Counted in CreateBattleEnvironment before AdjustStartLocation chooses slots from them.
    /// </summary>
    private int numMeleeViking = 0;
    private int numRangeViking = 0;
	/// <summary>
	/// Cursors advanced by GetPositionFitedByRole, one step per viking placed.
	/// </summary>
	private int usedMeleePos = 0;
	private int usedRangePos = 0;

    private BattleTeamInfo[] heroInfoList;
    GameObject myHeroObj;
    /// <summary>
    /// Cleared the first time remainingGameTime drops under 30 seconds in the Update state.
    /// </summary>
    private bool canHurryUp = true;

    /// <summary>
    /// Seconds left in the battle. It is set from limitTime and decremented only in the Update
    /// state while the battle has not ended. It becomes "time over" once it is below zero.
    /// </summary>
    public float remainingGameTime = 0f;
	/// <summary>
	/// Counted down in the Ready state, which Start enters. The countdown coroutine takes 3.5 s, so
	/// "GO!" is shown before StartGame runs at 4 s.
	/// </summary>
	private float gameStartDelayT = 4.0f;	// 카운트다운 하기까지 연기될 시간
	/// <summary>
	/// Counted down in the EndGame state. After it fires it is set to infinity so the Result
	/// transition happens once.
	/// </summary>
	public float endingDelay = 10f;

    public bool isGameStarted = false;
	public bool isBattleEnd = false;
	public CameraController camController;
    /// <summary>
    /// Prefix for resource paths; CreateViking and CreateNpc join it with a resource name, e.g.
    /// "Prefab/" + resourceName.
    /// </summary>
    string filePathName = "Prefab/";

	private float time;
	private float shutdownCount = 300f;

	/// <summary>
	/// The order matters: the start locations, monster infos and team info must be loaded before
	/// CreateBattleEnvironment uses them. The panel must exist before it too, because every actor
	/// is initialized with battlePanel.
	/// </summary>
	void Awake ()
	{
        currentState = GameState.None;

        // The dispatcher is reset before any actor registers, so its lists hold only this battle's
        // actors.
        MessageDispatcher.Instance.Reset ();
        BattleAreaManager.Instance.Init ();
        InitStartLocation ();
        InitMonsterInfo ();
        InitVikingInfo ();

        //skill
        Singleton<SkillActivationData>.instance.LoadData();

        // create panel
        battlePanelObj = ManagerBase<UIFullController>.instance.CreateBattlePagePanel();

        battlePanel = battlePanelObj.GetComponent<BattlePagePanel>();
        battlePanel.gameController = this;

		ProtocolMgr.instance.battleProtocol.battlPanel = battlePanel;

		// Input stays blocked until the StartGame state releases it.
		UIManager.instance.blockInput = true;

        CreateBattleEnvironment();

        // Cleared so the 4-second flush in Update reports only points earned in this battle.
        Singleton<UserInfo>.instance.battles.accumSkillPoint = 0;
		ProtocolMgr.instance.battleProtocol.ReqGetBattleInfo();

		// 최대 포션 갯수 가져옴
		Singleton<UserInfo>.instance.battles.numPotion = Singleton<InventoryMgr>.instance.GetItemCount( 107 );
		Singleton<UserInfo>.instance.battles.numResurrection = Singleton<InventoryMgr>.instance.GetItemCount( 108 );

		// Runs last. The OnEnter callbacks it installs animate bossActors, which
		// CreateBattleEnvironment has already filled.
		SetupCamera();
	}

	/// <summary>
	/// Every boss entry is read from the same table row, so the first entry's name stands for all
	/// of them.
	/// </summary>
	public string GetBossName()
	{
		return monsterInfos[0].name;
	}

	/// <summary>
	/// Pools hp over all non-null bosses. Example: 450/900 and 900/900 give 1350/1800 = 0.75.
	/// </summary>
	public float GetBossHPRate()
	{
		float             maxHp = 0f;
		float             cur = 0f;

		foreach ( BattleActor boss in bossActors )
		{
			if ( boss == null )
				continue;
			cur += boss.pawnBaseData.hp;
			maxHp += boss.pawnBaseData.maxHp;
		}

		return cur / maxHp;
	}

	void InitStartLocation ()
	{
		meleeLocationList = StartLocation.GetLocations ( StartLocation.VikingType.MeleeViking, true );
		rangeLocationList = StartLocation.GetLocations ( StartLocation.VikingType.RangeViking, true );
        bossLocation = StartLocation.GetLocation ( StartLocation.VikingType.NPCBoss, 0, false );
    }

	/// <summary>
	/// Master mode fields two bosses, otherwise one. Every entry reads the same row,
	/// currentBossIndex, so the bosses share their stats. int.Parse and float.Parse throw
	/// FormatException on an empty or non-numeric cell.
	/// </summary>
	void InitMonsterInfo ()
	{
        currentBossIndex = Singleton<UserInfo>.instance.battles.curBattleIndex; ;
        ParseXmlTable table = (ParseXmlTable)Singleton<TableInfo>.instance.monsterTable;
        string evName = "Monster";
        if (Singleton<GameInfo>.instance.isMasterMode)
        {
            bossCount = 2;//마신두더지2기
        }
        else
        {
            bossCount = 1;
        }

        // Both arrays get bossCount entries. CreateBattleEnvironment indexes them together by i.
        bossActors = new BattleActor[bossCount];
        monsterInfos = new MonsterInfo[this.bossCount];
        for (int i = 0; i < monsterInfos.Length; i++)
        {
            monsterInfos[i].grade = int.Parse(table.GetStringFromTable(evName, "Level", currentBossIndex));              //값 안넣으면 0 이므로 무조건 설정 (SceneManager에서 인덱스 정해짐) 
			monsterInfos[i].resourceName = table.GetStringFromTable(evName, "CharResName", currentBossIndex);               //값 안넣으면 오류 , 무조건 설정
            monsterInfos[i].name = table.GetStringFromTable(evName, "Name", currentBossIndex);                              //값 안넣으면 몬스터 이름이 안뜸 , 무조건 설정
            monsterInfos[i].actorName = table.GetStringFromTable(evName, "ActorName", currentBossIndex);                  //값 안넣으면 alvevik 자식에서 오류 (필수)
            // Parsed as an int, so the table cell must be a whole number even though the field is
            // a float.
            monsterInfos[i].limitTime = int.Parse(table.GetStringFromTable(evName, "TimeLimit", currentBossIndex));         //값 넣으면 (해당 조건에 도달할 때 까지 시간내에 도달못하면 겜오버  BattleAreaManager에서 lifeTime에 영향을줌), 생략해도 거의 비슷 
            monsterInfos[i].Hp = int.Parse(table.GetStringFromTable(evName, "Hp", currentBossIndex));                       //값 안넣으면 체력 0 , 무조건 설정                                                                               
            monsterInfos[i].AtkDamage = int.Parse(table.GetStringFromTable(evName, "AtkDamage", currentBossIndex));         //값 안넣으면 몬스터한테 데미지가 안들어감 alvevik PawnState.cs에서 attack 참고 , 무조건 설정
            monsterInfos[i].AtkSpeed = float.Parse(table.GetStringFromTable(evName, "AtkSpeed", currentBossIndex));          //값 넣으면 btActor에서 애니 스피드에 대입, 생략해도 비슷(아마도 default:1) 
            monsterInfos[i].RangeAtk = int.Parse(table.GetStringFromTable(evName, "RangeAtk", currentBossIndex));          //값 안넣으면 painEffect가 예전에 쓰던놈이 나옴, 무조건 설정 
            monsterInfos[i].SkillAtk = int.Parse(table.GetStringFromTable(evName, "SkillAtk", currentBossIndex));          //값 넣으면 무슨 스킬 공격 계산식에 영향 (범위가 다름) , 생략해도 비슷                
            Debug.Log("MonsterInfo : " + monsterInfos[i].resourceName + " : " + monsterInfos[i].name + " :  : " + monsterInfos[i].limitTime);
            // Rewritten on each pass; the entries share one row, so every pass writes the same
            // value.
            remainingGameTime = monsterInfos[i].limitTime;
        }

		table = null;
	}

	void InitVikingInfo ()
	{
		heroInfoList = Singleton<UserInfo>.instance.battles.teamInfo;
	}

	/// <summary>
	/// Counts vikings per role, assigns slots, spawns and orients each viking, then spawns the
	/// bosses with spacing offsets. Last, it turns off collisions between bosses.
	/// </summary>
	void CreateBattleEnvironment ()
	{
		// NPC 초기 생성

		// 1. define start location

		foreach ( BattleTeamInfo ad in heroInfoList )
		{
			// Warrior and Berserker count as melee and every other class as range. This is the
			// same test GetPositionFitedByRole uses, so the counts match the slots consumed.
			if ( ad.hero.type == ( int ) CharClass.Warrior || ad.hero.type == ( int ) CharClass.Berserker )
			{
				numMeleeViking++;
			}
			else
			{
				numRangeViking++;
			}
		}

		// Must follow the counting loop, because the slot tables depend on the final counts.
		AdjustStartLocation ();

		foreach ( BattleTeamInfo teamInfo in heroInfoList )
		{
			GameObject obj = CreateViking ( teamInfo );

			// 위치 변경
			obj.transform.position = GetPositionFitedByRole ( ( CharClass ) teamInfo.hero.type );
			// Each viking faces the boss start point. The bosses themselves are offset later and
			// are not aimed at.
			obj.transform.forward = Vector3.Normalize ( bossLocation.position - obj.transform.position );

			// CreateViking renames each object to its team entry's name, so this picks the object
			// built from the first team entry.
			if ( obj.name == heroInfoList[0].name )
			{
				myHeroObj = obj;
			}
		}

		//spawn monster
		Vector3 offset = Vector3.zero;
        // Offsets separate multiple bosses. Example: with two bosses in Battle_Pig, boss 0 sits at
        // x−6 and boss 1 at x+6 from bossLocation. In other scenes the split is along z. With one
        // boss the offset stays zero.
        for (int i = 0; i < monsterInfos.Length; ++i)
        {
            MonsterInfo info = monsterInfos[i];
            GameObject go = CreateNpc(info);
            go.name = info.name;
            bossActors[i] = go.GetComponent<BaseActor>() as BattleActor;
            if (bossCount == 2)
            {
                if (GlobalSceneController.instance.currentScene == SceneType.Battle_Pig)
                    offset = new Vector3(i == 0 ? -6f : 6f, 0f, 0f); //똥 위치를 x축으로 6 떨어뜨림 
                else
                    offset = new Vector3(0f, 0f, i == 0 ? -6f : 6f); //똥 위치를 z축으로 6 떨어뜨림 
            }
            else if (bossCount == 3)
            {
                if (GlobalSceneController.instance.currentScene == SceneType.Battle_Pig)
                {
                    if (i == 0) { offset = new Vector3(-9f, 0f, 0f); }
                    else if (i == 1) { offset = new Vector3(0f, 0f, 0f); }
                    else { offset = new Vector3(9f, 0f, 0f); }
                }
                else
                {
                    if (i == 0) { offset = new Vector3(0f, 0f, -9f); }
                    else if (i == 1) { offset = new Vector3(0f, 0f, 0f); }
                    else { offset = new Vector3(0f, 0f, 9f); }
                }
            }
            go.transform.position = bossLocation.position + offset;
            // Bosses face slot 2 of the melee list, the centre slot that a lone melee viking
            // takes.
            go.transform.forward = Vector3.Normalize(meleeLocationList[2].position - go.transform.position);
		}

		// NPC 충돌방지
		for ( int i = 0; i < bossActors.Length; i++ )
		{
			for ( int j = 0; j < bossActors.Length; j++ )
			{
				if ( bossActors[i] != bossActors[j] )
				{
					Physics.IgnoreCollision ( bossActors[i].collider, bossActors[j].collider );
				}
			}
		}
	}

    /// <summary>
    /// Builds one viking. It loads the prefab for its class and attaches the class's data component
    /// and actor component. Table stats and equipment bonuses are then layered onto that data, and
    /// the actor is registered and set to its Default state.
    /// </summary>
    GameObject CreateViking ( BattleTeamInfo btInfo )
	{
		CharClass charClass = ( CharClass ) btInfo.hero.type;

		string resourceName = filePathName + CommonData.GetVikingResourceName(charClass);

		GameObject obj = Instantiate ( Singleton<ResourceMgr>.instance.Load ( resourceName ) ) as GameObject;

		PawnBaseData pawnData = obj.AddComponent ( CommonData.GetVikingDataClassName ( charClass ) ) as PawnBaseData;
		pawnData.SetCharClass ( charClass );

		// 공격력, 방어력 업그레이드 설정
		pawnData.upgradeAttack = btInfo.hero.atk;
		pawnData.upgradeDefense = btInfo.hero.def;

		pawnData.Init ( obj );

		TableInfo.HeroDataInfo dataInfo = (TableInfo.HeroDataInfo) Singleton<TableInfo>.instance.heroDataInfoTable[btInfo.hero.type];

		pawnData.damage = dataInfo.damage;
		pawnData.defense = dataInfo.defence;
		// Table ranges are percentages, e.g. 80 becomes a 0.8 damage rate.
		pawnData.minDamageRate = dataInfo.attackMinimumDamageRange/100f;
		pawnData.maxDamageRate = dataInfo.attackMaximumDamageRange/100f;
		pawnData.skill1 = dataInfo.skill1;
		pawnData.skill2 = dataInfo.skill2;

        TableInfo.HeroDataInfo info = Singleton<TableInfo>.instance.GetHeroDataInfo(btInfo.hero.type);

        // This second table lookup sets hp, and its damage and defense values replace those
        // assigned a few lines above.
        pawnData.maxHp = pawnData.hp = info.hp;
        pawnData.damage = info.damage;
        pawnData.defense = info.defence;

        // Equipment adds on top: the helmet adds hp, the weapon attack and the armor defense.
        // Example: base hp 500 with a helmet effectHp of 50 gives hp = maxHp = 550.
        pawnData.maxHp = pawnData.hp = pawnData.hp + Singleton<TableInfo>.instance.GetEquipmentItemInfo(btInfo.hero.helmetType).effectHp;
        pawnData.damage = pawnData.damage + Singleton<TableInfo>.instance.GetEquipmentItemInfo(btInfo.hero.weaponType).effectAtk;
        pawnData.defense = pawnData.defense + Singleton<TableInfo>.instance.GetEquipmentItemInfo(btInfo.hero.armorType).effectDef;

		string viknigActorClassName = CommonData.GetVikingActorClassName ( charClass );

		BaseActor actor = obj.AddComponent ( viknigActorClassName ) as BaseActor;
		// Needs battlePanel, which is why Awake creates the panel before CreateBattleEnvironment.
		actor.Init ( pawnData, battlePanel );
		Debug.LogWarning ( pawnData.charClass.ToString ()
		                   + " HP : " + pawnData.hp + "/" + pawnData.maxHp
		                   + " : " + pawnData.damage + " : " + pawnData.defense
		                   + " : " + dataInfo.attackMinimumDamageRange/100f
		                   + " : " + dataInfo.attackMaximumDamageRange/100f
		                   );
        // 화려함으로 추가
		var go = obj.GetComponent<BattleActor>();
		// Part swapping runs only when the prefab carries a BattleActor. All parts are hidden
		// first, then the three equipped ones are shown.
		if(go!=null)
		{ 
		go.HideAllParts();
		go.ChangeParts(btInfo.hero.weaponType);
		go.ChangeParts(btInfo.hero.armorType);  
		go.ChangeParts(btInfo.hero.helmetType); 
		}
		MessageDispatcher.Instance.AddReceiver ( actor );

		// skill registry
		SkillControllerNew sk = new SkillControllerNew ();
		sk.Init ( actor, battlePanel, pawnData.charClass );

		actor.StateMachine.ChangeState ( actor.GetNewState ( EActorState.Default ) );

		// The rename is what lets CreateBattleEnvironment find myHeroObj by name.
		obj.name = btInfo.name;	// implicit 명칭 변경

		return obj;
	}

    /// <summary>
    /// 배틀에 들어가는 모든 바이킹들에게 일관된 start지점을 계산해준다.
    /// </summary>
	void AdjustStartLocation ()
	{
		// 기본 Pos (MaxCnt-1) / 2 에 위치
		// Pos의 위치를 앞뒤로
		// 1명 Pos, 2명 Pos-1, Pos+1 ... 5명 Pos-2, Pos-1, Pos, Pos+1, Pos+2
		// Ary Index [0][1][2][3][4]

		switch ( numMeleeViking )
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

		// The same slot table applied to range vikings.
		switch ( numRangeViking )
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

    /// <summary>
    /// 캐릭터별로 배틀 시작시 Adjust된 위치를 계산해준다.
    /// </summary>
    /// <param name="charClass"></param>
    /// <returns></returns>
	Vector3 GetPositionFitedByRole ( CharClass charClass )
	{
		if ( charClass == CharClass.Warrior || charClass == CharClass.Berserker )
		{
			return meleeLocationList[meleePosIdx[usedMeleePos++]].position ;
		}
		return rangeLocationList[rangePosIdx[usedRangePos++]].position;
	}

	/// <summary>
	/// The data and actor components are added by name, built from actorName plus "Data" and
	/// "Actor". The table's ActorName must therefore match both component types.
	/// </summary>
	GameObject CreateNpc ( MonsterInfo npcInfo )
	{
		string resourceName = filePathName + npcInfo.resourceName;
		GameObject                 go = Instantiate ( Singleton<ResourceMgr>.instance.Load ( resourceName ) ) as GameObject;

		PawnBaseData               pawnData = go.AddComponent ( npcInfo.actorName + "Data" ) as PawnBaseData;
		pawnData.Init ( go );

		pawnData.hp = npcInfo.Hp;
		pawnData.maxHp = npcInfo.Hp;
		pawnData.damage = npcInfo.AtkDamage;
		pawnData.rangeDmg = npcInfo.RangeAtk;
		pawnData.skillDmg = npcInfo.SkillAtk;
		pawnData.attackSpeed = npcInfo.AtkSpeed;

		BaseActor                  pmActor = go.AddComponent ( npcInfo.actorName + "Actor" ) as BaseActor;
		pmActor.Init ( pawnData, battlePanel );

		// Attack speed becomes the playback speed of both attack animations.
		AnimationController.GetAnimState ( pmActor, EAnimNames.attack01 ).speed = pawnData.attackSpeed;
		AnimationController.GetAnimState ( pmActor, EAnimNames.attack02 ).speed = pawnData.attackSpeed;

		MessageDispatcher.Instance.AddReceiver ( pmActor );

		return go;
	}

	/// <summary>
	/// Looks up the object named "Main Camera" and builds two modes per scene. Mode 0 is the intro
	/// view; its OnEnter plays the boss animation and shakes the camera. Mode 1 is the battle view
	/// that the Ready state switches to. A scene not listed leaves both modes null.
	/// </summary>
	void SetupCamera ()
	{
        // 카메라 정리
		GameObject mainCameraObj = GameObject.Find ( "Main Camera" );
		camController = mainCameraObj.GetComponent<CameraController> ();
		camController.cameraMode = new CameraInfo[2];

        Debug.Log("SetupCamera()");

        switch (GlobalSceneController.instance.currentScene) {
            case SceneType.Battle_Pig:
                camController.cameraMode[0] = new CameraInfo(new Vector3(0.6f, 4.0f, -29), new Vector3(2, 0, 0.5f), 33.4f, null, false, false, false);
                camController.cameraMode[0].OnEnter = () =>
                {
                        StartCoroutine(AnimateDelayedBossAnim(1.0f));
                    camController.ShakeCameraAlvevik(2f, 0.7f, 40f, 10);
                };
                camController.cameraMode[1] = new CameraInfo(new Vector3(0, 50, -40), new Vector3(45, 0, 0), 30, null, false, true, true);
                // Rect is a struct, so mode 1 receives its own copy of the same bounds.
                camController.cameraMode[0].cameraBoundary = new Rect(-7, -50, 10, -15);
                camController.cameraMode[1].cameraBoundary = camController.cameraMode[0].cameraBoundary;
                break;
            case SceneType.Battle_Bear:
                camController.cameraMode[0] = new CameraInfo( new Vector3(46.0f, 13f, 1), new Vector3(20f, 270f, 0.0f), 33.4f, null, false, false, false);
                camController.cameraMode[0].OnEnter = () =>
                {
                        StartCoroutine(AnimateDelayedBossAnim(0f));
                        camController.ShakeCameraAlvevik(2f, 0.7f, 40f, 10);
                        
                };
                camController.cameraMode[1] = new CameraInfo(new Vector3(60, 50, 0), new Vector3(45, 270, 0), 30, null, false, true, true);
                camController.cameraMode[0].cameraBoundary = new Rect(30, -30, 110, 25);
                camController.cameraMode[1].cameraBoundary = camController.cameraMode[0].cameraBoundary;
                break;
            case SceneType.Battle_Cow:
                camController.cameraMode[0] = new CameraInfo(new Vector3(46.0f, 10f, 5f), new Vector3(10f, 270f, 0.0f), 33.4f, null, false, false, false);
                camController.cameraMode[0].OnEnter = () =>
                {
                    StartCoroutine(AnimateDelayedBossAnim(1.0f));
                    camController.ShakeCameraAlvevik(2f, 0.7f, 40f, 10);
                };
                camController.cameraMode[1] = new CameraInfo(new Vector3(60, 50, 5), new Vector3(45, 270, 0), 30, null, false, true, true);
                camController.cameraMode[0].cameraBoundary = new Rect(35, -10, 80, 10);
                camController.cameraMode[1].cameraBoundary = camController.cameraMode[0].cameraBoundary;
                break;
            case SceneType.Battle_Crab:
                camController.cameraMode[0] = new CameraInfo(new Vector3(46.0f, 10f, 5f), new Vector3(10f, 270f, 0.0f), 33.4f, null, false, false, false);
                camController.cameraMode[0].OnEnter = () =>
                {
                    StartCoroutine(AnimateDelayedBossAnim(1.0f));
                    camController.ShakeCameraAlvevik(2f, 0.7f, 40f, 10);
                };
                camController.cameraMode[1] = new CameraInfo(new Vector3(60, 50, 5), new Vector3(45, 270, 0), 30, null, false, true, true);
                camController.cameraMode[0].cameraBoundary = new Rect(35, -10, 75, 12);
                camController.cameraMode[1].cameraBoundary = camController.cameraMode[0].cameraBoundary;
                break;
            case SceneType.Battle_Dragon:
                camController.cameraMode[0] = new CameraInfo(new Vector3(46, 6f, 1), new Vector3(2f, 270f, 0.0f), 33.4f, null, false, false, false);
                camController.cameraMode[0].OnEnter = () =>
                {
                    StartCoroutine(AnimateDelayedBossAnim(1.0f));
                    camController.ShakeCameraAlvevik(2f, 0.7f, 40f, 10);
                };
                camController.cameraMode[1] = new CameraInfo(new Vector3(60, 50, 0), new Vector3(45, 270, 0), 30, null, false, true, true);
                camController.cameraMode[0].cameraBoundary = new Rect(10, -30, 85, 25f);
                camController.cameraMode[1].cameraBoundary = camController.cameraMode[0].cameraBoundary;
                break;
        }
	}

	/// <summary>
	/// Slows the game to 0.4 speed. fixedDeltaTime is scaled with it, so physics steps keep pace
	/// with game time; e.g. 0.02 becomes 0.008. WaitForSeconds counts scaled time, so a 2 s call
	/// lasts 5 real seconds before both values are restored.
	/// </summary>
	public IEnumerator SlowGame ( float time )
	{
		float	savedFDT = Time.fixedDeltaTime;
		Time.timeScale = 0.4f;
		Time.fixedDeltaTime = savedFDT * Time.timeScale;

		yield return new WaitForSeconds ( time );

		Time.timeScale = 1.0f;
		Time.fixedDeltaTime = savedFDT;
	}
    
    /// <summary>
    /// Waits, then plays the "other" animation on every boss; it is started from the camera's
    /// OnEnter.
    /// </summary>
    private System.Collections.IEnumerator AnimateDelayedBossAnim(float time)
    {
        yield return new WaitForSeconds(time);
        foreach (BattleActor bossActor in bossActors)
        {
            AnimationController.Play(bossActor, EAnimNames.other);
        }
    }

	/// <summary>
	/// Unity runs this as a coroutine. It hands over from the loading page, then sets Ready 0.5 s
	/// later and starts the countdown in the same frame.
	/// </summary>
	IEnumerator Start ()
	{
        GameObject showCountObj = Singleton<ResourceMgr>.instance.LoadAndIns(ResourceMgr.uiBattlePath + "BattleStartCounter1") as GameObject;
		startCountText = showCountObj.GetComponent<SpriteText> ();
		startCountText.Text = " ";

		// Unused assets are released before the loading page is hidden.
		yield return Resources.UnloadUnusedAssets ();

		EZGUIController.instance.LoadingPageSwitch(false);
		EZGUIController.instance.SetLoadingProgress(1.0f);

		yield return new WaitForSeconds(0.5f);
		currentState = GameState.Ready;

		StartCoroutine ( StartCountAnim () );

		Debug.Log ( name + " finished Start()" );
	}

	IEnumerator StartCountAnim ()
	{
		startCountText.Text = "3";
		SoundMgr.instance.PlayClip ( "Sound/Battle/Ready_3" );
		startCountText.animation.Play ( "BattleStart_UP" );
		yield return new WaitForSeconds ( 1.0f );

		startCountText.Text = "2";
		SoundMgr.instance.PlayClip ( "Sound/Battle/Ready_2" );
		startCountText.animation.Play ( "BattleStart_UP" );
		yield return new WaitForSeconds ( 1.0f );

		startCountText.Text = "1";
		SoundMgr.instance.PlayClip ( "Sound/Battle/Ready_1" );
		startCountText.animation.Play ( "BattleStart_UP" );
		yield return new WaitForSeconds ( 1.0f );

		startCountText.Text = "GO!";
		SoundMgr.instance.PlayClip ( "Sound/Battle/Ready_go" );
		startCountText.animation.Play ( "BattleStart_UP" );
		yield return new WaitForSeconds ( 0.5f );

		startCountText.Hide ( true );
	}

/// <summary>
/// 게임이 시작이 되면 각 캐릭터들은 액션을 하기 시작합니다. 체이싱, 공격 등.. 
/// </summary>
	void StartGame ()
	{
		isGameStarted = true;

		List<BattleActor> meleeList = new List<BattleActor> ();
		List<BattleActor> rangeList = new List<BattleActor> ();

		// 공격 타겟 강제 지정, 해상도에 따라, 배치에 따라 근거리 유닛에 공격 성립 안되는 경우도 발생함.
		foreach ( BattleActor ba in MessageDispatcher.Instance.vikingList )
		{
			ba.aggroSys.CheckNewTarget ( true );
			ba.StateMachine.ChangeState ( ba.GetNewState ( EActorState.Idle ) );

			// The first list collects Warriors and the second Berserkers; the second is used only
			// when the first is empty.
			if ( ba.pawnBaseData.charClass == CharClass.Warrior )
			{
				meleeList.Add ( ba );
			}
			if ( ba.pawnBaseData.charClass == CharClass.Berserker )
			{
				rangeList.Add ( ba );
			}
		}

		if ( meleeList.Count > 0 )
		{
			bossActors[0].aggroSys.AddTarget ( meleeList[0].gameObject, meleeList[0].pawnBaseData.GetDamage () );
		}
		else if ( rangeList.Count > 0 )
		{
			bossActors[0].aggroSys.AddTarget ( rangeList[0].gameObject, rangeList[0].pawnBaseData.GetDamage () );
		}
		bossActors[0].aggroSys.CheckNewTarget ( true );
		bossActors[0].aggroSys.SetCoolTime ( 10 );
		bossActors[0].StateMachine.ChangeState ( bossActors[0].GetNewState ( EActorState.Idle ) );

		// 기존 스크립트 비활성화, 매뉴얼 모드 활성화
		foreach ( BattleActor actor in MessageDispatcher.Instance.vikingList )
		{
            // Outside auto mode each viking can be dragged, and its sphere collider is widened to
            // a radius of 1.2 for picking.
            if (Singleton<GameInfo>.instance.isAutoMode == false)       //for demo(do not erase)
            {
                actor.gameObject.AddComponent<PickableMover>();
                SphereCollider col = actor.collider as SphereCollider;
                if (col != null)
                {
                    col.radius = 1.2f;
                }
            }
		}

		EventSystem.instance.Notify ( GameEventID.Battle_GameReady, 0, 0, 0 );
		Debug.Log ( name + " : StartGame()" );
	}

	/// <summary>
	/// Called once, because CheckEndBattle returns early after isBattleEnd is set. On a win, each
	/// living viking drops its targeting and collisions and walks to an "Other" start location; the
	/// skillId counter starts at 1 and advances per survivor. On a loss, living vikings are marked
	/// dead. Both queue the EndGame state.
	/// </summary>
	public void EndGame ( bool bWin )
	{
		StartCoroutine ( SlowGame ( 2.0f ) );

		isBattleEnd = true;
		SoundMgr.instance.PlayClip (  bWin ? "Sound/Battle/bgm_battle_win_001" : "Sound/Battle/bgm_battle_lose_001" );
		// 일단 추가
		EZGUIController.instance.channelType = bWin ? ChannelType.BattleReportWin : ChannelType.BattleReportFail;
		byte skillId = 1;

		foreach ( BattleActor actor in MessageDispatcher.Instance.vikingList )
		{
			if ( actor.skillController != null )
			{
				actor.skillController.SetEnabled ( false );
			}
			if ( actor.regenButton != null )
			{
				actor.regenButton.Hide ( true );
			}

			// 전체바이킹에게 리젠 스킬 쓰지 못하도록
			if ( actor.IsDie () == false )
			{
				if ( bWin == true )
				{
					actor.pawnBaseData.actorType = ActorType.Boss;
					if ( actor.hpProgress != null )
					{
						actor.hpProgress.Hide ( true );
					}

					actor.StateMachine.globalState = null;
					actor.canMoveAway = false;
					actor.enableMoveAway = false;
					actor.aggroSys = null;
					actor.SetTarget ( null );
					if ( actor.myRigid != null )
					{
						actor.myRigid.detectCollisions = false;
					}

					// A two-node path from the viking's current position to its end spot; the path
					// index is reset so walking starts at node 0.
					actor.nodeList = new Vector3[2];
					actor.nodeList[0] = actor.gameObject.transform.position;
					actor.nodeList[1] = StartLocation.GetLocation ( StartLocation.VikingType.Other, skillId, false ).position;
					skillId++;

					actor.currentPathIndex = 0;
					actor.StateMachine.ChangeState ( actor.GetNewState ( EActorState.MoveToUsePathNode ) );
				}
				else
				{
					actor.isDie = true;
				}

				BattleActor.BattleEndGameState endGameState = actor.GetNewState ( EActorState.EndGame ) as BattleActor.BattleEndGameState;
				endGameState.isWin = bWin;
				actor.StateMachine.SetNextState ( endGameState );
			}
		}
		foreach ( BattleActor actor in MessageDispatcher.Instance.enemyList )
		{
			if ( actor != null )
			{
				if ( actor.IsDie () == false )
				{
					actor.StateMachine.ChangeState ( actor.GetNewState ( EActorState.EndGame ) );
				}
			}
		}

		// disable all Actors
		foreach ( BaseActor actor in MessageDispatcher.Instance.actorList )
		{
			actor.enabled = false;
		}

		currentState = GameState.EndGame;
		UIManager.instance.blockInput = true;
		EventSystem.instance.Notify ( GameEventID.Battle_GameEnd, bWin, 0, currentBossIndex );
		Debug.Log ( name + " : EndGame()" );
	}

	/// <summary>
	/// Tears down the battle's shared data: location lists, dispatcher, battle areas and cached
	/// resources.
	/// </summary>
	public void  RemoveAll ()
	{
		meleeLocationList.Clear ();
		rangeLocationList.Clear ();
		bossLocation = null;

		MessageDispatcher.Instance.Reset ();
		BattleAreaManager.Instance.Destroy ();
		Singleton<ResourceMgr>.instance.SweepMemory ();

		int collectionCnt = System.GC.CollectionCount ( 0 );
		Debug.Log ( "EndGame() - System.GC.CollectionCount[0] : " + collectionCnt + " Max Generation : " + System.GC.MaxGeneration );
		Debug.Log ( "EndGame() - System.GC.CollectionCount[0] : " + collectionCnt + " Max Generation : " + System.GC.MaxGeneration );
		Debug.Log ( name + " : RemoveAll() - used heap : " + Profiler.usedHeapSize );
	}

	/// <summary>
	/// Loss is checked before win, so if time runs out and the boss dies in the same frame, the
	/// battle is lost.
	/// </summary>
	void CheckEndBattle ()
	{
		if ( isBattleEnd )
		{
			return;
		}

		if ( IsTimeOver () || IsPlayerAllDied () )
		{
			EndGame ( false );
			return;
		}

		// This check is skipped after a loss in the same frame, so EndGame runs only once.
		if ( IsBossDied () )
		{
			EndGame ( true );
		}
	}

	/// <summary>
	/// An empty viking list counts as all dead, which would end the battle as a loss.
	/// </summary>
	bool IsPlayerAllDied ()
	{
		foreach ( BaseActor actor in MessageDispatcher.Instance.vikingList )
		{
			if ( actor.IsDie () == false )
			{
				return false;
			}
		}
		return true;
	}

	bool IsNpcAllDied ()
	{
		foreach ( BaseActor actor in MessageDispatcher.Instance.enemyList )
		{
			if ( actor.IsDie () == false )
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Every boss must be dead; in master mode that means both.
	/// </summary>
	bool IsBossDied ()
	{
		foreach ( BattleActor bossActor in bossActors )
		{
			if ( bossActor.IsDie () == false )
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Strictly below zero, so exactly 0 seconds left is not yet over.
	/// </summary>
	bool IsTimeOver ()
	{
		return remainingGameTime < 0;
	}

	IEnumerator SetStartHurryUp ()
	{
		startCountText.Text = "Hurry Up";
		SoundMgr.instance.PlayClip ( "Sound/Battle/Ready_3" );
		startCountText.animation.Play ( "BattleStart_UP" );
		yield return new WaitForSeconds ( 1.0f );

		startCountText.Hide ( true );


	}

	private GameObject gameResultPanelObj;

	/// <summary>
	/// Every 4 s of scaled time, any accumulated skill points are sent. The timer resets to 0,
	/// which drops the remainder past 4 s.
	/// </summary>
	void Update ()
	{
		accumTimer += Time.deltaTime;
		if ( accumTimer > 4.0f )
		{
			accumTimer = 0;
			// 스킬 포인트를 누적시켰을 경우
			if ( Singleton<UserInfo>.instance.battles.accumSkillPoint > 0 )
			{
				ProtocolMgr.instance.battleProtocol.ReqSkillPoint ( Singleton<UserInfo>.instance.battles.accumSkillPoint );
			}
		}

		switch ( currentState )
		{
			case GameState.Ready:
                {
                    gameStartDelayT -= Time.deltaTime;

                    if (gameStartDelayT < 0)
                    {
                        currentState = GameState.StartGame;

                        if (camController != null)
                        {
                            camController.SwitchNextCamera();
                        }

                        Debug.Log(name + " finished GameState.Ready");
                    }
                }
				break;
			// Lasts one frame: it starts the actors, unblocks input and moves to Update.
			case GameState.StartGame:
				StartGame ();
				UIManager.instance.blockInput = false;
				currentState = GameState.Update;
				Debug.Log ( name + " finished GameState.StartGame" );
				break;
			case GameState.Update:
				{
					if ( !isBattleEnd )
					{
						remainingGameTime -= Time.deltaTime;
					}

					/*********************** 시간제한 ************************/
                    if (remainingGameTime < 30 && canHurryUp)
                    {
                        canHurryUp = false;
                    }

					CheckEndBattle ();
				}
				break;
			case GameState.Result:
				{
					// Only the callback is set here. The battle panel is destroyed and the result
					// panel built when the protocol invokes it.
					ProtocolMgr.instance.battleProtocol.ProcessEndResultEvent = () =>
					{
						GameObject.Destroy ( battlePanelObj );
						EZGUIController.instance.IsIndiCator ( false );

						gameResultPanelObj = ManagerBase<UIFullController>.instance.CreateBattleResult ();
					};

					System.Action reqInventory = () =>
					{
						ProtocolMgr.instance.userProtocol.ReqInfo ( UserProtocol.UserInfoOption.Inventory );
					};
					StandByBase dataUpDate = new StandByBase ( StandByType.None, 7002, 0L, ( int result ) => { }, reqInventory );
					ManagerBase<StandByMgr>.instance.Add ( dataUpDate );

					// Reports elapsed seconds. Example: limitTime 300 with 120.7 s left gives 300
					// − 120 = 180. The state then moves to NextScene, so this request is sent once
					// from here.
					ProtocolMgr.instance.battleProtocol.ReqBattleEnd ( EZGUIController.instance.channelType == ChannelType.BattleReportWin ? CommonTypes.Result.GameEndSuccess : CommonTypes.Result.GameLose, ( int ) ( monsterInfos[0].limitTime - Mathf.FloorToInt ( remainingGameTime ) ) );
					currentState = GameState.NextScene;
				}
				break;
			case GameState.EndGame:
				// Uses scaled deltaTime, so the SlowGame started in EndGame stretches this 10 s
				// wait in real time.
				endingDelay -= Time.deltaTime;

				if ( endingDelay < 0 )
				{
                    endingDelay = float.PositiveInfinity;

					// Result 창
					EZGUIController.instance.IsIndiCator ( true );
					currentState = GameState.Result;

					EventSystem.instance.Notify ( GameEventID.Battle_GameEnd, 0, 1, currentBossIndex );
				}
				break;
			case GameState.NextScene:
				{ 
					// Every 2 s, until the result panel exists, the end request is resent. Here
					// the unfloored time is subtracted and the cast truncates, e.g. 300 − 120.7 =
					// 179.3 gives 179.
					refreshCheckT += Time.deltaTime;
					if ( refreshCheckT > 2f )
					{
						if ( gameResultPanelObj == null )
						{
							refreshCheckT = 0;

							EZGUIController.instance.IsIndiCator ( true );
							ProtocolMgr.instance.battleProtocol.ReqBattleEnd ( EZGUIController.instance.channelType == ChannelType.BattleReportWin ? CommonTypes.Result.GameEndSuccess : CommonTypes.Result.GameLose, ( int ) ( monsterInfos[0].limitTime - remainingGameTime ) );
						}
					}
				}

				break;
		}
	}

	/// <summary>
	/// Accumulates scaled time for the skill point flush in Update.
	/// </summary>
	float accumTimer = 0;
	/// <summary>
	/// Accumulates scaled time between battle-end resends in the NextScene state.
	/// </summary>
	float refreshCheckT = 0;
}
