// Stand-in for UnityEngine.Color32 (Unity 4.x): RGBA with byte components, as mesh vertex colours.
using System;

namespace UnityEngine
{
	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		// Each component clamped to 0..1 and scaled to 0..255, as Unity converts.
		public static implicit operator Color32(Color c)
		{
			return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
		}

		static byte ToByte(float f)
		{
			return (byte)(Math.Clamp(f, 0f, 1f) * 255f);
		}
	}
}
