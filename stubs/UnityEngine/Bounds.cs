// Stand-in for UnityEngine.Bounds (Unity 4.x): an axis-aligned box by centre and half-size.
namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center { get; set; }
		public Vector3 extents { get; set; }
	}
}
