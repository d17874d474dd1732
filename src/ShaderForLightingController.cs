/*
 * Pulses a sprite's brightness by giving it its own material copy with the ShaderForLighting
 * shader and running a coroutine that ramps _Brightness up to maxValue and back down to 1. The
 * pulse pauses whenever the current game mode is not in modes, and Stop restores the original
 * material.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class ShaderForLightingController : MonoBehaviour
{
	/// <summary>
	/// This component's own copy of the sprite's material, pulsed by its coroutine.
	/// </summary>
	Material selectMaterial;

	public float brightness = 1;
	public float maxValue = 2;
	public float time = 1;
	private float _threshold = 1;

	public float threshold
	{
		set { _threshold = value; }
		get { return _threshold; }
	}

	public List<GameModes> modes = new List<GameModes>(){GameModes.Play, GameModes.Pause};

	Material oldMaterial = null;
	AnimationClip oldAnim = null;

	void Start()
	{
		selectMaterial = new Material(renderer.sharedMaterial);
		selectMaterial.shader = Shader.Find("ShaderForLighting");
		// threshold reaches the material only here, so later changes to it are not applied.
		selectMaterial.SetFloat("_Threshold", threshold);

		oldMaterial = renderer.sharedMaterial;
		renderer.material = selectMaterial;
		StartCoroutine(FlashCoroutine());
	}

	IEnumerator FlashCoroutine()
	{
		while(true)
		{
			while(brightness < maxValue)
			{
				if(!modes.Contains(GameService.instance.mode))
				{
					yield return null;
					continue;
				}
				
				// Each half of the pulse lasts about time seconds: with maxValue 2 and time 1,
				// brightness rises by 1 per second, going from 1 to 2 in one second.
				brightness += ((maxValue - 1) * Time.deltaTime) / time;
				selectMaterial.SetFloat("_Brightness", brightness);
				yield return null;
			}
			while(brightness > 1)
			{
				if(!modes.Contains(GameService.instance.mode))
				{
					yield return null;
					continue;
				}
				brightness -= ((maxValue - 1) * Time.deltaTime) / time;
				selectMaterial.SetFloat("_Brightness", brightness);
				yield return null;
			}
			yield return null;
		}
	}

	public void Stop()
	{
		// Puts back the original material and destroys the copy before the component removes itself.
		renderer.sharedMaterial = oldMaterial;
		Destroy(selectMaterial);
		Destroy(this);
	}
}
