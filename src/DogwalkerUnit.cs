/*
 * Soldier enemy that inherits Init and Move unchanged and overrides only its sounds and effects.
 */
using UnityEngine;

internal class DogwalkerUnit : EnemyUnit
{
    #region Utilities

	protected override void ExplodeSound()
	{
		// Destruction plays two sounds together, a soldier explosion and a bonus sound.
		GameService.instance.soundManager.PlaySound("explode_unit_soldier");
		GameService.instance.soundManager.PlaySound("explode_unit_soldier_bonus0");

	}

	protected override void ExplodeEffect() {
		// Debris and explosion are fixed soldier effects with no random variant; each is offset
		// 0.5 toward negative z when returned.
		GameObject parts = GameService.instance.effectManager.PlayEffect ("parts_soldier");
		if (parts != null) {
			parts.transform.position = cachedTransform.position + new Vector3(0f, 0f, -0.5f);
		}
		GameObject exploding = GameService.instance.effectManager.PlayEffect ("exploding_soldier");
		if (exploding != null) {
			exploding.transform.position = cachedTransform.position + new Vector3(0f, 0f, -0.5f);
		}		
	}
	protected override void PlayEngineSound()
	{
		GameService.instance.soundManager.PlaySound("unit_soldier_step");
	}

	protected override void HitEffect() {
		GameObject hit = GameService.instance.effectManager.PlayEffect ("hit_soldier");
		if (hit != null) {
			hit.transform.position = cachedTransform.position + new Vector3(0f, 0f, -0.5f);
		}
	}

    #endregion Utilities
}
