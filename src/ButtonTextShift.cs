/*
 * Moves this object, and an optional icon, by a fixed offset while a linked tk2dButton is held
 * down, and puts them back when it is released.
 */
using UnityEngine;

public class ButtonTextShift : MonoBehaviour
{
	public GameObject Button;
	public Vector3 Shift;

	private tk2dButton _button;
	private Vector3 _startPosition;
	private Vector3 _startIconPosition;
	public GameObject Icon;
	public float DelayUp = 0.3f;
	private float _upDelayTime;
	private bool _upFlag;

	private void Start()
	{
		_button = Button.GetComponent<tk2dButton>();
		_button.ButtonDownEvent += ButtonDown;
		_button.ButtonUpEvent += ButtonUp;
		// Both positions are world positions saved once here, so ButtonUp always returns the
		// object and icon to where they were at Start, even if they moved later.
		_startPosition = gameObject.transform.position;
		if (Icon != null)
		{
			_startIconPosition = Icon.transform.position;
		}
	}


	private void ButtonDown(tk2dButton source)
	{
		gameObject.transform.position = _startPosition + Shift;
		if (Icon != null)
		{
			Icon.transform.position = _startIconPosition + Shift;
		}
	}

	private void ButtonUp(tk2dButton source)
	{
		gameObject.transform.position = _startPosition;
		if (Icon != null)
		{
			Icon.transform.position = _startIconPosition;
		}
	}

}
