/// <summary>
/// Holds below a 0.65 HP rate. Executing it calls the dragon's own AttackToLowHp and reports true.
/// </summary>
public class BossDragonConditionLv0_4 : BossDragonConditionBase
{
	public BossDragonConditionLv0_4(BossDragonActor actor) : base(actor)
	{
	}

	public override bool Condition()
	{
		float hpRate = this.pawnBaseData.GetHPRate();
		return hpRate < 0.65f;
	}

	public override bool Execute()
	{
		this.actor.AttackToLowHp();
		return true;
	}
}
