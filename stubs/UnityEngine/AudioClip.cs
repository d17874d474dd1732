// Stand-in for UnityEngine.AudioClip (Unity 4.x): a sound asset; none exist here.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}
}
