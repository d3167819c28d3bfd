/// <summary>
/// Holds below a 0.4 HP rate. Executing it calls the dragon's StartSpawnJunior with the arguments
/// 1, 6 and 5.
/// </summary>
public class BossDragonConditionLv2_7 : BossDragonConditionBase
{
	public BossDragonConditionLv2_7(BossDragonActor actor) : base(actor)
	{
	}

	public override bool Condition()
	{
		float hpRate = this.pawnBaseData.GetHPRate();
		return hpRate < 0.4f;
	}

	public override bool Execute()
	{
		this.actor.StartSpawnJunior(1, 6, 5f);
		return true;
	}
}
