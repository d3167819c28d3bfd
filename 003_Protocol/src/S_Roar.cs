/*
 * Starts the same move-then-skill state chain as a melee skill, but with forced movement.
 * DoSkillAction adds nothing beyond the base. OccurEffect attaches a temporary trail near the
 * owner's named hand bone for the length of the skill01 animation, then removes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class S_Roar : SkillBaseNew {
	
	public override void UseSkill () {
		BattleActor.BattleSkillActionState ss = actorOwner.GetNewState(EActorState.SkillAction) as BattleActor.BattleSkillActionState;
		ss.skillIndex = 0;
		ss.animName = EAnimNames.skill01;
		
		BattleActor.BattleMoveToTargetState mts = actorOwner.GetNewState(EActorState.MoveToTarget) as BattleActor.BattleMoveToTargetState;
		mts.isForceMove = true;
		mts.nextState = ss;
		actorOwner.StateMachine.ChangeState(mts);
		
		base.UseSkill();
	}
	
	private IEnumerator AffectToViking() {

		return null;
	}
	
	
	public override void DoSkillAction () {
	
		
		base.DoSkillAction();
	}
	
	public IEnumerator OccurEffect() {
		float animLength = AnimationController.GetAnimLength(actorOwner, EAnimNames.skill01);
		
		GameObject tempEffect = new GameObject("temp");
		Transform sword = PawnBaseData.GetTransformByName(actorOwner.gameObject, "Bip001 L Hand") ;
		tempEffect.transform.parent = sword;
		tempEffect.transform.rotation = Quaternion.identity;
		// The offset is added in world space, two units along world x, not relative to the bone's
		// orientation.
		tempEffect.transform.position = sword.position + new Vector3(2, 0, 0);
		TrailRenderer r = tempEffect.AddComponent<TrailRenderer>();
		r.time = animLength;
		r.startWidth = 1.5f;
		r.endWidth = 0.1f;
		r.material = new Material(Resources.Load("Material/fx_flash_001", typeof(Material) ) as Material);
		r.autodestruct = true;
		yield return new WaitForSeconds(animLength);
		// The object may already be gone, for instance through the trail's autodestruct, so it is
		// only destroyed when still present.
		if(tempEffect != null) {
			GameObject.DestroyImmediate(tempEffect); 
		}
	}
	
	
}
