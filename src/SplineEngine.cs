/*
 * Evaluates curves for paths and editor gizmos: a cubic Bézier segment and a Catmull-Rom spline
 * through a list of points. Each gives a position and a velocity for a parameter t, and its
 * GizmoDraw draws the curve as 20 straight pieces plus a blue velocity line at t.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization;


[DataContract]
[Serializable]
public class CubicBez
{
    public Vector3 st, en, ctrl1, ctrl2;

    public CubicBez(Vector3 st, Vector3 en, Vector3 ctrl1, Vector3 ctrl2)
		{
    	this.st = st;
    	this.en = en;
    	this.ctrl1 = ctrl1;
    	this.ctrl2 = ctrl2;
		}

    public Vector3 Interp(float t)
		{
    	float omt = 1f - t;
    	// Bernstein form: t = 0 gives st, t = 1 gives en, and the controls shape the curve without
    	// lying on it.
    	return omt * omt * omt * st
    	+ 3 * omt * omt * t * ctrl1
    	+ 3 * omt * t * t * ctrl2
    	+ t * t * t * en;
		}

    public Vector3 Velocity(float t)
		{
			// Derivative of Interp, expanded in powers of t; at t = 0 it reduces to 3 * (ctrl1 -
			// st).
			return (-3 * st + 9 * ctrl1 - 9 * ctrl2 + 3 * en) * t * t
    	+ (6 * st - 12 * ctrl1 + 6 * ctrl2) * t
    	- 3 * st + 3 * ctrl1;
		}

    public void GizmoDraw(float t)
		{
    	Gizmos.color = Color.red;
    	// Red lines show the control handles.
    	Gizmos.DrawLine(st, ctrl1);
    	Gizmos.DrawLine(ctrl2, en);
    	Gizmos.color = Color.white;
    	Vector3 pre = st;
    	for (int i = 1; i <= 20; ++i)
			{
    		float t2 = i / 20f;
    		Vector3 pt2 = Interp(t2);
    		Gizmos.DrawLine(pt2, pre);
    		pre = pt2;
			}
    	Gizmos.color = Color.blue;
    	Vector3 pt = Interp(t);
    	Gizmos.DrawLine(pt, pt + Velocity(t));
		}
}

[DataContract]
[Serializable]
public class CRSpline
{
		public Vector3[] pts;
		
		public CRSpline(params Vector3[] pts)
		{
			this.pts = new Vector3[pts.Length];
			Array.Copy(pts, this.pts, pts.Length);
		}

		public CRSpline(params Vector2[] pts)
		{
			this.pts = new Vector3[pts.Length];
			for (int i = 0; i < pts.Length; i++)
			{
				// Subtracts 512 from x, negates y and adds 384, and places every point at z =
				// -0.7.
				this.pts[i] = new Vector3(pts[i].x - 512f, -pts[i].y + 384f, -0.7f);
			}
		}

		public Vector3 Interp(float t)
		{
    	// A spline with n points has n - 3 segments, so at least four points are needed; t from 0
    	// to 1 runs from pts[1] to pts[n - 2].
    	int numSections = pts.Length - 3;
    	// Clamping makes t = 1 land at u = 1 on the last segment instead of indexing past the end;
    	// with 6 points, t = 0.5 gives 1.5, segment 1, u = 0.5, halfway from pts[2] to pts[3].
    	int curPt = Mathf.Min(Mathf.FloorToInt(t * (float)numSections), numSections - 1);
    	float u = t * (float)numSections - (float)curPt;

    	Vector3 a = pts[curPt];
    	Vector3 b = pts[curPt + 1];
    	Vector3 c = pts[curPt + 2];
    	Vector3 d = pts[curPt + 3];

		    return .5f * (
   		    			    (-a + 3f * b - 3f * c + d) * (u * u * u) +
   			    		    (2f * a - 5f * b + 4f * c - d) * (u * u) +
   			    		    (-a + c) * u +
   			    		    2f * b
   			    			);
		}

		public Vector3 Velocity(float t)
		{
    	int numSections = pts.Length - 3;
    	int curPt = Mathf.Min(Mathf.FloorToInt(t * (float)numSections), numSections - 1);
    	float u = t * (float)numSections - (float)curPt;

    	Vector3 a = pts[curPt];
    	Vector3 b = pts[curPt + 1];
    	Vector3 c = pts[curPt + 2];
    	Vector3 d = pts[curPt + 3];

    	// Derivative of Interp with respect to the local segment parameter u, not scaled by the
    	// number of segments.
    	return 1.5f * (-a + 3f * b - 3f * c + d) * (u * u)
    	+ (2f * a - 5f * b + 4f * c - d) * u
    	+ .5f * c - .5f * a;
		}

		public void GizmoDraw(float t)
		{
    	Gizmos.color = Color.white;
    	Vector3 pre = Interp(0);
    	for (int i = 1; i <= 20; ++i)
			{
    		float t2 = i / 20f;
    		Vector3 pt2 = Interp(t2);
    		Gizmos.DrawLine(pt2, pre);
    		pre = pt2;
			}
    	Gizmos.color = Color.blue;
    	Vector3 pt = Interp(t);
    	Gizmos.DrawLine(pt, pt + Velocity(t));
		}
}
