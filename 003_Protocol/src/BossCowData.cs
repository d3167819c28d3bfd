/*
 * Gives the cow boss fixed combat stats and a collider shape, and maps its animation slots to clip
 * names. It also finds the head bone used as the projectile origin, caching it after the first
 * lookup so later calls skip the child search.
 */
using UnityEngine;

public class BossCowData : PawnBaseData
{
    public BossCowData() : base()
    {
    }

    public override void Init(GameObject owner)
    {
        base.Init(owner);

        actorType = ActorType.Boss;
        hp = 5940;
        maxHp = 5940;
        damage = 31;
        rangeDmg = 55;
        defense = 0;

        attackDelay = 0;
        attackRange = 6;
        // Derived from the attack range: 6 - 2 gives 4.
        attackedRange = attackRange - 2;
        minDamageRate = 0.9f;
        maxDamageRate = 1.1f;
        runSpeed = 8;

        hasRigidbody = true;
        colliderRadius = 2.7f;
        colliderCenter = new Vector3(0, 2.7f, 2.5f);
    }
    protected override void InitAnimNames()
    {
		// run and walk share the move clip, and attack01 and attack02 share the attack clip.
		aniNameArray[(int)EAnimNames.idle01] = "mob_boss_cow_idle_001";
		aniNameArray[(int)EAnimNames.run] = "mob_boss_cow_move_001";
		aniNameArray[(int)EAnimNames.walk] = "mob_boss_cow_move_001";
		aniNameArray[(int)EAnimNames.die] = "mob_boss_cow_die_001";
		aniNameArray[(int)EAnimNames.attack01] = "mob_boss_cow_attack_001";
		aniNameArray[(int)EAnimNames.attack02] = "mob_boss_cow_attack_001";
		aniNameArray[(int)EAnimNames.range01] = "mob_boss_cow_range_001";
		aniNameArray[(int)EAnimNames.start] = "mob_boss_cow_start_001";
		aniNameArray[(int)EAnimNames.skill01] = "mob_boss_cow_skill_basics_001";
        aniNameArray[(int)EAnimNames.skill02] = "mob_boss_cow_skill_summons_001";
	}


    public override Vector3 GetProjectileStartPos()
    {
        // The loop does not break, so the last transform named "Bip001 Head" is cached. If none
        // exists, projectileTrans is still null when position is read below.
        if (projectileTrans == null)
        { 
            Transform[] transforms = gameObject.GetComponentsInChildren<Transform>();
            foreach (Transform tr in transforms)
            {
                if (tr.name == "Bip001 Head")
                {
                    projectileTrans = tr;
                }
            }
        }
        
        
        return projectileTrans.position;
    }

}
