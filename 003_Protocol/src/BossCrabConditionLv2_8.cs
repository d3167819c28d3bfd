/// <summary>
/// Holds once GetHPRate is below 0.3, then range-attacks the first living, non-stunned ranged-class
/// hero.
/// </summary>
public class BossCrabConditionLv2_8 : BossCrabConditionBase
{
    public BossCrabConditionLv2_8(BossCrabActor actor)
        : base(actor)
    {

    }

    public override bool Condition()
    {
        float a = pawnBaseData.GetHPRate();
        return a < 0.3f;
    }

    public override bool Execute()
    {
        AttackRange();
        return true;
    }
}
