/// <summary>
/// Holds once GetHPRate is below 0.5, then clears aggro and aims skill01 at the lowest-defense
/// living hero.
/// </summary>
public class BossCrabConditionLv2_6 : BossCrabConditionBase
{
    public BossCrabConditionLv2_6(BossCrabActor actor)
        : base(actor)
    {

    }

    public override bool Condition()
    {
        float a = pawnBaseData.GetHPRate();
        return a < 0.5f;
    }

    public override bool Execute()
    {
        InitAggro();
        return true;
    }
}
