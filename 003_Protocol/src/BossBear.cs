/*
 * Drives the boss bear's fight from its remaining HP. Each condition class compares the boss's HP
 * rate with its own threshold, and its Execute does one of three things: starts the skill state
 * against living vikings, spawns juniors, or switches to a faster range attack.
 * BossBearActor.InitExt builds the bear's own Attack, RangeAttack and SkillAction states, then
 * registers a set of seven conditions with the pattern manager, chosen by the current battle
 * level. The conditions fill SkillActionState's target list, skill index and animation name before
 * the state machine enters it; the DoSkillAction animation notify then deals damage or starts the
 * NPC spawn. BossBearData supplies the stats, the animation clip names and the projectile start
 * bone.
 */
using UnityEngine;
using System.Collections.Generic;

// 보스 곰 만들 때 참고한 컨디션
public class BossBearConditionBase : ISectionCondition
{
	public BossBearActor actor;
	/// <summary>
	/// Cached from the actor at construction, so every threshold check reads HP through this same
	/// data object.
	/// </summary>
	public PawnBaseData pawnBaseData;

	public BossBearConditionBase( BossBearActor actor )
	{
		this.actor	 			    = actor;
		this.pawnBaseData 	= actor.pawnBaseData;
	}
	
	/// <summary>
	/// Sets skill index 0, which makes SkillActionState play the basic skill effect and, on the
	/// notify, damage every listed target rather than spawn NPCs. Every viking that is not dead is
	/// added, so if all are dead the skill still plays but hits nobody.
	/// </summary>
	public void AttackSkill()
	{
		BossBearActor.SkillActionState state = actor.GetNewState(EActorState.SkillAction) as BossBearActor.SkillActionState;
		state.skillIndex 	= 0;
		state.animName 		= EAnimNames.skill01;
		
		List<BaseActor>	vikings = MessageDispatcher.Instance.GetVikings();
		
		foreach ( BaseActor viking in vikings )
		{
			if ( viking.IsDie() )
				continue;
			
			state.targetActorList.Add ( viking );
		}
		
		actor.StateMachine.ChangeState( state );
	}
	
	/// <summary>
	/// Clears the aggro list, then aims the same basic skill at one viking: the living one with the
	/// lowest defense. The viking list must not be empty, since vikings[0] is read before the loop.
	/// </summary>
	public void InitAggro()
	{
		actor.aggroSys.ClearList();
		BossBearActor.SkillActionState state = actor.GetNewState(EActorState.SkillAction) as BossBearActor.SkillActionState;
		state.skillIndex 	= 0;
		state.animName 		= EAnimNames.skill01;
		
		List<BaseActor>	vikings = MessageDispatcher.Instance.GetVikings();
		
		int 	iHp 	= vikings[0].pawnBaseData.GetDefense();
		int 	iIndex 	= 0;
		
		for (int i = 0; i < vikings.Count; ++i)
		{
			// A viking replaces the current pick if it is alive and either the current pick is
			// dead or its defense is strictly lower; ties keep the earlier index. Example:
			// defenses 10 (dead), 8, 5 gives iIndex 1 (pick 0 is dead), then 2 (5 < 8). If every
			// viking is dead, iIndex stays 0.
			if ( vikings[i].IsDie() == false && ( vikings[iIndex].IsDie() || vikings[i].pawnBaseData.GetDefense() < iHp ) )
			{
				iHp 	= vikings[i].pawnBaseData.GetDefense();
				iIndex 	= i;
			}
		}
		
		state.targetActorList.Add( vikings[ iIndex ] );
		actor.StateMachine.ChangeState( state );
	}
	
	/// <summary>
	/// Defaults that always fire and report success; every subclass shown overrides both.
	/// </summary>
	public virtual bool Condition()
	{
		return true;
	}

	public virtual bool Execute()
	{
		return true;
	}
}

public class BossBearConditionLv0_1 : BossBearConditionBase
{
	public BossBearConditionLv0_1( BossBearActor actor ) : base( actor )
	{
	}
	
	public override bool Condition()
	{
		float hpRate = pawnBaseData.GetHPRate();
		
		// Strict less-than, so a rate of exactly 0.9 does not fire; the level 0 thresholds step
		// down through 0.9, 0.85, 0.7, 0.5, 0.3, 0.18 and 0.05.
		return hpRate < 0.9f;
	}
	
