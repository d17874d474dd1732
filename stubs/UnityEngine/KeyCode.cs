// Stand-in for UnityEngine.KeyCode (Unity 4.x): only the key the scripts name, with Unity's value.
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}
}
