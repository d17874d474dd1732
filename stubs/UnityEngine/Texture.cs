// Stand-in for UnityEngine.Texture (Unity 4.x): only its size; there are no pixels.
namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
}