	public override bool Execute()
	{
		AttackSkill();
		return true;
	}
}

public class BossBearConditionLv0_2 : BossBearConditionBase
{
	public BossBearConditionLv0_2( BossBearActor actor ) : base( actor )
	{
	}
	
	public override bool Condition()
	{
		float hpRate = pawnBaseData.GetHPRate();
		
		return hpRate < 0.85f;
	}
	
	public override bool Execute()
	{
		
		// Level 0 and level 2 pass a third argument of 5f to the junior spawn; level 1 calls the
		// two-argument form.
		actor.StartSpawnJunior(0,5,5f);
			
		return true;
	}
}

public class BossBearConditionLv0_3 : BossBearConditionBase
{
	public BossBearConditionLv0_3( BossBearActor actor ) : base( actor )
	{
	}
	
	public override bool Condition()
	{
		float hpRate = pawnBaseData.GetHPRate();
		return hpRate < 0.7f;
	}
	
	public override bool Execute()
	{
		AttackSkill();
		return true;
	}
}

public class BossBearConditionLv0_4 : BossBearConditionBase
{
	public BossBearConditionLv0_4( BossBearActor actor ) : base( actor )
	{
	}
	
	public override bool Condition()
	{
		float hpRate = pawnBaseData.GetHPRate();
		return hpRate < 0.5f;
	}
	
	public override bool Execute()
	{
		// The only condition that targets a single viking, picked by lowest defense, instead of
		// all living vikings.
		InitAggro();
		
		return true;
	}
}

public class BossBearConditionLv0_5 : BossBearConditionBase
{
	public BossBearConditionLv0_5( BossBearActor actor ) : base( actor )
	{
	}
	
	public override bool Condition()
	{
		float hpRate = pawnBaseData.GetHPRate();
		
		return hpRate < 0.3f;
	}
	
	public override bool Execute()
	{
		actor.StartSpawnJunior(0,5,5f);
		
		return true;
	}
}

public class BossBearConditionLv0_6 : BossBearConditionBase
{
	public BossBearConditionLv0_6( BossBearActor actor ) : base( actor )
	{
	}
	
	public override bool Condition()
	{
		float hpRate = pawnBaseData.GetHPRate();
		
		return hpRate < 0.18f;
	}
	
	public override bool Execute()
	{
		AttackSkill();
		return true;
	}
}

public class BossBearConditionLv0_7 : BossBearConditionBase
{
	public BossBearConditionLv0_7( BossBearActor actor ) : base( actor )
	{
	}
	
	public override bool Condition()
	{
		float hpRate = pawnBaseData.GetHPRate();
		
		// The last condition in every battle level's set, since all three sets end with this
		// class.
		return hpRate < 0.05f;
	}
	
	public override bool Execute()
	{
		// Enters the range attack state first, then sets the attack01 animation speed to 2; it
		// does not change the range01 clip.
		actor.StateMachine.ChangeState( actor.GetNewState(EActorState.RangeAttack) );
		AnimationController.GetAnimState(actor, EAnimNames.attack01).speed	= 2;			
		return true;
	}
}

// ---------- 레벨 1. ----------

public class BossBearConditionLv1_1 : BossBearConditionBase
{
	public BossBearConditionLv1_1( BossBearActor actor ) : base( actor )
	{
	}
	
	public override bool Condition()
	{
		float hpRate = pawnBaseData.GetHPRate();
		
		return hpRate < 0.95f;
	}
	
	public override bool Execute()
	{
		// Level 1 spawns with arguments 1 and 4 at the 0.95 and 0.5 thresholds.
		actor.StartSpawnJunior( 1, 4);
		
		return true;
	}
}

public class BossBearConditionLv1_2 : BossBearConditionBase
{
	public BossBearConditionLv1_2( BossBearActor actor ) : base( actor )
	{
	}
	
	public override bool Condition()
	{
		float hpRate = pawnBaseData.GetHPRate();
		
		return hpRate < 0.85f;
	}
	
	public override bool Execute()
	{
		AttackSkill();
		
		return true;
	}
}

public class BossBearConditionLv1_3 : BossBearConditionBase
{
	public BossBearConditionLv1_3( BossBearActor actor ) : base( actor )
	{
	}
	
	public override bool Condition()
	{
		float hpRate = pawnBaseData.GetHPRate();
		
		return hpRate < 0.80f;
	}
	
	public override bool Execute()
	{
		AttackSkill();
		
		return true;
	}
}

