/*
 * Sends the owner a skill01 SkillActionEvent. It then launches a wide trigger projectile toward a
 * point beyond the owner's target. Any Enemy or Boss the projectile touches takes magical damage,
 * and plain enemies are also frozen. OccurAttack separately deals three rounds of area damage
 * around a given actor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class S_FireWall : SkillBaseNew {
	
	public override void UseSkill () {
		MessageDispatcher.Instance.Discharge(actorOwner, actorOwner, new SkillActionEvent(0, EAnimNames.skill01));
		
		base.UseSkill();
	}

	public override void DoSkillAction () {	
		BaseActor target = (actorOwner as BattleActor).targetActor;
		if(target == null) {
			Debug.Log("Lost target");
			// This early return skips base.DoSkillAction.
			return;
		}
		GameObject temp = GameObject.Instantiate(Singleton<ResourceMgr>.instance.Load("Prefab/fx_sorcerer_skill_icewall_01")) as GameObject;
		temp.transform.position = actorOwner.pawnBaseData.GetProjectileStartPos();
		
		ProjectileBaseNew.MakeCollision(temp, new Vector3(6, 3, 2) );
		ProjectileBaseNew bc = temp.AddComponent<ProjectileBaseNew>();
		// The aim point is 20 units from the owner along the owner-to-target line: owner at the
		// origin and target at (3,0,4) give (12,0,16). Arrival deals no damage through the point
		// path; hits come only from the trigger callback below.
		bc.InitProjectile(13, (int)(actorOwner.pawnBaseData.GetDamage()*3.7f), actorOwner.transform.position+(target.transform.position - actorOwner.transform.position).normalized*20f, actorOwner.gameObject);
		bc.onCollisionEnter = (Collider col)=>{
			BattleActor col_actor = col.gameObject.GetComponent<BattleActor>();
			if( col_actor == null || (col_actor.pawnBaseData.actorType != ActorType.Enemy && col_actor.pawnBaseData.actorType != ActorType.Boss) ) {
				return;
			}		
			// Damage goes to the actor the wall touched.
			MessageDispatcher.Instance.Discharge( col_actor, 
				actorOwner, 
				new AttackEvent((int)(actorOwner.pawnBaseData.GetDamage()*actorOwner.pawnBaseData.skill1), EDamageType.Magical)
			);
			
			// Bosses take the damage but are neither frozen nor given the sound.
			if( col_actor.pawnBaseData.actorType == ActorType.Enemy ) {
				
				actorOwner.StartCoroutine(BaseActor.FreezeActor(col_actor, 4f));
				
				SoundMgr.instance.PlayClip("Sound/Char/se_battle_sorcerer_firewall_shot_001");
			}
		};
		base.DoSkillAction ();
	
	}
	
	public IEnumerator OccurAttack(BaseActor target) {
		target.SpawnEffectEx("Prefab/fx_sorcerer_skill_firewall_002", target.transform, Vector3.zero);
		for(int i = 0; i <3; ++i) {
			List<BaseActor> enemies = MessageDispatcher.Instance.GetEnemies();
			foreach(BattleActor enemy in enemies) {
				if( enemy == null ) { continue; }
				if( enemy.IsDie() ) { continue; }
				if( Vector3.Distance(enemy.gameObject.transform.position, target.transform.position) < 3f) {
					MessageDispatcher.Instance.Discharge( enemy, 
						actorOwner, 
						new AttackEvent((int)(actorOwner.pawnBaseData.GetDamage()*2.1f), EDamageType.Magical)
					);
				}
			}
			// Rounds are 0.9 seconds apart, and each round hits only the living enemies then
			// within 3 units of target.
			yield return new WaitForSeconds(0.9f);
		}
	}
	
}
