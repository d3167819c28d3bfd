// Stand-in for the Vectrosity plug-in's VectorManager: keeps the lines whose visibility objects control them.
// Compiled into Assembly-CSharp (it uses the game's RefInt); drawing does nothing.
using System.Collections.Generic;
using UnityEngine;

public static class VectorManager
{
	static List<VectorLine> lines = new List<VectorLine>();
	static List<Transform> transforms = new List<Transform>();
	static List<RefInt> numbers = new List<RefInt>();

	public static void VisibilitySetup (Transform thisTransform, VectorLine line, out RefInt objectNum)
	{
		objectNum = new RefInt(lines.Count);
		lines.Add(line);
		transforms.Add(thisTransform);
		numbers.Add(objectNum);
	}

	public static void VisibilityRemove (int objectNumber)
	{
		if (objectNumber < 0 || objectNumber >= lines.Count)
			return;
		lines.RemoveAt(objectNumber);
		transforms.RemoveAt(objectNumber);
		numbers.RemoveAt(objectNumber);
		for (int i = objectNumber; i < numbers.Count; i++)
			numbers[i].i = i;
	}

	public static void DrawArrayLine2 (int i)
	{
		lines[i].vectorObject.transform.position = transforms[i].position;
	}

	public static void SetupBoundsMesh (GameObject go, VectorLine line)
	{
	}
}
