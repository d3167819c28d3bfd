/// <summary>
/// Holds while the dragon's HP rate is below 0.95. Executing it starts the skill-0 attack on all
/// living vikings.
/// </summary>
public class BossDragonConditionLv0_1 : BossDragonConditionBase
{
	public BossDragonConditionLv0_1(BossDragonActor actor) : base(actor)
	{
	}

	public override bool Condition()
	{
		float hpRate = this.pawnBaseData.GetHPRate();
		return hpRate < 0.95f;
	}

	public override bool Execute()
	{
		base.AttackSkill();
		return true;
	}
}
