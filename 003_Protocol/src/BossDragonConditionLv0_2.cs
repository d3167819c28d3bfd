/// <summary>
/// Holds below a 0.9 HP rate. It range-attacks the lowest-defense living viking among the first two
/// listed.
/// </summary>
public class BossDragonConditionLv0_2 : BossDragonConditionBase
{
	public BossDragonConditionLv0_2(BossDragonActor actor) : base(actor)
	{
	}

	public override bool Condition()
	{
		float hpRate = this.pawnBaseData.GetHPRate();
		return hpRate < 0.9f;
	}

	public override bool Execute()
	{
		base.AttackToLowDefActor(2);
		return true;
	}
}
