/*
 * Registers itself with GameService on Awake, and each breakthrough costs lives and flashes an
 * overlay.
 */
using System.Collections;
using Common;
using UnityEngine;


internal class Bastion : BaseBehaviour
{
	public tk2dSprite overlay;
    private void Awake(){
        GameService.instance.bastion = this;
    }


	public void Breakthrough(float damage) {
		GameService.instance.soundManager.PlaySound("lost_life");
		// Damage is truncated to int, so 2.7 costs 2 lives.
		ProfileService.instance.currentLevelData.lives -= (int)damage;
		// Stops any running blink, and any other coroutine on this object, so the new one starts
		// from alpha 0.
		StopAllCoroutines();
		overlay.color = new Color(1f,1f,1f,0f);
		StartCoroutine(Blink());
	}

	
	/// <summary>
	/// Alpha moves 2 per second of game time: up to 1, down to 0.4, up to 1, down to 0, about 1.6
	/// seconds in all.
	/// </summary>
	private IEnumerator Blink()
	{
		while (overlay.color.a < 1f)
		{
			overlay.color = overlay.color + new Color(0f, 0f, 0f, GameService.GameDeltaTime() * 2f);
			yield return null;
		}
		while (overlay.color.a > 0.4f)
		{
			overlay.color = overlay.color - new Color(0f, 0f, 0f, GameService.GameDeltaTime() * 2f);
			yield return null;
		}
		while (overlay.color.a < 1f)
		{
			overlay.color = overlay.color + new Color(0f, 0f, 0f, GameService.GameDeltaTime() * 2f);
			yield return null;
		}
		while (overlay.color.a > 0f)
		{
			overlay.color = overlay.color - new Color(0f, 0f, 0f, GameService.GameDeltaTime() * 2f);
			yield return null;
		}
	}
}
