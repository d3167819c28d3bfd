/*
 * Holds the crab junior's stats, its wide and low collider and its clip names, and looks up the
 * transform its projectiles start from, caching it after the first search.
 */
using UnityEngine;

public class CrabJuniorData : PawnBaseData 
{
	public CrabJuniorData ()
	{
	}
	
	public override void Init (GameObject owner)
	{
		base.Init (owner);
		
		actorType = ActorType.Enemy;
		
		hp = 208;
		maxHp = 208;
		damage = 13;
		defense = 0;
		
		attackDelay = 0f;		
		attackRange	= 3f;							//최대 unit끼리 원을 통해 접촉시켜 최대 범위.
		// 3 - 0.5 gives an attacked range of 2.5.
		attackedRange = attackRange-0.5f;
		
		runSpeed = 8;
		
		minDamageRate = 0.7f;
		maxDamageRate = 1.4f;

		hasRigidbody = true;
		colliderRadius = 1.3f;
		// A radius of 1.3 centred 0.65 above the pivot makes a wide sphere that reaches 0.65 below
		// the pivot.
		colliderCenter = new Vector3(0,0.65f,0);
	}
	

	/// /////////////////////////////////////////////////
	/// Animation
	
	protected override void InitAnimNames ()
	{
		aniNameArray[(int)EAnimNames.idle01] = "mob_private_crabjr_idle_001";
		
		aniNameArray[(int)EAnimNames.run] = "mob_private_crabjr_move_001";
		aniNameArray[(int)EAnimNames.walk] = "mob_private_crabjr_move_001";
		
		aniNameArray[(int)EAnimNames.die] = "mob_private_crabjr_die_001";
		
		aniNameArray[(int)EAnimNames.attack01] = "mob_private_crabjr_attack_001";
		aniNameArray[(int)EAnimNames.attack01] = "mob_private_crabjr_attack_001";		
		
		aniNameArray[(int)EAnimNames.start] = "mob_private_crabjr_start_001";
	}
	
	public override Vector3 GetProjectileStartPos ()
	{
		if(projectileTrans == null)
		{
			// GetComponentsInChildren includes the object itself, and the last matching transform
			// is the one cached.
			Transform[] t = (Transform[])gameObject.GetComponentsInChildren<Transform>();
			for(int i = 0; i < t.Length; ++i){
				if(t[i].name == "mob_private_crabjr_001"){
					projectileTrans = t[i];
				}
			}		
		}
		
		return projectileTrans.position;
	}	
}
