/// <summary>
/// Holds below a 0.2 HP rate. Executing it calls the dragon's StartSpawnJunior with the arguments
/// 0, 6 and 5.
/// </summary>
public class BossDragonConditionLv1_8 : BossDragonConditionBase
{
	public BossDragonConditionLv1_8(BossDragonActor actor) : base(actor)
	{
	}

	public override bool Condition()
	{
		float hpRate = this.pawnBaseData.GetHPRate();
		return hpRate < 0.2f;
	}

	public override bool Execute()
	{
		this.actor.StartSpawnJunior(0, 6, 5f);
		return true;
	}
}
