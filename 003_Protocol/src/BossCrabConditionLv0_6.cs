/// <summary>
/// Holds once GetHPRate is below 0.5, then range-attacks the first living, non-stunned ranged-class
/// hero.
/// </summary>
public class BossCrabConditionLv0_6 : BossCrabConditionBase
{
    public BossCrabConditionLv0_6(BossCrabActor actor)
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
        AttackRange();
        return true;
    }
}
