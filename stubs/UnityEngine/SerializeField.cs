// Stand-in for UnityEngine.SerializeField (Unity 4.x): marks a non-public field as kept with the
// object, so Object.Instantiate copies it.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
