using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One enemy path of a mission: the id a subwave's pathId names, and the control points of its
/// spline.
/// </summary>
class WavePath
{
	public int Id;
	public List<Vector2> Points;

	public WavePath(int id, List<Vector2> points)
	{
		Id = id;
		Points = points;
	}
}
