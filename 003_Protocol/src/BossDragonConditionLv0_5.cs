/// <summary>
/// Holds below a 0.45 HP rate. Executing it starts the skill-0 attack on all living vikings.
/// </summary>
public class BossDragonConditionLv0_5 : BossDragonConditionBase
{
	public BossDragonConditionLv0_5(BossDragonActor actor) : base(actor)
	{
	}

	public override bool Condition()
	{
		float hpRate = this.pawnBaseData.GetHPRate();
		return hpRate < 0.45f;
	}

	public override bool Execute()
	{
		base.AttackSkill();
		return true;
	}
}
