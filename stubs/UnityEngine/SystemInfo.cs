// Stand-in for UnityEngine.SystemInfo (Unity 4.x): facts about the device.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public sealed class SystemInfo
	{
		/// <summary>Stable for this machine: the SHA-1 of its name, as 40 hex digits.</summary>
		public static string deviceUniqueIdentifier
		{
			get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
		}
	}
}
