/*
 * Sets up the crab boss. InitExt puts the crab's own attack, ranged-attack and skill states into
 * slots 7, 8 and 10 of the States table, sets its resource name, and loads the pattern manager
 * with a condition list chosen by the current battle level. The nested states reach the boss
 * through their owner field. The ranged attack fires a projectile that can stun a target for 3.5
 * seconds. The skill state either damages every actor in its target list on the animation's
 * DoSkillAction notify, or starts the owner's SpawnNpc coroutine.
 */
using System;
using UnityEngine;

public class BossCrabActor : BossBaseActor
{
	public BossCrabActor()
	{
	}

	public override void InitExt()
	{
		// The base setup runs first, so the crab's states written below replace anything it placed
		// at indices 7, 8 and 10.
		base.InitExt();
		this.States[7] = new BossCrabActor.AttackState(this);
		this.States[8] = new BossCrabActor.RangeAttackState(this);
		this.States[10] = new BossCrabActor.SkillActionState(this);
		this.pawnInfo.resourceName = "mob_private_crabjr_001";
		this.pawnInfo.name = "CrabJunior";
		// The manager's update hook is set to its own OnUpdate before any conditions are added.
		this.patternManager.UpdateFunc = new BattlePatternManager.UpdateHandler(this.patternManager.OnUpdate);
		// Picks the condition set by the current battle level. Lv1 and Lv2 each use ten
		// level-specific conditions and then the shared Lv0_11 one.
		switch (Singleton<UserInfo>.instance.battles.curBattleLevel)
		{
		case BattleLevel.Lv0:
			this.patternManager.AddCondition(new ISectionCondition[]
			{
				new BossCrabConditionLv0_1(this),
				new BossCrabConditionLv0_2(this),
				new BossCrabConditionLv0_3(this),
				new BossCrabConditionLv0_4(this),
				new BossCrabConditionLv0_5(this),
				new BossCrabConditionLv0_6(this),
				new BossCrabConditionLv0_7(this),
				new BossCrabConditionLv0_8(this),
				new BossCrabConditionLv0_9(this),
				new BossCrabConditionLv0_10(this),
				new BossCrabConditionLv0_11(this)
			});
			break;
		case BattleLevel.Lv1:
			this.patternManager.AddCondition(new ISectionCondition[]
			{
				new BossCrabConditionLv1_1(this),
				new BossCrabConditionLv1_2(this),
				new BossCrabConditionLv1_3(this),
				new BossCrabConditionLv1_4(this),
				new BossCrabConditionLv1_5(this),
				new BossCrabConditionLv1_6(this),
				new BossCrabConditionLv1_7(this),
				new BossCrabConditionLv1_8(this),
				new BossCrabConditionLv1_9(this),
				new BossCrabConditionLv1_10(this),
				new BossCrabConditionLv0_11(this)
			});
			break;
		case BattleLevel.Lv2:
			this.patternManager.AddCondition(new ISectionCondition[]
			{
				new BossCrabConditionLv2_1(this),
				new BossCrabConditionLv2_2(this),
				new BossCrabConditionLv2_3(this),
				new BossCrabConditionLv2_4(this),
				new BossCrabConditionLv2_5(this),
				new BossCrabConditionLv2_6(this),
				new BossCrabConditionLv2_7(this),
				new BossCrabConditionLv2_8(this),
				new BossCrabConditionLv2_9(this),
				new BossCrabConditionLv2_10(this),
				new BossCrabConditionLv0_11(this)
			});
			break;
		// Any level other than Lv0 to Lv2 gets a shorter list: Lv0 conditions 1 to 6 followed by
		// Lv0_11.
		default:
			this.patternManager.AddCondition(new ISectionCondition[]
			{
				new BossCrabConditionLv0_1(this),
				new BossCrabConditionLv0_2(this),
				new BossCrabConditionLv0_3(this),
				new BossCrabConditionLv0_4(this),
				new BossCrabConditionLv0_5(this),
				new BossCrabConditionLv0_6(this),
				new BossCrabConditionLv0_11(this)
			});
			break;
		}
	}

