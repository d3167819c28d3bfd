/// <summary>
/// Holds below a 0.6 HP rate. It range-attacks the lowest-defense living viking among the first two
/// listed.
/// </summary>
public class BossDragonConditionLv2_4 : BossDragonConditionBase
{
	public BossDragonConditionLv2_4(BossDragonActor actor) : base(actor)
	{
	}

	public override bool Condition()
	{
		float hpRate = this.pawnBaseData.GetHPRate();
		return hpRate < 0.6f;
	}

	public override bool Execute()
	{
		base.AttackToLowDefActor(2);
		return true;
	}
}
