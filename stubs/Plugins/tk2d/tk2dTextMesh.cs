// Stand-in for 2D Toolkit's tk2dTextMesh: a line of text in a bitmap font. It keeps the text,
// font, colour, scale, wrap width and sorting order, and draws nothing.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	[field: SerializeField]
	public string text { get; set; } = "";

	[field: SerializeField]
	public tk2dFontData font { get; set; }

	[field: SerializeField]
	public Color color { get; set; } = Color.white;

	[field: SerializeField]
	public Vector3 scale { get; set; } = new Vector3(1f, 1f, 1f);

	[field: SerializeField]
	public int wordWrapWidth { get; set; }

	// The text's renderer keeps the order, as in 2D Toolkit.
	public int SortingOrder
	{
		get { return RequireRenderer().sortingOrder; }
		set { RequireRenderer().sortingOrder = value; }
	}

	void Awake()
	{
		RequireRenderer();
	}

	/// <summary>Applies the changes to the mesh; there is no mesh here.</summary>
	public void Commit()
	{
	}

	// 2D Toolkit requires a MeshRenderer beside every text mesh; the stand-in adds it when missing.
	Renderer RequireRenderer()
	{
		return renderer != null ? renderer : gameObject.AddComponent<MeshRenderer>();
	}
}
