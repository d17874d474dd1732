// Stand-in for UnityEngine.MeshRenderer (Unity 4.x): the renderer of a mesh; draws nothing.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