public class BossBearConditionLv1_4 : BossBearConditionBase
{
	public BossBearConditionLv1_4( BossBearActor actor ) : base( actor )
	{
	}
	
	public override bool Condition()
	{
		float hpRate = pawnBaseData.GetHPRate();
		
		return hpRate < 0.5f;
	}
	
	public override bool Execute()
	{
		actor.StartSpawnJunior( 1, 4 );
		
		return true;
	}
}

public class BossBearConditionLv1_5 : BossBearConditionBase
{
	public BossBearConditionLv1_5( BossBearActor actor ) : base( actor )						
	{
	}
	
	public override bool Condition()
	{
		float hpRate = pawnBaseData.GetHPRate();
		
		return hpRate < 0.40f;
	}
	
	public override bool Execute()
	{
		AttackSkill();
		
		return true;
	}
}

public class BossBearConditionLv1_6 : BossBearConditionBase
{
	public BossBearConditionLv1_6( BossBearActor actor ) : base( actor )						
	{
	}
	
	public override bool Condition()
	{
		float hpRate = pawnBaseData.GetHPRate();
		
		return hpRate < 0.35f;
	}
	
	public override bool Execute()
	{
		AttackSkill();
		
		return true;
	}
}

// ---------- 레벨 2 . '곰들의 화'  0~2 ----------

public class BossBearConditionLv2_1 : BossBearConditionBase
{
	public BossBearConditionLv2_1( BossBearActor actor ) : base( actor )
	{
	}
	
	public override bool Condition()
	{
		float hpRate = pawnBaseData.GetHPRate();
		
		return hpRate < 0.95f;
	}
	
	public override bool Execute()
	{
		AttackSkill();
		return true;
	}
}

public class BossBearConditionLv2_2 : BossBearConditionBase
{
	public BossBearConditionLv2_2( BossBearActor actor ) : base( actor )
	{
	}
	
	public override bool Condition()
	{
		float hpRate = pawnBaseData.GetHPRate();
		
		return hpRate < 0.85f;
	}
	
	public override bool Execute()
	{
		// Level 2 spawns juniors at five thresholds with the same arguments, 2, 4 and 5f; only
		// Lv2_1 uses the skill.
		actor.StartSpawnJunior( 2, 4, 5f );
		return true;
	}
}

public class BossBearConditionLv2_3 : BossBearConditionBase
{
	public BossBearConditionLv2_3( BossBearActor actor ) : base( actor )
	{
	}
	
	public override bool Condition()
	{
		float hpRate = pawnBaseData.GetHPRate();
		
		return hpRate < 0.65f;
	}
	
	public override bool Execute()
	{
		actor.StartSpawnJunior( 2, 4, 5f );
		return true;
	}
}

public class BossBearConditionLv2_4 : BossBearConditionBase
{
	public BossBearConditionLv2_4( BossBearActor actor ) : base( actor )
	{
	}
	
	public override bool Condition()
	{
		float hpRate = pawnBaseData.GetHPRate();
		
		return hpRate < 0.45f;
	}
	
	public override bool Execute()
	{
		actor.StartSpawnJunior( 2, 4, 5f );
		return true;
	}
}

public class BossBearConditionLv2_5 : BossBearConditionBase
{
	public BossBearConditionLv2_5( BossBearActor actor ) : base( actor )
	{
	}
	
	public override bool Condition()
	{
		float hpRate = pawnBaseData.GetHPRate();
		
		return hpRate < 0.2f;
	}
	
	public override bool Execute()
	{
		actor.StartSpawnJunior( 2, 4, 5f );
		return true;
	}
}

public class BossBearConditionLv2_6 : BossBearConditionBase
{
	public BossBearConditionLv2_6( BossBearActor actor ) : base( actor )
	{
	}
	
	public override bool Condition()
	{
		float hpRate = pawnBaseData.GetHPRate();
		
		return hpRate < 0.1f;
	}
	
	public override bool Execute()
	{
		actor.StartSpawnJunior( 2, 4, 5f );
		return true;
	}
}

