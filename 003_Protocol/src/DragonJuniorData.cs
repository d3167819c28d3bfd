/*
 * Sets the dragon junior's stats, collider and clip names, and caches the bone its projectiles
 * start from. Its start slot points at a clip named as a beaten animation rather than a start
 * clip.
 */
using UnityEngine;

public class DragonJuniorData : PawnBaseData 
{
	public DragonJuniorData ()
	{
	}
	
	public override void Init (GameObject owner)
	{
		base.Init (owner);
		
		actorType = ActorType.Enemy;
		
		hp = 144;
		maxHp = 144;
		damage = 11;
		defense = 0;
		
		attackDelay = 0f;		
		attackRange	= 3f;							//최대 unit끼리 원을 통해 접촉시켜 최대 범위.
		attackedRange = attackedRange-1f;		// 마지막에 1 은 공격한 타겟이 가까이 있을시 움직이지 않도록 하기위해 빼줌.
		
		runSpeed = 8;
		
		minDamageRate = 0.7f;
		maxDamageRate = 1.4f;

		hasRigidbody = true;
		colliderRadius = 1.3f;
		// A radius of 1.3 centred one unit up lets the sphere reach 0.3 below the pivot.
		colliderCenter = new Vector3(0,1f,0);
	}
	

	/// /////////////////////////////////////////////////
	/// Animation
	
	protected override void InitAnimNames ()
	{
		aniNameArray[(int)EAnimNames.idle01] = "mob_private_dragonjr_idle_001";
		
		aniNameArray[(int)EAnimNames.run] = "mob_private_dragonjr_move_001";
		aniNameArray[(int)EAnimNames.walk] = "mob_private_dragonjr_move_001";
		
		aniNameArray[(int)EAnimNames.die] = "mob_private_dragonjr_die_001";
		
		aniNameArray[(int)EAnimNames.attack01] = "mob_private_dragonjr_attack_001";
		aniNameArray[(int)EAnimNames.attack01] = "mob_private_dragonjr_attack_001";		
		
		aniNameArray[(int)EAnimNames.start] = "mob_private_dragonjr_beaten_001";
	}
	
	public override Vector3 GetProjectileStartPos ()
	{
		if(projectileTrans == null)
		{
			// Searched only while nothing is cached; if several children share the bone name, the
			// last one is kept.
			Transform[] t = (Transform[])gameObject.GetComponentsInChildren<Transform>();
			for(int i = 0; i < t.Length; ++i){
				if(t[i].name == "Bip001 Ponytail1"){
					projectileTrans = t[i];
				}
			}		
		}
		
		return projectileTrans.position;
	}	
}
