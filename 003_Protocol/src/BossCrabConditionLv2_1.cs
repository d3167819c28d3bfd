/// <summary>
/// Holds once GetHPRate is below 0.95; its action calls the boss's StartSpawnJunior with arguments
/// 0, 6 and 0.
/// </summary>
public class BossCrabConditionLv2_1 : BossCrabConditionBase
{
    public BossCrabConditionLv2_1(BossCrabActor actor)
        : base(actor)
    {

    }

    public override bool Condition()
    {
        float a = pawnBaseData.GetHPRate();
        return a < 0.95f;
    }

    public override bool Execute()
    {
        actor.StartSpawnJunior(0, 6, 0.0f);

        return true;
    }
}
