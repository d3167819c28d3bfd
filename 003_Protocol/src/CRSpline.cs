using UnityEngine;
using System;

[Serializable]
public class CRSpline{
	
	// Catmull-Rom spline, made Unity-friendly.
	
	public Vector3[] pts;
	
	public CRSpline(params Vector3[] pts){
		// The incoming arrays, which we're going to make a copy of
		this.pts = new Vector3[pts.Length];
		Array.Copy(pts,this.pts,pts.Length);
	}
	
	public Vector3 Interp(float t){
		
		// t goes from 0 to 1 over the whole path
		// so if you're using seconds as the t parameter in a 100s long path
		// you'd have to divide your seconds by 100 to get a t value between 0 and 1

		int numSections = pts.Length - 3;
		// The clamp keeps t = 1 in the last section instead of indexing past the end. For example,
		// with 3 sections t = 1 gives floor(3) = 3, clamped to 2.
		int currPt = Mathf.Min(Mathf.FloorToInt(t * (float) numSections), numSections -1);
		// u is the local parameter inside the chosen section: t = 0.5 with 3 sections gives currPt
		// 1 and u = 0.5. With the clamp, t = 1 yields u = 1.
		float u = t *(float) numSections - (float)currPt;
		
		Vector3 a = pts[currPt];
		Vector3 b = pts[currPt+1];
		Vector3 c = pts[currPt+2];
		Vector3 d = pts[currPt+3];
		
		return .5f * (
			(-a + 3f * b - 3f * c + d) * (u * u * u)
			+ (2f * a - 5f * b + 4f * c - d) * (u * u)
			+ (-a + c) * u
			+ 2f * b
		);
	}
	
	public Vector3 Velocity(float t)
	{
		int numSections = pts.Length - 3;
		int currPt = Mathf.Min(Mathf.FloorToInt(t * (float) numSections), numSections -1);
		float u = t *(float) numSections - (float)currPt;
		
		Vector3 a = pts[currPt];
		Vector3 b = pts[currPt+1];
		Vector3 c = pts[currPt+2];
		Vector3 d = pts[currPt+3];
		
		// This is the derivative of Interp with respect to u, not t, so it must be scaled by
		// numSections to get the rate along the whole path.
		return 1.5f * (-a + 3f * b - 3f * c + d)
					* (u * u)
					+ (2f * a - 5f * b + 4f * c - d) * u
					+ .5f * c
					- .5f * a;
	}
	
	public void Reverse()
	{
		// This reverses the stored points in place, so Interp(0) and Interp(1) swap ends.
		Array.Reverse(pts);
	}
	
	public void GizmoDraw(float t)
	{
		Gizmos.color = Color.white;
		Vector3 prevPt = Interp(0);
		// The preview is drawn as 20 straight segments over the whole path.
		for (int i = 1; i <= 20; i++){
			float pm = (float)i / 20f;
			Vector3 currPt = Interp(pm);
			Gizmos.DrawLine(currPt, prevPt);
			prevPt = currPt;
		}
		Gizmos.color = Color.blue;
		Vector3 pos = Interp(t);
		Gizmos.DrawLine(pos, pos + Velocity(t));
	}
}
