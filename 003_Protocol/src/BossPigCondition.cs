/*
 * Defines the pig boss's HP-triggered patterns. In Condition, each level class compares the boss's
 * HP rate with a fixed threshold. In Execute, it uses a shared base helper to launch the skill
 * state, starts a junior spawn, or speeds up the attack animation. Each helper takes the
 * SkillAction state object, sets skillIndex 0 and an animation, fills targetActorList from the
 * living vikings and switches the boss to it. Every Execute shown returns true.
 */
using UnityEngine;
using System.Collections.Generic;

//=============================================================================
//
///	@class BossPigConditionBase
///	@brief BossPig 패턴의 Base
///
//=============================================================================
public class BossPigConditionBase : ISectionCondition
{
    public BossPigActor actor;
    /// <summary>
    /// Cached from the actor at construction; every HP check reads its rate.
    /// </summary>
    public PawnBaseData pawnBaseData;

    public BossPigConditionBase(BossPigActor actor)
    {
        this.actor = actor;
        pawnBaseData = actor.pawnBaseData;
    }

    // 현재 타겟을 제외한 살아있는 바이킹들을 대상으로 Attack 스킬을 한 번 사용합니다.
    public void AttackSkill()
    {
        // The cast requires the SkillAction slot to hold a BossPigSkillActionState, which
        // BossPigActor.InitExt installs.
        BossPigActor.BossPigSkillActionState newState = (BossPigActor.BossPigSkillActionState)actor.GetNewState(EActorState.SkillAction);
        newState.skillIndex = 0;
        newState.animName = EAnimNames.skill01;

        List<BaseActor> vikingActor = MessageDispatcher.Instance.GetVikings();

        // 비교 분류하기
        foreach (BaseActor vActor in vikingActor)
        {
            // Skips the current target and dead vikings; if no other viking is alive, the list
            // stays empty and the state is still entered.
            if (actor.targetActor == vActor || vActor.IsDie())
            {
                continue;
            }
            newState.targetActorList.Add(vActor);
        }

        actor.StateMachine.ChangeState(newState);
    }

    // Aggro를 새로 하면서 한방 해주는 녀석
    public void InitAggro()
    {
        actor.aggroSys.ClearList();

        BossPigActor.BossPigSkillActionState newState = (BossPigActor.BossPigSkillActionState)actor.GetNewState(EActorState.SkillAction);
        newState.skillIndex = 0;
        newState.animName = EAnimNames.other;

        // 비교 분류하기    
        List<BaseActor> vikingActor = MessageDispatcher.Instance.GetVikings();

        // Finds the living viking with the lowest GetDefense; the test is strict, so ties keep the
        // earlier index. Example: defenses 10, 5, 5 pick index 1. If no viking is alive, the index
        // stays 0 and the first viking is added anyway.
        int defense = int.MaxValue;
        int defensiveActorIndex = 0;
        for (int i = 0; i < vikingActor.Count; ++i)
        {
            if ((vikingActor[i].pawnBaseData.GetDefense() < defense) && (!vikingActor[i].IsDie()))
            {
                defense = vikingActor[i].pawnBaseData.GetDefense();
                defensiveActorIndex = i;
            }
        }
        newState.targetActorList.Add(vikingActor[defensiveActorIndex]);

        actor.StateMachine.ChangeState(newState);
    }

    // 방어력이 낮은 놈부터 Attack
    public void AttackToLowDefActor(int count)
    {
        BossPigActor.BossPigSkillActionState newState = (BossPigActor.BossPigSkillActionState)actor.GetNewState(EActorState.SkillAction);
        newState.skillIndex = 0;
        newState.animName = EAnimNames.other;

        // 비교 분류하기    
        List<BaseActor> vikingActor = MessageDispatcher.Instance.GetVikings();

        // Dead vikings are dropped before sorting. List.Sort is not stable, so vikings with equal
        // defense may come out in either order.
        List<BaseActor> aliveActor = vikingActor.FindAll(v => !v.IsDie());
        aliveActor.Sort((a, b) => a.pawnBaseData.GetDefense().CompareTo(b.pawnBaseData.GetDefense()));

        // This clamps count to the number of living vikings. With count 3 and 2 living vikings,
        // only 2 are targeted.
        int index = count > aliveActor.Count ? aliveActor.Count : count;

        // Living vikings are added in order of lowest defense first.
        for (int i = 0; i < index; ++i)
        {
            newState.targetActorList.Add(aliveActor[i]);
        }

        actor.StateMachine.ChangeState(newState);
    }

