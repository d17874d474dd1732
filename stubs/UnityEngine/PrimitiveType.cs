// Stand-in for UnityEngine.PrimitiveType (Unity 4.x), Unity's members in Unity's order.
namespace UnityEngine
{
	public enum PrimitiveType
	{
		Sphere,
		Capsule,
		Cylinder,
		Cube,
		Plane,
		Quad
	}
}
