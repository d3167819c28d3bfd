/// <summary>
/// Holds below a 0.85 HP rate. It range-attacks the lowest-defense living viking among the first
/// two listed.
/// </summary>
public class BossDragonConditionLv1_3 : BossDragonConditionBase
{
	public BossDragonConditionLv1_3(BossDragonActor actor) : base(actor)
	{
	}

	public override bool Condition()
	{
		float hpRate = this.pawnBaseData.GetHPRate();
		return hpRate < 0.85f;
	}

	public override bool Execute()
	{
		base.AttackToLowDefActor(2);
		return true;
	}
}
