// Stand-in for UnityEngine.MeshFilter (Unity 4.x): holds the mesh of its object.
namespace UnityEngine
{
	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}
}
