/*
 * Gives a worker pawn its combat stats and its farming, building, digging, ranching and fishing
 * clip names on top of the PawnBaseData defaults.
 */
using UnityEngine;

// 비버
public class BeaverData : PawnBaseData
{
	public override void Init(GameObject owner)
	{
		// actorType is not set below, so it keeps the Npc value that the base Init assigns.
		base.Init( owner );
		
		//------------------------------------------------
		hp							= 200;
		maxHp						= 200;
		damage						= 25;
		defense						= 5;
		attackDelay					= 4.9f;
		attackRange					= 150.0f;
		runSpeed					= 4.0f;
		minDamageRate				= 0.7f;
		// With damage 25 a hit is drawn from Random.Range(17, 37), which gives 17 to 36. 17.5 and
		// 37.5 are truncated, and the upper bound is exclusive.
		maxDamageRate				= 1.5f;
		//------------------------------------------------
		hasRigidbody				= false;
	}
	protected override void InitAnimNames()
	{
		// The base weapon02 and damage names stay in place because this override does not replace
		// those two slots.
		base.InitAnimNames();
		
		aniNameArray[STATE_IDLE]			= "Ani_workman_1_idle0";
		aniNameArray[STATE_RUN]				= "Ani_workman_1_run";
		aniNameArray[STATE_JOB01]			= "Ani_workman_1_farm0";
		aniNameArray[STATE_JOB04]			= "Ani_workman_1_build0";
		aniNameArray[STATE_JOB05]			= "Ani_workman_1_build1";
		aniNameArray[STATE_WALK]			= "Ani_workman_1_walk";
		//------------------
		// sand world animation
		aniNameArray[STATE_JOB06]			= "Ani_workman_1_joing";
		aniNameArray[STATE_JOB07]			= "Ani_workman_1_house_out";
		aniNameArray[STATE_JOB08]			= "Ani_workman_1_digout";
		aniNameArray[STATE_JOB09]			= "Ani_workman_1_digin";
		aniNameArray[STATE_JOB10]			= "Ani_workman_1_build2";
		aniNameArray[STATE_JOB11]			= "Ani_workman_1_ranch0";
		aniNameArray[STATE_JOB12]			= "Ani_workman_1_product0";
		//------------------
		aniNameArray[STATE_JOB13]			= "Ani_workman_1_stretch";
		aniNameArray[STATE_JOB14]			= "Ani_workman_1_cutwood0";
		aniNameArray[STATE_JOB15]			= "Ani_workman_1_fishing01";
		aniNameArray[STATE_JOB16]			= "Ani_workman_1_fishing02";
		aniNameArray[STATE_JOB17]			= "Ani_workman_1_fishing03";
		
		aniNameArray[STATE_REDUNDANT]		= "Ani_workman_1_redundant";
	}
}
