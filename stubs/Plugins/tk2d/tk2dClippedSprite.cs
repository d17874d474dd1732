// Stand-in for 2D Toolkit's tk2dClippedSprite: a sprite showing only the part of it inside
// ClipRect, in 0..1 of its width and height. It keeps the rectangle and draws nothing.
using UnityEngine;

public class tk2dClippedSprite : tk2dBaseSprite
{
	[field: SerializeField]
	public Rect ClipRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
}
