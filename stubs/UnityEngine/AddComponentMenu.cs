// Stand-in for UnityEngine.AddComponentMenu (Unity 4.x): an editor menu entry; nothing reads it here.
using System;

namespace UnityEngine
{
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}
}
