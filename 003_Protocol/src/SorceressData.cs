/*
 * Sets up the sorceress as a ranged hero. Init replaces the base defaults with its stats, a
 * right-hand projectile origin and a collider shape, and InitAnimNames names its battle, skill,
 * win and cutscene clips.
 */
using UnityEngine;


// 원거리 캐릭터
public class SorceressData : PawnBaseData
{
	public override void Init( GameObject owner )
	{
		// This call comes first so that every value assigned afterwards overrides the reset done
		// in the base.
		base.Init( owner );
		
		actorType					= ActorType.Viking;
		
		hp							= 130;
		maxHp						= 130;
		damage						= 14;
		defense						= 2;
		attackRange					= 14.0f;
		attackedRange				= 3.0f;
		attackDelay					= 0.4f;
		runSpeed					= 5.0f;
		minDamageRate				= 0.5f;
		// At upgrade level 1, 14 × 0.5 = 7 and 14 × 1.6 = 22.4 truncate to 7 and 22, so
		// Random.Range(7, 22) yields 7 to 21.
		maxDamageRate				= 1.6f;
		
		pawnShadowDummyName			= MAIN_SHADOW_DUMMY_NAME;
		// The bone is looked up once here. If it is missing the field stays null, and
		// GetProjectileStartPos then uses a point one unit above the pawn.
		projectileTrans				= GetTransformByName(owner, "Bip001 R Hand");

		hasRigidbody				= true;
		colliderRadius				= 1f;
		colliderCenter				= new Vector3(0, 1.3f, 0);
	}
	
	protected override void InitAnimNames()
	{
		// @ WSarcher anim name
		base.InitAnimNames();
		//--------------------------------------------------Use---------------------------------------------
		aniNameArray[STATE_IDLE]			= "pc_sorcerer_battle_idle_001";
		aniNameArray[STATE_RUN]				= "pc_sorcerer_run_001";
		aniNameArray[STATE_WALK]			= "pc_sorcerer_walk_001";
		aniNameArray[STATE_DIE]				= "pc_sorcerer_die_001";
		aniNameArray[STATE_WEAPON01]		= "pc_sorcerer_attack_001";
		aniNameArray[STATE_WEAPON02]		= "pc_sorcerer_attack_passive_001";
		aniNameArray[STATE_WEAPON03]		= "pc_sorcerer_skill_firewall_001";
		aniNameArray[STATE_WEAPON04]		= "pc_sorcerer_skill_bolt_001";
		aniNameArray[STATE_DMG01]			= "pc_sorcerer_beaten_001";
		aniNameArray[STATE_REVIVAL]			= "pc_sorcerer_revival_001";
		aniNameArray[STATE_OVERINPUT]		= "pc_sorcerer_sturn_001";
		
		//---------------Animation Named Used at MainScene----------------------------------------------------
		aniNameArray[STATE_WIN]				= "pc_sorcerer_winning_001";
		
		//---------------Animation Named Used at Cutscene
		aniNameArray[STATE_CUTSCENE_APPEAR]			= "pc_sorcerer_appear_001";
		aniNameArray[STATE_CUTSCENE_APPEAR_RE]		= "pc_sorcerer_appear_re_001";
		//--------------------------------------------------------------------------------------------------
		
		//---------------Animation Named Seems Un-necessary (Could be used in the Future)-------------------
		aniNameArray[STATE_REDUNDANT]		= "pc_sorcerer_redundant_001";
		//--------------------------------------------------------------------------------------------------
	}
}
