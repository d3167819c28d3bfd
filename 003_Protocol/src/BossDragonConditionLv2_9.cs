/// <summary>
/// Holds below a 0.2 HP rate. It clears the dragon's aggro list, then range-attacks the
/// lowest-defense living viking.
/// </summary>
public class BossDragonConditionLv2_9 : BossDragonConditionBase
{
	public BossDragonConditionLv2_9(BossDragonActor actor) : base(actor)
	{
	}

	public override bool Condition()
	{
		float hpRate = this.pawnBaseData.GetHPRate();
		return hpRate < 0.2f;
	}

	public override bool Execute()
	{
		base.InitAggro();
		return true;
	}
}
