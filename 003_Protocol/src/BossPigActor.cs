/*
 * Sets up the pig boss. InitExt reloads the skill activation data, replaces its first list with 19
 * fixed entries, installs the pig's own skill and ranged states, names its resource and loads
 * pattern conditions for the battle level. The pig conditions set the skill state's skillIndex,
 * animName and targets, then switch to it. Inside that state, animation notifies drive the skill:
 * for skill 0, the first two notifies lunge at the current target and later ones hit it, while
 * other indexes summon through SpawnNpc.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossPigActor : BossBaseActor
{
    public BossPigActor()
    {
        return;
    }

    public override void InitExt()
    {
        base.InitExt();

        Singleton<SkillActivationData>.instance.LoadData();

        // The Clear empties whatever list 0 holds after LoadData, so only the entries inserted
        // here remain.
        Singleton<SkillActivationData>.instance.datasArray[0].Clear();
        // Inserts use indices 0 to 18 in order, so each one lands at the end of the list. Only
        // entry 0 has 2 as its first value; the rest use 1, with the second value rising from 3 to
        // 100 and repeating at 10 and 100.
        Singleton<SkillActivationData>.instance.datasArray[0].Insert(0, new SkillActivationData.ActivationDataBase(2.00f, 2.00f));

        Singleton<SkillActivationData>.instance.datasArray[0].Insert(1, new SkillActivationData.ActivationDataBase(1.00f, 3.00f));
        Singleton<SkillActivationData>.instance.datasArray[0].Insert(2, new SkillActivationData.ActivationDataBase(1.00f, 4.00f));
        Singleton<SkillActivationData>.instance.datasArray[0].Insert(3, new SkillActivationData.ActivationDataBase(1.00f, 5.00f));
        Singleton<SkillActivationData>.instance.datasArray[0].Insert(4, new SkillActivationData.ActivationDataBase(1.00f, 8.00f));
        Singleton<SkillActivationData>.instance.datasArray[0].Insert(5, new SkillActivationData.ActivationDataBase(1.00f, 10.0f));

        Singleton<SkillActivationData>.instance.datasArray[0].Insert(6, new SkillActivationData.ActivationDataBase(1.00f, 10.0f));
        Singleton<SkillActivationData>.instance.datasArray[0].Insert(7, new SkillActivationData.ActivationDataBase(1.00f, 15.0f));
        Singleton<SkillActivationData>.instance.datasArray[0].Insert(8, new SkillActivationData.ActivationDataBase(1.00f, 20.0f));
        Singleton<SkillActivationData>.instance.datasArray[0].Insert(9, new SkillActivationData.ActivationDataBase(1.00f, 30.0f));
        Singleton<SkillActivationData>.instance.datasArray[0].Insert(10, new SkillActivationData.ActivationDataBase(1.00f, 40.0f));

        Singleton<SkillActivationData>.instance.datasArray[0].Insert(11, new SkillActivationData.ActivationDataBase(1.00f, 50.0f));
        Singleton<SkillActivationData>.instance.datasArray[0].Insert(12, new SkillActivationData.ActivationDataBase(1.00f, 60.0f));
        Singleton<SkillActivationData>.instance.datasArray[0].Insert(13, new SkillActivationData.ActivationDataBase(1.00f, 70.0f));
        Singleton<SkillActivationData>.instance.datasArray[0].Insert(14, new SkillActivationData.ActivationDataBase(1.00f, 80.0f));
        Singleton<SkillActivationData>.instance.datasArray[0].Insert(15, new SkillActivationData.ActivationDataBase(1.00f, 90.0f));

        Singleton<SkillActivationData>.instance.datasArray[0].Insert(16, new SkillActivationData.ActivationDataBase(1.00f, 100.0f));
        Singleton<SkillActivationData>.instance.datasArray[0].Insert(17, new SkillActivationData.ActivationDataBase(1.00f, 100.0f));
        Singleton<SkillActivationData>.instance.datasArray[0].Insert(18, new SkillActivationData.ActivationDataBase(1.00f, 100.0f));


        // Only the skill and ranged slots are replaced with pig states here; other slots are not
        // touched.
        States[ (int)EActorState.SkillAction ] = new BossPigSkillActionState(this);
        States[ (int)EActorState.RangeAttack ] = new BossPigRangeAttackState(this);

        pawnInfo.resourceName = "mob_private_pigjr_001";
        pawnInfo.name = "MiniPig";

        patternManager.UpdateFunc = patternManager.OnUpdate;

        // Lv0 and any other level add six conditions, Lv1 adds seven and Lv2 adds six;
        // BossPigConditionLv0_6 is in every set.
        switch (Singleton<UserInfo>.instance.battles.curBattleLevel)
        {
            case BattleLevel.Lv0:
                patternManager.AddCondition(
                    new BossPigConditionLv0_1(this),
                    new BossPigConditionLv0_2(this),
                    new BossPigConditionLv0_3(this),
                    new BossPigConditionLv0_4(this),
                    new BossPigConditionLv0_5(this),
                    new BossPigConditionLv0_6(this)
                    );
                break;

            case BattleLevel.Lv1:
                patternManager.AddCondition(
                    new BossPigConditionLv1_1(this),
                    new BossPigConditionLv1_2(this),
                    new BossPigConditionLv1_3(this),
                    new BossPigConditionLv1_4(this),
                    new BossPigConditionLv1_5(this),
                    new BossPigConditionLv1_6(this),
                    new BossPigConditionLv0_6(this)
                    );
                break;

            case BattleLevel.Lv2:
                patternManager.AddCondition(
                    new BossPigConditionLv2_1(this),
                    new BossPigConditionLv2_2(this),
                    new BossPigConditionLv2_3(this),
                    new BossPigConditionLv2_4(this),
                    new BossPigConditionLv2_5(this),
                    new BossPigConditionLv0_6(this)
                    );
                break;

            default:
                patternManager.AddCondition(
                    new BossPigConditionLv0_1(this),
                    new BossPigConditionLv0_2(this),
                    new BossPigConditionLv0_3(this),
                    new BossPigConditionLv0_4(this),
                    new BossPigConditionLv0_5(this),
                    new BossPigConditionLv0_6(this)
                    );
                break;
        }

    }

    /*
     * @brief
     *  원거리 공격(돌)상태
     */
    public class BossPigRangeAttackState : BattleRangeAttackState
    {
        public new BossPigActor owner;

        public BossPigRangeAttackState( BossPigActor o ) : base( o )
        {
            owner = o;
        }

        /// <summary>
        /// Turns the boss toward curTarget and fires a magical stone projectile at it. Nothing is
        /// fired while curTarget is null, though the Debug.Log before the check still runs.
        /// </summary>
        public override void Attack()
        {
            Debug.Log("public class RangeAttackState : BattleActor.BattleRangeAttackState : " + curTarget );

            if (curTarget == null)
                return;

            // Facing uses the full 3D offset, so the boss tilts when the target stands at a
            // different height.
            owner.gameObject.transform.forward = ((curTarget.gameObject.transform.position) - owner.gameObject.transform.position).normalized;

            GameObject missile = Instantiate(Resources.Load("Prefab/fx_boss_pig_range_003")) as GameObject;
            missile.transform.position = owner.pawnBaseData.GetProjectileStartPos();
            ProjectileBaseNew.MakeCollision(missile, new Vector3(1f, 1f, 1f));
            var proj = missile.AddComponent<ProjectileBaseNew>();
            proj.damageType = EDamageType.Magical;
            // The delegate reads curTarget when it runs, not when the missile is fired, so the
            // impact effects appear at wherever the state's target is at that moment. The first
            // effect is destroyed after 2 seconds; the second is not destroyed here.
            proj.explodeFunc = delegate
            {
                Destroy(owner.SpawnEffectEx("Prefab/fx_boss_pig_range_002", curTarget.transform.position, Quaternion.identity), 2);
                owner.SpawnEffectEx("Prefab/fx_boss_pig_range_004", curTarget.transform.position, Quaternion.identity);
            };
            proj.InitProjectile(25f, owner.pawnBaseData.GetRangeDamage(), curTarget.gameObject, owner.gameObject);
        }
    }

    /*
    * @brief
    *  돼지 보스몹의 소환 상태
    *  받아들인 target들에게 Area형식의 Attack을 한다.
    */
    public class BossPigSkillActionState : BattleSkillActionState
    {
        public new BossPigActor owner;

        public List<BaseActor> targetActorList;

        /// <summary>
        /// Counts the DoSkillAction notifies that have lunged; Reset sets it back to 0, so each use
        /// of the skill starts with two lunges.
        /// </summary>
        public int doskillIndex;
        public BossPigSkillActionState( BossPigActor o ) : base( o )
        {
            owner = o;

            targetActorList = new List<BaseActor>();

            doskillIndex = 0;
        }

        public override void Reset()
        {
            base.Reset();

            targetActorList.Clear();

            doskillIndex = 0;
        }

        /// <summary>
        /// If another clip is playing, the boss blends into the skill clip over 0.1 seconds;
        /// otherwise the clip starts at once. The clip name is taken from aniNameArray using
        /// animName.
        /// </summary>
        public override void Enter()
        {
            if (owner.animation.isPlaying)
            {
                owner.animation.CrossFadeQueued(owner.pawnBaseData.aniNameArray[(int)animName], 0.1f, QueueMode.PlayNow);
            }
            else
            {
                owner.animation.Play(owner.pawnBaseData.aniNameArray[(int)animName]);
            }

            animLength = AnimationController.GetAnimLength(owner, animName);

            if (skillIndex == 0)
            {
                owner.SpawnEffectEx("Prefab/fx_boss_pig_basic_001", owner.transform, owner.transform.position);

            }
            else
            {
                // ORDER : 소환시 바닥 Fx는 해당 프로젝트 내 spawn부분 참고
                owner.SpawnEffectEx("Prefab/fx_boss_skill_summons_001", owner.transform, Vector3.zero, "fx_boss_pig_skill_summons_001");
            }

            owner.ignoreUpdateExt = true;
        }


        /// <summary>
        /// Handles DoSkillAction notifies only and returns false for every event.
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
                        if (doskillIndex <= 1)
                        {
                            // normalized times magnitude is just delta, so the impulse is delta
                            // times 5 and grows with distance: a target 4 units away gives an
                            // impulse of 20 toward it.
                            var delta = owner.targetActor.gameObject.transform.position - owner.gameObject.transform.position;
                            owner.gameObject.transform.forward = delta.normalized;

                            // AddForce 빠르게 하기
                            owner.rigidbody.AddForce(delta.normalized * delta.magnitude * 5f, ForceMode.Impulse);

                            ++doskillIndex;
                        }
                        else
                        {
                            // From the third notify on, each notify sends one physical AttackEvent
                            // with skill damage to the boss's current target.
                            MessageDispatcher.Instance.Discharge(owner.targetActor, owner,
                            new AttackEvent(owner.pawnBaseData.GetSkillDamage(), EDamageType.Physical, true, 1000f));
                        }
                    }
                    else
                    {
                        // Other skill indexes run SpawnNpc as a coroutine on the boss, so it
                        // continues across frames.
                        owner.StartCoroutine(owner.SpawnNpc());
                    }
                }
            }

            return false;

        }

    }
}
