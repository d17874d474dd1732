/*
 * Keeps an ordered list of child point objects and rebuilds a BSpline through them whenever that
 * list or a point changes. Awake adopts any existing child points, sorts them by their saved
 * OrderNumber and builds the path, or creates a first point if there are none. Points call back
 * into AddPoint, RemovePoint and RecreatePath, and both the straight segments and the spline are
 * drawn as editor gizmos.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class EditablePath : MonoBehaviour
{
    /// <summary>
    /// The order of this list is the order of the curve; RecreatePath writes each index back into
    /// the point's OrderNumber so that Awake can restore the same order later.
    /// </summary>
    private readonly List<EditablePathPoint> _basePoints = new List<EditablePathPoint>();
    private BSpline _path;
    public int Id;
    public Vector2 MapOffset = new Vector2(515, -384);

    void Awake()
    {
        gameObject.name = "path";
        var childs = GetComponentsInChildren<EditablePathPoint>();
        if(childs.Length == 0)
        {
            AddPoint(null);
        }
        else
        {
            foreach(var child in childs)
            {
                child.SetParent(this);
                _basePoints.Add(child);
            }
            _basePoints.Sort(ComparePoints);
            RecreatePath();
        }
    }

    private static int ComparePoints(EditablePathPoint p1, EditablePathPoint p2)
    {
        return p1.OrderNumber - p2.OrderNumber;
    }

    void Start()
    {
    }

    /// <summary>
    /// A new cube point starts at the neighbour's position and is inserted just before it, so the
    /// neighbour must already be in _basePoints; with null the point goes at the end, at this
    /// object's position.
    /// </summary>
    public void AddPoint(EditablePathPoint neighbourPoint)
    {
        GameObject point = GameObject.CreatePrimitive(PrimitiveType.Cube);
        point.name = "point";
        var script = point.AddComponent<EditablePathPoint>();
        script.SetParent(this);
        if(neighbourPoint == null)
        {
            point.transform.position = transform.position;
            _basePoints.Add(script);
        }
        else
        {
            point.transform.position = neighbourPoint.transform.position;
            _basePoints.Insert(_basePoints.IndexOf(neighbourPoint), script);
        }

        RecreatePath();
    }

    public void RemovePoint(EditablePathPoint point)
    {
        _basePoints.Remove(point);
        RecreatePath();
    }

    /// <summary>
    /// Example: a point at world (0, 0) becomes (515, -384) after the offset and (515, 384) after
    /// the y flip; the finished list is then passed through BSpline.AddPointsToEnds.
    /// </summary>
    public List<Vector2> GetPointPositions()
    {
        var pointsPositions = new List<Vector2>();
        foreach(var point in _basePoints)
        {
            Vector2 position = point.transform.position;
            position += MapOffset; // hack
            position.y *= -1;
            pointsPositions.Add(position);
        }
        BSpline.AddPointsToEnds(pointsPositions);
        return pointsPositions;
    }

    public void RecreatePath()
    {
        // With fewer than two points no spline is built, and the gizmo shows only the
        // point-to-point lines.
        if(_basePoints.Count < 2)
        {
            _path = null;
            return;
        }
        for(int i = 0; i < _basePoints.Count; i++)
        {
            _basePoints[i].OrderNumber = i;
        }
        _path = new BSpline(GetPointPositions().ToArray());
    }

    void OnDrawGizmos()
    {
        for(int i = 0; i < _basePoints.Count - 1; i++)
        {
            Gizmos.DrawLine(_basePoints[i].transform.position, _basePoints[i + 1].transform.position);
        }
        if(_path != null)
            _path.GizmoDraw(0f, 0.2f);
    }
}