	/// <summary>
	/// Melee attack state that keeps the base behaviour and adds the crab's attack effect on entry.
	/// </summary>
	public class AttackState : BossBaseActor.BossBaseAttackState
	{
		public AttackState(BossCrabActor o) : base(o)
		{
			this.owner = o;
		}

		public override void Enter()
		{
			base.Enter();
			// The effect is attached to the boss transform at zero offset and kept in effectObj.
			this.effectObj = this.owner.SpawnEffectEx("Prefab/fx_boss_crab_attack_001", this.owner.transform, Vector3.zero);
		}

		public BossCrabActor owner;
	}

	public class RangeAttackState : BattleActor.BattleRangeAttackState
	{
		public RangeAttackState(BossCrabActor o) : base(o)
		{
			this.owner = o;
		}

		public override void Enter()
		{
			base.Enter();
		}

		/// <summary>
		/// Builds and launches one projectile per call. A stun callback is attached only when the
		/// current target qualifies.
		/// </summary>
		public override void Attack()
		{
			// With no target nothing is spawned, and the attack is skipped.
			if (null == this.curTarget)
			{
				return;
			}
			// A new projectile is instantiated for every shot. It is placed at the boss's
			// projectile start point, which BossCrabData reads from a named bone.
			GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("Prefab/fx_boss_crab_range_001")) as GameObject;
			gameObject.transform.position = this.owner.pawnBaseData.GetProjectileStartPos();
			// A 1x1x1 collision is attached before the projectile component is added and
			// configured.
			ProjectileBaseNew.MakeCollision(gameObject, new Vector3(1f, 1f, 1f));
			ProjectileBaseNew projectileBaseNew = gameObject.AddComponent<ProjectileBaseNew>();
			projectileBaseNew.explodeEffectName = "Prefab/fx_beaten_001";
			// The stun is armed only for a target with no parent transform. Otherwise a debug line
			// is logged and the projectile is launched without an explode callback.
			if (this.curTarget.transform.parent == null)
			{
				if (!(this.curTarget.StateMachine.currentState is BaseActor.StunState) && !(this.curTarget.StateMachine.currentState is BattleActor.BattleDieState))
				{
					// Captured in a local so the callback stuns the actor aimed at now, even if
					// curTarget changes before the projectile explodes.
					var stunTarget = this.curTarget;
					projectileBaseNew.explodeFunc = delegate()
					{
						// The state is checked again at explosion time, because the target may
						// have been stunned or killed while the projectile was in flight.
						if (null != stunTarget && !(stunTarget.StateMachine.currentState is BaseActor.StunState) && !(stunTarget.StateMachine.currentState is BattleActor.BattleDieState))
						{
							// The stun effect spawns 3.5 units above the target. Its child
							// fx_boss_crab_range_003 becomes the stun state's parent transform.
							GameObject gameObject2 = this.owner.SpawnEffectEx("Prefab/fx_boss_crab_range_002", stunTarget.transform.position + new Vector3(0f, 3.5f, 0f), Quaternion.identity);
							BaseActor.StunState stunState = stunTarget.GetNewState(EActorState.Stun) as BaseActor.StunState;
							stunState.parentTrans = gameObject2.transform.FindChild("fx_boss_crab_range_003");
							stunState.endTime = 3.5f;
							stunTarget.StateMachine.ChangeState(stunState);
						}
					};
				}
			}
			else
			{
				Debug.Log("RangeAttackState : 1");
			}
			// Launched last, after the explode callback may have been set. The arguments are 20,
			// the boss's range damage, the target object and the boss object.
			projectileBaseNew.InitProjectile(20f, this.owner.pawnBaseData.GetRangeDamage(), this.curTarget.gameObject, this.owner.gameObject);
		}

