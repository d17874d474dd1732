// Stand-in for 2D Toolkit's tk2dSlicedSprite: a sprite stretched to dimensions with fixed borders.
// It keeps the borders and dimensions and draws nothing: Build makes no mesh here, and only a
// subclass's Build fills the mesh arrays.
using UnityEngine;

public class tk2dSlicedSprite : tk2dBaseSprite
{
	// Border widths as fractions of the sprite.
	public float borderTop = 0.2f;
	public float borderBottom = 0.2f;
	public float borderLeft = 0.2f;
	public float borderRight = 0.2f;

	[field: SerializeField]
	public Vector2 dimensions { get; set; } = new Vector2(50f, 50f);

	protected Vector3[] meshVertices;
	protected Vector3[] meshNormals;
	protected Vector4[] meshTangents;
	protected Vector2[] meshUvs;
	protected Color32[] meshColors;
	protected int[] meshIndices;

	public virtual void Build()
	{
	}
}
