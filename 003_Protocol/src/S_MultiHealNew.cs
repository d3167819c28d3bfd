/*
 * Heals every living viking by skill2 and adds 25 aggro toward the caster on each living enemy
 * that has an aggro system. Before that, it sends a skill02 SkillActionEvent and spawns a heal
 * effect one unit below the caster.
 */
using UnityEngine;
using System.Collections.Generic;

public class S_MultiHealNew : SkillBaseNew {
	
	public override void UseSkill () {
		MessageDispatcher.Instance.Discharge(actorOwner,actorOwner, new SkillActionEvent(1, EAnimNames.skill02) );
		actorOwner.SpawnEffectEx("Prefab/fx_wizard_skill_heal_001", actorOwner.gameObject.transform,new Vector3(0, -1, 0));
		
		base.UseSkill();
	}

	public override void DoSkillAction () {		
		List<BaseActor> vikings = MessageDispatcher.Instance.GetVikings();
		foreach(BaseActor viking in vikings) {
			if(!viking.IsDie()) {
				viking.pawnBaseData.Heal(actorOwner.pawnBaseData.skill2);
			}
		}
		//对Enemy使用仇恨
		List<BaseActor> enemies = MessageDispatcher.Instance.GetEnemies();
		foreach(BattleActor enemy in enemies) {
			if(!enemy.IsDie() && enemy.aggroSys != null) {
				enemy.aggroSys.AddTarget(actorOwner.gameObject, 25);
			}
		}
		base.DoSkillAction ();
	}
	
}
