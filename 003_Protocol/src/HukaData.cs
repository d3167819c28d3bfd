/*
 * Holds the stats and animation table for this pawn. Init sets fixed combat values after the base
 * setup, and InitAnimNames fills named animation slots with clip names.
 */
using UnityEngine;

public class HukaData : PawnBaseData 
{
	public HukaData() : base()
	{
		
	}


	public override void Init (GameObject owner)
	{
		base.Init (owner);

		// These values are set after base.Init, so they win over anything it assigned to the same
		// fields; they match CatData and WinderData.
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


	/// <summary>
	/// The base table is filled first, so only the slots below are changed. The other slot uses the
	/// workman_3 joing clip, where the cat and winder data use other clips.
	/// </summary>
	protected override void InitAnimNames ()
	{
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
		aniNameArray [(int)EAnimNames.other]			= "Ani_workman_3_joing";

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
		
		// product0 gets the same clip a second time, so the table ends up as it was after the
		// first write.
		aniNameArray [(int)EAnimNames.product0]			= "Ani_workman_3_product";

		// fishing01
		aniNameArray [(int)EAnimNames.fishingStart]			= "Ani_workman_3_fishing01";

		aniNameArray [(int)EAnimNames.fishing]			= "Ani_workman_3_fishing02";

		aniNameArray [(int)EAnimNames.fishingEnd]			= "Ani_workman_3_fishing03";
	}
}
