// Stand-in for UnityEngine.Camera (Unity 4.x): draws nothing; an orthographic camera that converts
// screen points to world points from Screen.width/height, its rect and its transform.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float _aspect;

		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }

		/// <summary>The part of the screen drawn to, in 0..1 of its width and height.</summary>
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

		/// <summary>Width over height of the camera's part of the screen, unless set.</summary>
		public float aspect
		{
			get { return _aspect != 0 ? _aspect : rect.width * Screen.width / (rect.height * Screen.height); }
			set { _aspect = value; }
		}

		/// <summary>The first enabled camera of the scene (Unity takes the one tagged MainCamera; there are no tags here).</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled) return c;
				return null;
			}
		}

		/// <summary>position.z is the distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float height = orthographicSize * 2f;
			float vx = (position.x - rect.x * Screen.width) / (rect.width * Screen.width) - 0.5f;
			float vy = (position.y - rect.y * Screen.height) / (rect.height * Screen.height) - 0.5f;
			return transform.position + transform.rotation * new Vector3(vx * height * aspect, vy * height, position.z);
		}

		/// <summary>From the screen point on the camera's plane, along the camera's forward.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), transform.forward);
		}
	}
}
