using UnityEngine;
using System.Runtime.Serialization;

namespace TowerWars
{
	/// <summary>
	/// This is a simple serializable version of Unity's Vector3.
	/// Use it to store and load an objects state in Unity3d.
	/// </summary>
	[System.Serializable]
	[DataContract]
	public class SerializableVector3
	{
		[DataMember]
		public float x;
		[DataMember]
		public float y;
		[DataMember]
		public float z;


		public SerializableVector3(Vector3 v)
		{
			x = v.x;
			y = v.y;
			z = v.z;
		}

		public Vector3 ToVector3()
		{
			return new Vector3(x, y, z);
		}
	}
}
