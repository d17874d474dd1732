// Stand-in for UnityEngine.Shader (Unity 4.x): only a name; there is no rendering.
namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>Every shader is taken as present: a Shader with that name.</summary>
		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}
	}
}
