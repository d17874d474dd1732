// Stand-in for UnityEngine.YieldInstruction (Unity 4.x): the base of what a coroutine may yield.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
