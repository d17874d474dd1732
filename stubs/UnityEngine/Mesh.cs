// Stand-in for UnityEngine.Mesh (Unity 4.x): keeps the arrays set on it; nothing is drawn.
namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; }
		public Vector2[] uv { get; set; }
		public Color32[] colors32 { get; set; }
		public int[] triangles { get; set; }

		/// <summary>No bounds are kept, so there is nothing to recompute.</summary>
		public void RecalculateBounds()
		{
		}
	}
}
