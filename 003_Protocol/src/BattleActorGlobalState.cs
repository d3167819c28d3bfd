/*
 * Handles battle events for a BattleActor whichever state it is in. Update watches for the current
 * target dying while the owner lives, hands that target to the aggro system to pick another, and
 * drops the owner to Idle. OnMessage lets a dead owner react only to resurrection. For a living
 * owner it applies attack damage, fills in and enters the skill-action state, or sets a target,
 * choosing the nearest enemy when the notification names none. Every path returns false.
 */
using UnityEngine;

public class BattleActorGlobalState : State<BaseActor>
{
	public BattleActor owner;
	public PawnBaseData ownerData;



	public BattleActorGlobalState(BattleActor o)
	{
        owner = o;
        ownerData = o.pawnBaseData;
	}

	public override void Reset()
	{
		ownerData = owner.pawnBaseData;
	}

	public override void Update()
	{
        if (owner.targetActor != null)
        {
            if (owner.targetActor.IsDie() && !owner.IsDie())
            {
                // The dead target is stored in the aggro system before CheckNewTarget(true) runs,
                // so that call starts from the actor that was lost.
                owner.aggroSys.targetActor = owner.targetActor;
                owner.aggroSys.CheckNewTarget(true);
                
                owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Idle));
            }
        }
	}

	public override bool OnMessage(BaseActor sender, BaseEvent evt)
	{
		if (owner.IsDie())
		{
			if (evt is ResurrectionEvent)
			{
				owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Resurrection));	
			}
			
			return false;
		}

		if (evt is AttackEvent)
		{
			AttackEvent attackEvt = evt as AttackEvent;
			owner.TakeDamage(sender, attackEvt.damage, attackEvt.damageType, attackEvt.canKnockBack, attackEvt.knockbackForce);
		}

		if (evt is SkillActionEvent)
		{
			SkillActionEvent skillEvt = evt as SkillActionEvent;
			// The state object is given skillIndex and animName before ChangeState, so its Enter
			// can already read them.
			BattleActor.BattleSkillActionState nextState = owner.GetNewState(EActorState.SkillAction) as BattleActor.BattleSkillActionState;
			nextState.skillIndex = skillEvt.skillIndex;
            nextState.animName = skillEvt.animName;
			owner.StateMachine.ChangeState(nextState);
		}

		if (evt is NotifyTargetEvent)
		{
			NotifyTargetEvent notifyEvt = evt as NotifyTargetEvent;
            if (notifyEvt.target == null)
            {
                BaseActor actor = MessageDispatcher.Instance.FindNearEnemy(owner);
                if (owner.aggroSys != null)
                    owner.aggroSys.targetActor = actor;

                if (actor != null)
                    (actor as BattleActor).GotAggroNotify(owner.gameObject);
                
                owner.SetTarget(actor);
            }
            else
            {
                owner.SetTarget(notifyEvt.target);
            }
		}

		return false;
	}
}
