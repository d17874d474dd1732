/*
 * Air enemy that keeps the base Init and Move and only replaces the sounds and effects played for
 * engine noise, hits and destruction.
 */
using System;
using UnityEngine;

internal class CrowsUnit : EnemyUnit
{
    public override void  Init(SubWave subwave, EnemyType _type, BSpline _spline)
    {
        base.Init(subwave, _type, _spline);       
    }
    #region Commands
	protected override void Move()
	{
		base.Move();
	}

    #endregion Commands
    #region Utilities

	protected override void ExplodeSound()
	{
		GameService.instance.soundManager.PlaySound("explode_unit_air");

	}

	protected override void PlayEngineSound()
	{
		GameService.instance.soundManager.PlaySound("unit_aircraft_engine");
	}

	protected override void ExplodeEffect() {
		// PlayEffect may return null, and then that effect is not positioned; returned effects sit
		// 0.5 toward negative z from the unit.
		GameObject parts = GameService.instance.effectManager.PlayEffect ("parts_fighter");
		if (parts != null) {
			parts.transform.position = cachedTransform.position + new Vector3(0f, 0f, -0.5f);
		}
		// Random.Range with ints excludes the upper bound, so each explosion variant is picked
		// half the time.
		string expl = UnityEngine.Random.Range(0, 2) == 0 ? "exploding_technics_1" : "exploding_technics_2";
		GameObject exploding = GameService.instance.effectManager.PlayEffect (expl);
		if (exploding != null) {
			exploding.transform.position = cachedTransform.position + new Vector3(0f, 0f, -0.5f);
		}		
	}

	protected override void HitEffect() {
		GameObject hit = GameService.instance.effectManager.PlayEffect ("hit_air");
		if (hit != null) {
			hit.transform.position = cachedTransform.position + new Vector3(0f, 0f, -0.5f);
		}
	}

    #endregion Utilities
}
