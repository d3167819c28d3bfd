/// <summary>
/// Holds below a 0.35 HP rate. Executing it starts the skill-0 attack on all living vikings.
/// </summary>
public class BossDragonConditionLv1_7 : BossDragonConditionBase
{
	public BossDragonConditionLv1_7(BossDragonActor actor) : base(actor)
	{
	}

	public override bool Condition()
	{
		float hpRate = this.pawnBaseData.GetHPRate();
		return hpRate < 0.35f;
	}

	public override bool Execute()
	{
		base.AttackSkill();
		return true;
	}
}
