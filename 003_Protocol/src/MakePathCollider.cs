/*
 * On Start, asks LandMgr to build the path colliders, passing showCollider. Update does nothing.
 */
using UnityEngine;
public class MakePathCollider : MonoBehaviour
{
	public bool showCollider;
	private void Start()
	{
		ManagerBase<LandMgr>.instance.MakeCollide(this.showCollider);
	}
	private void Update()
	{
	}
}
