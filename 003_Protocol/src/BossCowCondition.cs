/*
 * Scripts the boss cow's HP phases. The base class keeps the actor and its pawn data and offers
 * three attacks. Each attack takes a fresh state from GetNewState, fills in the skill index, clip
 * and targets, and only then hands the state to the actor's state machine. Each subclass pairs one
 * HP-rate threshold, tested in Condition, with one action in Execute, and the numbered classes of
 * a level form a descending ladder of thresholds. Targets come from MessageDispatcher's hero list
 * at the moment of the call.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Condition and Execute both return true here, so an instance of the base class would fire at
/// once; the subclasses override both.
/// </summary>
public class BossCowConditionBase : ISectionCondition
{
    public BossCowActor actor;
    public PawnBaseData pawnBaseData;

    public BossCowConditionBase(BossCowActor actor)
    {
        this.actor = actor;
        // HP is read through this data object for every threshold check.
        this.pawnBaseData = actor.pawnBaseData;
    }

    /// <summary>
    /// Hits every hero alive now with the basic skill, the same as the bear version but on
    /// BossCowActor states.
    /// </summary>
    public void AttackSkill()
    {
        // The state's fields are filled before ChangeState, so its entry already sees the skill
        // and the full target list.
        BossCowActor.SkillActionState state = actor.GetNewState(EActorState.SkillAction) as BossCowActor.SkillActionState;
        state.skillIndex = 0;
        state.animName = EAnimNames.skill01;

        List<BaseActor> vikings = MessageDispatcher.Instance.GetVikings();

        foreach (BaseActor viking in vikings)
        {
            if (viking.IsDie())
                continue;

            // Every living hero becomes a target; when all are dead the list stays empty and the
            // state is still entered.
            state.targetActorList.Add(viking);
        }

        actor.StateMachine.ChangeState(state);
    }

    /// <summary>
    /// Picks the living hero with the lowest current HP and aims the ranged attack at it through
    /// tempTarget.
    /// </summary>
    public void AttackToLowHp()
    {
        // The list is read at the moment of the call, so the IsDie test below takes into account
        // every death up to now.
        List<BaseActor> vikings = MessageDispatcher.Instance.GetVikings();

        // The search starts above any possible HP, so the first living hero always replaces the
        // starting value.
        int iHp = int.MaxValue;
        // Stays 0 when no hero is alive, so the first list entry is aimed at; an empty list throws
        // on vikings[iIndex].
        int iIndex = 0;

        for (int i = 0; i < vikings.Count; ++i)
        {
            // Dead heroes are skipped before the comparison, so a corpse's low HP never wins.
            if (vikings[i].IsDie()) continue;

            // Strict < keeps the earlier hero on a tie: HP values of 300, 120 and 120 pick index
            // 1.
            if (vikings[i].pawnBaseData.hp < iHp)
            {
                iHp = vikings[i].pawnBaseData.hp;
                iIndex = i;
            }
        }

        BossCowActor.RangeAttackState state = actor.GetNewState(EActorState.RangeAttack) as BossCowActor.RangeAttackState;
        // tempTarget must be set before ChangeState so that Enter can see it.
        state.tempTarget = vikings[iIndex];
        actor.StateMachine.ChangeState(state);
    }

    /// <summary>
    /// Same rule as the bear: clear aggro, then single out the lowest-defense hero with skill 0.
    /// </summary>
    public void InitAggro()
    {
        actor.aggroSys.ClearList();
        BossCowActor.SkillActionState state = actor.GetNewState(EActorState.SkillAction) as BossCowActor.SkillActionState;
        state.skillIndex = 0;
        state.animName = EAnimNames.skill01;

        List<BaseActor> vikings = MessageDispatcher.Instance.GetVikings();

        // The list of heroes must be non-empty.
        int iHp = int.MaxValue;
        int iIndex = 0;

        for (int i = 0; i < vikings.Count; ++i)
        {
            // iHp holds the lowest defense so far here. With defenses of 30 (dead), 55 and 40,
            // index 2 wins, and a dead hero never qualifies because of the IsDie test.
            if (vikings[i].pawnBaseData.GetDefense() < iHp && vikings[i].IsDie() == false)
            {
                iHp = vikings[i].pawnBaseData.GetDefense();
                iIndex = i;
            }
        }

        // Unlike AttackSkill, only the one chosen hero is targeted.
        state.targetActorList.Add(vikings[iIndex]);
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

/// <summary>
/// Level 0 ladder: summons at 90% and 80%, low-HP strikes at 75% and 70%, the whole-team skill at
/// 50%, a far-target attack at 40%, another summon at 10% and the ranged finale at 5%.
/// </summary>
public class BossCowConditionLv0_1 : BossCowConditionBase
{
    public BossCowConditionLv0_1(BossCowActor actor) : base(actor)
    {
    }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();

        // Strict <, so the phase starts only below 90%: with 4750 maximum HP, 4300 (about 0.905)
        // does not fire and 4200 (about 0.884) does.
        return hpRate < 0.9f;
    }

    public override bool Execute()
    {
        // Cow summons pass 0 seconds here, where the higher levels pass 5.
        actor.StartSpawnJunior(1, 4, 0f);
        return true;
    }
}

public class BossCowConditionLv0_2 : BossCowConditionBase
{
    public BossCowConditionLv0_2(BossCowActor actor) : base(actor)
    {
    }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();

        return hpRate < 0.8f;
    }

    public override bool Execute()
    {
        // The same summon as at 90%, repeated at the next step.
        actor.StartSpawnJunior(1, 4, 0f);
        return true;
    }
}

public class BossCowConditionLv0_3 : BossCowConditionBase
{
    public BossCowConditionLv0_3(BossCowActor actor) : base(actor)
    {
    }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();

        return hpRate < 0.75f;
    }

    public override bool Execute()
    {
        // Two low-HP strikes come close together, at 75% and 70%, which is 3562.5 and 3325 out of
        // 4750.
        AttackToLowHp();
        return true;
    }
}

public class BossCowConditionLv0_4 : BossCowConditionBase
{
    public BossCowConditionLv0_4(BossCowActor actor) : base(actor)
    {
    }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();

        return hpRate < 0.7f;
    }

    public override bool Execute()
    {
        AttackToLowHp();
        return true;
    }
}

public class BossCowConditionLv0_5 : BossCowConditionBase
{
    public BossCowConditionLv0_5(BossCowActor actor) : base(actor)
    {
    }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();

        // At half HP every living hero is hit at once.
        return hpRate < 0.5f;
    }

    public override bool Execute()
    {
        AttackSkill();
        return true;
    }
}

public class BossCowConditionLv0_6 : BossCowConditionBase
{
    public BossCowConditionLv0_6(BossCowActor actor) : base(actor)
    {
    }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();

        return hpRate < 0.4f;
    }

    public override bool Execute()
    {
        // The target choice for this attack lives in BossCowActor.AttackToFarTarget.
        actor.AttackToFarTarget();
        return true;
    }
}

public class BossCowConditionLv0_7 : BossCowConditionBase
{
    public BossCowConditionLv0_7(BossCowActor actor) : base(actor)
    {
    }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();

        // Only five points separate this summon from the 5% finale, so both can fire within a
        // small HP range.
        return hpRate < 0.1f;
    }

    public override bool Execute()
    {
        // A third summon late in the fight, with the same arguments as the first two.
        actor.StartSpawnJunior(1, 4, 0f);
        return true;
    }
}

public class BossCowConditionLv0_8 : BossCowConditionBase
{
    public BossCowConditionLv0_8(BossCowActor actor) : base(actor)
    {
    }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();

        return hpRate < 0.05f;
    }

    public override bool Execute()
    {
        // The final phase matches the bear's: switch to ranged attack, then double the speed of
        // the attack01 clip.
        actor.StateMachine.ChangeState(actor.GetNewState(EActorState.RangeAttack));
        // Set after ChangeState and on the attack01 clip's state, so every later play of that clip
        // runs at twice its normal speed until something else changes it.
        AnimationController.GetAnimState(actor, EAnimNames.attack01).speed = 2f;
        return true;
    }
}

// ---------- 레벨 1 ----------

public class BossCowConditionLv1_1 : BossCowConditionBase
{
    /// <summary>
    /// Level 1 ladder: the team skill at 90%, summons at 80% and 15%, low-HP strikes at 75% and
    /// 45%, and far-target attacks at 65% and 30%.
    /// </summary>
    public BossCowConditionLv1_1(BossCowActor actor) : base(actor)
    {
    }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();

        // Same first threshold as level 0, but the action here is the whole-team skill rather than
        // a summon.
        return hpRate < 0.9f;
    }

    public override bool Execute()
    {

        AttackSkill();
        return true;
    }
}

public class BossCowConditionLv1_2 : BossCowConditionBase
{
    public BossCowConditionLv1_2(BossCowActor actor) : base(actor)
    {
    }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();

        return hpRate < 0.8f;
    }

    public override bool Execute()
    {
        // Level 1 summons pass 2 and 5 as the first two arguments, where level 0 passed 1 and 4.
        actor.StartSpawnJunior(2, 5, 5f);

        return true;
    }
}

public class BossCowConditionLv1_3 : BossCowConditionBase
{
    public BossCowConditionLv1_3(BossCowActor actor) : base(actor)
    {
    }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();

        return hpRate < 0.75f;
    }

    public override bool Execute()
    {
        // AttackToLowHp picks its target afresh each time, so the strikes at 75% and 45% may hit
        // different heroes.
        AttackToLowHp();

        return true;
    }
}

public class BossCowConditionLv1_4 : BossCowConditionBase
{
    public BossCowConditionLv1_4(BossCowActor actor) : base(actor)
    {
    }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();

        return hpRate < 0.65f;
    }

    public override bool Execute()
    {
        actor.AttackToFarTarget();

        return true;
    }
}

public class BossCowConditionLv1_5 : BossCowConditionBase
{
    public BossCowConditionLv1_5(BossCowActor actor) : base(actor)
    {
    }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();

        return hpRate < 0.45f;
    }

    public override bool Execute()
    {
        AttackToLowHp();

        return true;
    }
}

public class BossCowConditionLv1_6 : BossCowConditionBase
{
    public BossCowConditionLv1_6(BossCowActor actor) : base(actor)
    {
    }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();

        return hpRate < 0.3f;
    }

    public override bool Execute()
    {
        actor.AttackToFarTarget();

        return true;
    }
}

public class BossCowConditionLv1_7 : BossCowConditionBase
{
    public BossCowConditionLv1_7(BossCowActor actor) : base(actor)
    {
    }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();

        return hpRate < 0.15f;
    }

    public override bool Execute()
    {
        // Level 1 ends with this summon at 15%; unlike level 0, it has no speed-up step.
        actor.StartSpawnJunior(2, 5, 5f);

        return true;
    }
}

// ---------- 레벨 2 ----------

public class BossCowConditionLv2_1 : BossCowConditionBase
{
    /// <summary>
    /// Level 2 ladder: far-target attacks at 95%, 65%, 50%, 20% and 8%, and summons at 80% and 40%.
    /// This level uses neither the team skill nor the low-HP strike.
    /// </summary>
    public BossCowConditionLv2_1(BossCowActor actor) : base(actor)
    {
    }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();

        // Fires as soon as more than 5% of HP is lost, earlier than the 90% that opens levels 0
        // and 1.
        return hpRate < 0.95f;
    }

    public override bool Execute()
    {
        actor.AttackToFarTarget();

        return true;
    }
}

public class BossCowConditionLv2_2 : BossCowConditionBase
{
    public BossCowConditionLv2_2(BossCowActor actor) : base(actor)
    {
    }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();

        return hpRate < 0.8f;
    }

    public override bool Execute()
    {
        // Level 2 summons pass 6 as the count, against 5 at level 1.
        actor.StartSpawnJunior(2, 6, 5f);

        return true;
    }
}

public class BossCowConditionLv2_3 : BossCowConditionBase
{
    public BossCowConditionLv2_3(BossCowActor actor) : base(actor)
    {
    }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();

        return hpRate < 0.65f;
    }

    public override bool Execute()
    {
        actor.AttackToFarTarget();

        return true;
    }
}

public class BossCowConditionLv2_4 : BossCowConditionBase
{
    public BossCowConditionLv2_4(BossCowActor actor) : base(actor)
    {
    }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();

        return hpRate < 0.5f;
    }

    public override bool Execute()
    {
        actor.AttackToFarTarget();

        return true;
    }
}

public class BossCowConditionLv2_5 : BossCowConditionBase
{
    public BossCowConditionLv2_5(BossCowActor actor) : base(actor)
    {
    }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();

        return hpRate < 0.4f;
    }

    public override bool Execute()
    {
        // The second level 2 summon uses the same arguments as the one at 80%.
        actor.StartSpawnJunior(2, 6, 5f);

        return true;
    }
}

public class BossCowConditionLv2_6 : BossCowConditionBase
{
    public BossCowConditionLv2_6(BossCowActor actor) : base(actor)
    {
    }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();

        return hpRate < 0.2f;
    }

    public override bool Execute()
    {
        actor.AttackToFarTarget();

        return true;
    }
}

public class BossCowConditionLv2_7 : BossCowConditionBase
{
    public BossCowConditionLv2_7(BossCowActor actor) : base(actor)
    {
    }

    public override bool Condition()
    {
        float hpRate = pawnBaseData.GetHPRate();

        // The last level 2 threshold is 8%, where levels 0 and 1 end at 5% and 15%.
        return hpRate < 0.08f;
    }

    public override bool Execute()
    {
        actor.AttackToFarTarget();

        return true;
    }
}
