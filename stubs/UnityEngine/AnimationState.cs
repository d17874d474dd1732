// Stand-in for UnityEngine.AnimationState (Unity 4.x): the state of one clip in an Animation.
namespace UnityEngine
{
	public class AnimationState
	{
		public float time { get; set; }
	}
}
