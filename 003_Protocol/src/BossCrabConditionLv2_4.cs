/// <summary>
/// Holds once GetHPRate is below 0.75; Execute returns true even when AttackRange finds no ranged
/// hero.
/// </summary>
public class BossCrabConditionLv2_4 : BossCrabConditionBase
{
    public BossCrabConditionLv2_4(BossCrabActor actor)
        : base(actor)
    {

    }

    public override bool Condition()
    {
        float a = pawnBaseData.GetHPRate();
        return a < 0.75f;
    }

    public override bool Execute()
    {
        AttackRange();
        return true;
    }
}
