/*
 * Supplies the crab boss's fixed stats, animation clip names and projectile origin. Init sets the
 * combat values after the base setup, InitAnimNames maps animation slots to clip names, and
 * GetProjectileStartPos finds and caches a bone for projectiles to start from.
 */
using UnityEngine;

public class BossCrabData : PawnBaseData
{
	public BossCrabData()
	{
	}

	public override void Init(GameObject owner)
	{
		base.Init(owner);
		this.actorType = ActorType.Boss;
		this.hp = 4750;
		this.maxHp = 4750;
		this.damage = 25;
		this.rangeDmg = 45;
		this.defense = 0;
		this.attackDelay = 0f;
		this.attackRange = 6.5f;
		// Derived from the attack range: 6.5 - 0.5 gives 6.0.
		this.attackedRange = this.attackRange - 0.5f;
		this.minDamageRate = 0.9f;
		this.maxDamageRate = 1.1f;
		this.runSpeed = 8f;
		this.hasRigidbody = true;
		this.colliderRadius = 2.2f;
		this.colliderCenter = new Vector3(0f, 1.6f, 0f);
	}

	protected override void InitAnimNames()
	{
		this.aniNameArray[0] = "mob_boss_crab_idle_001";
		// Slots 2 and 3 share the move clip, and slots 4 and 5 share the attack clip.
		this.aniNameArray[3] = "mob_boss_crab_move_001";
		this.aniNameArray[2] = "mob_boss_crab_move_001";
		this.aniNameArray[11] = "mob_boss_crab_die_001";
		this.aniNameArray[4] = "mob_boss_crab_attack_001";
		this.aniNameArray[5] = "mob_boss_crab_attack_001";
		this.aniNameArray[6] = "mob_boss_crab_range_001";
		this.aniNameArray[21] = "mob_boss_crab_start_001";
		this.aniNameArray[7] = "mob_boss_crab_skill_basic2_001";
		this.aniNameArray[8] = "mob_boss_crab_skill_summons_001";
	}

	public override Vector3 GetProjectileStartPos()
	{
		// The bone search runs again on each call until a match is cached. The loop has no break,
		// so the last child named Bone_eye1a is the one kept.
		if (null == this.projectileTrans)
		{
			Transform[] componentsInChildren = base.gameObject.GetComponentsInChildren<Transform>();
			foreach (Transform transform in componentsInChildren)
			{
				if (transform.name == "Bone_eye1a")
				{
					this.projectileTrans = transform;
				}
			}
		}
		return this.projectileTrans.position;
	}
}
