// Stand-in for 2D Toolkit's tk2dSpriteGeomGen: helpers that fill sprite mesh arrays.
using UnityEngine;

public static class tk2dSpriteGeomGen
{
	/// <summary>Writes colour c into numVertices entries of dest from offset, premultiplied by alpha when asked.</summary>
	public static void SetSpriteColors(Color32[] dest, int offset, int numVertices, Color c, bool premulAlpha)
	{
		if (premulAlpha)
			c = new Color(c.r * c.a, c.g * c.a, c.b * c.a, c.a);
		Color32 c32 = c;
		for (int i = 0; i < numVertices; i++)
			dest[offset + i] = c32;
	}
}
