/// <summary>
/// Holds below a 0.85 HP rate. It clears the dragon's aggro list, then range-attacks the
/// lowest-defense living viking.
/// </summary>
public class BossDragonConditionLv2_2 : BossDragonConditionBase
{
	public BossDragonConditionLv2_2(BossDragonActor actor) : base(actor)
	{
	}

	public override bool Condition()
	{
		float hpRate = this.pawnBaseData.GetHPRate();
		return hpRate < 0.85f;
	}

	public override bool Execute()
	{
		base.InitAggro();
		return true;
	}
}
