/// <summary>
/// Holds below a 0.95 HP rate. Executing it calls the dragon's StartSpawnJunior with the arguments
/// 1, 6 and 0.
/// </summary>
public class BossDragonConditionLv2_1 : BossDragonConditionBase
{
	public BossDragonConditionLv2_1(BossDragonActor actor) : base(actor)
	{
	}

	public override bool Condition()
	{
		float hpRate = this.pawnBaseData.GetHPRate();
		return hpRate < 0.95f;
	}

	public override bool Execute()
	{
		this.actor.StartSpawnJunior(1, 6, 0f);
		return true;
	}
}
