/*
 * Quadratic and cubic Bézier curves in 3D that return a point and its derivative for a parameter
 * t, and draw themselves as gizmos.
 */
using UnityEngine;

[System.Serializable]
public class QuadBez
{
	public Vector3 st;
	public Vector3 en;
	public Vector3 ctrl;
	public QuadBez(Vector3 st, Vector3 en, Vector3 ctrl)
	{
		this.st = st;
		this.en = en;
		this.ctrl = ctrl;
	}
	/// <summary>
	/// Bernstein form; t = 0.5 gives 0.25·st + 0.5·ctrl + 0.25·en. t is not clamped.
	/// </summary>
	public Vector3 Interp(float t)
	{
		float omt = 1 - t;
		return omt*omt*st + 2*omt*t*ctrl + t*t*en;
	}
	/// <summary>
	/// Derivative of Interp with respect to t; at t = 0 it equals 2·(ctrl − st).
	/// </summary>
	public Vector3 Velocity(float t)
	{
		return (2*st - 4*ctrl + 2*en)*t + 2*ctrl - 2*st;
	}
	/// <summary>
	/// Red control lines, the curve as 20 white segments, and a blue tangent from Interp(t) of
	/// length Velocity(t).
	/// </summary>
	public void GizmoDraw(float t)
	{
		Gizmos.color = Color.red;
		Gizmos.DrawLine(st, ctrl);
		Gizmos.DrawLine(ctrl, en);
		
		Gizmos.color = Color.white;
		Vector3 pos0 = st;
		for(int i=1;i<=20;i++){
			float t0 = (float)i/20.0f;
			Vector3 pos1 = Interp(t0);
			Gizmos.DrawLine(pos1, pos0);
			pos0 = pos1;
		}
		Gizmos.color = Color.blue;
		Vector3 posa = Interp(t);
		Gizmos.DrawLine(posa, posa+Velocity(t));
	}
}

[System.Serializable]
public class CubicBez
{
	public Vector3 st;
	public Vector3 en;
	public Vector3 ctrl1;
	public Vector3 ctrl2;
	public CubicBez(Vector3 st, Vector3 en, Vector3 ctrl1, Vector3 ctrl2)
	{
		this.st = st;
		this.en = en;
		this.ctrl1 = ctrl1;
		this.ctrl2 = ctrl2;
	}
	/// <summary>
	/// Cubic Bernstein form; t = 0.5 gives (st + 3·ctrl1 + 3·ctrl2 + en) / 8.
	/// </summary>
	public Vector3 Interp(float t)
	{
		float omt = 1 - t;
		return omt*omt*omt*st + 3*omt*omt*t*ctrl1 + 3*omt*t*t*ctrl2 + t*t*t*en;
	}
	/// <summary>
	/// Derivative of Interp; at t = 0 it is 3·(ctrl1 − st), at t = 1 it is 3·(en − ctrl2).
	/// </summary>
	public Vector3 Velocity(float t)
	{
		return (-3*st + 9*ctrl1 - 9*ctrl2 + 3*en)*t*t + (6*st - 12*ctrl1 + 6*ctrl2)*t - 3*st + 3*ctrl1;
	}
	public void GizmoDraw(float t)
	{
		// Red lines join each end only to its own control point.
		Gizmos.color = Color.red;
		Gizmos.DrawLine(st, ctrl1);
		Gizmos.DrawLine(ctrl2, en);
		
		Gizmos.color = Color.white;
		Vector3 pos0 = st;
		for(int i=1;i<=20;i++){
			float t0 = (float)i/20.0f;
			Vector3 pos1 = Interp(t0);
			Gizmos.DrawLine(pos1, pos0);
			pos0 = pos1;
		}
		Gizmos.color = Color.blue;
		Vector3 posa = Interp(t);
		Gizmos.DrawLine(posa, posa+Velocity(t));
	}
}
