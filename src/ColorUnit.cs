/*
 * Holds three area colors and calls ColorTint on inspector edits and at Start.
 */
using UnityEngine;

public class ColorUnit : MonoBehaviour
{
	public Color colorForRedArea;
	public Color colorForGreenArea;
	public Color colorForBlueArea;
	
	void OnValidate () {
		ColorTint();
	}

	void Start ()
	{
		ColorTint();
	}

	
	void ColorTint ()
	{
		//do nothing
	}
}
