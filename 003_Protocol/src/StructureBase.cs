/*
 * Holds a structure's table info, index and footprint, and gives its door position as the
 * transform position plus doorOffset.
 */
using UnityEngine;

public class StructureBase : MonoBehaviour
{
	public Vector3 doorOffset;
	public TableInfo.StructureInfo mStructureInfo;	
	public long mBldgIdx;

	public Vector2 mSize;
	public bool mIsItemBuild;
	
	/// <summary>
	/// The setter keeps mSize in step with the info; writing mStructureInfo directly does not.
	/// </summary>
	public TableInfo.StructureInfo structureInfo
	{
		get { return mStructureInfo; }
	    set { mStructureInfo = value; mSize = mStructureInfo.size; }
	}
		
	public Vector3 GetDoorPos()
	{
		return gameObject.transform.position + doorOffset;
	}
}
