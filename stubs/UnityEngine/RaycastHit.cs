// Stand-in for UnityEngine.RaycastHit (Unity 4.x): what a raycast hit. There is no physics here,
// so it keeps its defaults.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
	}
}
