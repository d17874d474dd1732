// Stand-in for UnityEngine.BoxCollider (Unity 4.x): keeps its box; nothing collides.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = new Vector3(1, 1, 1);
	}
}
