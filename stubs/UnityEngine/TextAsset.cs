// Stand-in for UnityEngine.TextAsset (Unity 4.x): a text file loaded with Resources.Load.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset() : this("") { }

		internal TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; private set; }
	}
}
