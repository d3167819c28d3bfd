/*
 * Supplies the fixed stats, animation clip names and projectile origin for the small bear enemy
 * through the PawnBaseData overrides.
 */
using UnityEngine;

public class BearJuniorData : PawnBaseData 
{
    public override void Init(GameObject owner)
    {
        base.Init(owner);
        actorType = ActorType.Enemy;
		hp = 144;
		maxHp = 144;
        damage = 11;
        defense = 0;
        attackDelay = 0.0f;
		attackRange = 3f;
		
		// Takes the value left by base.Init and makes it one unit smaller.
		attackedRange = attackedRange - 1f;
		runSpeed = 8;
		minDamageRate = 0.7f;
		maxDamageRate = 1.4f;

        hasRigidbody = true;
        colliderRadius = 1.3f;
        colliderCenter = new Vector3(0, 1, 0);
    }

    protected override void InitAnimNames()
    {
        // Slots 2 and 3 share the move clip, and slots 4 and 5 share the attack clip. Slot 29
        // holds the start clip played by the actor's intro state.
        this.aniNameArray[0] = "mob_private_bearjr_idle_001";
        this.aniNameArray[3] = "mob_private_bearjr_move_001";
        this.aniNameArray[2] = "mob_private_bearjr_move_001";
        this.aniNameArray[11] = "mob_private_bearjr_die_001";
        this.aniNameArray[4] = "mob_private_bearjr_attack_001";
        this.aniNameArray[5] = "mob_private_bearjr_attack_001";
		this.aniNameArray[29] = "mob_private_bearjr_start_001";		
    }
    public override Vector3 GetProjectileStartPos()
    {
        // Searches the child transforms only while none is cached. If several match the name, the
        // last one found is kept.
        if (projectileTrans == null)
        {
            Transform[] allTrans = gameObject.GetComponentsInChildren<Transform>();
            foreach (Transform trans in allTrans)
            {
                if (trans.name == "mob_private_bearjr_001")
                {
                    projectileTrans = trans;
                }
            }
        }
        return projectileTrans.position;
		
    }
}
