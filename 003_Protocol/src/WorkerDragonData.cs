/*
 * Configures a second worker pawn with the same stats as BeaverData but workman_2 clip names. It
 * keeps the base Npc actor type and has no rigidbody.
 */
using UnityEngine;

// 비버
public class WorkerDragonData : PawnBaseData
{
	public override void Init(GameObject owner)
	{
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
		// Hits roll Random.Range(17, 37), giving 17 to 36, because 25 × 0.7 = 17.5 and 25 × 1.5 =
		// 37.5 are truncated.
		maxDamageRate				= 1.5f;
		//------------------------------------------------
		hasRigidbody				= false;
	}
	protected override void InitAnimNames()
	{
		// The base weapon02 and damage clip names stay in place because they are not replaced
		// below.
		base.InitAnimNames();
		
		aniNameArray[STATE_IDLE]			= "Ani_workman_2_idle0";
		aniNameArray[STATE_RUN]				= "Ani_workman_2_run";
		aniNameArray[STATE_JOB01]			= "Ani_workman_2_farm0";
		aniNameArray[STATE_JOB04]			= "Ani_workman_2_build0";
		aniNameArray[STATE_JOB05]			= "Ani_workman_2_build1";
		aniNameArray[STATE_WALK]			= "Ani_workman_2_walk";
		//------------------
		// sand world animation
		aniNameArray[STATE_JOB06]			= "Ani_workman_2_joing";
		aniNameArray[STATE_JOB07]			= "Ani_workman_2_house_out";
		aniNameArray[STATE_JOB08]			= "Ani_workman_2_digout";
		aniNameArray[STATE_JOB09]			= "Ani_workman_2_digin";
		aniNameArray[STATE_JOB10]			= "Ani_workman_2_build2";
		aniNameArray[STATE_JOB11]			= "Ani_workman_2_ranch0";
		aniNameArray[STATE_JOB12]			= "Ani_workman_2_product0";
		//------------------
		aniNameArray[STATE_JOB13]			= "Ani_workman_2_stretch";
		aniNameArray[STATE_JOB14]			= "Ani_workman_2_cutwood0";
		// This slot reuses the STATE_JOB12 clip. Slots STATE_JOB15 to STATE_JOB17 are not filled
		// here and stay null.
		aniNameArray[STATE_JOB18]			= "Ani_workman_2_product0";	// beaver fish down animation
		
		aniNameArray[STATE_REDUNDANT]		= "Ani_workman_2_redundant";
	}
}
