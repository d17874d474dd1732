// Stand-in for UnityEngine.GUI (Unity 4.x): immediate-mode drawing; nothing is drawn here.
namespace UnityEngine
{
	public class GUI
	{
		public static void Label(Rect position, string text)
		{
		}
	}
}
