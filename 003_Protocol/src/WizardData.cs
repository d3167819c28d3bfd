/*
 * Sets up the wizard as a ranged hero. Init gives it stats, a right-hand projectile bone and a
 * tall collider, and InitAnimNames names its attack, skill, cutscene and win clips.
 */
using UnityEngine;


// 원거리 캐릭터
public class WizardData : PawnBaseData
{
	public override void Init( GameObject owner )
	{
		// This call must stay first because the base Init resets the shared fields that the
		// assignments below override.
		base.Init( owner );
		
		actorType					= ActorType.Viking;
		
		hp							= 130;
		maxHp						= 130;
		damage						= 14;
		defense						= 2;
		attackRange					= 14.0f;
		attackedRange				= 3.0f;
		// This is twice the sorceress's delay, with the same hp, damage and range.
		attackDelay					= 0.8f;
		runSpeed					= 5.0f;
		minDamageRate				= 0.5f;
		// At upgrade level 1, 14 × 0.5 = 7 and 14 × 1.8 = 25.2 truncate to 7 and 25, so
		// Random.Range(7, 25) yields 7 to 24.
		maxDamageRate				= 1.8f;
		
		pawnShadowDummyName			= MAIN_SHADOW_DUMMY_NAME;
		projectileTrans				= GetTransformByName(owner, "Bip001 R Hand");

		hasRigidbody				= true;
		colliderRadius				= 1.2f;
		// The collider centre sits 2 units up, higher than the 1.15 to 1.4 used by the other
		// heroes.
		colliderCenter				= new Vector3(0, 2, 0);
	}
	
	protected override void InitAnimNames()
	{
		base.InitAnimNames();
		//--------------------------------------------------Use---------------------------------------------
		aniNameArray[STATE_IDLE]			= "pc_wizard_battle_idle_001";
		aniNameArray[STATE_RUN]				= "pc_wizard_run_001";
		aniNameArray[STATE_WALK]			= "pc_wizard_walk_001";
		aniNameArray[STATE_DIE]				= "pc_wizard_die_001";
		aniNameArray[STATE_WEAPON01]		= "pc_wizard_attack_001";
		aniNameArray[STATE_WEAPON02]		= "pc_wizard_atttack_passive_001";
		aniNameArray[STATE_WEAPON03]		= "pc_wizard_skill_fireball_001";
		aniNameArray[STATE_WEAPON04]		= "pc_wizard_skill_heal_001";
		aniNameArray[STATE_DMG01]			= "pc_wizard_beaten_001";
		aniNameArray[STATE_REVIVAL]			= "pc_wizard_revival_001";
		aniNameArray[STATE_OVERINPUT]		= "pc_wizard_sturn_001";
		
		//---------------Animation Named Used at MainScene----------------------------------------------------
		aniNameArray[STATE_WIN]				= "pc_wizard_winning_001";
		
		//---------------Animation Named Used at Cutscene
		aniNameArray[STATE_CUTSCENE_APPEAR]			= "pc_wizard_appear_001";
		aniNameArray[STATE_CUTSCENE_APPEAR_RE]		= "pc_wizard_appear_re_001";
		//--------------------------------------------------------------------------------------------------
		
		//---------------Animation Named Seems Un-necessary (Could be used in the Future)-------------------
		aniNameArray[STATE_REDUNDANT]		= "pc_wizard_redundant_001";
		//--------------------------------------------------------------------------------------------------
	}
}