    /// <summary>
    /// Default pattern: always eligible, and does nothing but report success; every level class
    /// overrides both methods.
    /// </summary>
    public virtual bool Condition()
    {
        return true;
    }

    public virtual bool Execute()
    {
        return true;
    }
}

//=============================================================================
//
///	@class BossPigConditionLv0_1
///	@brief BossPigLv0의 HP 비율별 Condition입니다.
///
//=============================================================================
public class BossPigConditionLv0_1 : BossPigConditionBase
{
    public BossPigConditionLv0_1(BossPigActor actor) : base(actor) { }

    /// <summary>
    /// Eligible once HP falls below 80 percent: an HP rate of 0.79 passes, while 0.8 does not.
    /// </summary>
    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();
        return (hpRate < 0.8f);
    }

    public override bool Execute()
    {
        // 스킬사용
        AttackSkill();

        return true;
    }
}
/// <summary>
/// Below 70 percent HP, starts a junior spawn with arguments 2, 4 and 5.00f.
/// </summary>
public class BossPigConditionLv0_2 : BossPigConditionBase
{
    public BossPigConditionLv0_2(BossPigActor actor) : base(actor) { }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();
        return (hpRate < 0.7f);
    }

    public override bool Execute()
    {
        actor.StartSpawnJunior(2, 4, 5.00f);   

        return true;
    }
}
/// <summary>
/// Below 50 percent HP, runs AttackSkill against every living viking except the current target.
/// </summary>
public class BossPigConditionLv0_3 : BossPigConditionBase
{
    public BossPigConditionLv0_3(BossPigActor actor) : base(actor) { }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();
        return (hpRate < 0.5f);
    }

    public override bool Execute()
    {
        // 스킬사용
        AttackSkill();

        return true;
    }
}
/// <summary>
/// Below 30 percent HP, runs AttackSkill.
/// </summary>
public class BossPigConditionLv0_4 : BossPigConditionBase
{
    public BossPigConditionLv0_4(BossPigActor actor) : base(actor) { }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();
        return (hpRate < 0.3f);
    }

    public override bool Execute()
    {
        // 스킬사용
        AttackSkill();

        return true;
    }
}
/// <summary>
/// Below 10 percent HP, runs AttackSkill.
/// </summary>
public class BossPigConditionLv0_5 : BossPigConditionBase
{
    public BossPigConditionLv0_5(BossPigActor actor) : base(actor) { }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();
        return (hpRate < 0.1f);
    }

    public override bool Execute()
    {
        // 스킬사용
        AttackSkill();

        return true;
    }
}
/// <summary>
/// Below 5 percent HP, sets the attack01 animation state to double speed; the new speed stays on
/// that state after Execute returns.
/// </summary>
public class BossPigConditionLv0_6 : BossPigConditionBase
{
    public BossPigConditionLv0_6(BossPigActor actor) : base(actor) { }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();
        return (hpRate < 0.05f);
    }

    public override bool Execute()
    {
        AnimationController.GetAnimState(actor, EAnimNames.attack01).speed = 2f;

        return true;
    }
}
//=============================================================================
//
///	@class BossPigConditionLv1_1
///	@brief BossPigLv1의 HP 비율별 Condition입니다.
///
//=============================================================================
public class BossPigConditionLv1_1 : BossPigConditionBase
{
    /// <summary>
    /// Below 95 percent HP, runs AttackSkill, so the first skill comes after only 5 percent of HP
    /// is lost.
    /// </summary>
    public BossPigConditionLv1_1(BossPigActor actor) : base(actor) { }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();
        return (hpRate < 0.95f);
    }

    public override bool Execute()
    {
        // 스킬사용
        AttackSkill();

        return true;
    }
}
/// <summary>
/// Below 80 percent HP, runs AttackSkill.
/// </summary>
public class BossPigConditionLv1_2 : BossPigConditionBase
{
    public BossPigConditionLv1_2(BossPigActor actor) : base(actor) { }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();
        return (hpRate < 0.8f);
    }

    public override bool Execute()
    {
        // 스킬사용
        AttackSkill();

        return true;
    }
}
/// <summary>
/// Below 65 percent HP, runs AttackSkill.
/// </summary>
public class BossPigConditionLv1_3 : BossPigConditionBase
{
    public BossPigConditionLv1_3(BossPigActor actor) : base(actor) { }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();
        return (hpRate < 0.65f);
    }

    public override bool Execute()
    {
        // 스킬사용
        AttackSkill();

        return true;
    }
}
public class BossPigConditionLv1_4 : BossPigConditionBase
{
    public BossPigConditionLv1_4(BossPigActor actor) : base(actor) { }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();
        return (hpRate < 0.5f);
    }

    public override bool Execute()
    {
        // 방어력이 낮은놈한테 3회 발동
        AttackToLowDefActor(3);

        return true;
    }
}
/// <summary>
/// Below 35 percent HP, starts a junior spawn with arguments 1, 3 and 0.2f.
/// </summary>
public class BossPigConditionLv1_5 : BossPigConditionBase
{
    public BossPigConditionLv1_5(BossPigActor actor) : base(actor) { }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();
        return (hpRate < 0.35f);
    }

    public override bool Execute()
    {
        actor.StartSpawnJunior(1, 3, 0.2f);

        return true;
    }
}
/// <summary>
/// Below 20 percent HP, runs AttackSkill.
/// </summary>
public class BossPigConditionLv1_6 : BossPigConditionBase
{
    public BossPigConditionLv1_6(BossPigActor actor) : base(actor) { }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();
        return (hpRate < 0.2f);
    }

    public override bool Execute()
    {
        // 스킬사용
        AttackSkill();        

        return true;
    }
}
//=============================================================================
//
///	@class BossPigConditionLv2_1
///	@brief BossPigLv2의 HP 비율별 Condition입니다.
///
//=============================================================================
public class BossPigConditionLv2_1 : BossPigConditionBase
{
    /// <summary>
    /// Below 95 percent HP, runs AttackSkill.
    /// </summary>
    public BossPigConditionLv2_1(BossPigActor actor) : base(actor) { }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();
        return (hpRate < 0.95f);
    }

    public override bool Execute()
    {
        AttackSkill();

        return true;
    }
}
/// <summary>
/// Below 80 percent HP, starts a junior spawn with arguments 2, 4 and 5.00f.
/// </summary>
public class BossPigConditionLv2_2 : BossPigConditionBase
{
    public BossPigConditionLv2_2(BossPigActor actor) : base(actor) { }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();
        return (hpRate < 0.8f);
    }

    public override bool Execute()
    {
        actor.StartSpawnJunior(2, 4, 5.00f);

        return true;
    }

}
/// <summary>
/// Below 60 percent HP, starts another junior spawn with the same arguments as the 80 percent
/// pattern.
/// </summary>
public class BossPigConditionLv2_3 : BossPigConditionBase
{
    public BossPigConditionLv2_3(BossPigActor actor) : base(actor) { }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();
        return (hpRate < 0.6f);
    }

    public override bool Execute()
    {
        actor.StartSpawnJunior(2, 4, 5.00f);

        return true;
    }
}
/// <summary>
/// Below 50 percent HP, runs AttackSkill.
/// </summary>
public class BossPigConditionLv2_4 : BossPigConditionBase
{
    public BossPigConditionLv2_4(BossPigActor actor) : base(actor) { }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();
        return (hpRate < 0.5f);
    }

    public override bool Execute()
    {
        AttackSkill();

        return true;
    }
}
/// <summary>
/// Below 30 percent HP, starts a junior spawn with arguments 2, 3 and 5.00f.
/// </summary>
public class BossPigConditionLv2_5 : BossPigConditionBase
{
    public BossPigConditionLv2_5(BossPigActor actor) : base(actor) { }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();
        return (hpRate < 0.3f);
    }

    public override bool Execute()
    {
        actor.StartSpawnJunior(2, 3, 5.00f);

        return true;
    }
}
