/*
 * Shows an integer with a prefix and suffix in a text mesh and animates changes over 0.3 seconds.
 */
using System.Collections;
using UnityEngine;

internal class CounterLabel : BaseBehaviour
{
	public tk2dTextMesh textMesh;

	public string before;

	public string after;

	/// <summary>
	/// -1 means no value has been shown yet.
	/// </summary>
	private float curValue = -1f;


	private float timerMax = 0.3f;

	public void Count(int nextValue)
	{
		// The first call on an active object shows the value at once. Later calls cancel a running
		// count and start a new one from the current value.
		if (curValue == -1f && gameObject.active == true)
		{
			curValue = nextValue;
			textMesh.text = before + ((int)curValue).ToString() + after;
		}
		else
		{
			StopAllCoroutines();
			StartCoroutine(CountCoroutine(nextValue));
		}
	}

	private IEnumerator CountCoroutine(int nextValue)
	{
		var timer = timerMax;
		// Rate per second: going from 100 to 250 gives 150 / 0.3 = 500 per second, added in steps
		// of deltaTime each frame.
		var step = (nextValue - curValue) / timerMax;
		while (timer > 0)
		{
			curValue += step * Time.deltaTime;
			textMesh.text = before + ((int)curValue).ToString() + after;
			timer -= Time.deltaTime;
			yield return null;
		}
		// Sets the exact target at the end, since the frame steps may overshoot or fall short.
		curValue = nextValue;
		textMesh.text = before + ((int)curValue).ToString() + after;
	}

	private void OnDestroy()
	{
		StopAllCoroutines();
	}
}
