/// <summary>
/// Holds below a 0.1 HP rate. It range-attacks the lowest-defense living viking among the first two
/// listed.
/// </summary>
public class BossDragonConditionLv1_10 : BossDragonConditionBase
{
	public BossDragonConditionLv1_10(BossDragonActor actor) : base(actor)
	{
	}

	public override bool Condition()
	{
		float hpRate = this.pawnBaseData.GetHPRate();
		return hpRate < 0.1f;
	}

	public override bool Execute()
	{
		base.AttackToLowDefActor(2);
		return true;
	}
}
