// Stand-in for UnityEngine.Collider (Unity 4.x): there is no physics here; it keeps whether it is enabled.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}
}
