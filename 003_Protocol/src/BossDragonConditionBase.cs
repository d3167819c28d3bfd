using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared helpers for dragon pattern conditions; the default Condition and Execute both return
/// true.
/// </summary>
public class BossDragonConditionBase : ISectionCondition
{
	public BossDragonConditionBase(BossDragonActor actor)
	{
		this.actor = actor;
		this.pawnBaseData = actor.pawnBaseData;
	}

	/// <summary>
	/// Queues skill 0 against every viking that is alive right now.
	/// </summary>
	public void AttackSkill()
	{
		BossDragonActor.SkillActionState skillActionState = this.actor.GetNewState(EActorState.SkillAction) as BossDragonActor.SkillActionState;
		skillActionState.skillIndex = 0;
		skillActionState.animName = EAnimNames.skill01;
		List<BaseActor> vikings = MessageDispatcher.Instance.GetVikings();
		foreach (BaseActor baseActor in vikings)
		{
			if (!baseActor.IsDie())
			{
				skillActionState.targetActorList.Add(baseActor);
			}
		}
		this.actor.StateMachine.ChangeState(skillActionState);
	}

	/// <summary>
	/// Clears aggro, then range-attacks the lowest-defense living viking.
	/// </summary>
	public void InitAggro()
	{
		this.actor.aggroSys.ClearList();
		BossDragonActor.RangeAttackState rangeAttackState = this.actor.GetNewState(EActorState.RangeAttack) as BossDragonActor.RangeAttackState;
		List<BaseActor> vikings = MessageDispatcher.Instance.GetVikings();
		// The search considers only living vikings, and the list must
		// not be empty.
		int defense = int.MaxValue;
		int num = 0;
		for (int i = 0; i < vikings.Count; i++)
		{
			// Only strictly lower defense wins, so ties keep the earlier viking; if none is alive,
			// index 0 is chosen even when dead.
			if (vikings[i].pawnBaseData.GetDefense() < defense && !vikings[i].IsDie())
			{
				defense = vikings[i].pawnBaseData.GetDefense();
				num = i;
			}
		}
		rangeAttackState.curTarget = vikings[num];
		this.actor.StateMachine.ChangeState(rangeAttackState);
	}

	/// <summary>
	/// Looks only at the first count vikings, capped at the list size: count 2 with 5 vikings
	/// checks 2.
	/// </summary>
	public void AttackToLowDefActor(int count)
	{
		BossDragonActor.RangeAttackState rangeAttackState = this.actor.GetNewState(EActorState.RangeAttack) as BossDragonActor.RangeAttackState;
		List<BaseActor> vikings = MessageDispatcher.Instance.GetVikings();
		int num = (count <= vikings.Count) ? count : vikings.Count;
		int defense = int.MaxValue;
		for (int i = 0; i < num; i++)
		{
			// curTarget is set only when a checked viking is alive; otherwise it keeps
			// whatever the state held before.
			if (vikings[i].pawnBaseData.GetDefense() < defense && !vikings[i].IsDie())
			{
				defense = vikings[i].pawnBaseData.GetDefense();
				rangeAttackState.curTarget = vikings[i];
			}
		}
		this.actor.StateMachine.ChangeState(rangeAttackState);
	}

	public virtual bool Condition()
	{
		return true;
	}

	public virtual bool Execute()
	{
		return true;
	}

	public BossDragonActor actor;

	public PawnBaseData pawnBaseData;
}
