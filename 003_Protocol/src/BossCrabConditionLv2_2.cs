/// <summary>
/// Holds once GetHPRate is below 0.85; Execute returns true even when AttackRange finds no ranged
/// hero.
/// </summary>
public class BossCrabConditionLv2_2 : BossCrabConditionBase
{
    public BossCrabConditionLv2_2(BossCrabActor actor)
        : base(actor)
    {

    }

    public override bool Condition()
    {
        float a = pawnBaseData.GetHPRate();
        return a < 0.85f;
    }

    public override bool Execute()
    {
        AttackRange();
        return true;
    }
}
