/*
 * Sets the mini pig's stats, collider and clip names; it runs at speed 4, below the other juniors'
 * 8, and has an attackDelay of 2.
 */
using UnityEngine;

public class MiniPigData : PawnBaseData 
{
	public MiniPigData ()
	{
	}
	
	public override void Init (GameObject owner)
	{
		base.Init (owner);
		
		actorType = ActorType.Enemy;
		
		hp = 200;
		maxHp = 200;
		damage = 10;
		defense = 0;
		
		attackDelay = 2f;		
		attackRange	= 2.7f;							//최대 unit끼리 원을 통해 접촉시켜 최대 범위.
		// 2.7 - 0.7 leaves an attacked range of 2.0.
		attackedRange = attackRange-0.7f;
		
		runSpeed = 4;
		
		minDamageRate = 0.7f;
		maxDamageRate = 1.4f;

		hasRigidbody = true;
		colliderRadius = 1f;
		colliderCenter = new Vector3(0,1f,0);
	}
	

	/// /////////////////////////////////////////////////
	/// Animation
	
	protected override void InitAnimNames ()
	{
		aniNameArray[(int)EAnimNames.idle01] = "mob_private_pigjr_idle_001";
		
		// Run and walk share one clip.
		aniNameArray[(int)EAnimNames.run] = "mob_private_pigjr_run_001";
		aniNameArray[(int)EAnimNames.walk] = "mob_private_pigjr_run_001";
		
		aniNameArray[(int)EAnimNames.die] = "mob_private_pigjr_die_001";
		
		aniNameArray[(int)EAnimNames.attack01] = "mob_private_pigjr_attack_001";
		aniNameArray[(int)EAnimNames.attack01] = "mob_private_pigjr_attack_001";		
	}
}
