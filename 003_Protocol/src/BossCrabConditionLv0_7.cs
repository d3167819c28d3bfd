/// <summary>
/// Holds once GetHPRate is below 0.4, then runs AttackSkill, aiming skill01 at every living hero.
/// </summary>
public class BossCrabConditionLv0_7 : BossCrabConditionBase
{
    public BossCrabConditionLv0_7(BossCrabActor actor)
        : base(actor)
    {

    }

    public override bool Condition()
    {
        float a = pawnBaseData.GetHPRate();
        return a < 0.4f;
    }

    public override bool Execute()
    {
        AttackSkill();
        return true;
    }
}
