/*
 * Holds once GetHPRate is below 0.25; Execute returns true even when AttackRange finds no ranged
 * hero.
 */
using UnityEngine;
public class BossCrabConditionLv1_9 : BossCrabConditionBase
{
    public BossCrabConditionLv1_9(BossCrabActor actor)
        : base(actor)
    {

    }

    public override bool Condition()
    {
        float a = pawnBaseData.GetHPRate();
        return a < 0.25f;
    }

    public override bool Execute()
    {
        AttackRange();
        return true;
    }
}
