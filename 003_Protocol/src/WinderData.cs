/*
 * Sets up the stats and animation clip table for this pawn type. Init assigns fixed combat
 * numbers, and InitAnimNames overwrites chosen animation slots with clip names.
 */
using UnityEngine;

public class WinderData : PawnBaseData 
{
	public WinderData() : base()
	{
		
	}

	public override void Init (GameObject owner)
	{
		base.Init (owner);
		
		// Set after base.Init, so these override the base values: 200 hp, 25 damage, 5 defense, a
		// 4.9 attack delay and a range of 150.
		hp			  = 200;
		maxHp		  = 200;
		
		damage		  = 25;
		defense		  = 5;
		
		attackDelay   = 4.9f;
		attackRange   = 150.0f;
		
		runSpeed	  = 4.0f;
		
		minDamageRate = 0.7f;
		maxDamageRate = 1.5f;
		
		hasRigidbody = false;
	}

	
	protected override void InitAnimNames ()
	{
		// Base entries are loaded first, so slots not listed keep them. The other slot uses a
		// workman_4 clip, while the rest use workman_3.
		base.InitAnimNames ();
		
		// idle
		aniNameArray [(int)EAnimNames.idle01]			= "Ani_workman_3_idle";
		
		// run
		aniNameArray [(int)EAnimNames.run]			= "Ani_workman_3_run";
		
		// farm0
		aniNameArray [(int)EAnimNames.farm0]			= "Ani_workman_3_farm0";
		
		// build
		aniNameArray [(int)EAnimNames.build0]			= "Ani_workman_3_build0";
		
		// build
		aniNameArray [(int)EAnimNames.build1]			= "Ani_workman_3_build1";
		
		// walk
		aniNameArray [(int)EAnimNames.walk]			= "Ani_workman_3_walk";
		
		// jolesexy
		aniNameArray [(int)EAnimNames.other]			= "ani_workman_4_joing_001";
		
		// odd
		aniNameArray [(int)EAnimNames.jump]				= "Ani_workman_3_house_out";
		
		// digEd
		aniNameArray [(int)EAnimNames.goOut]			= "Ani_workman_3_dig_ed";
		
		// digSt
		aniNameArray [(int)EAnimNames.goIn]			= "Ani_workman_3_dig_st";
		
		// build2
		aniNameArray [(int)EAnimNames.build2]			= "Ani_workman_3_build2"; 
		
		// ranching
		aniNameArray [(int)EAnimNames.ranch0]			= "Ani_workman_3_ranch"; 
		
		aniNameArray [(int)EAnimNames.product0]			= "Ani_workman_3_product";
		
		aniNameArray [(int)EAnimNames.stretch]			= "Ani_workman_3_stretch";
		
		aniNameArray [(int)EAnimNames.cutwood]			= "Ani_workman_3_cutwood";
		aniNameArray [(int)EAnimNames.discharge]			= "Ani_workman_3_redundant";
		// This repeats the earlier product0 line with the same clip, so the table does not change.
		aniNameArray [(int)EAnimNames.product0]			= "Ani_workman_3_product";
		
		// fishing01
		aniNameArray [(int)EAnimNames.fishingStart]			= "Ani_workman_3_fishing01";
		
		// fishing02
		aniNameArray [(int)EAnimNames.fishing]			= "Ani_workman_3_fishing02";
		
		// fishing03
		aniNameArray [(int)EAnimNames.fishingEnd]			= "Ani_workman_3_fishing03";
	}
}
