// Stand-in for UnityEngine.Bounds (Unity 4.x): an axis-aligned box; the scripts read its half-size.
namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 extents { get; set; }
	}
}
