// Stand-in for UnityEngine.Physics (Unity 4.x): there is no physics here, so a ray hits nothing.
namespace UnityEngine
{
	public class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}
}
