// Stand-in for UnityEngine.AndroidJavaObject (Unity 4.x): a Java object reached through JNI. There
// is no Android and no Java VM here, so making or calling one throws.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		protected AndroidJavaObject()
		{
			throw NoJava();
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			throw NoJava();
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			throw NoJava();
		}

		internal static Exception NoJava()
		{
			return new InvalidOperationException("there is no Java VM here (not Android)");
		}
	}
}
