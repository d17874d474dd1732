/*
 * Ground enemy sharing base Init; it differs from the demoman only in using light instead of heavy
 * debris on destruction.
 */
using System;
using UnityEngine;



internal class DogUnit : EnemyUnit
{
    public override void Init(SubWave subwave, EnemyType _type, BSpline _spline)
    {

        base.Init(subwave, _type, _spline);
    }

    #region Utilities

	protected override void ExplodeSound()
	{
		GameService.instance.soundManager.PlaySound("explode_unit_ground");

	}

	protected override void PlayEngineSound()
	{
		GameService.instance.soundManager.PlaySound("unit_soldier_step");
	}

	protected override void ExplodeEffect() {
		// Null results from PlayEffect are skipped; returned effects go 0.5 toward negative z from
		// this unit.
		GameObject parts = GameService.instance.effectManager.PlayEffect ("parts_tank_light");
		if (parts != null) {
			parts.transform.position = cachedTransform.position + new Vector3(0f, 0f, -0.5f);
		}
		// Range(0, 2) yields 0 or 1, so both explosion variants are equally likely.
		string expl = UnityEngine.Random.Range(0, 2) == 0 ? "exploding_technics_1" : "exploding_technics_2";
		GameObject exploding = GameService.instance.effectManager.PlayEffect (expl);
		if (exploding != null) {
			exploding.transform.position = cachedTransform.position + new Vector3(0f, 0f, -0.5f);
		}		
	}

	protected override void HitEffect() {
		// The hit effect, when one is returned, is placed 0.5 toward negative z from the unit.
		GameObject hit = GameService.instance.effectManager.PlayEffect ("hit_ground");
		if (hit != null) {
			hit.transform.position = cachedTransform.position + new Vector3(0f, 0f, -0.5f);
		}
	}

    #endregion Utilities
}
