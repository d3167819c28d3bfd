/// <summary>
/// Holds below a 0.8 HP rate. It clears the dragon's aggro list, then range-attacks the
/// lowest-defense living viking.
/// </summary>
public class BossDragonConditionLv1_4 : BossDragonConditionBase
{
	public BossDragonConditionLv1_4(BossDragonActor actor) : base(actor)
	{
	}

	public override bool Condition()
	{
		float hpRate = this.pawnBaseData.GetHPRate();
		return hpRate < 0.8f;
	}

	public override bool Execute()
	{
		base.InitAggro();
		return true;
	}
}
