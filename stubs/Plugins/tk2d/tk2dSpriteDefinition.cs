// Stand-in for 2D Toolkit's tk2dSpriteDefinition: one sprite of a collection, with its geometry
// and its place in the atlas.
using UnityEngine;

public class tk2dSpriteDefinition
{
	public enum FlipMode
	{
		None
	}

	public string name;
	public Vector3[] positions;
	public Vector2[] uvs;
	public Vector2 texelSize;
	public Vector3[] untrimmedBoundsData;
	public FlipMode flipped;
}
