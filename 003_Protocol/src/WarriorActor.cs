/*
 * Melee hero whose hits can gain knockback after a long mutual fight. GotAggroNotify sets
 * targetEachOther when the aggro comes from its current target. While that holds, UpdateExtension
 * accumulates keepAggroTime and enables canKnockBack after 10 s. On each StartAttack notify,
 * AttackState reads canKnockBack and sends an AttackEvent through MessageDispatcher with a 20%
 * knockback chance. The skill and birth states only add visual effects around the base behavior.
 */
using System;
using UnityEngine;

public class WarriorActor : HeroActor
{
    public WarriorActor() : base()
    {

    }

    public override void Init(PawnBaseData data, GUIControllerBase guiPage)
    {
        base.Init(data, guiPage);
        States[(int)EActorState.Attack] = new AttackState(this);
        States[(int)EActorState.SkillAction] = new WarriorSkillActionState(this);
        // skill01 plays at 1.3× speed; the bash effect in WarriorSkillActionState uses the same
        // factor so both run at one pace.
        AnimationController.GetAnimState(this, EAnimNames.skill01).speed = 1.3f;
    }

    public override void GotAggroNotify(GameObject target)
    {
        BaseActor targrParcipateActor = target.gameObject.GetComponent<BaseActor>();

        // Any aggro notification not from the current target clears targetEachOther.
        if (targetActor == targrParcipateActor && (targetActor.pawnBaseData.actorType == targrParcipateActor.pawnBaseData.actorType))
        {

            this.targetEachOther = true;
        }
        else
            this.targetEachOther = false;
    }

    public override void LostAggroNotify(GameObject target)
    {
        BaseActor targrParcipateActor = target.gameObject.GetComponent<BaseActor>();
        // Only a lost-aggro notification from the current target clears the flag; other
        // notifications leave it as it is.
        if (targetActor == targrParcipateActor && (targetActor.pawnBaseData.actorType == targrParcipateActor.pawnBaseData.actorType))
        {
            this.targetEachOther = false;
        }
        
    }

    public override void UpdateExtension ()
    {
        base.UpdateExtension();

        // Once canKnockBack is set, the timer stops counting.
        if (this.targetEachOther == true && this.canKnockBack == false)
        {
            keepAggroTime += Time.deltaTime;
            if (keepAggroTime > 10)
            {
                this.canKnockBack = true;
            }

        }

    }


    public class AttackState : BattleAttackState
    {
        public WarriorActor owner;

        public AttackState(WarriorActor o) : base(o)
        {
            owner = o;
        }

        public override void Reset()
        {
            base.Reset();
        }

        public override void Enter()
        {
            base.Enter();

            // The swing effect is chosen by animation: attack01 gets the normal effect, any other
            // attack the passive one.
            if (curAnim == EAnimNames.attack01)
            {
                effectObj = owner.SpawnEffectEx("Prefab/fx_warrior_attack_001", owner.gameObject.transform, Vector3.zero);
            }
            else
            {
                effectObj = owner.SpawnEffectEx("Prefab/fx_warrior_attack_passive_001", owner.gameObject.transform, Vector3.zero);
            }
        }

        public override bool OnMessage(BaseActor sender, BaseEvent evt)
        {
            if (evt is ActorAnimNotifyEvent)
            {
                ActorAnimNotifyEvent ae = evt as ActorAnimNotifyEvent;
                switch (ae.notifyType)
                {
                    case AnimNotifyEventType.StartAttack:
                        // Random.Range(0, 100) on ints yields 0–99, so values 0–19 give a 20%
                        // knockback chance; there is none before canKnockBack is set.
                        bool isKnockback = owner.canKnockBack ? (UnityEngine.Random.Range(0, 100)) < 20 : false;


                        // Damage goes straight to the target as a physical AttackEvent rather than
                        // through a projectile.
                        MessageDispatcher.Instance.Discharge(owner.targetActor, owner, new AttackEvent(data.GetDamage(), EDamageType.Physical, isKnockback, 500));

                        break;
                }
            }

            return false;
        }
    }

    public class WarriorSkillActionState : BattleSkillActionState
    {
        public WarriorSkillActionState(BattleActor o) : base(o) { }

        public override void Enter()
        {

            // Skill 0 spawns the bash effect. Any other index spawns two aggro effects, and only
            // the first is kept in effectObj. Here the effects spawn before base.Enter.
            if (skillIndex == 0)
            {
                effectObj = qu.SpawnEffectEx("Prefab/fx_warrior_skill_bash_001", qu.gameObject.transform, new Vector3(0.0f, 0.0f, 0.0f));
                effectObj.animation["fx_warrior_skill_bash_001"].speed = 1.3f;
                
                
            }
            else
            {

                effectObj = qu.SpawnEffectEx("Prefab/fx_warrior_skill_aggro_001", qu.gameObject.transform, new Vector3(0.0f, 0.0f, 0.0f));
                qu.SpawnEffectEx("Prefab/fx_warrior_skill_aggro_002", qu.gameObject.transform, new Vector3(0.0f, 0.0f, 0.0f));
                 
            }
            base.Enter();
        }

    }

    public class WarriorBirthState : BattleBirthState
    {

       
        public WarriorBirthState(BattleActor o)
            : base(o)
        {

        }
        public override void Enter()
        {
            effPrefabs = new GameObject[4];
            pointTrans = PawnBaseData.GetTransformByName(owner.gameObject, "Bip001 Pelvis");
            // A single effect at the actor's position, rotated 270° about X; actionFunc is left
            // empty.
            effPrefabs[0] = owner.SpawnEffectEx("Prefab/fx_warrior_appear_001", owner.transform.position, Quaternion.Euler(270, 0, 0));
            actionFunc = () =>
            {
            };


            base.Enter();
            camPrefab.animation.Play("cam_warrior_appear_001");
        }
    }

}
