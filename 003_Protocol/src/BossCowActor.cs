/*
 * Runs the cow boss. InitExt installs the boss's own range-attack and skill states, records a
 * material color, names the pawn, and loads the pattern manager with one of several
 * eight-condition sets picked by the current story battle level. AttackToFarTarget builds a skill
 * state aimed at the farthest living hero and switches to it. On animation notifies,
 * SkillActionState lunges twice and then strikes, or starts a summon coroutine. When its timer
 * runs out it either repeats once through AttackToFarTarget or returns to Idle. RangeAttackState
 * hits and charges at the target it captured when it was reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossCowActor : BossBaseActor
{
    public BossCowActor()
    {
    }

    public override void InitExt()
    {
        // Base setup runs first, so any entries it puts in these two States slots are replaced by
        // the cow's own states.
        base.InitExt();
        States[(int)EActorState.RangeAttack] = new RangeAttackState(this);
        States[(int)EActorState.SkillAction] = new SkillActionState(this);

        skinnedRenderer = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        if (skinnedRenderer != null && skinnedRenderer.materials != null)
        {
            // With several materials, each pass overwrites originalColor, so it ends up holding
            // the "_Color" of the last material in the array.
            foreach(Material material in skinnedRenderer.materials)
            {
                originalColor = material.GetColor("_Color");
            }
        }
        pawnInfo.resourceName = "mob_private_cowjr_001";
        pawnInfo.name = "CowJunior";

        patternManager.UpdateFunc = patternManager.OnUpdate;

        // BATTLE_1, BATTLE_2 and BATTLE_3 each get their own condition set, and any other level
        // uses the same set as BATTLE_1. Every set ends with BossCowConditionLv0_8.
        switch (Singleton<UserInfo>.instance.battles.curBattleLevel)
        {
            case (int)EStoryBattle.BATTLE_1:
                patternManager.AddCondition(new BossCowConditionLv0_1(this)
                    ,new BossCowConditionLv0_2(this)
                    ,new BossCowConditionLv0_3(this)
                    ,new BossCowConditionLv0_4(this)
                    ,new BossCowConditionLv0_5(this)
                    ,new BossCowConditionLv0_6(this)
                    ,new BossCowConditionLv0_7(this)
                    ,new BossCowConditionLv0_8(this)
                    );
                break;
            case (int)EStoryBattle.BATTLE_2:
                patternManager.AddCondition(new BossCowConditionLv1_1(this)
                    , new BossCowConditionLv1_2(this)
                    , new BossCowConditionLv1_3(this)
                    , new BossCowConditionLv1_4(this)
                    , new BossCowConditionLv1_5(this)
                    , new BossCowConditionLv1_6(this)
                    , new BossCowConditionLv1_7(this)
                    , new BossCowConditionLv0_8(this)
                    );
                break;  
            case (int)EStoryBattle.BATTLE_3:
                patternManager.AddCondition(new BossCowConditionLv2_1(this)
                    , new BossCowConditionLv2_2(this)
                    , new BossCowConditionLv2_3(this)
                    , new BossCowConditionLv2_4(this)
                    , new BossCowConditionLv2_5(this)
                    , new BossCowConditionLv2_6(this)
                    , new BossCowConditionLv2_7(this)
                    , new BossCowConditionLv0_8(this)
                    );
                break;
            default:
                patternManager.AddCondition(new BossCowConditionLv0_1(this)
                    , new BossCowConditionLv0_2(this)
                    , new BossCowConditionLv0_3(this)
                    , new BossCowConditionLv0_4(this)
                    , new BossCowConditionLv0_5(this)
                    , new BossCowConditionLv0_6(this)
                    , new BossCowConditionLv0_7(this)
                    , new BossCowConditionLv0_8(this)
                    );
                break;
        }
	}

    /// <summary>
    /// Builds a skill01 state with skillIndex 0 and oneMore 1, aims it at the farthest living hero
    /// and makes it current. The state is returned so the caller can adjust it after the switch, as
    /// SkillActionState.Update does with oneMore.
    /// </summary>
    public SkillActionState AttackToFarTarget()
    {
        SkillActionState state = (SkillActionState)GetNewState(EActorState.SkillAction);
        state.skillIndex = 0;
        state.animName = EAnimNames.skill01;
        state.oneMore = 1;

        List<BaseActor> list = MessageDispatcher.Instance.GetVikings();

        // The search starts from the first hero, or below any distance when that hero is dead, so a
        // living hero replaces a dead list[0]; an empty list throws here.
        Vector3 attackVec = list[0].gameObject.transform.position - gameObject.transform.position;
        float far = list[0].IsDie() ? -1f : attackVec.sqrMagnitude;
        int farIndex = 0;
        // Squared distances sort the same way as distances and skip a square root. For example,
        // heroes 3 and 5 units away give 9 and 25, so index 1 wins. The strict > keeps the earlier
        // hero on ties, and checking index 0 again changes nothing. If every hero is dead,
        // farIndex stays 0.
        for (int i = 0; i < list.Count; i++)
        {
            Vector3 tempVec = list[i].gameObject.transform.position - gameObject.transform.position;
            float temp = tempVec.sqrMagnitude;
            if (temp > far && list[i].IsDie() == false)
            {
                far = temp;
                farIndex = i;
            }
        }
        state.curTarget = list[farIndex];
        StateMachine.ChangeState(state);
        return state;
    }


    public class RangeAttackState : BattleActor.BattleRangeAttackState
    {
        public BossCowActor owner;
        /// <summary>
        /// Target taken from owner.targetActor at Reset. When it is null, Attack falls back to
        /// curTarget and the charge on DoSkillAction is skipped.
        /// </summary>
        public BaseActor tempTarget;

        public RangeAttackState(BossCowActor o)
            : base(o)
        {
            owner = o;
            tempTarget = null;
        }

        public override void Reset()
        {
            base.Reset();
            tempTarget = owner.targetActor;
        }


        public override void Enter()
        {
            base.Enter();
            owner.SpawnEffectEx("Prefab/fx_mob_cow_range_001", owner.transform, new Vector3(0,0,0));
        }

        public override bool OnMessage(BaseActor sender, BaseEvent evt)
        {   
            if (evt is ActorAnimNotifyEvent)
            {
                ActorAnimNotifyEvent animEvent = evt as ActorAnimNotifyEvent;
                if (animEvent.notifyType == AnimNotifyEventType.StartAttack)
                {
                    Attack();
                }
                else if (animEvent.notifyType == AnimNotifyEventType.DoSkillAction)
                {
                    // Without a captured target there is nothing to charge at, so this notify is
                    // ignored.
                    if (tempTarget == null)
                    {
                        return false;
                    }
                    Vector3 forceVector = tempTarget.gameObject.transform.position - owner.gameObject.transform.position;
                    owner.gameObject.transform.forward = forceVector.normalized;
                    // Normalized times magnitude rebuilds forceVector, so the impulse is ten times
                    // the offset. A target 4 units away gives an impulse of 40 along the new
                    // facing.
                    owner.rigidbody.AddForce(forceVector.normalized * forceVector.magnitude * 10, ForceMode.Impulse);

                }

                // Only the end of the range01 clip ends this state; end notifies for other clips
                // leave it running.
                if (animEvent.notifyType == AnimNotifyEventType.EndAnim && animEvent.playingAnimType == EAnimNames.range01)
                {
                    owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Idle));
                }
            }

            return false;
        }

        public override void Attack()
        {
            // Prefers the target captured at Reset over curTarget. If both are null, no attack
            // event is sent.
            BaseActor target;
            if (tempTarget != null)
            {
                target = tempTarget;
            }
            else
            {
                target = curTarget;
            }
            if (target != null)
            {
                MessageDispatcher.Instance.Discharge(target, owner, new AttackEvent(owner.pawnBaseData.GetRangeDamage(), EDamageType.Magical, true, 700.0f));
            }
        }
    }




    /// <summary>
    /// Cow skill state. skillIndex 0 runs the charge-and-strike attack and any other index runs the
    /// summon. It times itself with animLength rather than waiting for an end notify.
    /// </summary>
    public class SkillActionState : BattleActor.BattleSkillActionState
    {
        public BossCowActor owner;
        public List<BaseActor> targetActorList;
        public BaseActor curTarget;

        /// <summary>
        /// Counts lunges in skill 0. DoSkillAction notifies seen while it is 0 or 1 lunge; every
        /// later notify deals damage instead.
        /// </summary>
        public int doskillIndex;
        /// <summary>
        /// When greater than zero at timeout, the skill runs once more at the farthest hero instead
        /// of going Idle.
        /// </summary>
        public int oneMore;
        public SkillActionState(BossCowActor o)
            : base(o)
        {
            owner = o;
            targetActorList = new List<BaseActor>();
            doskillIndex = 0;
            oneMore = 0;
        }

        public override void Reset()
        {
            base.Reset();
            targetActorList.Clear();
            // Defaults to the owner's current target; AttackToFarTarget sets curTarget itself
            // after obtaining the state.
            curTarget = owner.targetActor;
            doskillIndex = 0;
            oneMore = 0;
        }

        public override void Enter()
        {
            // Enter reads curTarget directly, so it must be set before the state becomes current;
            // the boss turns to face it.
            Vector3 attackVector = curTarget.gameObject.transform.position - owner.gameObject.transform.position;
            owner.gameObject.transform.forward = attackVector.normalized;

            // If a clip is already playing, the new one is cross-faded in over 0.1 seconds and
            // started at once through QueueMode.PlayNow; otherwise it is played directly.
            if (owner.animation.isPlaying == true)
            {
                owner.animation.CrossFadeQueued(owner.pawnBaseData.aniNameArray[(byte)animName], 0.1f, QueueMode.PlayNow);
            }
            else
            {
                owner.animation.Play(owner.pawnBaseData.aniNameArray[(byte)animName]);
            }

            // animLength becomes the countdown that Update spends. ignoreUpdateExt stays true
            // until Exit clears it.
            animLength = AnimationController.GetAnimLength(owner, animName);
            owner.ignoreUpdateExt = true;

            // skillIndex 0 spawns the basic-skill effect; any other index spawns the summon effect
            // under an extra name argument.
            if (skillIndex == 0)
            {
                owner.SpawnEffectEx("Prefab/fx_boss_cow_skill_basics_001", owner.transform, new Vector3(0, 0, 0));
            }
            else
            {
                owner.SpawnEffectEx("Prefab/fx_boss_skill_summons_001", owner.transform, new Vector3(0, 0, 0), "fx_boss_cow_skill_summons_001");
            }

        }

        public override void Update()
        {

            // The state ends by elapsed frame time once the clip length has passed. For example,
            // with oneMore 1 from AttackToFarTarget, the first timeout starts a new state toward
            // the farthest hero with oneMore cleared, and the second timeout goes to Idle.
            animLength -= Time.deltaTime;
            if (animLength < 0)
            {
                if (oneMore > 0)
                {
                    SkillActionState state = owner.AttackToFarTarget();
                    // AttackToFarTarget sets oneMore to 1 on the state it returns; clearing it
                    // here limits the chain to a single repeat.
                    state.oneMore = 0;
                }
                else
                {
                    owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Idle));
                }
            }
            
        }

        public override bool OnMessage(BaseActor sender, BaseEvent evt)
        {

            if (evt is ActorAnimNotifyEvent)
            {
                ActorAnimNotifyEvent animEvent = evt as ActorAnimNotifyEvent;
                if (animEvent.notifyType == AnimNotifyEventType.DoSkillAction)
                {
                    if (skillIndex == 0)
                    {
                        // While doskillIndex is 0 or 1, each notify lunges with an impulse of ten
                        // times the offset to curTarget. From the third notify on, doskillIndex
                        // stays at 2 and each notify sends a physical hit to curTarget.
                        if (doskillIndex <= 1)
                        {
                            Vector3 attackVector = curTarget.gameObject.transform.position - owner.gameObject.transform.position;
                            owner.gameObject.transform.forward = attackVector.normalized;
                            owner.rigidbody.AddForce(attackVector.normalized * attackVector.magnitude * 10, ForceMode.Impulse);
                            doskillIndex++;
                        }
                        else
                        {
                            MessageDispatcher.Instance.Discharge(curTarget, owner, new AttackEvent(owner.pawnBaseData.GetSkillDamage(), EDamageType.Physical, true, 1000.0f));
                        }   
                        
                    }
                    else
                    {
                        // The coroutine is started by method name, so the string must match a
                        // coroutine method on the owner.
                        owner.StartCoroutine("SpawnNpc");
                    }
                }
            }
            
            return false;
        }

        public override void Exit()
        {
            // Clears the flag Enter set, whichever way the state is left.
            owner.ignoreUpdateExt = false;
        }
    }
}
