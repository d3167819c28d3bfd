/// <summary>
/// Holds once GetHPRate is below 0.95; its action calls the boss's StartSpawnJunior with arguments
/// 1, 7 and 0.
/// </summary>
public class BossCrabConditionLv1_1 : BossCrabConditionBase
{
    public BossCrabConditionLv1_1(BossCrabActor actor)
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
        actor.StartSpawnJunior(1, 7, 0.0f);

        return true;
    }
}
