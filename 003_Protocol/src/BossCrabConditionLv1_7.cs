/// <summary>
/// Holds once GetHPRate is below 0.4; its action calls StartSpawnJunior with arguments 1, 7 and 0.
/// </summary>
public class BossCrabConditionLv1_7 : BossCrabConditionBase
{
    public BossCrabConditionLv1_7(BossCrabActor actor)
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
        actor.StartSpawnJunior(1, 7, 0.0f);

        return true;
    }
}
