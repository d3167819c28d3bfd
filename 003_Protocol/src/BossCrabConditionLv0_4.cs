/// <summary>
/// Holds once GetHPRate is below 0.7, then range-attacks the living, non-stunned hero with the
/// lowest HP.
/// </summary>
public class BossCrabConditionLv0_4 : BossCrabConditionBase
{
    public BossCrabConditionLv0_4(BossCrabActor actor)
        : base(actor)
    {

    }

    public override bool Condition()
    {
        float a = pawnBaseData.GetHPRate();
        return a < 0.7f;
    }
    public override bool Execute()
    {
        AttackToLowHp();


        return true;
    }
}