public class BossBearActor : BossBaseActor
{
	public override void InitExt()
	{
		// Must run before the assignments below, so that these bear states replace whatever the
		// base put into the same States slots.
		base.InitExt();
		
		States[(int)EActorState.Attack]			= new AttackState( this );
		States[(int)EActorState.RangeAttack]	= new RangeAttackState( this );
		States[(int)EActorState.SkillAction]	= new SkillActionState( this );
		
		pawnInfo.resourceName	= "mob_private_bearjr_001";
		pawnInfo.name			= "BearJunior";
		
		// Hooks the manager's update to its own OnUpdate before the conditions are added.
		patternManager.UpdateFunc = new BattlePatternManager.UpdateHandler( patternManager.OnUpdate );
		
		// Only Lv1 and Lv2 have their own sets; every other battle level falls through to the
		// level 0 set.
		switch ( Singleton<UserInfo>.instance.battles.curBattleLevel )
		{
		case BattleLevel.Lv1:
			patternManager.AddCondition( new ISectionCondition[] {
				new BossBearConditionLv1_1( this ),
				new BossBearConditionLv1_2( this ),
				new BossBearConditionLv1_3( this ),
				new BossBearConditionLv1_4( this ),
				new BossBearConditionLv1_5( this ),
				new BossBearConditionLv1_6( this ),
				new BossBearConditionLv0_7( this ) } );
			break;
		case BattleLevel.Lv2:
			patternManager.AddCondition( new ISectionCondition[] {
				new BossBearConditionLv2_1( this ),
				new BossBearConditionLv2_2( this ),
				new BossBearConditionLv2_3( this ),
				new BossBearConditionLv2_4( this ),
				new BossBearConditionLv2_5( this ),
				new BossBearConditionLv2_6( this ),
				new BossBearConditionLv0_7( this ) } );
			break;
		default:
			patternManager.AddCondition( new ISectionCondition[] {
				new BossBearConditionLv0_1( this ),
				new BossBearConditionLv0_2( this ),
				new BossBearConditionLv0_3( this ),
				new BossBearConditionLv0_4( this ),
				new BossBearConditionLv0_5( this ),
				new BossBearConditionLv0_6( this ),
				new BossBearConditionLv0_7( this ) } );
			break;
		}
	}

	public class AttackState : BossBaseAttackState
	{
		public BossBearActor owner;
		public AttackState( BossBearActor o ) : base(o) 
		{
			owner = o;
		}
		public override void Enter()
		{
			base.Enter();
			// The melee effect is kept in effectObj and is attached to the owner's transform at
			// zero offset, so it follows the bear.
			this.effectObj = owner.SpawnEffectEx("Prefab/fx_mob_bear_attack_001", owner.transform, Vector3.zero);
		}
	}

	public class RangeAttackState : BattleActor.BattleRangeAttackState
	{
		public BossBearActor owner;
		public RangeAttackState( BossBearActor o ) : base(o) 
		{
			owner = o;
		}
		
		public override void Enter()
		{
			base.Enter();
			owner.SpawnEffectEx( "Prefab/fx_boss_bear_range_001", owner.transform.position, owner.transform.rotation );
		}
		
		public override void Attack()
		{
			// With no current target, neither the hit effect nor the damage happens.
			if ( curTarget == null )
				return;

			owner.SpawnEffectEx( "Prefab/fx_boss_bear_range_002", curTarget.gameObject.transform.position, curTarget.gameObject.transform.rotation );
			
			// Range hits use the range damage value as physical damage, while the skill below
			// deals magical damage.
			MessageDispatcher.Instance.Discharge( curTarget, owner
				, new AttackEvent( owner.pawnBaseData.GetRangeDamage(), EDamageType.Physical )
				);
		}
	}
	
	public class SkillActionState : BattleActor.BattleSkillActionState
	{
		public BossBearActor owner;
		/// <summary>
		/// Created once per state object and emptied in Reset, so conditions add targets to a list
		/// that is reused for each new skill.
		/// </summary>
		public List<BaseActor> targetActorList = null;
		
		public SkillActionState(BossBearActor o) : base(o) 
		{
			owner = o;
			this.targetActorList = new List<BaseActor>();
		}
		
		public override void Reset()
		{
			base.Reset();
			this.targetActorList.Clear();
		}
				
