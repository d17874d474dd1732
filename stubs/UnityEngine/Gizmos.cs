// Stand-in for UnityEngine.Gizmos (Unity 4.x): editor drawing; nothing is drawn here.
namespace UnityEngine
{
	public sealed class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}
}
