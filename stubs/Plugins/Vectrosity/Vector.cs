// Stand-in for the Vectrosity plug-in (1.x/2.x static API): line activation, ellipse points and drawing calls.
// Compiled into Assembly-CSharp; drawing does nothing.
using UnityEngine;

public static class Vector
{
	public static void Active (VectorLine line, bool active)
	{
		line.active = active;
		line.vectorObject.SetActive(active);
	}

	public static void MakeEllipseInLine (VectorLine line, Vector3 origin, Vector3 upVector, float xRadius, float yRadius, int segments)
	{
		// The ellipse lies in the plane whose normal is upVector; the last point closes the loop.
		Vector3 side = Vector3.Cross(upVector, Mathf.Abs(upVector.normalized.y) < 0.99f ? Vector3.up : Vector3.right).normalized;
		Vector3 ahead = Vector3.Cross(side, upVector.normalized);
		for (int i = 0; i <= segments && i < line.points3.Length; i++)
		{
			float a = 2f * Mathf.PI * i / segments;
			line.points3[i] = origin + side * (Mathf.Sin(a) * xRadius) + ahead * (Mathf.Cos(a) * yRadius);
		}
	}

	public static void DrawLine3D (VectorLine line)
	{
	}

	public static void DrawLine3DAuto (VectorLine line)
	{
	}

	public static void DrawLine3DAuto (VectorLine line, Transform thisTransform)
	{
		line.vectorObject.transform.position = thisTransform.position;
	}

	public static void DestroyLine (ref VectorLine line)
	{
		if (line == null)
			return;
		Object.Destroy(line.vectorObject);
		line = null;
	}
}
