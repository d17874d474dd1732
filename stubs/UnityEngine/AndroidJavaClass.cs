// Stand-in for UnityEngine.AndroidJavaClass (Unity 4.x): a Java class reached through JNI; making
// one throws, as there is no Java VM here.
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
		}
	}
}
