/*
 * Runs the dragon boss. InitExt installs the dragon's own state objects in the inherited States
 * table, names its resource and loads pattern conditions for the current battle level.
 * AttackToLowHp and the pattern conditions then move the state machine into these states.
 * SkillActionState is the only code that writes isGod: it sets the flag on Enter and clears it on
 * Exit. TakeDamage reads the flag, so the boss ignores damage for the whole skill. During the
 * skill, the pattern manager's update is also swapped for an empty delegate and set back to
 * OnUpdate on exit, which pauses pattern checks until the skill ends.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BossDragonActor : BossBaseActor
{
    /// <summary>
    /// Set true by SkillActionState.Enter and set back to false in its Exit; while it is true,
    /// TakeDamage returns Immune without calling the base.
    /// </summary>
    private bool isGod = false;

    public BossDragonActor()
    {
        return;
    }

    public override void InitExt()
    {
        base.InitExt();

        // These are assigned after base.InitExt, so the dragon-specific states replace any entries
        // the base put at the same indices.
        States[ (int)EActorState.Attack ] = new AttackState(this);
        States[ (int)EActorState.MoveToAttack ] = new MoveState(this);
        States[ (int)EActorState.RangeAttack ] = new RangeAttackState(this);
        States[ (int)EActorState.SkillAction ] = new SkillActionState(this);

        pawnInfo.resourceName = "mob_private_dragonjr_001";
        pawnInfo.name = "DragonJunior";

        // Points the pattern update at OnUpdate; SkillActionState swaps it for an empty delegate
        // during the skill and restores this same value in Exit.
        patternManager.UpdateFunc = patternManager.OnUpdate;

        // Lv0 adds 9 conditions, Lv1 adds 11 and Lv2 adds 12; any other level falls back to the
        // same 9 Lv0 conditions.
        switch (Singleton<UserInfo>.instance.battles.curBattleLevel)
        {
            case BattleLevel.Lv0:
                patternManager.AddCondition(
                    new BossDragonConditionLv0_1(this),
                    new BossDragonConditionLv0_2(this),
                    new BossDragonConditionLv0_3(this),
                    new BossDragonConditionLv0_4(this),
                    new BossDragonConditionLv0_5(this),
                    new BossDragonConditionLv0_6(this),
                    new BossDragonConditionLv0_7(this),
                    new BossDragonConditionLv0_8(this),
                    new BossDragonConditionLv0_9(this)
                    );
                break;

            case BattleLevel.Lv1:
                patternManager.AddCondition(
                    new BossDragonConditionLv1_1(this),
                    new BossDragonConditionLv1_2(this),
                    new BossDragonConditionLv1_3(this),
                    new BossDragonConditionLv1_4(this),
                    new BossDragonConditionLv1_5(this),
                    new BossDragonConditionLv1_6(this),
                    new BossDragonConditionLv1_7(this),
                    new BossDragonConditionLv1_8(this),
                    new BossDragonConditionLv1_9(this),
                    new BossDragonConditionLv1_10(this),
                    new BossDragonConditionLv1_11(this)
                    );
                break;
            case BattleLevel.Lv2:
                patternManager.AddCondition(
                    new BossDragonConditionLv2_1(this),
                    new BossDragonConditionLv2_2(this),
                    new BossDragonConditionLv2_3(this),
                    new BossDragonConditionLv2_4(this),
                    new BossDragonConditionLv2_5(this),
                    new BossDragonConditionLv2_6(this),
                    new BossDragonConditionLv2_7(this),
                    new BossDragonConditionLv2_8(this),
                    new BossDragonConditionLv2_9(this),
                    new BossDragonConditionLv2_10(this),
                    new BossDragonConditionLv2_11(this),
                    new BossDragonConditionLv2_12(this)
                    );
                break;
            default:
                patternManager.AddCondition(
                    new BossDragonConditionLv0_1(this),
                    new BossDragonConditionLv0_2(this),
                    new BossDragonConditionLv0_3(this),
                    new BossDragonConditionLv0_4(this),
                    new BossDragonConditionLv0_5(this),
                    new BossDragonConditionLv0_6(this),
                    new BossDragonConditionLv0_7(this),
                    new BossDragonConditionLv0_8(this),
                    new BossDragonConditionLv0_9(this)
                    );
                break;
        }

    }

    /// <summary>
    /// While isGod is set, the base is never called, so neither the damage nor the knockback
    /// arguments are processed.
    /// </summary>
    override public EReactType TakeDamage( BaseActor attacker, int damage, EDamageType damageType, bool canKnockBack1, float knockbackForce )
    {
        if (isGod)
            return EReactType.Immune;
        return base.TakeDamage(attacker, damage, damageType, canKnockBack1, knockbackForce );
    }

    /// <summary>
    /// Finds the living viking with the lowest current hp and sends the boss into a ranged attack
    /// on it. Only a strictly smaller hp replaces the pick, so ties keep the earlier viking: with
    /// hp 30, 20, 20 the viking at index 1 is chosen.
    /// </summary>
    public void AttackToLowHp()
    {
        // VikingActor를 찾는다.
        List<BaseActor> vikingActor = MessageDispatcher.Instance.GetVikings();
        int hp = int.MaxValue;
        // Starts at 0, so if every viking is dead no entry replaces it and the viking at index 0
        // is targeted.
        int lowHpEntry = 0;

        for ( int i = 0 ; i < vikingActor.Count ; ++i )
        {
            if ( vikingActor[i].IsDie() )
                continue;

            if ( vikingActor[i].pawnBaseData.hp < hp )
            {
                hp = vikingActor[i].pawnBaseData.hp;
                lowHpEntry = i;
            }
        }

        // curTarget is set before ChangeState because RangeAttackState.Attack returns early when
        // curTarget is null.
        RangeAttackState newState = GetNewState(EActorState.RangeAttack) as RangeAttackState;

        newState.curTarget = vikingActor[lowHpEntry];

        StateMachine.ChangeState( newState );
    }


    /*
     * @brief
     *  공격 상태
     *  사거리 내에 target이 있으면 공격을 한다.
     *  target이 사거리 내에 사라지면 idle 상태로 돌아간다.
     *  target이 다른 녀석으로 바뀌면 재판단한다.
     */
    public class AttackState : BossBaseAttackState
    {
        /// <summary>
        /// Hides the inherited owner with the dragon type so the state can reach dragon members; it
        /// is assigned from the constructor argument.
        /// </summary>
        public new BossDragonActor owner;

        public AttackState( BossDragonActor o ) : base( o )
        {
            owner = o;
        }

        public override void Enter()
        {
            base.Enter();

            // Keeps the spawned attack effect in effectObj, which is inherited from the base
            // attack state.
            effectObj = owner.SpawnEffectEx("Prefab/fx_boss_dragon_attack_001", owner.transform, Vector3.zero);
        }
    }

    /*
     * @brief
     *  전방에 target을 향해 이동한다.
     */
    public class MoveState : BattleActor.BattleMoveState
    {
        public BossDragonActor owner;

        public MoveState( BossDragonActor o ) : base( o )
        {
            owner = o;
        }

        /// <summary>
        /// Shakes the main camera each time the move animation raises an Other notify; it returns
        /// false for every event.
        /// </summary>
        override public bool OnMessage(BaseActor sender, BaseEvent evt)
        {
            // After the "ActorAnimNotifyEvent" process below is complete, the code should flow to the bottom of the Onmessage.

            if (evt is ActorAnimNotifyEvent)
            {
                ActorAnimNotifyEvent notifyEvt = evt as ActorAnimNotifyEvent;

                if (notifyEvt.notifyType == AnimNotifyEventType.Other)
                {
                    CameraController cameraController = Camera.main.GetComponent<CameraController>();

                    cameraController.ShakeCameraAlvevik(0.7f, 0.5f, 50, 1);        // 카메라 쉐이크

                }
            }

            return false;

        }
    }

    /*
     * @brief
     *  원거리 공격(불)상태
     */
    public class RangeAttackState : BattleRangeAttackState
    {
        public BossDragonActor owner;

        public RangeAttackState( BossDragonActor o ) : base( o )
        {
            owner = o;
        }
        public override void Enter()
        {
            base.Enter();
        }

        /// <summary>
        /// Fires one fire projectile from the dragon's projectile start point at curTarget; nothing
        /// is spawned while curTarget is null.
        /// </summary>
        public override void Attack()
        {
            if (curTarget == null)
                return;

            GameObject missile = Instantiate(Resources.Load("Prefab/fx_boss_dragon_range_001")) as GameObject;
            missile.transform.position = owner.pawnBaseData.GetProjectileStartPos();
            ProjectileBaseNew.MakeCollision(missile, new Vector3(1f, 1f, 1f));
            ProjectileBaseNew projectileBase = missile.AddComponent<DragonRangeProjectile>();
            projectileBase.explodeEffectName = "Prefab/fx_beaten_001";
            // The range damage, the target's GameObject and the dragon's GameObject are passed
            // along with 20f.
            projectileBase.InitProjectile(20f, owner.pawnBaseData.GetRangeDamage(), curTarget.gameObject, owner.gameObject);
        }
    }

    /*
    * @brief
    *  용에게 1회성으로 어택을 준 후 자신은 무적상태로 전환합니다.
    *  용 무적상태에서는 바이킹이 워프를 하고, 몬스터들을 소환합니다.
    *  마지막에 다시 살아나면 용도 무적을 종료합니다.
    */
    public class SkillActionState : BattleSkillActionState
    {
        public new BossDragonActor owner;

        /// <summary>
        /// Actors that each receive one magical AttackEvent when skill 0 raises its DoSkillAction
        /// notify; Reset clears the list.
        /// </summary>
        public List<BaseActor> targetActorList;

        public SkillActionState(BossDragonActor o)
            : base(o)
        {
            owner = o;
            targetActorList = new List<BaseActor>();
        }

        /// <summary>
        /// Seconds one flight along the spline takes; the field starts at 3, but Reset sets it to
        /// 5.
        /// </summary>
        float duration = 3.00f;
        public override void Reset()
        {
            base.Reset();

            targetActorList.Clear();

            // endFire starts cleared so the first landing breathes fire; the fire phase sets it,
            // so the second landing ends the skill.
            endFire = false;
            animNo = 0;

            timer = 0;
            duration = 5.00f;
        }

        /// <summary>
        /// Phase of skill 0: 1 rising, 2 flying along the spline, 3 landing, 4 breathing fire.
        /// </summary>
        int animNo = 0;
        /// <summary>
        /// Seconds spent in the current flight; dividing it by duration gives the spline parameter.
        /// </summary>
        float timer = 0;


        /// <summary>
        /// Flight path built in Enter; it is reversed after the fire so the return flight retraces
        /// it.
        /// </summary>
        CRSpline spline = null;

        private bool endFire = false;

        /// <summary>
        /// Makes the boss immune and pauses pattern updates first, so no condition can switch state
        /// mid-skill. Skill 0 starts the rise phase and builds the flight path. Any other index
        /// replays the skill animation and spawns the summon effect.
        /// </summary>
        public override void Enter()
        {
            owner.isGod = true;
            owner.patternManager.UpdateFunc = delegate { return; };

            AnimationController.Play(owner, animName, false, false, true);
            animLength = AnimationController.GetAnimLength(owner, animName);
            if (skillIndex == 0)
            {
                owner.animation.Play("mob_boss_dragon_skill_basic_up_001");
                animLength = owner.animation["mob_boss_dragon_skill_basic_up_001"].length;
                animNo = 1; 

                owner.rotationLerpTime = 0;

                timer = 0;

                // Path points are the boss position listed twice, then NPCBoss locations 1 to 3,
                // then location 4 approached from a point 2 units above and 4 units back on x,
                // then a point 2 units past location 4 on x.
                spline = new CRSpline(
                    new Vector3[]{owner.transform.position,
                                  owner.transform.position,
                                  StartLocation.GetLocation( StartLocation.VikingType.NPCBoss, 1 ).position,
                                  StartLocation.GetLocation( StartLocation.VikingType.NPCBoss, 2 ).position,
                                  StartLocation.GetLocation( StartLocation.VikingType.NPCBoss, 3 ).position,
                                  StartLocation.GetLocation( StartLocation.VikingType.NPCBoss, 4 ).position + new Vector3( -4.0f, 2.0f, -0.4f ),
                                  StartLocation.GetLocation( StartLocation.VikingType.NPCBoss, 4 ).position,
                                  StartLocation.GetLocation( StartLocation.VikingType.NPCBoss, 4 ).position + new Vector3( 2.0f, 0.0f, 0.0f ) });

                // Collisions stay on while the boss rises; they are switched off when flight
                // begins and switched back on in Exit.
                owner.rigidbody.detectCollisions = true;
            }
            else
            {
                AnimationController.Play(owner, animName, false, false, true);
                animLength = AnimationController.GetAnimLength(owner, animName);

                // ORDER : 소환시 바닥 Fx는 해당 프로젝트 내 spawn부분 참고
                owner.SpawnEffectEx("Prefab/fx_boss_skill_summons_001", owner.transform, Vector3.zero, "fx_boss_dragon_skill_summons_001");

            }

            owner.ignoreUpdateExt = true;

        }

        /// <summary>
        /// Skill 0 runs its own phase loop, timed by counting animLength down each frame; other
        /// indexes use the base Update. A phase ends once animLength goes negative. Each transition
        /// sets a fresh clip length, so unless a clip has zero length, at most one phase changes
        /// per frame.
        /// </summary>
        public override void Update()
        {
            if (skillIndex == 0)
            {
                animLength -= Time.deltaTime;

                if (animLength < 0 && animNo == 1)
                {
                    owner.animation.Play("mob_boss_dragon_skill_basic_fly_001");
                    animLength = owner.animation["mob_boss_dragon_skill_basic_fly_001"].length;
                    animNo = 2;
                    owner.rotationLerpTime = 0;

                    owner.rigidbody.detectCollisions = false;
                }
                else if (animNo == 1)
                {
                    // While rising, the boss turns on the horizontal plane toward the third spline
                    // point, NPCBoss location 1.
                    var dir = Vector3.Normalize(spline.pts[2] - owner.transform.position);
                    dir.y = 0;
                    owner.LerpRotate(dir);
                }

                if (animLength < 0 && animNo == 2)
                {
                    // Example: with duration 5 and timer 2.5, ratio is 0.5 and the boss is placed
                    // at the spline's parameter 0.5.
                    if (timer < duration)
                    {
                        float ratio = timer / duration;
                        Vector3 pos = spline.Interp(ratio);
                        // Heading comes from the step just taken, so the boss faces along the
                        // path; y is zeroed to keep it level.
                        var dir = Vector3.Normalize(pos - owner.transform.position);
                        dir.y = 0;

                        owner.transform.forward = dir;
                        owner.transform.position = pos;
                    }
                    else
                    {
                        // Once timer reaches duration the landing clip starts; timer still grows
                        // this frame but is not read again until the fire phase resets it.
                        owner.animation.Play("mob_boss_dragon_skill_basic_down_001");
                        animLength = owner.animation["mob_boss_dragon_skill_basic_down_001"].length;
                        animNo = 3;
                        owner.rotationLerpTime = 0;
                    }

                    timer += Time.deltaTime;
                }

                if (animLength < 0 && animNo == 3)
                {
                    // After the return flight, the second landing ends the skill by switching to
                    // Idle instead of firing again.
                    if (endFire)
                    {
                        owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Idle));
                        return;
                    }

                    // CrossFade blends the landing into the fire clip instead of cutting to it.
                    owner.animation.CrossFade("mob_boss_dragon_skill_basic_fire_001");
                    animLength = owner.animation["mob_boss_dragon_skill_basic_fire_001"].length;
                    animNo = 4;
                }

                if (animLength < 0 && animNo == 4)
                {
                    // After the fire the loop runs once more in reverse: rise again with timer at
                    // 0, endFire set and the spline reversed, so the boss flies back and then ends
                    // at the landing check.
                    owner.animation.Play("mob_boss_dragon_skill_basic_up_001");
                    animLength = owner.animation["mob_boss_dragon_skill_basic_up_001"].length;
                    animNo = 1;
                    owner.rotationLerpTime = 0;
                    endFire = true;
                    timer = 0;
                    spline.Reverse();
                }
            }
            else
            {
                base.Update();
            }


        }


        /// <summary>
        /// On a DoSkillAction notify, skill 0 shakes the camera and sends each listed actor a
        /// magical AttackEvent with skill damage, true and 1000f; other indexes start the owner's
        /// SpawnNpc coroutine. It returns false for every event.
        /// </summary>
        override public bool OnMessage(BaseActor sender, BaseEvent evt)
        {
            // After the "ActorAnimNotifyEvent" process below is complete, the code should flow to the bottom of the Onmessage.

            if (evt is ActorAnimNotifyEvent)
            {
                ActorAnimNotifyEvent notifyEvt = evt as ActorAnimNotifyEvent;

                if (notifyEvt.notifyType == AnimNotifyEventType.DoSkillAction)
                {
                    if (skillIndex == 0)
                    {
                        // 카메라 쉐이크
                        CameraController cameraController = Camera.mainCamera.GetComponent<CameraController>();
                        cameraController.ShakeCameraAlvevik(0.7f, 0.9f, 50f, 20);

                        // attackEvent 쏴준다.
                        foreach (var target in targetActorList)
                        {
                            MessageDispatcher.Instance.Discharge(target, owner,
                            new AttackEvent(owner.pawnBaseData.GetSkillDamage(), EDamageType.Magical, true, 1000f));
                        }
                    }
                    else
                    {
                        owner.StartCoroutine(owner.SpawnNpc());
                    }
                }
            }

            return false;

        }

        /// <summary>
        /// Lifts immunity, returns the pattern update to OnUpdate and turns collisions back on,
        /// since the flight phase switches them off.
        /// </summary>
        public override void Exit()
        {
            base.Exit();

            owner.isGod = false;
            owner.patternManager.UpdateFunc = owner.patternManager.OnUpdate;
            owner.rigidbody.detectCollisions = true;
        }

    }
}
