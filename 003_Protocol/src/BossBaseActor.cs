/*
 * Base boss actor that reads per-level stats from the monster table, flashes red on each hit and
 * can spawn a chain of minion actors. Init loads pawnInfo and then calls the virtual InitExt,
 * which installs the boss attack, die and end-game states and a pattern manager whose update runs
 * in every UpdateExtension. The die and end-game states stop every coroutine and restore the skin
 * color, so an interrupted blink or spawn chain stops with them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


using static GameControllerAlvevik;

public class BossBaseActor : BattleActor
{
	public SkinnedMeshRenderer skinnedRenderer;
	public Color originalColor;
	
	public BattlePatternManager patternManager;
	
	protected Vector3 defaultScale;
	
    public override void Init( PawnBaseData data, GUIControllerBase guiPage)
    {
        base.Init(data, guiPage);

		// for skin color blink
		skinnedRenderer = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		// Only the last material's color is kept, and that single value is later used to restore
		// every material.
		if (skinnedRenderer != null && skinnedRenderer.materials != null)
		{
			foreach (Material mat in skinnedRenderer.materials)
				originalColor = mat.GetColor("_Color");
		}
		defaultScale = gameObject.transform.localScale;
		
		// Monster Table Setting...
		ParseXmlTable monsterInfo = TableInfo.instance.monsterTable;
		string monsterKind = "Junior";
		// Integer division makes the level rise by 3 for each section of monDivideSection battles,
		// plus the battle mode. For example, battle 7, monDivideSection 5 and mode 0 give
		// (6/5)*3+0+1 = 4.
		int level = ((UserInfo.instance.battles.curBattleIndex-1) / GameInfo.instance.monDivideSection ) * 3 + (int)UserInfo.instance.battles.curBattleMode + 1;
		Debug.Log("Junior XMLInfo : " + level);
		
		// Starts from a default struct, so only Hp, AtkDamage and skinTextureName are filled from
		// the table.
		pawnInfo = default(GameControllerAlvevik.MonsterInfo);
		pawnInfo.Hp = int.Parse(monsterInfo.GetStringFromTable(monsterKind, "Hp", level));
		pawnInfo.AtkDamage = int.Parse(monsterInfo.GetStringFromTable(monsterKind, "AtkDamage", level));
		pawnInfo.skinTextureName = monsterInfo.GetStringFromTable(monsterKind, "TextureName", level);		
		monsterInfo = null;

		
		InitExt();
    }
	
	/// <summary>
	/// Runs last in Init, after pawnInfo is loaded, so subclasses can override it to install other
	/// states. The default pattern update does nothing.
	/// </summary>
	public virtual void InitExt()
	{
		this.States[(int)EActorState.Attack]		= new BossBaseAttackState(this);
		this.States[(int)EActorState.Die]			= new BossBaseDieState(this);
		this.States[(int)EActorState.EndGame]		= new BossBaseEndGameState(this);
		
		patternManager = new BattlePatternManager();
		patternManager.UpdateFunc = delegate()
		{
			return;
		};
	}
	
	public override void UpdateExtension ()
	{
		base.UpdateExtension ();
		patternManager.UpdateFunc();
	}
	
	public void StartSpawnJunior(int spawnType, int juniorCount, float perSec = 0f)
	{
		spawnJuniorCount = juniorCount;
		spawnPerSec = perSec;

		// Stores the count and interval that SpawnNpc reads, then switches to the skill-action
		// state with skill index 1 and the skill02 animation.
		BattleSkillActionState nextState = GetNewState(EActorState.SkillAction) as BattleSkillActionState;
		nextState.skillIndex = 1;
		nextState.animName = EAnimNames.skill02;
		StateMachine.ChangeState(nextState);
	}
	
	protected GameControllerAlvevik.MonsterInfo pawnInfo;
	protected int spawnJuniorCount;
	protected float spawnPerSec;
	
	public IEnumerator SpawnNpc()
	{
		GameObject prefab = Instantiate(Resources.Load("Prefab/" + pawnInfo.resourceName))as GameObject;
		PawnBaseData data = prefab.AddComponent(pawnInfo.name + "Data") as PawnBaseData;
		data.Init(prefab);


		BattleActor actor = (prefab.AddComponent(pawnInfo.name + "Actor")) as BattleActor;
		actor.Init(data,	FindObjectOfType(typeof(BattlePagePanel)) as GUIControllerBase);
		// Skin을 바꿔주기..
		SkinnedMeshRenderer renderer = actor.GetComponentInChildren<SkinnedMeshRenderer>();
		renderer.material.mainTexture = ResourceMgr.instance.LoadTexture("Texture/"+pawnInfo.skinTextureName );
		


		// The table stats are applied after data.Init, so they override the defaults that Init
		// assigned.
		data.hp = data.maxHp = pawnInfo.Hp;
		data.damage = pawnInfo.AtkDamage;
		MessageDispatcher.Instance.AddReceiver(actor);
		prefab.name = pawnInfo.name;

		// 설정된 몬스터가 위치할 곳으로 이동시켜주기..
		if (GlobalSceneController.instance.currentScene == SceneType.Battle_Pig)
		{
			prefab.transform.position = StartLocation.GetLocation(StartLocation.VikingType.NPCBoss,1).position;
			prefab.transform.rotation = StartLocation.GetLocation(StartLocation.VikingType.NPCBoss,1).rotation;
		}
		else
		{
			// Picks one of ten enemy spawn points, 0 to 9, because the integer Random.Range
			// excludes its upper bound.
			int ran = Random.Range(0, 10);
			prefab.transform.position = StartLocation.GetLocation(StartLocation.VikingType.Enemy, ran).position;
			prefab.transform.rotation = StartLocation.GetLocation(StartLocation.VikingType.Enemy, ran).rotation;
		}

		// 타겟 정해주기..
		BaseActor target = MessageDispatcher.Instance.FindNearEnemy(actor);
		actor.SetTarget(target);

		// 시작할 때 nextState에 start Animation이 등록되어 있으면, start 상태를 실행하고, 이외에는 idle로 넘어가기..
		if (actor.GetNewState(EActorState.Start) != null)
		{
			actor.StateMachine.ChangeState(actor.GetNewState(EActorState.Start));
		}
		else
		{
			actor.StateMachine.ChangeState(actor.GetNewState(EActorState.Idle));
		}
	
		yield return new WaitForSeconds(spawnPerSec);		

		List<BaseActor> enemies = MessageDispatcher.Instance.GetEnemies();
		int enemyCnt = 0;
		foreach (var enemy in enemies)
		{
			if (!enemy.IsDie())
			{
				enemyCnt++;
			}
		}
		// Spawning continues only while fewer than 10 living enemies exist. At that cap the chain
		// ends without lowering the count. With juniorCount 3 and no cap, the count drops to 2 and
		// then 1, starting two more runs, and reaching 0 stops it, for three spawns in all.
		if (enemyCnt < 10)
		{
			if (--spawnJuniorCount > 0)
			{
				StartCoroutine(SpawnNpc());
			}
		}
	}	
	
	// Skin Color가 Blink되게..
	public override EReactType TakeDamage(BaseActor attacker, int damage, EDamageType damageType, bool canKnockBack, float knockbackForce)
	{
		// Each hit starts its own blink. When blinks overlap, each one restores the color and
		// scale after 0.1 s.
		StartCoroutine(BlinkMaterialColor());

		return base.TakeDamage(attacker, damage, damageType, canKnockBack, knockbackForce);
	}
	
	public IEnumerator BlinkMaterialColor()
	{
		foreach (Material mat in skinnedRenderer.materials)
        {
            mat.SetColor("_Color", Color.red);
        }
		gameObject.transform.localScale = defaultScale + new Vector3(0.05f,0.05f,0.05f);
		yield return new WaitForSeconds(0.1f);
		
		foreach (Material mat in skinnedRenderer.materials)
        {
            mat.SetColor("_Color", originalColor);
        }
		
		gameObject.transform.localScale = defaultScale;		
	}
	
	/// <summary>
	/// The die and end-game states also call this directly to put the skin color back.
	/// </summary>
	private void OnApplicationQuit()
	{
		foreach (Material mat in skinnedRenderer.materials)
		{
		    mat.SetColor("_Color", originalColor);
		}	
	}
	
	public override void ChangedTarget ()
	{
		if (targetActor == null)
			return;
		
		Debug.Log("ChangedTarget To : " + targetActor.name);
		// Queues a ranged attack at the new target as the next state instead of switching right
		// away.
		BattleRangeAttackState nextState = (GetNewState(EActorState.RangeAttack) as BattleRangeAttackState);
		nextState.curTarget = targetActor;
		StateMachine.SetNextState(nextState);
	}
	
	
	
	public class BossBaseAttackState : BattleActor.BattleAttackState
	{
		public BossBaseActor owner;
		
		public BossBaseAttackState(BossBaseActor o):base(o)
	    {
			owner = o;
	    }		
		public override bool OnMessage(BaseActor sender, BaseEvent evt)
		{
	      	if (evt is ActorAnimNotifyEvent)
	      	{
	          	ActorAnimNotifyEvent e = evt as ActorAnimNotifyEvent;
	          	if (e.notifyType == AnimNotifyEventType.StartAttack)
	          	{
					// On the StartAttack notify, sends the rolled damage as physical, with a flag
					// that is true 45% of the time (rolls 0 to 44 out of 0 to 99) and the value
					// 1000f. The method always returns false.
					MessageDispatcher.Instance.Discharge(curTarget, owner, new AttackEvent(data.GetDamage(), EDamageType.Physical, (Random.Range(0, 100) < 45), 1000f) );
	          	}
	      	}
		  	return false;
		}		
	}
	
	public class BossBaseDieState:BattleActor.BattleDieState				// BattleDieState		
	{
		public BossBaseActor owner;
		
		public BossBaseDieState(BossBaseActor owner):base(owner)
		{
			this.owner 		= owner; 		
		}
		public override void Enter( )
		{
			// Stops the spawn chain and any blink, clears the patterns and drops any queued next
			// state, such as a pending ranged attack, before the base death logic runs.
			owner.StopAllCoroutines();
			owner.patternManager.Clear();
			owner.StateMachine.nextState = null;

			owner.OnApplicationQuit();
			
			base.Enter();
		}		
	}
	
	public class BossBaseEndGameState: BaseActor.EndGameState
	{
		public BossBaseActor	owner;
		public BossBaseEndGameState(BossBaseActor owner):base(owner)
		{
			this.owner = owner;
		}
		public override void Enter ()
		{
            owner.ignoreUpdateExt = true;
			owner.StopAllCoroutines();
			owner.OnApplicationQuit();
			if (owner.hpProgress != null)
				owner.hpProgress.Hide(true);
			base.Enter ();
		}		
		
	}

}