		public override void Enter()
		{	
			// Does not call base.Enter. It plays the clip chosen by the condition and stores its
			// length from the animation controller.
			AnimationController.Play( owner, this.animName, false, false, true );
			this.animLength		= AnimationController.GetAnimLength(owner, this.animName );
			
			// Index 0 gives the basic effect placed at the bear's position; any other index gives
			// the summons effect, which is attached to the bear.
			if ( this.skillIndex == 0 )
			{
				owner.SpawnEffectEx( "Prefab/fx_boss_bear_skill_basic_001"
					, owner.transform.position
					, owner.transform.rotation
					);
			}
			else
			{
				owner.SpawnEffectEx( "Prefab/fx_boss_skill_summons_001", owner.transform, Vector3.zero, "fx_boss_bear_skill_summons_001");
			}

			owner.ignoreUpdateExt	= true;
		}
		
		/// <summary>
		/// Reacts only to the DoSkillAction animation notify, which fires the skill at the right
		/// animation moment, and returns false in every case.
		/// </summary>
		public override bool OnMessage ( BaseActor sender, BaseEvent evt )
		{
			if ( evt is ActorAnimNotifyEvent )
			{
				ActorAnimNotifyEvent animEvent = evt as ActorAnimNotifyEvent;
				if ( animEvent.notifyType == AnimNotifyEventType.DoSkillAction )
				{
					if ( this.skillIndex == 0 )
					{
						// Each target gets its own attack event with the current skill damage. A
						// target that died after the list was filled is still sent the event.
						foreach ( BaseActor actor in this.targetActorList )
						{
								MessageDispatcher.Instance.Discharge(
									actor
									, owner
									, new AttackEvent( owner.pawnBaseData.GetSkillDamage(),EDamageType.Magical, true, 1000 )
								);
						}
					}
					else
					{
						// The else branch starts the owner's SpawnNpc coroutine instead of dealing
						// damage.
						owner.StartCoroutine( owner.SpawnNpc() );
					}
				}
			}
			
			return false;
		}
	}
}

public class BossBearData : PawnBaseData
{
	public BossBearData() : base()
	{
	}

	// 파라미터 입력.
	public override void Init( GameObject owner )
	{
		base.Init( owner );

		actorType 			= ActorType.Boss;
		// hp equals maxHp, so the bear starts at full health and its HP rate starts at 1.
		hp 					= 4750;
		maxHp 				= 4750;
		damage 				= 25 ;
		rangeDmg	 		= 45;
		defense 			= 0;
		attackDelay 		= 0f;
		attackRange 		= 6.25f;
		// Derived from attackRange: 6.25 - 2 = 4.25.
		attackedRange		= attackRange - 2;
		// Damage rates bound a spread from 90% to 110% around the base damage.
		minDamageRate  		= 0.9f;
		maxDamageRate 		= 1.1f;
		runSpeed 			= 8.0f;

		hasRigidbody 		= true;
		
		colliderRadius		= 2.7f;
		colliderCenter		= new Vector3( 0, 2.7f, 0 );
	}
	
	protected override void InitAnimNames()
	{
		aniNameArray[(int)EAnimNames.idle01]  			= "mob_boss_bear_idle_001";
		// Walk and run share one move clip, and attack01 and attack02 share one attack clip.
		aniNameArray[(int)EAnimNames.walk]  			= "mob_boss_bear_move_001";
		aniNameArray[(int)EAnimNames.run]  				= "mob_boss_bear_move_001";
		aniNameArray[(int)EAnimNames.die] 				= "mob_boss_bear_die_001";
		aniNameArray[(int)EAnimNames.attack01] 			= "mob_boss_bear_attack_001";
		aniNameArray[(int)EAnimNames.attack02] 			= "mob_boss_bear_attack_001";
		
		aniNameArray[(int)EAnimNames.range01]		= "mob_boss_bear_range_001";
		aniNameArray[(int)EAnimNames.start]		= "mob_boss_bear_start_001";
		aniNameArray[(int)EAnimNames.skill01]			= "mob_boss_bear_skill_basics_001";
		aniNameArray[(int)EAnimNames.skill02]			= "mob_boss_bear_skill_summons_001";
	}
	
	public override Vector3 GetProjectileStartPos()
	{
		// Looks the bone up by name only on the first call and caches it after that. The loop does
		// not break, so if several children share the name, the last one wins.
		if ( projectileTrans == null )
		{
			Transform[] transforms  = base.gameObject.GetComponentsInChildren<Transform>();
			
			foreach ( Transform trans in transforms )
			{
				if ( trans.name == "Bone001" )
				{
					projectileTrans = trans;
				}
			}
		}
		
		// The "Bone001" child must exist, otherwise projectileTrans stays null when this line
		// runs.
		return projectileTrans.position;
	}
}
