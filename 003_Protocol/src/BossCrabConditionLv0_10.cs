/*
 * Holds once GetHPRate is below 0.1; its action calls the boss's StartSpawnJunior with arguments
 * 1, 6 and 0.
 */
using UnityEngine;

public class BossCrabConditionLv0_10 : BossCrabConditionBase
{
    public BossCrabConditionLv0_10(BossCrabActor actor)
        : base(actor)
    {

    }

    public override bool Condition()
    {
        float a = pawnBaseData.GetHPRate();
        return a < 0.1f;
    }
    public override bool Execute()
    {
        actor.StartSpawnJunior(1, 6, 0.0f);
        return true;
    }
}
