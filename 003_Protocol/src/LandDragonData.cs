/*
 * Sets up an enemy pawn's fixed combat stats and maps its animation slots to clip names. It also
 * finds and caches the child transform that projectiles start from.
 */
using UnityEngine;

public class LandDragonData : PawnBaseData
{
	public LandDragonData() : base()
	{

	}
	
	/// <summary>
	/// Base initialisation runs first, so these fixed values replace whatever the base sets. The
	/// pawn starts at full health because hp equals maxHp.
	/// </summary>
	public override void Init( GameObject owner )
	{
		base.Init( owner );
		
		actorType	= ActorType.Enemy;
		
		hp			= 40;
		maxHp		= 40;
		damage		= 1;
		defense		= 0;
		rangeDmg	= 1;
		// With an attack delay of zero, the attack state's Exit resets the cooldown to 0, and one
		// frame of countdown makes it negative again.
		attackDelay	= 0.0f;
		
		attackRange		= 1.5f;
		runSpeed		= 4.0f;
		
		hasRigidbody	= false;
	}
	
	protected override void InitAnimNames()
	{
		aniNameArray[ (int)EAnimNames.idle01 ]		= "mob_private_dragonjr_idle_001";
		aniNameArray[ (int)EAnimNames.run ]			= "mob_private_dragonjr_move_001";
		aniNameArray[ (int)EAnimNames.walk ]		= "mob_private_dragonjr_move_001";
		aniNameArray[ (int)EAnimNames.die ]			= "mob_private_dragonjr_die_001";
		aniNameArray[ (int)EAnimNames.attack01 ]	= "mob_private_dragonjr_attack_001";
		aniNameArray[ (int)EAnimNames.attack01 ]	= "mob_private_dragonjr_attack_001";
		aniNameArray[ (int)EAnimNames.damaged01 ]		= "mob_private_dragonjr_beaten_001";
	}
	
	public override Vector3 GetProjectileStartPos()
	{
		// The child search runs only while nothing is cached. The loop keeps the last child whose
		// name matches, and later calls reuse that cached transform.
		if( projectileTrans == null )
		{
			Transform[] trans = gameObject.GetComponentsInChildren<Transform>();
			foreach( Transform tr in trans ) 
			{
				if( tr.name == "Bip001 Ponytail1" )
				{
					projectileTrans = tr;
				}
			}
		}
		
		return projectileTrans.position;
	}
}
