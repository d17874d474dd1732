// Stand-in for 2D Toolkit's tk2dUIProgressBar: a bar filled to Value, 0..1. It keeps the value and
// draws nothing.
using System;
using UnityEngine;

public class tk2dUIProgressBar : MonoBehaviour
{
	public tk2dClippedSprite clippedSpriteBar;

	[SerializeField]
	private float percent;

	/// <summary>Clamped to 0..1, as in 2D Toolkit.</summary>
	public float Value
	{
		get { return percent; }
		set { percent = Math.Clamp(value, 0f, 1f); }
	}
}
