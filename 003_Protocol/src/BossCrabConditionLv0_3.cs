/*
 * Holds once GetHPRate is below 0.81, then runs AttackSkill, aiming skill01 at every living hero.
 */
using UnityEngine;

public class BossCrabConditionLv0_3 : BossCrabConditionBase
{
    public BossCrabConditionLv0_3(BossCrabActor actor)
        : base(actor)
    {

    }

    public override bool Condition()
    {
        float a = pawnBaseData.GetHPRate();
        return a < 0.81f;
    }

    public override bool Execute()
    {
        AttackSkill();
        return true;
    }
}
