// Stand-in for 2D Toolkit's tk2dUIScrollableArea: an area that scrolls contentContainer. It keeps
// the content length, reads no input and draws nothing.
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
	public GameObject contentContainer;

	[field: SerializeField]
	public float ContentLength { get; set; }

	/// <summary>
	/// 2D Toolkit measures the drawn bounds of the content; nothing is drawn here, so the content
	/// measures 0.
	/// </summary>
	public float MeasureContentLength()
	{
		return 0f;
	}
}
