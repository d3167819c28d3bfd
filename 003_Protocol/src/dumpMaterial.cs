/*
 * Exposes four materials assigned in the Inspector through getters that return each material or
 * null.
 */
using UnityEngine;

public class dumpMaterial : MonoBehaviour
{
	public Material commonTotalMaterial;
	public Material NPCMaterial;
	public Material UIMaterial1;
	public Material UIMaterial2;

	// Use this for initialization
	void Start () 
	{
	}
	
	public Material getTotalMaterial()
	{
		// Unity's overloaded comparison treats a destroyed material as null, so the getter then
		// returns a true null instead of the destroyed object.
		if (commonTotalMaterial != null)
		{
			return commonTotalMaterial;
		}
		return null;
	}

	public Material getNPCMaterial()
	{
		if (NPCMaterial != null)
		{
			return NPCMaterial;
		}
		return null;
	}

	public Material getUIMaterial1()
	{
		if (UIMaterial1 != null)
		{
			return UIMaterial1;
		}
		return null;
	}

	public Material getUIMaterial2()
	{
		if (UIMaterial2 != null)
		{
			return UIMaterial2;
		}
		return null;
	}
}
