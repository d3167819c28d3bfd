/*
 * Sends the owner a skill02 SkillActionEvent and places a bolt effect 2 units behind each living
 * enemy. On the action, it deals magical damage of GetDamage() times skill2 to every enemy still
 * alive at that moment.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class S_Lightning : SkillBaseNew {
	
	public override void UseSkill () {

		MessageDispatcher.Instance.Discharge(actorOwner, actorOwner, new SkillActionEvent(1, EAnimNames.skill02));
		base.UseSkill ();
		List<BaseActor> enemies = MessageDispatcher.Instance.GetEnemies();
		
		// The foreach casts each entry to BattleActor, so the enemy list must hold only
		// BattleActor instances or nulls.
		foreach(BattleActor enemy in enemies) {
			if( enemy == null ) { continue; }
			if( enemy.IsDie() ) { continue; }

			actorOwner.SpawnEffectEx("Prefab/fx_sorcerer_skill_bolt_001", enemy.gameObject.transform,-enemy.transform.forward*2, Quaternion.identity);
		}		
	}
	
	private IEnumerator AffectToAllViking() {
		List<BaseActor> vikings = MessageDispatcher.Instance.GetVikings();
		foreach(BaseActor actor in vikings) {
			if(!actor.IsDie()) {
				actor.pawnBaseData.defense += 10;
			}
		}	
		yield return new WaitForSeconds(12);
		foreach(BaseActor actor in vikings) {
			actor.pawnBaseData.defense -= 10;
		}
	}

	public override void DoSkillAction () {
		List<BaseActor> enemies = MessageDispatcher.Instance.GetEnemies();		
		foreach(BattleActor enemy in enemies) {
			if( enemy == null ) { continue; }
			if( enemy.IsDie() ) { continue; }
			MessageDispatcher.Instance.Discharge(enemy, actorOwner, 
				new AttackEvent((int)(actorOwner.pawnBaseData.GetDamage()*actorOwner.pawnBaseData.skill2), EDamageType.Magical)
			);
		}
		
		base.DoSkillAction ();
	}
}
