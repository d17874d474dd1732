// Stand-in for UnityEngine.SleepTimeout (Unity 4.x): the special values of Screen.sleepTimeout.
namespace UnityEngine
{
	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
	}
}
