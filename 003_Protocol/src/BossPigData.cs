/*
 * Sets up the pig boss's stats, collider and animation clip names, and finds the bone its
 * projectiles start from. Init fills the inherited fields after the base setup, and
 * GetProjectileStartPos finds the mouth bone on first use and caches it.
 */
using UnityEngine;

public class BossPigData : PawnBaseData 
{
	public BossPigData ()
	{
	}
	
	public override void Init (GameObject owner)
	{
		base.Init (owner);

		// Marked Boss from the start, while the junior enemies switch to Boss only during their
		// intro and exit states.
		actorType = ActorType.Boss;
		
		hp = 4000;
		maxHp = 4000;
		damage = 20;
		defense = 0;
		
		rangeDmg = 36;
		
		attackDelay = 0.0f;		
		attackRange	= 5f;							//최대 unit끼리 원을 통해 접촉시켜 최대 범위.
		// Being attacked uses the full 5-unit reach, with no margin subtracted as the smaller
		// enemies do.
		attackedRange = attackRange;
	
		minDamageRate = 0.9f;
		maxDamageRate = 1.1f;
		
		runSpeed = 8.0f;

		hasRigidbody = true;
		colliderRadius = 2.7f;
		colliderCenter = new Vector3(0,2.7f,2f);
	}

	/// /////////////////////////////////////////////////
	/// Animation
	
	protected override void InitAnimNames ()
	{	
		aniNameArray[(int)EAnimNames.idle01] = "ani_monster_pig_0_idle0";
		
		aniNameArray[(int)EAnimNames.run] = "ani_monster_pig_0_walk";
		aniNameArray[(int)EAnimNames.walk] = "ani_monster_pig_0_walk";
		
		aniNameArray[(int)EAnimNames.die] = "ani_monster_pig_0_die0";
		
		aniNameArray[(int)EAnimNames.attack01] = "ani_monster_pig_0_attack0";
		aniNameArray[(int)EAnimNames.attack01] = "ani_monster_pig_0_attack0";
		aniNameArray[(int)EAnimNames.attack02] = "ani_monster_pig_0_attack1";
		
		aniNameArray[(int)EAnimNames.skill01] =  "ani_monster_pig_0_basics_001";
		aniNameArray[(int)EAnimNames.skill02] = "ani_monster_pig_0_summons_001";		

		aniNameArray[(int)EAnimNames.damaged01] = "ani_monster_pig_0_damage0";
		
		aniNameArray[(int)EAnimNames.range01] = "ani_monster_pig_0_range0";
	}	

	public override Vector3 GetProjectileStartPos ()
	{
		if(projectileTrans == null)
		{
			// Scans every child Transform and caches the match in projectileTrans; if several
			// children share the name, the last one wins.
			Transform[] t = (Transform[])gameObject.GetComponentsInChildren<Transform>();
			for(int i = 0; i < t.Length; ++i){
				if(t[i].name == "monster_pig_Bone001 mouse"){
					projectileTrans = t[i];
				}
			}		
		}
		
		return projectileTrans.position;
	}
}
