// Stand-in for UnityEngine.HideInInspector (Unity 4.x): an editor flag; nothing reads it here.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
