/*
 * Ranged hero that keeps its distance: it swaps in its own path-move, attack and skill states, and
 * each frame UpdateExtension decides whether to call MoveAway. Two timers drive retreats.
 * keepAggroTime runs while GotAggroNotify has set canMoveAway, and it triggers MoveAway(11) after
 * 5 s against a boss or 10 s otherwise, setting isAggroAway. awayDelayTime runs the rest of the
 * time and triggers MoveAway(7) when the target is within awayDistance. The path state reads
 * isAggroAway and drops to Idle once LostAggroNotify clears canMoveAway. Attacks spawn ice-bolt
 * projectiles on the StartAttack animation notify.
 */
using System;
using UnityEngine;

public class SorceressActor : HeroActor
{
    /// <summary>
    /// Recomputed every frame in UpdateExtension when not under aggro; true only while attacking
    /// and the target is nearer than awayDistance.
    /// </summary>
    private Boolean canDistanceAway = false;
    /// <summary>
    /// Seconds since the last distance retreat; LostAggroNotify resets it, and so does each
    /// MoveAway(7).
    /// </summary>
    private float awayDelayTime = 0;
    private float awayDistance;
    /// <summary>
    /// Set after an aggro retreat. SorceressMoveToUsePathState reads it to go Idle once aggro ends
    /// and clears it when that state exits.
    /// </summary>
    private bool isAggroAway = false;

    /// <summary>
    /// Aggro time allowed before retreating; GotAggroNotify sets 5 for boss targets and 10
    /// otherwise.
    /// </summary>
    private float fixedKeepAggroTime = 10f;



    public SorceressActor() : base()
    {

    }

    public override void Init(PawnBaseData data, GUIControllerBase guiPage)
    {
        
        base.Init(data, guiPage);
        // These assignments come after base.Init so the state machine uses these overrides instead
        // of the base states.
        States[(int)EActorState.MoveToUsePathNode] = new SorceressMoveToUsePathState(this);
        States[(int)EActorState.Attack] = new SorceressAttackState(this);
        States[(int)EActorState.SkillAction] = new SorceressSkillActionState(this);
        // Half the squared attack range, compared directly with targetDistance; e.g. attackRange 6
        // gives 36 × 0.5 = 18.
        awayDistance = data.attackRange * data.attackRange * 0.5f;

    }

    public override void GotAggroNotify(GameObject target)
    {
        
        BaseActor tempActor = target.gameObject.GetComponent<BaseActor>();
        // Only notifications from the current target arm the retreat; others are ignored.
        if (targetActor == tempActor)
        {
            if (targetActor.pawnBaseData.actorType == ActorType.Boss)
            {
                fixedKeepAggroTime = 5f;
            }
            else
            {
                fixedKeepAggroTime = 10f;
            }
            this.canMoveAway = true;
            Debug.Log(this.name + "SorceressActor.GotAggroNotify() : " + targetActor);
        }
    }

    public override void LostAggroNotify(GameObject target)
    {


        // Lost aggro from any target disarms the retreat and restarts the distance timer.
        this.canMoveAway = false;
        awayDelayTime = 0;
        Debug.Log(this.name + "SorceressActor.LostAggroNotify() : " + targetActor);
    }

    public override void UpdateExtension()
    {
        base.UpdateExtension();


        if (canMoveAway)
        {
            keepAggroTime += Time.deltaTime;
            if (keepAggroTime > fixedKeepAggroTime)
            {
                MoveAway(11);
                keepAggroTime = 0;
                isAggroAway = true;
            }
        }
        else 
        {
            
            canDistanceAway = (canAttack && targetDistance < awayDistance);
            // The timer keeps counting while the target is far, so if 8 s have already passed the
            // retreat fires on the first frame the target comes within range.
            awayDelayTime += Time.deltaTime;
            if (canDistanceAway && awayDelayTime > 8)
            {
                MoveAway(7);
                awayDelayTime = 0;
            }
           
        }
    } 


    public class SorceressMoveToUsePathState : BattleMoveToUsePathState
    {

        public SorceressActor owner;
        public SorceressMoveToUsePathState(SorceressActor owner) : base(owner)
        {
            this.owner = owner;
        }

