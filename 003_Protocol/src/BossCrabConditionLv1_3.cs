/*
 * Holds once GetHPRate is below 0.8, then range-attacks the first living, non-stunned ranged-class
 * hero.
 */
using UnityEngine;
public class BossCrabConditionLv1_3 : BossCrabConditionBase
{
    public BossCrabConditionLv1_3(BossCrabActor actor)
        : base(actor)
    {

    }

    public override bool Condition()
    {
        float a = pawnBaseData.GetHPRate();
        return a < 0.8f;
    }

    public override bool Execute()
    {
        AttackRange();
        return true;
    }
}
