/*
 * Shared base for the crab boss conditions. It keeps the boss and its pawn data, and offers four
 * attack helpers that each pick heroes from MessageDispatcher's list, fill a new skill or
 * range-attack state and switch the boss's state machine to it. Subclasses override Condition and
 * Execute, which both return true here. AttackSkill targets every living hero, InitAggro targets
 * the lowest defense, AttackToLowHp the lowest HP, and AttackRange the first ranged-class hero.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossCrabConditionBase : ISectionCondition
{
    public BossCrabActor actor;
    public PawnBaseData pawnBaseData;
    public BossCrabConditionBase(BossCrabActor actor)
    {
        this.actor = actor;
        // The pawn data reference is read once here, so reassigning the actor's pawnBaseData later
        // is not seen by this condition.
        this.pawnBaseData = actor.pawnBaseData;
    }

    public void AttackSkill()
    {
        BossCrabActor.SkillActionState state = (BossCrabActor.SkillActionState)actor.GetNewState(EActorState.SkillAction);
        state.skillIndex = 0;
        state.animName = EAnimNames.skill01;

        List<BaseActor> list = MessageDispatcher.Instance.GetVikings();
        // Dead heroes are skipped; every remaining hero is added as a target of the skill01 state.
        foreach (BaseActor viking in list)
        {
            if (viking.IsDie())
            {
                continue;
            }

            state.targetActorList.Add(viking);
        }
        actor.StateMachine.ChangeState(state);
    }
    public void InitAggro()
    {
        // The aggro list is emptied before the single new target is chosen.
        actor.aggroSys.ClearList();
            BossCrabActor.SkillActionState state = (BossCrabActor.SkillActionState)actor.GetNewState(EActorState.SkillAction);
            state.skillIndex = 0;
            state.animName = EAnimNames.skill01;
            

            List<BaseActor> list = MessageDispatcher.Instance.GetVikings();

            // Only living heroes are considered; index 0 remains the target when none is alive,
            // and an empty list throws.
            int min = int.MaxValue;
            int minIndex = 0;
            // Example: living heroes with defense 5, 3 and 8 give index 1. The strict < keeps the
            // first of equal defenses.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].pawnBaseData.GetDefense() < min && !list[i].IsDie())
                {
                    min = list[i].pawnBaseData.GetDefense();
                    minIndex = i;
                }
            }
            state.targetActorList.Add(list[minIndex]);
            actor.StateMachine.ChangeState(state);

    }
    public void AttackToLowHp()
    {
        List<BaseActor> list = MessageDispatcher.Instance.GetVikings();

        // Only living, non-stunned heroes are considered; if none qualifies, index 0 is attacked.
        int far = int.MaxValue;
        int index = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].IsDie())
            {
                continue;
            }

            // Stunned or dying heroes are skipped as well. Example: HP 120, 40 and 40 picks index
            // 1, since ties keep the earlier hero.
            if (list[i].StateMachine.currentState is BaseActor.StunState || list[i].StateMachine.currentState is BattleActor.BattleDieState)
            {
                continue;
            }
            
            if (list[i].pawnBaseData.hp < far)
            {
                far = list[i].pawnBaseData.hp;
                index = i;
            }
        }
        BossCrabActor.RangeAttackState state = (BossCrabActor.RangeAttackState)actor.GetNewState(EActorState.RangeAttack);
        state.curTarget = list[index];

        actor.StateMachine.ChangeState(state);

    }
    public void AttackRange()
    {
        List<BaseActor> list = MessageDispatcher.Instance.GetVikings();

        int target = -1;

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].IsDie())
            {
                continue;
            }

            if (list[i].StateMachine.currentState is BaseActor.StunState || list[i].StateMachine.currentState is BattleActor.BattleDieState)
            {
                continue;
            }
            CharClass charClass = list[i].pawnBaseData.charClass;
            // The first qualifying hero in list order is taken. If no living, non-stunned Archer,
            // Sorcerer or Wizard exists, the method returns without a state change.
            if (charClass == CharClass.Archer || charClass == CharClass.Sorcerer || charClass == CharClass.Wizard)
            {
                target = i;
                break;
            }
            
        }
        if (target == -1)
        {
            return;
        }
        BossCrabActor.RangeAttackState state = (BossCrabActor.RangeAttackState)actor.GetNewState(EActorState.RangeAttack);
        state.curTarget = list[target];
        actor.StateMachine.ChangeState(state);
    }
    public virtual bool Condition()
    {
        return true;
    }

    public virtual bool Execute()
    {
        return true;
    }
}
