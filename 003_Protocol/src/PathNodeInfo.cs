using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named movement paths of the land (ships, seagulls, whales), kept on the GameInfoStorage object.
/// A path that was not added is read from the child of that name: the positions of its children,
/// in order.
/// </summary>
public class PathNodeInfo : MonoBehaviour
{
	private Dictionary<string, Vector3[]> pathNodeList = new Dictionary<string, Vector3[]>();

	public Vector3[] GetPathNodeList(string nodeName)
	{
		if (!pathNodeList.ContainsKey(nodeName))
		{
			Transform node = transform.FindChild(nodeName);
			if (node == null)
				return null;

			Vector3[] path = new Vector3[node.GetChildCount()];
			for (int i = 0; i < path.Length; ++i)
			{
				path[i] = node.GetChild(i).position;
			}
			pathNodeList[nodeName] = path;
		}
		return pathNodeList[nodeName];
	}

	public void AddPathNodeList(string nodeName, Vector3[] pathList)
	{
		pathNodeList[nodeName] = pathList;
	}
}
