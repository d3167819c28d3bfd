/*
 * Chains a move-to-target state into a skill action state, and when the action fires, deals
 * magical damage to the owner's current target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class S_BashNew : SkillBaseNew {
	
	public override void UseSkill () {
		BattleActor.BattleSkillActionState ss = actorOwner.GetNewState(EActorState.SkillAction) as BattleActor.BattleSkillActionState;
		ss.skillIndex = 0;
		ss.animName = EAnimNames.skill01;
		
		BattleActor.BattleMoveToTargetState mts = actorOwner.GetNewState(EActorState.MoveToTarget) as BattleActor.BattleMoveToTargetState;
		mts.nextState = ss;
		// The move state runs first; the configured skill state follows through nextState.
		actorOwner.StateMachine.ChangeState(mts);
		
		base.UseSkill();
	}
	
	public override void DoSkillAction () {
		// StartCoroutine runs AffectTarget up to its only yield straight away, so the damage lands
		// during this call.
		actorOwner.StartCoroutine(AffectTarget());
		base.DoSkillAction();
	}
	
	private IEnumerator AffectTarget() {
		actorOwner.SpawnEffectEx("Prefab/fx_warrior_skill_bash_002", actorOwner.gameObject.transform, new Vector3(0, 2, 0), Quaternion.identity);
		BaseActor target = (actorOwner as BattleActor).targetActor;
		if(target != null) {
			// Damage is GetDamage() times skill1, truncated: 45 times 1.5 gives 67.
			MessageDispatcher.Instance.Discharge( target, actorOwner, new AttackEvent((int)(actorOwner.pawnBaseData.GetDamage()*actorOwner.pawnBaseData.skill1), EDamageType.Magical)  );
		} else {
			Debug.Log("can't find enemy");
		}
		yield return null;		
	}
	
}
