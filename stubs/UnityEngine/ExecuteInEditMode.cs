// Stand-in for UnityEngine.ExecuteInEditMode (Unity 4.x): an editor flag; nothing reads it here.
using System;

namespace UnityEngine
{
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
