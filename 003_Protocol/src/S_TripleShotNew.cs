/*
 * On the action, turns the owner to face its target on the horizontal plane and spawns effects at
 * both ends. It then deals physical damage of GetDamage() times skill1.
 */
using UnityEngine;

public class S_TripleShotNew : SkillBaseNew {
	
	public override void UseSkill () {
		attackCount = 0;
		MessageDispatcher.Instance.Discharge(actorOwner, actorOwner, new SkillActionEvent(0, EAnimNames.skill01));
		base.UseSkill();
	}
	

	private int attackCount;
	public override void DoSkillAction () {
		BaseActor target = (actorOwner as BattleActor).targetActor;
		// Without a target there is nothing to hit.
		if (target == null) {
			base.DoSkillAction();
			return;
		}
		Vector3 tarDir = (target.transform.position - actorOwner.transform.position).normalized;
		// Zeroing y keeps the owner from tilting toward a target standing higher or lower.
		tarDir.y = 0;
		actorOwner.transform.forward = tarDir;
		// Rotating the offset by the owner's rotation puts the effect 6 units behind and 1 unit
		// above the owner in its own frame.
		actorOwner.SpawnEffectEx("Prefab/fx_archer_skill_consecutive_001_02", actorOwner.transform, actorOwner.transform.rotation * new Vector3(0, 1, -6), Quaternion.identity);
		target.SpawnEffectEx("Prefab/fx_archer_skill_consecutive_001_01", target.transform.position, Quaternion.LookRotation(tarDir));
		target.SpawnEffectEx("Prefab/fx_archer_skill_consecutive_001_03", target.transform, Vector3.zero);
		MessageDispatcher.Instance.Discharge(target, 
			actorOwner, 
			new AttackEvent((int)(actorOwner.pawnBaseData.GetDamage()*actorOwner.pawnBaseData.skill1), EDamageType.Physical)
		);
		
		base.DoSkillAction();
	}
	
}
