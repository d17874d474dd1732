/*
 * Positions this object where a spline path first crosses a closed outline inset from the screen
 * edges, and turns its arrow along the crossing segment. Init builds the outline from the camera's
 * orthographic size and the screen width. It then tests the spline's segments in order against
 * each outline edge, using SegmentsIntersects to detect a crossing and SegmentsIntersectionPoint
 * to locate it. Init must run before Y or X, which read the stored spline.
 */
using UnityEngine;

class AttackMarker : BaseBehaviour
{
	public tk2dSprite sprite;
	public tk2dSprite arrow;
	public Transform arrowTransform;
	/// <summary>
	/// Stored by Init; Y and X read its first two points, so those calls need at least two points.
	/// </summary>
	BSpline spline;
	public Vector3 offset = new Vector3(0, 0);

	/// <summary>
	/// Evaluates A*px + B*py + C for the line through the two points: zero on the line, with the
	/// sign giving the side. The magnitude is the perpendicular distance times the line's length,
	/// not normalized. Example: the line (0,0)-(10,0) gives A=0, B=-10, C=0, so the point (5,2)
	/// yields -20.
	/// </summary>
	float DistancePointToLine(float lx1, float ly1, float lx2, float ly2, float px, float py)
	{
		float A = ly2 - ly1;
		float B = lx1 - lx2;
		float C = lx1*(ly1-ly2) + ly1*(lx2-lx1);
		float D = A*px + B*py + C;
		
		return D;
	}
	
