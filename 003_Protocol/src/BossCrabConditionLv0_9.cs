/// <summary>
/// Holds once GetHPRate is below 0.15; Execute returns true even when AttackRange finds no ranged
/// hero.
/// </summary>
public class BossCrabConditionLv0_9 : BossCrabConditionBase
{
    public BossCrabConditionLv0_9(BossCrabActor actor)
        : base(actor)
    {

    }

    public override bool Condition()
    {
        float a = pawnBaseData.GetHPRate();
        return a < 0.15f;
    }

    public override bool Execute()
    {
        AttackRange();
        return true;
    }
}
