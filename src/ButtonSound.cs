/*
 * Plays click and release sounds through the shared sound manager when a tk2dButton on the same
 * object is pressed and released. A custom sound name is used if one is set; an empty name falls
 * back to the manager's default sound.
 */
using UnityEngine;

public class ButtonSound : MonoBehaviour
{
	public string ClickSoundName = string.Empty;

	public string UnClickSoundName = string.Empty;

	private void Start()
	{
		var audioSource = gameObject.GetComponent<AudioSource>();
		if (audioSource != null)
		{
			// Any AudioSource on the button is switched off, so only the sound manager plays sound
			// for it.
			audioSource.enabled = false;

		}


		// A tk2dButton must be on this object, or this line throws in Start.
		gameObject.GetComponent<tk2dButton>().ButtonDownEvent += ButtonDown;
		gameObject.GetComponent<tk2dButton>().ButtonUpEvent += ButtonUp;

	}


	private void ButtonDown(tk2dButton source)
	{
		if (ClickSoundName != string.Empty)
		{
			GameService.instance.soundManager.PlayClickSound(ClickSoundName);
		}
		else
		{
			GameService.instance.soundManager.PlayClickSound();
				
		}


	}

	private void ButtonUp(tk2dButton source)
	{
		if (UnClickSoundName != string.Empty)
		{
			GameService.instance.soundManager.PlayUnClickSound(UnClickSoundName);
		}
		else
		{
			GameService.instance.soundManager.PlayUnClickSound();

		}

	}
}
