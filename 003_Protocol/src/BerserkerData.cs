/*
 * Configures the melee berserker hero. Init sets its stats, the blade bone name and the collider
 * size, and InitAnimNames names its battle, win and cutscene clips.
 */
using UnityEngine;

// 근접 공격 type 
public class BerserkerData : PawnBaseData
{
	public override void Init(GameObject owner)
	{
		base.Init( owner );
		
		actorType					= ActorType.Viking;
		hp							= 250;
		maxHp						= 250;
		damage						= 11;
		defense						= 5;
		runSpeed					= 5.0f;
		attackRange					= 5.0f;
		// This value is derived from the range, so the hit radius is 4 while attackRange is 5.
		// Changing attackRange moves both.
		attackedRange				= attackRange - 1.0f;
		// This is zero delay between attacks, the shortest among the hero classes here.
		attackDelay					= 0.0f;
		minDamageRate				= 0.85f;
		// At upgrade level 1 a hit comes from Random.Range(9, 14). 11 × 0.85 = 9.35 and 11 × 1.3 =
		// 14.3 truncate to 9 and 14, and 14 is exclusive, so hits fall between 9 and 13.
		maxDamageRate				= 1.3f;
		
		pawnShadowDummyName			= MAIN_SHADOW_DUMMY_NAME;
		// Only the bone's name is stored here. Unlike projectileTrans in the ranged classes, no
		// transform is resolved during Init.
		endOfBladeBoneName			= "pc_berserker_weapon_broadax_001";

		hasRigidbody				= true;
		colliderRadius				= 1.2f;
		colliderCenter				= new Vector3(0, 1.4f, 0);
	}

	protected override void InitAnimNames()
	{
		// @ WSarcher anim name
		base.InitAnimNames();
		//--------------------------------------------------Use---------------------------------------------
		aniNameArray[STATE_IDLE]			= "pc_berserker_battle_idle_001";
		aniNameArray[STATE_RUN]				= "pc_berserker_run_001";
		aniNameArray[STATE_DIE]				= "pc_berserker_die_001";
		aniNameArray[STATE_WEAPON01]		= "pc_berserker_attack_001";
		aniNameArray[STATE_WEAPON02]		= "pc_berserker_attack_passive_001";
		aniNameArray[STATE_WEAPON03]		= "pc_berserker_skill_blood_001";
		aniNameArray[STATE_WEAPON04]		= "pc_berserker_skill_whirlwind_001";
		aniNameArray[STATE_WALK]			= "pc_berserker_walk_001";
		aniNameArray[STATE_DMG01]			= "pc_berserker_baeten_001";
		aniNameArray[STATE_REVIVAL]			= "pc_berserker_revival_001";
		aniNameArray[STATE_OVERINPUT]		= "pc_berserker_sturn_001";
		
		//---------------Animation Named Used at MainScene----------------------------------------------------
		aniNameArray[STATE_WIN]				= "pc_berserker_winning_001";
		
		//---------------Animation Named Used at Cutscene
		aniNameArray[STATE_CUTSCENE_APPEAR]			= "pc_berserker_appear_001";
		aniNameArray[STATE_CUTSCENE_APPEAR_RE]		= "pc_berserker_appear_re_001";
		//--------------------------------------------------------------------------------------------------
		
		//---------------Animation Named Seems Un-necessary (Could be used in the Future)-------------------
		aniNameArray[STATE_REDUNDANT]		= "pc_berserker_redundant_001";
		//--------------------------------------------------------------------------------------------------
	}
}