        public override void Update()
        {
            base.Update();
            // After an aggro retreat, the move is cut short to Idle once aggro is gone; Exit then
            // clears isAggroAway so this happens once per retreat.
            if (!owner.canMoveAway && owner.isAggroAway)
            {
                owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Idle));
            }
        }
        public override void Exit()
        {
            base.Exit();
            owner.isAggroAway = false;
        }
    }
    public class SorceressAttackState : BattleAttackState
    {
        private const string SKILL_NORMAL = "fx_sorcerer_attack_icebolt_001";
        private const string SKILL_PASSIVE = "fx_sorcerer_attack_icebolt_passive_001";
        public SorceressAttackState(BattleActor o) : base(o) { }

        public override bool OnMessage(BaseActor sender, BaseEvent evt)
        {
            if (evt is ActorAnimNotifyEvent)
            {
                ActorAnimNotifyEvent ae = evt as ActorAnimNotifyEvent;
                switch (ae.notifyType)
                {
                    case AnimNotifyEventType.StartAttack:
                        // No projectile is made without a target; the notify is still handled and
                        // false returned.
                        if (qr.targetActor != null)
                        {
                            // attack01 fires the normal bolt; any other attack animation fires the
                            // passive variant.
                            string skillPrefab = curAnim == EAnimNames.attack01 ? SKILL_NORMAL : SKILL_PASSIVE;
                            
                            GameObject effFire = UnityEngine.Object.Instantiate(Singleton<ResourceMgr>.instance.Load("Prefab/" + skillPrefab)) as GameObject;
                            effFire.transform.position = qr.pawnBaseData.GetProjectileStartPos();
                            // The bolt gets a unit-size collider and a ProjectileBaseNew carrying
                            // the state's damage toward the target, with this actor as source.
                            ProjectileBaseNew.MakeCollision(effFire, new Vector3(1.0f, 1.0f, 1.0f));
                            ProjectileBaseNew ps = effFire.AddComponent<ProjectileBaseNew>();
                            ps.InitProjectile(10, data.GetDamage(), qr.targetActor.gameObject, qr.gameObject);
                        }
                        
                        break;
                }
            }

            return false;
        }
    }

    public class SorceressSkillActionState : BattleSkillActionState
    {
        public SorceressSkillActionState(BattleActor o) : base(o) { }

        public override void Enter()
        {
            base.Enter();
            // Skill 0 adds no effect here; any other index spawns the bolt effect on the actor
            // after base.Enter.
            if (skillIndex == 0)
            {
                
            }
            else
            {
                effectObj = qu.SpawnEffectEx("Prefab/fx_sorcerer_skill_bolt_001_02", qu.gameObject.transform, new Vector3(0.0f, 0.0f, 0.0f));
            }
        }
    }

    public class SorceressBirthState : BattleBirthState
    {
        public SorceressBirthState(BattleActor o)
            : base(o)
        {

        }
        public override void Enter()
        {
            // Four slots: 0 and 2 spawn at once on the actor, while 1 and 3 are spawned by
            // actionFunc at the Particle_tail transform's position and rotation.
            effPrefabs = new GameObject[4];
            pointTrans = PawnBaseData.GetTransformByName(owner.gameObject, "Particle_tail");
            effPrefabs[2] = owner.SpawnEffectEx("Prefab/fx_sorcerer_apear_001", owner.transform, Vector3.zero);
            effPrefabs[0] = owner.SpawnEffectEx("Prefab/fx_sorcerer_appear_003", owner.transform, Vector3.zero);

            // actionFunc is assigned before base.Enter so it is already set when the base birth
            // state runs.
            actionFunc = () => 
            { 
                effPrefabs[1] = owner.SpawnEffectEx("Prefab/fx_appear_001", pointTrans.position, pointTrans.rotation);
                effPrefabs[3] = owner.SpawnEffectEx("Prefab/fx_sorcerer_apear_002", pointTrans.position, pointTrans.rotation);
            };


            base.Enter();
            camPrefab.animation.Play("cam_sorcerer_appear_001");
        }
    }
}
