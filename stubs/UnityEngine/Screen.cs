// Stand-in for UnityEngine.Screen (Unity 4.x): a fixed 1024x768 screen unless set otherwise.
namespace UnityEngine
{
	public sealed class Screen
	{
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;

		/// <summary>Unity's default, SleepTimeout.SystemSetting (-2).</summary>
		public static int sleepTimeout { get; set; } = -2;
	}
}
