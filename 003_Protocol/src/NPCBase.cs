/*
 * Registers each initialized NPC with NPCMgr, keyed by its owner's instance ID.
 */
using UnityEngine;

[System.Serializable]
public class NPCBase : PawnBaseData
{
	public override void Init(GameObject owner)
	{
		base.Init(owner);

		ManagerBase<NPCMgr, NPCBase>.instance.Add(owner.GetInstanceID(), this);
	}
}
