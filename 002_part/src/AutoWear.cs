using UnityEngine;
using System.Collections.Generic;
public class AutoWear : MonoBehaviour {

	public string [] BoneNames; // Exported so that bone names are easily displayed in the Unity editor
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	bool bWorn = false;
	void Update () {
		// Waits until the object has a parent, then runs once: bWorn is set even when there is no
		// SkinnedMeshRenderer.
		if ( !bWorn && BoneNames.Length > 0 && transform.parent != null)
		{
			SkinnedMeshRenderer skinnedRenderer =  renderer as SkinnedMeshRenderer;
			if ( skinnedRenderer != null )
			{
				List<Transform> newBones = new List<Transform>();
				for (int i = 0; i < BoneNames.Length;i++)
				{
					Transform bone = FindBone(transform.parent , BoneNames[i]);
					// Unmatched names keep the bone already assigned at that index, so the bone
					// array stays aligned with BoneNames.
					if (bone == null && i < skinnedRenderer.bones.Length)
					{
						bone = skinnedRenderer.bones[i];
					}
					newBones.Add(bone);
				}
				skinnedRenderer.bones = newBones.ToArray();				
			}
			bWorn = true;
		}
	}

	/// <summary>
	/// Depth-first search that returns the first match in child order; Root itself is never
	/// compared.
	/// </summary>
	Transform FindBone (Transform Root , string BoneName)
	{
		for (int i=0; i < Root.GetChildCount(); ++i)
		{
			if ( Root.GetChild(i).gameObject.name == BoneName)
				return Root.GetChild(i);
			else if (Root.GetChild(i).GetChildCount() > 0)
			{
				Transform t = FindBone( Root.GetChild(i) , BoneName );
				if ( t!= null)
					return t;
			}
		}
		return null;
	}
}
