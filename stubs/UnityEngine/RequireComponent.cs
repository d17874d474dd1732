// Stand-in for UnityEngine.RequireComponent (Unity 4.x): in the editor it adds the named component
// beside the script; nothing reads it here.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type t)
		{
		}
	}
}
