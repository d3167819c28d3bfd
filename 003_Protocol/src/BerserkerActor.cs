/*
 * Turns HeroActor into a melee fighter with its own path, attack, skill and spawn states. Init
 * swaps in those states and zeroes the attack delay. When a boss it is targeting sends an aggro
 * notify, UpdateExtension starts a timer that calls MoveAway(8f) each time it passes ten seconds,
 * until LostAggroNotify stops it. The attack and skill states spawn an effect on Enter and send
 * AttackEvents when the animation reports its hit frame.
 */
using UnityEngine;

public class BerserkerActor : HeroActor
{
    #region variables


    public SkinnedMeshRenderer skinnedRenderer;
    public Color originalColor;
    #endregion variables

	#region inherited
	
	public override void Init (PawnBaseData data, GUIControllerBase guiPage)
	{
	    base.Init (data, guiPage);

		// This runs after base.Init, so these three entries replace whatever the base put in the
		// same slots.
		States[(int)EActorState.MoveToUsePathNode] = new BerserkerMoveToUsePathState(this);
		States[(int)EActorState.Attack] = new AttackState(this);
		States[(int)EActorState.SkillAction] = new SkillActionState(this);

        // This writes into the data object passed by the caller, so this actor's data carries an
        // attack delay of zero from here on.
        data.attackDelay = 0;
	}

    #endregion inherited

    public override void GotAggroNotify(GameObject target)
    {
        BaseActor actor = target.gameObject.GetComponent<BaseActor>();
        // This acts only when the notifier is the current target and that target is a Boss; any
        // other notification leaves the timer as it is.
        if (targetActor == actor)
        {
            if (targetActor.pawnBaseData.actorType == ActorType.Boss)
            {
                keepAggroTime = 0f;
                canMoveAway = true;
            }
        }
    }

    public override void LostAggroNotify(GameObject target)
    {
        canMoveAway = false;
    }

    public override void UpdateExtension()
    {
        base.UpdateExtension();

        if (canMoveAway)
        {
            keepAggroTime += Time.deltaTime;
            // keepAggroTime adds up frame times, so at a steady 60 frames per second the move
            // fires after just over 600 frames, and the count then starts again from zero.
            if (keepAggroTime > 10f)
            {
                MoveAway(8f);
                keepAggroTime = 0f;
            }
        }
    }

    #region State

    public class BerserkerMoveToUsePathState : BattleMoveToUsePathState
    {
		public BerserkerActor owner;
		public BerserkerMoveToUsePathState(BerserkerActor owner)
			: base(owner)
		{
			this.owner = owner;
		}

        public override void Update()
        {
            base.Update();

            // After the base path step, a lost boss aggro (canMoveAway false) together with
            // enableMoveAway set sends the actor back to Idle.
            if (owner.canMoveAway == false)
            {
                if (owner.enableMoveAway == true)
                {
                    owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Idle));
                }
            }
        }
    }

	public class AttackState : BattleAttackState
	{
		public BerserkerActor owner;
		public AttackState(BerserkerActor o):base(o)
		{
			owner = o;
		}
		
		public override void Enter()
		{
			base.Enter ();

            // attack01 gets the standard effect; any other animation gets the passive effect,
            // turned 270 degrees about X.
            if (curAnim == EAnimNames.attack01)
            {
                effectObj = owner.SpawnEffectEx("Prefab/fx_berserker_attack_001", owner.gameObject.transform, Vector3.zero);
            }
            else
            {
                effectObj = owner.SpawnEffectEx("Prefab/fx_berserker_attack_passive_001", owner.gameObject.transform,
                    Vector3.zero, Quaternion.Euler(270, 0, 0));
            }
		}

        public override bool OnMessage(BaseActor sender, BaseEvent evt)
        {
            if (evt is ActorAnimNotifyEvent)
            {
                ActorAnimNotifyEvent attackEvt = evt as ActorAnimNotifyEvent;
                if (attackEvt.notifyType == AnimNotifyEventType.StartAttack)
                {
                    // Damage is dealt on the StartAttack notify, not on Enter. attack02 doubles
                    // it, so a GetDamage() of 30 sends 60. The base OnMessage is not called.
                    if(curAnim == EAnimNames.attack02)
                        MessageDispatcher.Instance.Discharge(curTarget, owner, new AttackEvent(data.GetDamage() * 2, EDamageType.Physical));
                    else
                        MessageDispatcher.Instance.Discharge(curTarget, owner, new AttackEvent(data.GetDamage(), EDamageType.Physical));
                }
            }

            return false;
        }
	}

    public class SkillActionState : BattleActor.BattleSkillActionState
    {
        public SkillActionState(BerserkerActor o)
            : base(o)
        {
        }

        public override void Enter()
        {
            base.Enter();

            // skillIndex is set by the sender before the state change. 0 picks the blood effect
            // and any other index picks the whirlwind.
            if (skillIndex == 0)
            {
                effectObj = qu.SpawnEffectEx("Prefab/fx_berserker_skill_blood_001",
                    qu.gameObject.transform, new Vector3(0, 0, 0));
            }
            else
            {
                effectObj = qu.SpawnEffectEx("Prefab/fx_berserker_skill_whirlwind_001",
                    qu.gameObject.transform, new Vector3(0, 0, 0));
            }
        }

        public override bool OnMessage(BaseActor sender, BaseEvent evt)
        {
            if (evt is ActorAnimNotifyEvent)
            {
                ActorAnimNotifyEvent attackEvt = evt as ActorAnimNotifyEvent;

                if (attackEvt.notifyType == AnimNotifyEventType.DoSkillAction)
                {
                    // Damage is GetDamage() scaled by skill1 and cut to an int: 40 × 1.5 gives 60,
                    // and 33 × 1.5 gives 49. The message then goes on to the base handler.
                    MessageDispatcher.Instance.Discharge(qu.targetActor, qu, new AttackEvent((int)(qu.pawnBaseData.GetDamage() * qu.pawnBaseData.skill1), EDamageType.Physical));
                }
            }

            return base.OnMessage(sender, evt);
        }
    }
    #endregion State

    #region Unit Spawn Effect
    public class BerserkerBirthState : BattleBirthState
    {
        public BerserkerBirthState(BattleActor o)
            : base(o)
        {
        }

        public override void Enter()
        {
            // The effect array, pointTrans and an empty actionFunc are set before base.Enter runs.
            // Only slots 0 and 1 of the four are filled here.
            effPrefabs = new GameObject[4];

            pointTrans = PawnBaseData.GetTransformByName(owner.gameObject, "Bip001 Pelvis");
            effPrefabs[0] = owner.SpawnEffectEx("Prefab/fx_berserker_appear_001", owner.transform.position, Quaternion.Euler(270f, 0, 0));
            effPrefabs[1] = owner.SpawnEffectEx("Prefab/fx_berserker_appear_002", owner.transform, Vector3.zero);
            actionFunc = delegate 
            { 
            };

            base.Enter();

            // camPrefab is used only after base.Enter has run.
            camPrefab.animation.Play("cam_berserker_appear_001");
        }
    }
    #endregion
}
