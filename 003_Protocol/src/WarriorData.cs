/*
 * Configures the melee warrior hero with 300 hp and defense 10, a sword bone name and a collider
 * shape in Init. InitAnimNames names its battle, skill, win and cutscene clips.
 */
using UnityEngine;

// 근접 공격 type 
public class WarriorData : PawnBaseData
{
	public override void Init(GameObject owner)
	{
		base.Init( owner );
		
		actorType					= ActorType.Viking;
		hp							= 300;
		maxHp						= 300;
		damage						= 13;
		defense						= 10;
		runSpeed					= 5.0f;
		attackRange					= 5.0f;
		// This ties the hit radius to the attack range, so 5 − 1 gives 4.
		attackedRange				= attackRange - 1.0f;
		attackDelay					= 0.5f;
		minDamageRate				= 0.95f;
		// The narrow rate band pins the roll. 13 × 0.95 = 12.35 and 13 × 1.05 = 13.65 truncate to
		// 12 and 13, and because the upper bound is exclusive, Random.Range(12, 13) returns 12 at
		// upgrade level 1.
		maxDamageRate				= 1.05f;
		
		pawnShadowDummyName			= MAIN_SHADOW_DUMMY_NAME;
		// Only the bone's name is kept here. Unlike projectileTrans in the ranged classes, no
		// transform lookup happens in Init.
		endOfBladeBoneName			= "pc_warrior_weapon_sword_001";

		hasRigidbody				= true;
		colliderRadius				= 1.0f;
		colliderCenter				= new Vector3(0, 1.2f, 0);
	}

	protected override void InitAnimNames()
	{
		// @ WSarcher anim name
		base.InitAnimNames();
		//--------------------------------------------------Use---------------------------------------------
		aniNameArray[STATE_IDLE]			= "pc_warrior_battle_idle_001";
		aniNameArray[STATE_RUN]				= "pc_warrior_run_001";
		aniNameArray[STATE_DIE]				= "pc_warrior_die_001";
		aniNameArray[STATE_WEAPON01]		= "pc_warrior_attack_001";
		aniNameArray[STATE_WEAPON02]		= "pc_warrior_attack_passive_001";
		aniNameArray[STATE_WEAPON03]		= "pc_warrior_skill_bash_001";
		aniNameArray[STATE_WEAPON04]		= "pc_warrior_skill_aggro_001";
		aniNameArray[STATE_WALK]			= "pc_warrior_walk_001";
		aniNameArray[STATE_DMG01]			= "pc_warrior_beaten_001";
		aniNameArray[STATE_REVIVAL]			= "pc_warrior_revival_001";
		aniNameArray[STATE_OVERINPUT]		= "pc_warrior_sturn_001";
		
		//---------------Animation Named Used at MainScene----------------------------------------------------
		aniNameArray[STATE_WIN]				= "pc_warrior_winning_001";
		
		//---------------Animation Named Used at Cutscene
		aniNameArray[STATE_CUTSCENE_APPEAR]			= "pc_warrior_appear_001";
		aniNameArray[STATE_CUTSCENE_APPEAR_RE]		= "pc_warrior_appear_re_001";
		//--------------------------------------------------------------------------------------------------
		
		//---------------Animation Named Seems Un-necessary (Could be used in the Future)-------------------
		aniNameArray[STATE_REDUNDANT]		= "pc_warrior_redundant_001";
		//--------------------------------------------------------------------------------------------------
	}
}
