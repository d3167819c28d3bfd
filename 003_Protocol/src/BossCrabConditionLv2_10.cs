/*
 * Holds once GetHPRate is below 0.2, then runs AttackSkill, aiming skill01 at every living hero.
 */
using UnityEngine;

public class BossCrabConditionLv2_10 : BossCrabConditionBase
{
    public BossCrabConditionLv2_10(BossCrabActor actor)
        : base(actor)
    {

    }

    public override bool Condition()
    {
        float a = pawnBaseData.GetHPRate();
        return a < 0.2f;
    }
    public override bool Execute()
    {
        AttackSkill();
        return true;
    }
}
