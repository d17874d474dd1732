// Stand-in for UnityEngine.Touch (Unity 4.x): one finger on the screen; Input reports none here.
namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position { get; set; }
	}
}
