// Stand-in for UnityEngine.Time (Unity 4.x): the clock, advanced by the frame loop one fixed
// step (Engine.FrameTime) a frame; scaled time follows timeScale.
namespace UnityEngine
{
	public class Time
	{
		internal static double timeD;
		static double realtime;

		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float time { get { return (float)timeD; } }
		public static float realtimeSinceStartup { get { return (float)realtime; } }

		internal static void Advance(float step)
		{
			frameCount++;
			unscaledDeltaTime = step;
			deltaTime = step * timeScale;
			timeD += deltaTime;
			realtime += step;
		}

		internal static void Reset()
		{
			timeD = 0;
			realtime = 0;
			deltaTime = 0;
			unscaledDeltaTime = 0;
			frameCount = 0;
			timeScale = 1f;
		}
	}
}
