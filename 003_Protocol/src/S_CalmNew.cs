/*
 * On the action, makes the owner's target drop its target when it is currently aiming at the
 * owner; targets aiming elsewhere are left alone.
 */
using UnityEngine;

public class S_CalmNew : SkillBaseNew {
	
	public override void UseSkill () {
		MessageDispatcher.Instance.Discharge(actorOwner, actorOwner, new SkillActionEvent(1, EAnimNames.skill02));
		
		base.UseSkill();
	}
	
	public override void DoSkillAction () {
		BattleActor target = (actorOwner as BattleActor).targetActor as BattleActor;
		if(target != null) {
			if(target.targetActor != null && target.targetActor == actorOwner) {
				target.SetTarget(null);
			}
		} else {
			Debug.Log("can't find enemy");
		}
		
		base.DoSkillAction();
	}
	
}
