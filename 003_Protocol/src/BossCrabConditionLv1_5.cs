/*
 * Holds once GetHPRate is below 0.6, then runs AttackSkill, aiming skill01 at every living hero.
 */
using UnityEngine;

public class BossCrabConditionLv1_5 : BossCrabConditionBase
{
    public BossCrabConditionLv1_5(BossCrabActor actor)
        : base(actor)
    {

    }

    public override bool Condition()
    {
        float a = pawnBaseData.GetHPRate();
        return a < 0.6f;
    }

    public override bool Execute()
    {
        AttackSkill();
        return true;
    }
}
