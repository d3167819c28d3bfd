/// <summary>
/// Holds below a 0.1 HP rate. Executing it calls the dragon's own AttackToLowHp and reports true.
/// </summary>
public class BossDragonConditionLv2_11 : BossDragonConditionBase
{
	public BossDragonConditionLv2_11(BossDragonActor actor) : base(actor)
	{
	}

	public override bool Condition()
	{
		float hpRate = this.pawnBaseData.GetHPRate();
		return hpRate < 0.1f;
	}

	public override bool Execute()
	{
		this.actor.AttackToLowHp();
		return true;
	}
}
