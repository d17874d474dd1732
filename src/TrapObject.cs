/*
 * Provides curve helpers. QuadBez evaluates a quadratic Bezier and its derivative, and can draw
 * itself as gizmos. BSpline maps input 2D points into shifted, y-flipped coordinates and samples a
 * uniform cubic B-spline into a polyline. It also accumulates the polyline's length, so points can
 * be looked up by fraction or by travelled distance. AddPointsToEnds pads a point list so the
 * spline reaches its original ends.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System;

[Serializable]
[DataContract]
public class QuadBez
{
    public Vector3 st;
    public Vector3 en;
    public Vector3 ctrl;

    //--------------------------------------------------------------------------
    public QuadBez(Vector3 st, Vector3 en, Vector3 ctrl)
    {
        this.st = st;
        this.en = en;
        this.ctrl = ctrl;
    }

    //--------------------------------------------------------------------------
    public Vector3 Interp(float t)
    {
        float it = 1.0f - t;
        return it * it * st + 2 * it * t * ctrl + t * t * en;
    }

    //--------------------------------------------------------------------------
    public Vector3 Velocity(float t)
    {
        // This is the derivative of Interp, 2(st - 2ctrl + en)t + 2(ctrl - st), so t = 0 gives
        // 2(ctrl - st).
        return (2 * st - 4 * ctrl + 2 * en) * t + (2 * ctrl - 2 * st);
    }

    //--------------------------------------------------------------------------
    public void GizmoDraw(float t)
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(st, ctrl);
        Gizmos.DrawLine(ctrl, en);

        Gizmos.color = Color.white;
        Vector3 prev = st;
        for (int i = 1; i <= 20; i++)
        {
            float pm = (float)i / 20.0f;
            Vector3 currPt = Interp(pm);
            Gizmos.DrawLine(currPt, prev);

            prev = currPt;
        }
        Gizmos.color = Color.blue;
        Vector3 currPt2 = Interp(t);
        Gizmos.DrawLine(currPt2, currPt2 + Velocity(t));
    }
}
//==============================================================================
public class BSpline
{
    public List<Vector3> allPts = new List<Vector3>();
    public Vector3[] pts;
   
    float allDistance = 0;
   
    //--------------------------------------------------------------------------
    public BSpline(params Vector2[] _pts)
    {
        pts = new Vector3[_pts.Length];
        for (int i = 0; i < _pts.Length; i++)
            pts[i] = new Vector3(_pts[i].x - 512, -_pts[i].y + 384, -0.7f);

        Vector3 prev = Interpolate(0, 0);
        allPts.Add(prev);
        // Each run of four consecutive points is sampled in 0.0005 steps; with fewer than four
        // points, allPts holds only the zero vector.
        for (int j = 0; j < pts.Length - 3; j++)
            for (float v = 0; v <= 1.0f; v = v + 0.0005f)
            {
                Vector3 currPt2 = Interpolate(j, v);
                //удаляем близкорасположенные точки
                if (Math.Abs(allPts[allPts.Count - 1].x - currPt2.x) >= 0.5f ||
                    Math.Abs(allPts[allPts.Count - 1].y - currPt2.y) >= 0.5f)
                {
                    // Kept samples differ from the last kept one by at least 0.5 in x or y, and
                    // the length grows by the straight distance between them.
                    allPts.Add(currPt2);
                    allDistance += (float)Math.Sqrt(Math.Pow((currPt2.x - prev.x), 2) + Math.Pow((currPt2.y - prev.y), 2));
                    prev = currPt2;
                }
            }
    }

    //--------------------------------------------------------------------------
    public static void AddPointsToEnds(List<Vector2> points)
    {
        if (points.Count < 2)
        {
            return;
        }
        Vector2 currPt = points[0];
        Vector2 nextPt1 = points[1];
        // Mirrors the second point through the first, e.g. (10,0) and (20,0) give (0,0), so the
        // first span starts exactly at the old first point, since (P-1 + 4P0 + P1)/6 = P0.
        Vector2 prevPt1 = new Vector2(2 * currPt.x - nextPt1.x, 2 * currPt.y - nextPt1.y);
        points.Insert(0, prevPt1);

        Vector2 currPt2 = points[points.Count - 1];
        Vector2 nextPt2 = points[points.Count - 2];
        Vector2 prevPt2 = new Vector2(2 * currPt2.x - nextPt2.x, 2 * currPt2.y - nextPt2.y);
        points.Add(prevPt2);
    }

    //--------------------------------------------------------------------------
    public Vector3 GetPoint(float _t)
    {
        int numSections = allPts.Count - 3;
        // The last three samples are never returned; e.g. 103 samples and t = 0.5 give index 50.
        // At least four samples are needed for a valid index.
        int currPt = Mathf.Min(Mathf.FloorToInt(_t * (float)numSections), numSections - 1);

        return allPts[currPt];
    }

    //--------------------------------------------------------------------------
    public Vector3 GetPointByDistance(float distance, out bool end)
    {
        end = false;
        // end turns true once distance reaches the total length, while the point stays clamped to
        // the last usable sample; e.g. 75 of 300 gives 0.25.
        float distancePercent = distance / allDistance;
        if (distancePercent >= 1)
        {
            end = true;
        }

        int numSections = allPts.Count - 3;
        int currPt = Mathf.Min(Mathf.FloorToInt(distancePercent * (float)numSections), numSections - 1);

        return allPts[currPt];
    }

    //--------------------------------------------------------------------------
    public float RemainingDistance(float distance)
    {
        return allDistance - distance;
    }

    //--------------------------------------------------------------------------
    public Vector3 Interpolate(int currPt, float _t)
    {
        if (currPt + 3 >= pts.Length)
        {
            return Vector3.zero;
        }
        float nt = 1.0f - _t;
        float _t2 = _t * _t;
        float _t3 = _t2 * _t;

        float xPoint0 = nt * nt * nt * pts[currPt + 0].x;
        float yPoint0 = nt * nt * nt * pts[currPt + 0].y;

        // These are uniform cubic B-spline weights, divided by 6 below. At _t = 0 they are 1, 4,
        // 1, 0 and at _t = 1 they are 0, 1, 4, 1, so adjacent spans join.
        float xPoint1 = (3 * _t3 - 6 * _t2 + 4) * pts[currPt + 1].x;
        float yPoint1 = (3 * _t3 - 6 * _t2 + 4) * pts[currPt + 1].y;

        float xPoint2 = (-3 * _t3 + 3 * _t2 + 3 * _t + 1) * pts[currPt + 2].x;
        float yPoint2 = (-3 * _t3 + 3 * _t2 + 3 * _t + 1) * pts[currPt + 2].y;

        float xPoint3 = _t3 * pts[currPt + 3].x;
        float yPoint3 = _t3 * pts[currPt + 3].y;

        Vector3 final;
        final.x = (xPoint0 + xPoint1 + xPoint2 + xPoint3) / 6.0f;
        final.y = (yPoint0 + yPoint1 + yPoint2 + yPoint3) / 6.0f;
        final.z = -1;

        return final;
    }

    //--------------------------------------------------------------------------
    public void GizmoDraw(float t, float step = 0.005f)
    {
        Gizmos.color = Color.white;
        Vector3 prev = Interpolate(0, 0);
        for (int i = 0; i < pts.Length - 3; i++)
            for (float j = 0; j <= 1; j += step)
            {
                Vector3 currPt = Interpolate(i, j);
                Gizmos.color = Color.red;
                Gizmos.DrawLine(currPt, prev);
                Gizmos.color = Color.green;
                Gizmos.DrawLine(currPt, currPt - new Vector3(0, 0.1f, 0));

                prev = currPt;
            }

        Gizmos.color = Color.blue;
    }
}
