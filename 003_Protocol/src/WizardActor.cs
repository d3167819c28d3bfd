/*
 * Ranged hero that retreats on timers, in the same pattern as the sorceress but without its own
 * skill state. When the aggro comes from the current target, GotAggroNotify sets the allowed aggro
 * time, restarts keepAggroTime and arms canMoveAway. UpdateExtension then calls MoveAway(11) once
 * that time passes and marks isAggroAway. Without aggro, MoveAway(7) runs when attacking a target
 * within awayDistance after at least 8 s. WizardMoveToUsePathState turns to Idle after an aggro
 * retreat ends, and WizardAttackState fires projectiles on the StartAttack notify.
 */
using System;
using UnityEngine;

public class WizardActor : HeroActor
{

    private Boolean canDistanceAway = false;
    private float awayDelayTime = 0;
    private float awayDistance;
    /// <summary>
    /// Marks that the current path move is an aggro retreat; it is cleared when
    /// WizardMoveToUsePathState exits.
    /// </summary>
    private bool isAggroAway = false;

    private float fixedKeepAggroTime = 10f;

    public WizardActor() : base()
    {

    }

    public override void Init(PawnBaseData data, GUIControllerBase guiPage)
    {
        
        base.Init(data, guiPage);
        States[(int)EActorState.MoveToUsePathNode] = new WizardMoveToUsePathState(this);
        
        States[(int)EActorState.Attack] = new WizardAttackState(this);
        // Half the squared attack range, compared directly with targetDistance; e.g. attackRange 4
        // gives 16 × 0.5 = 8.
        awayDistance = data.attackRange * data.attackRange * 0.5f;

    }

    public override void GotAggroNotify(GameObject target)
    {
        BaseActor tempActor = target.gameObject.GetComponent<BaseActor>();

        if (targetActor == tempActor )
        {
            // 타게팅 캐릭터가 보스일때는 5초간
            if (targetActor.pawnBaseData.actorType == ActorType.Boss)
            {
                // Boss targets allow 5 s of aggro before retreating; others allow 10 s.
                fixedKeepAggroTime = 5f;
            }
            else
            {
                fixedKeepAggroTime = 10f;
            }
            
            // Restarting the timer makes each new aggro notification begin a full countdown.
            keepAggroTime = 0;
            this.canMoveAway = true;
        }
    }

    public override void LostAggroNotify(GameObject target)
    {
        // Any lost-aggro notification disarms the retreat and restarts the distance timer.
        this.canMoveAway = false;
        awayDelayTime = 0;
    }

    public override void UpdateExtension()
    {
        base.UpdateExtension();
        if (canMoveAway)
        {
            keepAggroTime += Time.deltaTime;
            if (keepAggroTime > fixedKeepAggroTime)
            {
                // The timer restarts after an aggro retreat, so continued aggro repeats the
                // retreat every fixedKeepAggroTime seconds.
                MoveAway(11);
                keepAggroTime = 0;
                isAggroAway = true;
            }
        }
        else
        {
            canDistanceAway = (canAttack && targetDistance < awayDistance);
            // The timer counts regardless of distance, so a retreat can fire as soon as the target
            // comes close if 8 s have passed.
            awayDelayTime += Time.deltaTime;
            if (canDistanceAway && awayDelayTime > 8)
            {
                MoveAway(7);
                awayDelayTime = 0;
            }
                
        }
    }


    public class WizardMoveToUsePathState : BattleMoveToUsePathState
    {
       
        public WizardActor owner;
        public WizardMoveToUsePathState(WizardActor owner) : base(owner)
        {
            this.owner = owner;
        }

        public override void Update()
        {
            base.Update();
            // If aggro is lost during an aggro retreat, the move stops and the actor goes Idle.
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
    public class WizardAttackState : BattleAttackState
    {
        private const string SKILL_NORMAL = "fx_wizard_attack_01";
        private const string SKILL_PASSIVE = "fx_wizard_attack_passive_001";
        public WizardAttackState(BattleActor o) : base(o) { }


        public override bool OnMessage(BaseActor sender, BaseEvent evt)
        {
            if (evt is ActorAnimNotifyEvent)
            {
                ActorAnimNotifyEvent ae = evt as ActorAnimNotifyEvent;
                switch (ae.notifyType)
                {
                    case AnimNotifyEventType.StartAttack:
                        if (qr.targetActor != null)
                        {
                            // attack01 uses the normal effect; any other attack animation uses the
                            // passive one.
                            string skillPrefab = curAnim == EAnimNames.attack01 ? SKILL_NORMAL : SKILL_PASSIVE;
                          
                            GameObject effFire = UnityEngine.Object.Instantiate(Singleton<ResourceMgr>.instance.Load("Prefab/" + skillPrefab)) as GameObject;
                            effFire.transform.position = qr.pawnBaseData.GetProjectileStartPos();
                            // The projectile starts at the actor's projectile start position with
                            // a unit-size collider and carries the state's damage to the target.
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

    public class WizardBirthState : BattleBirthState
    {
        public WizardBirthState(BattleActor o)
            : base(o)
        {

        }
        public override void Enter()
        {
            effPrefabs = new GameObject[4];
            pointTrans = PawnBaseData.GetTransformByName(owner.gameObject, "Bip001 Pelvis");
            effPrefabs[0] = owner.SpawnEffectEx("Prefab/fx_wizard_appear_001", owner.transform.position, Quaternion.Euler(270, 0, 0));
            // actionFunc spawns the second effect on the actor's transform; it is assigned before
            // base.Enter so the base state already has it.
            actionFunc = () =>
            {
                effPrefabs[1] = owner.SpawnEffectEx("Prefab/fx_wizard_appear_003", owner.transform, Vector3.zero);
            };


            base.Enter();
            camPrefab.animation.Play("cam_wizard_appear_001");
        }
    }
}
