/*
 * Stores an int only as its value XORed with a per-instance key, and Value applies the XOR again
 * to read or store it.
 */
using System;
using System.Runtime.Serialization;

namespace Common.XorMembers
{
	[DataContract, Serializable]
	public class XorInt
	{
		[DataMember] private int _internal;
		[DataMember] private int _xor;

		public XorInt(int initial, int xor = 20203)
		{
			this._xor = xor;
			Value = initial;
		}

		public int Value
		{
			get { return _internal ^ _xor; }
			set { _internal = value ^ _xor; }
		}
	}
}
