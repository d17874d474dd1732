// Stand-in for 2D Toolkit's tk2dUIScrollbar: a slider whose Value is 0..1. It keeps the value,
// reads no input and draws nothing.
using System;
using UnityEngine;

public class tk2dUIScrollbar : MonoBehaviour
{
	[SerializeField]
	private float _value;

	/// <summary>Clamped to 0..1, as in 2D Toolkit.</summary>
	public float Value
	{
		get { return _value; }
		set { _value = Math.Clamp(value, 0f, 1f); }
	}
}
