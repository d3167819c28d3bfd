/// <summary>
/// Holds below 0.4, compared as a double. It range-attacks the lowest-defense living viking among
/// the first two listed.
/// </summary>
public class BossDragonConditionLv0_6 : BossDragonConditionBase
{
	public BossDragonConditionLv0_6(BossDragonActor actor) : base(actor)
	{
	}

	public override bool Condition()
	{
		float hpRate = this.pawnBaseData.GetHPRate();
		return hpRate < 0.4;
	}

	public override bool Execute()
	{
		base.AttackToLowDefActor(2);
		return true;
	}
}
