/*
 * Holds once GetHPRate is below 0.05; its action sets the boss's attack01 animation state to play
 * at speed 2.0.
 */
using UnityEngine;
public class BossCrabConditionLv0_11 : BossCrabConditionBase
{
    public BossCrabConditionLv0_11(BossCrabActor actor)
        : base(actor)
    {

    }

    public override bool Condition()
    {
        float a = pawnBaseData.GetHPRate();
        return a < 0.05f;
    }

    public override bool Execute()
    {
        AnimationState a = AnimationController.GetAnimState(actor, EAnimNames.attack01);
        
        a.speed = 2.0f;
        return true;
    }
}
