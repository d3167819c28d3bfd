/*
 * Rains 15 arrows from 70 units above the owner onto random points in random battle bounds, each
 * playing an impact sound and effects on landing. The point path deals no damage itself. Damage
 * comes from the last-created arrow, whose callback is replaced to hit every living enemy.
 */
using UnityEngine;
using System.Collections.Generic;

public class S_MultiShotNew : SkillBaseNew {
	
	public override void UseSkill () {
		MessageDispatcher.Instance.Discharge(actorOwner, actorOwner, new SkillActionEvent(1, EAnimNames.skill02));
		
		base.UseSkill();
	}
	

	public override void DoSkillAction () {
		BattleActor owner = actorOwner as BattleActor;
		int boundsCount = BattleAreaManager.Instance.boundsCount;
		ProjectileBaseNew temp_pn = null;
		for(int i = 0; i < 15; ++i) {	// 随机位置，创建15个飞行目标点
			// The integer Random.Range excludes its upper bound, so the bound index runs from 0 to
			// boundsCount minus 1.
			Vector3 target_pos = BattleAreaManager.Instance.GetRandomPosInBound( Random.Range(0, boundsCount));
			int damage = (int)(actorOwner.pawnBaseData.GetDamage()*2.4f);
			
			GameObject temp = GameObject.Instantiate(Singleton<ResourceMgr>.instance.Load("ProcessedPrefab/prop_archer_arrow01_done") ) as GameObject;
			temp.transform.position = actorOwner.transform.position + new Vector3(0, 70, 0);
			temp.transform.localScale *= 2;
			
			ProjectileBaseNew.MakeCollision(temp, new Vector3(1,1,1));
			ProjectileBaseNew pbn = temp.AddComponent<ProjectileBaseNew>();
			pbn.explodeEffectName = "Prefab/fx_archer_skill_strafe_003";
			pbn.explodeFunc += ()=>{
				SoundMgr.instance.PlayClip("Sound/Char/se_battle_archer_strafe_impact_001");		// 声音擦到效果
				// pbn is declared inside the loop, so each callback uses its own arrow's position;
				// explodeFunc runs before that arrow is destroyed.
				owner.SpawnEffectEx("Prefab/fx_archer_skill_strafe_004", null, pbn.transform.position);
			};

			// The integer Random.Range gives speeds from 40 to 59, so arrows land at different
			// times and the last-created one need not land last.
			pbn.InitProjectile(Random.Range(40, 60), damage, target_pos, actorOwner.gameObject);

			GameObject arrowTrail = new GameObject("ArrowTrail");
			arrowTrail.transform.position = temp.transform.position;
			TrailRenderer tr = arrowTrail.AddComponent<TrailRenderer>();
			tr.material = new Material(Singleton<ResourceMgr>.instance.Load("UIResources/UIMat/fx_archer_001") as Material);
			tr.material.SetColor("_TintColor", Color.green);
			tr.time = 0.3f;
			tr.startWidth = 0.35f;
			tr.endWidth = 0.05f;
			// Parenting makes the trail follow the arrow and be destroyed along with it.
			tr.transform.parent = temp.transform;
			
			temp_pn = pbn;
		}
		if(temp_pn != null) {
	
			// Plain assignment discards that arrow's sound and effect callback and puts damage to
			// all living enemies in its place.
			temp_pn.explodeFunc = ()=>{
				List<BaseActor> enemies = MessageDispatcher.Instance.GetEnemies().FindAll(
					(BaseActor actor)=>{return !actor.IsDie();}
				);
				
				int damage = (int)(actorOwner.pawnBaseData.GetDamage()*actorOwner.pawnBaseData.skill2);
				foreach(BaseActor enemy in enemies) {
					MessageDispatcher.Instance.Discharge( enemy, 
						owner.gameObject.GetComponent<BaseActor>(), 
						new AttackEvent(damage, EDamageType.Magical)
					);
				}
			};
		}
		
		base.DoSkillAction ();

	}

}
