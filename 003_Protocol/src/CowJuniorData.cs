/*
 * Holds the cow junior's base stats, collider shape and animation clip names, and finds the head
 * bone used as its projectile start point, caching it after the first search.
 */
using UnityEngine;

public class CowJuniorData : PawnBaseData 
{
	public CowJuniorData ()
	{
	}
	
	public override void Init (GameObject owner)
	{
		base.Init (owner);
		
		actorType = ActorType.Enemy;
		
		hp = 176;
		maxHp = 176;
		damage = 12;
		defense = 0;
		
		attackDelay = 0f;				
		attackRange	= 2.5f;							//최대 unit끼리 원을 통해 접촉시켜 최대 범위.
		// Worked through: 2.5 - 0.5 = 2.0, half a unit short of the attack reach.
		attackedRange = attackRange-0.5f;
		
		runSpeed = 8;
		
		minDamageRate = 0.7f;
		maxDamageRate = 1.4f;

		hasRigidbody = true;
		colliderRadius = 0.8f;
		colliderCenter = new Vector3(0,1,0.5f);
	}
	

	/// /////////////////////////////////////////////////
	/// Animation
	
	protected override void InitAnimNames ()
	{
		aniNameArray[(int)EAnimNames.idle01] = "mob_private_cowjr_idle_001";
		
		aniNameArray[(int)EAnimNames.run] = "mob_private_cowjr_move_001";
		aniNameArray[(int)EAnimNames.walk] = "mob_private_cowjr_move_001";
		
		aniNameArray[(int)EAnimNames.die] = "mob_private_cowjr_die_001";
		
		aniNameArray[(int)EAnimNames.attack01] =  "mob_private_cowjr_attack_001";
		aniNameArray[(int)EAnimNames.attack01] = "mob_private_cowjr_attack_001";		
		
		// The start clip is the one the cow junior's intro state plays when the model is revealed.
		aniNameArray[(int)EAnimNames.start] = "mob_private_cowjr_start_001";
	}
	
	public override Vector3 GetProjectileStartPos ()
	{
		if(projectileTrans == null)
		{
			// The scan runs while no bone is cached; if names repeat, the last match is kept.
			Transform[] t = (Transform[])gameObject.GetComponentsInChildren<Transform>();
			for(int i = 0; i < t.Length; ++i){
				if(t[i].name == "Bip001 Head"){
					projectileTrans = t[i];
				}
			}		
		}
		
		return projectileTrans.position;
	}	
}
