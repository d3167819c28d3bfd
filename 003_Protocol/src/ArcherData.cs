/*
 * Sets up the ranged archer hero. Init replaces the neutral defaults from PawnBaseData with its
 * stats, a left-hand projectile origin and a collider shape. InitAnimNames fills the
 * animation-name slots that PawnBaseData.Awake allocates before Init is ever called.
 */
using UnityEngine;

// 원거리 캐릭터
public class ArcherData : PawnBaseData
{
	public override void Init( GameObject owner )
	{
		// The base call has to come first because it resets hp, range, collider and rigidbody
		// values that the lines below then overwrite.
		base.Init( owner );
		
		actorType					= ActorType.Viking;
		
		hp							= 190;
		maxHp						= 190;
		damage						= 22;
		defense						= 3;
		attackRange					= 12.0f;
		attackedRange				= 3.0f;
		attackDelay					= 0.2f;
		runSpeed					= 5.0f;
		// At upgrade level 1 GetDefaultDmg draws from Random.Range(17, 29). 22 × 0.8 = 17.6 and 22
		// × 1.35 = 29.7 are truncated, and the int upper bound is exclusive, so hits land between
		// 17 and 28.
		minDamageRate				= 0.8f;
		maxDamageRate				= 1.35f;
		
		pawnShadowDummyName			= MAIN_SHADOW_DUMMY_NAME;
		// If no child has this name the field stays null, and GetProjectileStartPos then uses a
		// point one unit above the pawn.
		projectileTrans				= GetTransformByName(owner, "Bip001 L Hand");

		hasRigidbody				= true;
		colliderRadius				= 0.65f;
		colliderCenter				= new Vector3(0, 1.15f, 0);
	}

	/// <summary>
	/// This override does not call the base version, but it sets all three slots the base would
	/// fill (run, weapon02 and damage) itself.
	/// </summary>
	protected override void InitAnimNames()
	{
		// @ WSarcher anim name

		//--------------------------------------------------Use---------------------------------------------
		aniNameArray[STATE_IDLE]			= "pc_archer_battle_idle_001";
		aniNameArray[STATE_RUN]				= "pc_archer_run_001";
		aniNameArray[STATE_WALK]			= "pc_archer_walk_001";
		aniNameArray[STATE_DIE]				= "pc_archer_die_001";
		aniNameArray[STATE_WEAPON01]		= "pc_archer_attack_001";
		aniNameArray[STATE_WEAPON02]		= "pc_archer_attack_passive_001";
		aniNameArray[STATE_WEAPON03]		= "pc_archer_skill_consecutive_001";
		aniNameArray[STATE_WEAPON04]		= "pc_archer_skill_strafe_001";
		aniNameArray[STATE_DMG01]			= "pc_archer_beaten_001";
		aniNameArray[STATE_REVIVAL]			= "pc_archer_revival_001";
		aniNameArray[STATE_OVERINPUT]		= "pc_archer_sturn_001";
		
		//---------------Animation Named Used at MainScene----------------------------------------------------
		aniNameArray[STATE_WIN]				= "pc_archer_winning_001";
	
		//---------------Animation Named Used at Cutscene
		aniNameArray[STATE_CUTSCENE_APPEAR]			= "pc_archer_appear_001";
		aniNameArray[STATE_CUTSCENE_APPEAR_RE]		= "pc_archer_appear_re_001";
		//--------------------------------------------------------------------------------------------------
		
		//---------------Animation Named Seems Un-necessary (Could be used in the Future)-------------------
		aniNameArray[STATE_REDUNDANT]		= "pc_archer_redundant_001";
		//--------------------------------------------------------------------------------------------------
	}
}
