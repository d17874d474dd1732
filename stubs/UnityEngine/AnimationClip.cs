// Stand-in for UnityEngine.AnimationClip (Unity 4.x): an animation asset; none exist here.
namespace UnityEngine
{
	public class AnimationClip : Object
	{
	}
}
