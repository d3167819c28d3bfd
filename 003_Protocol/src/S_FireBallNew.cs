/*
 * Sends the owner a skill01 SkillActionEvent. On the action, it launches a tracking projectile at
 * the owner's target. The projectile deals magical damage and plays an impact sound when it
 * explodes.
 */
using UnityEngine;

public class S_FireBallNew : SkillBaseNew {
	
	public override void UseSkill () {
		
		MessageDispatcher.Instance.Discharge(actorOwner, actorOwner, new SkillActionEvent(0, EAnimNames.skill01));
		base.UseSkill();
	
	}
	
	public override void DoSkillAction () {
		BaseActor target = (actorOwner as BattleActor).targetActor;
		if(target != null) {
			
			GameObject temp = GameObject.Instantiate(Singleton<ResourceMgr>.instance.Load("Prefab/fx_wizard_skill_fireball_001")) as GameObject;
			temp.transform.position = actorOwner.pawnBaseData.GetProjectileStartPos();
		
			ProjectileBaseNew.MakeCollision(temp, new Vector3(1, 1, 1) );
			ProjectileBaseNew pn = temp.AddComponent<ProjectileBaseNew>();
			pn.damageType = EDamageType.Magical;
			pn.explodeEffectName = "Prefab/fx_wizard_skill_fireball_beaten_001";
			pn.explodeFunc += ()=>
			{
				SoundMgr.instance.PlayClip("Sound/Char/se_battle_wizard_fireball_impact_001");// 声音爆炸
			};
			// Speed 20; passing the target GameObject makes the projectile follow it, and damage
			// is GetDamage() times skill1, truncated.
			pn.InitProjectile(20, (int)(actorOwner.pawnBaseData.GetDamage()*actorOwner.pawnBaseData.skill1), target.gameObject, actorOwner.gameObject);
		} else {
			Debug.Log("can't find enemy");
		}
			
		base.DoSkillAction ();
		
	}
	
}
