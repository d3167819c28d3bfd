/*
 * Sends the owner a skill02 SkillActionEvent and starts a coroutine on the owner. In four rounds,
 * the coroutine hits every living enemy within attackRange plus 2 of the owner with magical damage
 * of GetDamage() times skill2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class S_WhirlWind : SkillBaseNew {
	
	public override void UseSkill () {
		MessageDispatcher.Instance.Discharge(actorOwner, actorOwner, new SkillActionEvent(1, EAnimNames.skill02));
		actorOwner.StartCoroutine(OccurAttack());
		base.UseSkill();
	}

	public override void DoSkillAction () {
		base.DoSkillAction();
	}
	
	public IEnumerator OccurAttack() {
		for(int i = 0; i < 4; ++i) {
			yield return new WaitForSeconds( 0.25f);
			// 描述的是“准备攻击”，现在要发动真正的攻击，直接遍历所有敌人
			List<BaseActor> enemies = MessageDispatcher.Instance.GetEnemies();
			foreach(BattleActor target in enemies) {
				if( target == null ) { continue; }
				if( target.IsDie() ) { continue; }
				//在attack范围就攻击
				if(Vector3.Distance(target.gameObject.transform.position, actorOwner.gameObject.transform.position) 
					< actorOwner.pawnBaseData.attackRange+2.0f
				) {
					MessageDispatcher.Instance.Discharge( target, 
						actorOwner, 
						new AttackEvent((int)(actorOwner.pawnBaseData.GetDamage()*actorOwner.pawnBaseData.skill2), EDamageType.Magical)
					);
				} 
			}
			// Each round waits 0.25 seconds before and after its hits, so hits land at 0.25, 0.75,
			// 1.25 and 1.75 seconds.
			yield return new WaitForSeconds(0.25f);
		}
	}
	
	public override void StopSkill () {
		actorOwner.StopCoroutine("OccurAttack");
	}
	
}
