/// <summary>
/// Holds below a 0.7 HP rate. Executing it starts the skill-0 attack on all living vikings.
/// </summary>
public class BossDragonConditionLv2_3 : BossDragonConditionBase
{
	public BossDragonConditionLv2_3(BossDragonActor actor) : base(actor)
	{
	}

	public override bool Condition()
	{
		float hpRate = this.pawnBaseData.GetHPRate();
		return hpRate < 0.7f;
	}

	public override bool Execute()
	{
		base.AttackSkill();
		return true;
	}
}
