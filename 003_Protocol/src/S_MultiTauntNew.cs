/*
 * Sends the owner a skill02 SkillActionEvent. On the action, it calls Taunt with the owner on
 * every living enemy that has an aggro system.
 */
using UnityEngine;
using System.Collections.Generic;

public class S_MultiTauntNew : SkillBaseNew{
	
	public override void UseSkill () {
		MessageDispatcher.Instance.Discharge(actorOwner, actorOwner, new SkillActionEvent(1, EAnimNames.skill02));
		
		base.UseSkill();
	}

	public override void DoSkillAction () {
		BattleActor owner = actorOwner as BattleActor;
		List<BaseActor> enemies = MessageDispatcher.Instance.GetEnemies();
		foreach(BattleActor enemy in enemies) {
			if( enemy == null) { continue; }
			if( enemy.IsDie() ) { continue; }
			if(enemy.aggroSys != null) {
				enemy.aggroSys.Taunt(owner.gameObject);
			}
		}
		
		base.DoSkillAction ();
	}
	
}