	/// <summary>
	/// Two segments cross when each one's endpoints lie on opposite sides of the other's line, so
	/// both products must be negative. A product of zero (an endpoint touching the other line, or
	/// collinear segments) counts as no crossing.
	/// </summary>
	bool SegmentsIntersects(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
	{
		float C00 = DistancePointToLine(p3.x, p3.y, p4.x, p4.y, p1.x, p1.y);
		float C01 = DistancePointToLine(p3.x, p3.y, p4.x, p4.y, p2.x, p2.y);
		float C11 = DistancePointToLine(p1.x, p1.y, p2.x, p2.y, p3.x, p3.y);
		float C12 = DistancePointToLine(p1.x, p1.y, p2.x, p2.y, p4.x, p4.y);
		
		if (C00*C01 >= 0 || C11*C12 >= 0)
			return false;
		
		return true;
	}

	/// <summary>
	/// Expects segments already known to cross, so the two values differ in sign and their absolute
	/// sum is nonzero. Both are measured against the same line and share its scale, so f is the
	/// exact fraction along p1-&gt;p2 where p3-p4 is met. Example: values 3 and -1 give f = 0.75.
	/// The result has z forced to 0.
	/// </summary>
	Vector3 SegmentsIntersectionPoint(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
	{
		Vector3 vp1 = new Vector3(p2.x - p1.x, p2.y - p1.y, 0);
		
		float C00 = DistancePointToLine(p3.x, p3.y, p4.x, p4.y, p1.x, p1.y);
		float C01 = DistancePointToLine(p3.x, p3.y, p4.x, p4.y, p2.x, p2.y);

		float f = Mathf.Abs(C00) / (Mathf.Abs(C00) + Mathf.Abs(C01));
		Vector3 res = new Vector3(p1.x, p1.y, 0);
		res += vp1 * f;
		return res;
	}

	public void Init(BSpline _spline)
	{
		spline = _spline;

		// orthographicSize is half the view height in world units, so this converts pixels to
		// world units and lets Screen.width be used below.
		float unitsPerPixel = Camera.main.orthographicSize * 2.0f / Screen.height;
		// The top margins are subtracted in world units, while left and right use screen width
		// scaled by unitsPerPixel.
		float top = Camera.main.orthographicSize - 90;
		float smallTop = Camera.main.orthographicSize - 150;
		float bigTop = Camera.main.orthographicSize - 130;
		float bottom = -Camera.main.orthographicSize + 150;
		float left = -Screen.width * unitsPerPixel / 2 + 50;
		float smallLeft = -Screen.width * unitsPerPixel / 2 + 150;
		float right = Screen.width * unitsPerPixel / 2 - 50;
		float smallRight = Screen.width * unitsPerPixel / 2 - 130;
		
		// The outline has eight edges. The top runs topLeft -> topSmallLeft -> BigSmallLeft ->
		// bigSmallRight -> topSmallRight -> smallTopRight, so its middle (top) sits higher than
		// its left (smallTop) and right (bigTop) shoulders. The left, right and bottom edges close
		// it.
		Vector3 topLeft = new Vector3(left, smallTop, 0);
		Vector3 topSmallLeft = new Vector3(smallLeft, smallTop, 0);
		Vector3 BigSmallLeft = new Vector3(smallLeft, top, 0);
		
		Vector3 smallTopRight = new Vector3(right, bigTop, 0);
		Vector3 topSmallRight = new Vector3(smallRight, bigTop, 0);
		Vector3 bigSmallRight = new Vector3(smallRight, top, 0);
		
		Vector3 bottomLeft = new Vector3(left, bottom, 0);
		Vector3 bottomRight = new Vector3(right, bottom, 0);
		
		// If no segment crosses the outline, the marker falls back to the spline's first point and
		// the arrow keeps its current rotation.
		Vector3 markerPosition = new Vector3();
		markerPosition = spline.pts[0];
		// Segments are scanned from the spline's start, and each is tested against the eight edges
		// in this fixed order. The first hit breaks the loop, so the earliest crossing segment
		// wins, and within it the first matching edge.
		for(int i = 0; i < spline.pts.Length - 1; i++) {
			if (SegmentsIntersects(spline.pts[i], spline.pts[i+1], topLeft, topSmallLeft)) {
				markerPosition = SegmentsIntersectionPoint(spline.pts[i], spline.pts[i+1], topLeft, topSmallLeft);
				markerPosition.y += 2000;
				// Atan maps the slope to -90..90 degrees. Adding 180 when the segment runs toward
				// +x makes the angle point from pts[i+1] back to pts[i]. Example: (0,0)->(10,10)
				// gives k=1, then 45 degrees, then 225; the reverse segment keeps 45.
				float k = (spline.pts[i+1].y - spline.pts[i].y) / (spline.pts[i+1].x - spline.pts[i].x);
				float angle = (float) (System.Math.Atan(k) * 180 / Mathf.PI);
				if (spline.pts[i+1].x > spline.pts[i].x)
					angle += 180;
				// The rotation is rebuilt from Euler angles (0, 0, angle), so any X or Y tilt on
				// the arrow is cleared.
				Quaternion transRotation = arrowTransform.localRotation;
				transRotation.eulerAngles = new Vector3(0.0f, 0.0f, angle);
				arrowTransform.localRotation = transRotation;
				break;
			}

			if (SegmentsIntersects(spline.pts[i], spline.pts[i+1], topSmallLeft, BigSmallLeft)) {
				markerPosition = SegmentsIntersectionPoint(spline.pts[i], spline.pts[i+1], topSmallLeft, BigSmallLeft);
				markerPosition.y += 2000;
				float k = (spline.pts[i+1].y - spline.pts[i].y) / (spline.pts[i+1].x - spline.pts[i].x);
				float angle = (float) (System.Math.Atan(k) * 180 / Mathf.PI);
				if (spline.pts[i+1].x > spline.pts[i].x)
					angle += 180;
				Quaternion transRotation = arrowTransform.localRotation;
				transRotation.eulerAngles = new Vector3(0.0f, 0.0f, angle);
				arrowTransform.localRotation = transRotation;
				break;
			}

			if (SegmentsIntersects(spline.pts[i], spline.pts[i+1], BigSmallLeft, bigSmallRight)) {
				markerPosition = SegmentsIntersectionPoint(spline.pts[i], spline.pts[i+1], BigSmallLeft, bigSmallRight);
				markerPosition.y += 2000;
				float k = (spline.pts[i+1].y - spline.pts[i].y) / (spline.pts[i+1].x - spline.pts[i].x);
				float angle = (float) (System.Math.Atan(k) * 180 / Mathf.PI);
				if (spline.pts[i+1].x > spline.pts[i].x)
					angle += 180;
				Quaternion transRotation = arrowTransform.localRotation;
				transRotation.eulerAngles = new Vector3(0.0f, 0.0f, angle);
				arrowTransform.localRotation = transRotation;
				break;
			}

			if (SegmentsIntersects(spline.pts[i], spline.pts[i+1], bigSmallRight, topSmallRight)) {
				markerPosition = SegmentsIntersectionPoint(spline.pts[i], spline.pts[i+1], bigSmallRight, topSmallRight);
				markerPosition.y += 2000;
				float k = (spline.pts[i+1].y - spline.pts[i].y) / (spline.pts[i+1].x - spline.pts[i].x);
				float angle = (float) (System.Math.Atan(k) * 180 / Mathf.PI);
				if (spline.pts[i+1].x > spline.pts[i].x)
					angle += 180;
				Quaternion transRotation = arrowTransform.localRotation;
				transRotation.eulerAngles = new Vector3(0.0f, 0.0f, angle);
				arrowTransform.localRotation = transRotation;
				break;
			}

			if (SegmentsIntersects(spline.pts[i], spline.pts[i+1], topSmallRight, smallTopRight)) {
				markerPosition = SegmentsIntersectionPoint(spline.pts[i], spline.pts[i+1], topSmallRight, smallTopRight);
				markerPosition.y += 2000;
				float k = (spline.pts[i+1].y - spline.pts[i].y) / (spline.pts[i+1].x - spline.pts[i].x);
				float angle = (float) (System.Math.Atan(k) * 180 / Mathf.PI);
				if (spline.pts[i+1].x > spline.pts[i].x)
					angle += 180;
				Quaternion transRotation = arrowTransform.localRotation;
				transRotation.eulerAngles = new Vector3(0.0f, 0.0f, angle);
				arrowTransform.localRotation = transRotation;
				break;
			}

			if (SegmentsIntersects(spline.pts[i], spline.pts[i+1], bottomLeft, bottomRight)) {
				markerPosition = SegmentsIntersectionPoint(spline.pts[i], spline.pts[i+1], bottomLeft, bottomRight);
				markerPosition.y += 2000;
				float k = (spline.pts[i+1].y - spline.pts[i].y) / (spline.pts[i+1].x - spline.pts[i].x);
				float angle = (float) (System.Math.Atan(k) * 180 / Mathf.PI);
				if (spline.pts[i+1].x > spline.pts[i].x)
					angle += 180;
				Quaternion transRotation = arrowTransform.localRotation;
				transRotation.eulerAngles = new Vector3(0.0f, 0.0f, angle);
				arrowTransform.localRotation = transRotation;
				break;
			}

			if (SegmentsIntersects(spline.pts[i], spline.pts[i+1], topLeft, bottomLeft)) {
				markerPosition = SegmentsIntersectionPoint(spline.pts[i], spline.pts[i+1], topLeft, bottomLeft);
				markerPosition.y += 2000;
				float k = (spline.pts[i+1].y - spline.pts[i].y) / (spline.pts[i+1].x - spline.pts[i].x);
				float angle = (float) (System.Math.Atan(k) * 180 / Mathf.PI);
				if (spline.pts[i+1].x > spline.pts[i].x)
					angle += 180;
				Quaternion transRotation = arrowTransform.localRotation;
				transRotation.eulerAngles = new Vector3(0.0f, 0.0f, angle);
				arrowTransform.localRotation = transRotation;
				break;
			}

			if (SegmentsIntersects(spline.pts[i], spline.pts[i+1], smallTopRight, bottomRight)) {
				markerPosition = SegmentsIntersectionPoint(spline.pts[i], spline.pts[i+1], smallTopRight, bottomRight);
				markerPosition.y += 2000;
				float k = (spline.pts[i+1].y - spline.pts[i].y) / (spline.pts[i+1].x - spline.pts[i].x);
				float angle = (float) (System.Math.Atan(k) * 180 / Mathf.PI);
				if (spline.pts[i+1].x > spline.pts[i].x)
					angle += 180;
				Quaternion transRotation = arrowTransform.localRotation;
				transRotation.eulerAngles = new Vector3(0.0f, 0.0f, angle);
				arrowTransform.localRotation = transRotation;
				break;
			}
		}

		// Applied once after the scan, so whichever branch hit (or pts[0] if none) becomes the
		// world position.
		cachedTransform.position = markerPosition;
	}

	/// <summary>
	/// Linear interpolation along the line through pts[0] and pts[1]: the y at a given x. X below
	/// is its inverse, giving the x at a given y.
	/// </summary>
	float Y(float x) {
		float fromX = spline.pts[0].x;
		float fromY = spline.pts[0].y;
		float toX = spline.pts[1].x;
		float toY = spline.pts[1].y;
		
		return (toY - fromY) / (toX - fromX) * (x - fromX) + fromY;
	}

	float X(float y) {
		float fromX = spline.pts[0].x;
		float fromY = spline.pts[0].y;
		float toX = spline.pts[1].x;
		float toY = spline.pts[1].y;
		
		return (y - fromY) / (toY - fromY) * (toX - fromX) + fromX;
	}

	/// <summary>
	/// The same alpha goes to both sprites so the marker and its arrow fade together.
	/// </summary>
	public void SetAlpha(float alpha) 
	{
		sprite.SetAlpha(alpha);
		arrow.SetAlpha(alpha);
	}
}
