// Stand-in for UnityEngine.SocialPlatforms.ISocialPlatform (Unity 4.x). The scripts import the
// namespace and use nothing from it; an assembly only has a namespace through a type in it, so this
// empty interface stands for the namespace.
namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
	}
}
