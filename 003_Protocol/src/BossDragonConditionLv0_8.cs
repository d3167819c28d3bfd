/// <summary>
/// Holds below a 0.15 HP rate. Executing it starts the skill-0 attack on all living vikings.
/// </summary>
public class BossDragonConditionLv0_8 : BossDragonConditionBase
{
	public BossDragonConditionLv0_8(BossDragonActor actor) : base(actor)
	{
	}

	public override bool Condition()
	{
		float hpRate = this.pawnBaseData.GetHPRate();
		return hpRate < 0.15f;
	}

	public override bool Execute()
	{
		base.AttackSkill();
		return true;
	}
}