		public BossCrabActor owner;
	}

	/// <summary>
	/// Skill state with two variants chosen by skillIndex. The value 0 hits every actor in
	/// targetActorList; any other value summons NPCs.
	/// </summary>
	public class SkillActionState : BattleActor.BattleSkillActionState
	{
		public SkillActionState(BossCrabActor o) : base(o)
		{
			this.owner = o;
			this.targetActorList = new System.Collections.Generic.List<BaseActor>();
		}

		public override void Reset()
		{
			base.Reset();
			// Clearing here means a reused state starts with no targets left over from an earlier
			// skill.
			this.targetActorList.Clear();
		}

		public override void Enter()
		{
			// Enter does not call base.Enter. It plays the animation itself and records its length
			// in animLength.
			AnimationController.Play(this.owner, this.animName, false, false, true);
			this.animLength = AnimationController.GetAnimLength(this.owner, this.animName);
			if (this.skillIndex == 0)
			{
				this.effectObj = this.owner.SpawnEffectEx("Prefab/fx_boss_crab_skill_002", this.owner.transform, Vector3.zero);
				string text = string.Empty;
				// Easy and any unlisted mode use the basic texture, Normal uses the blue one and
				// Hard the green one.
				switch (Singleton<UserInfo>.instance.battles.curBattleMode)
				{
				case BattleMode.Easy:
					text = "Texture/fx_boss_crab_basic_001";
					break;
				case BattleMode.Normal:
					text = "Texture/fx_boss_crab_blue_001";
					break;
				case BattleMode.Hard:
					text = "Texture/fx_boss_crab_green_001";
					break;
				default:
					text = "Texture/fx_boss_crab_basic_001";
					break;
				}
				ParticleRenderer componentInChildren = this.effectObj.GetComponentInChildren<ParticleRenderer>();
				// The texture is swapped only when the effect has a ParticleRenderer child, and
				// only on its first material.
				if (null != componentInChildren)
				{
					componentInChildren.materials[0].mainTexture = Singleton<ResourceMgr>.instance.LoadTexture(text);
				}
			}
			else
			{
				// Any nonzero skillIndex takes this branch. This effect is not stored in
				// effectObj.
				this.owner.SpawnEffectEx("Prefab/fx_boss_skill_summons_001", this.owner.transform, Vector3.zero, "fx_boss_crab_skill_summons_001");
			}
			// Set for both variants as the final step of Enter.
			this.owner.ignoreUpdateExt = true;
		}

		/// <summary>
		/// Damage or summoning happens on the animation's DoSkillAction notify, not on Enter, so it
		/// follows the animation's timing.
		/// </summary>
		public override bool OnMessage(BaseActor sender, BaseEvent evt)
		{
			if (evt is ActorAnimNotifyEvent)
			{
				ActorAnimNotifyEvent actorAnimNotifyEvent = evt as ActorAnimNotifyEvent;
				if (actorAnimNotifyEvent.notifyType == AnimNotifyEventType.DoSkillAction)
				{
					if (this.skillIndex == 0)
					{
						foreach (BaseActor target in this.targetActorList)
						{
							// Each target gets its own AttackEvent with the boss's skill damage,
							// the magical type, the flag true and the value 1000. An empty list
							// hits no one.
							MessageDispatcher.Instance.Discharge(target, this.owner, new AttackEvent(this.owner.pawnBaseData.GetSkillDamage(), EDamageType.Magical, true, 1000f));
						}
					}
					else
					{
						// The coroutine runs on the owner, so it is tied to the boss object rather
						// than to this state.
						this.owner.StartCoroutine(this.owner.SpawnNpc());
					}
				}
			}
			// Always returns false, even for events it acted on.
			return false;
		}

		public BossCrabActor owner;

		/// <summary>
		/// Nothing in this class adds to the list, so it is filled from outside before the notify
		/// arrives. Reset empties it.
		/// </summary>
		public System.Collections.Generic.List<BaseActor> targetActorList;
	}
}
