/*
 * Gives the dragon boss fixed combat stats and animation clip names, and finds the child point
 * that projectiles start from.
 */
using UnityEngine;

public class BossDragonData : PawnBaseData
{

    public override void Init(GameObject owner)
    {
        base.Init(owner);

        actorType = ActorType.Boss;

        hp = 4750;
        // maxHp copies hp, so the boss starts at full hp.
        maxHp = hp;

        damage = 25;
        rangeDmg = 45;
        defense = 0;
        attackDelay = 0.0f;
        attackRange = 6.25f;
        // Example: 6.25 minus 2 gives 4.25.
        attackedRange = attackRange - 2.0f;
        minDamageRate = 0.9f;
        maxDamageRate = 1.1f;
        runSpeed = 8.0f;
        hasRigidbody = true;

        colliderRadius = 2.7f;      // Setting of collider radius value (내비게이션 사이즈가 1.65이니, 이보다 크거나 같도록)
        colliderCenter = new Vector3(0, 2.7f, 0);
    }


    protected override void InitAnimNames()
    {
        // Slots are indexed by EAnimNames; run and walk share one clip, as do attack01 and
        // attack02.
        aniNameArray[(int)EAnimNames.idle01] = "mob_boss_dragon_idle_001";

        aniNameArray[(int)EAnimNames.run] = "mob_boss_dragon_move_001";

        aniNameArray[(int)EAnimNames.walk] = "mob_boss_dragon_move_001";
        aniNameArray[(int)EAnimNames.die] = "mob_boss_dragon_die_001";
        aniNameArray[(int)EAnimNames.attack01] = "mob_boss_dragon_attack_001";
        aniNameArray[(int)EAnimNames.attack02] = "mob_boss_dragon_attack_001";
        aniNameArray[(int)EAnimNames.range01] = "mob_boss_dragon_range_001";
        aniNameArray[(int)EAnimNames.start] = "mob_boss_dragon_start_001";
        aniNameArray[(int)EAnimNames.skill01] = "mob_boss_dragon_skill_basic_fire_001";
        aniNameArray[(int)EAnimNames.skill02] = "mob_boss_dragon_skill_sommons_001";
    }

    /// <summary>
    /// Looks up the child transform named main_link_dummy once and caches it in projectileTrans.
    /// The loop does not stop at a match, so if several children share the name, the last one found
    /// is kept.
    /// </summary>
    public override Vector3 GetProjectileStartPos()
    {
        if (projectileTrans == null)
        {
            Transform[] allChildren = base.gameObject.GetComponentsInChildren<Transform>();

            foreach (Transform getchild in allChildren)
            {
                if (getchild.name == "main_link_dummy")
                {
                    projectileTrans = getchild;
                }
            }
        }

        return projectileTrans.position;

    }

} // end of class BossDragonData
