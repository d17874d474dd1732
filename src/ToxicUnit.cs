/*
 * An enemy unit variant that fills in the EnemyUnit hooks with ground explosion and footstep
 * sounds, troop-carrier parts, one of two explosion effects chosen at random, and a ground hit
 * effect; Init only defers to the base class. Each effect PlayEffect returns is placed at the unit
 * with z lowered by 0.5, and a null result is skipped.
 */
using System;
using UnityEngine;

internal class ToxicUnit : EnemyUnit {
    public ToxicUnit() {}

    public override void Init(SubWave subwave, EnemyType _type, BSpline _spline) {
        base.Init(subwave, _type, _spline);
    }

    protected override void ExplodeSound() {
        GameService.instance.soundManager.PlaySound("explode_unit_ground");
    }

    protected override void PlayEngineSound() {
        GameService.instance.soundManager.PlaySound("unit_soldier_step");
    }

    protected override void ExplodeEffect() {
        GameObject debris = GameService.instance.effectManager.PlayEffect("parts_troopcarrier");
        if (debris != null) {
            debris.transform.position = cachedTransform.position + new Vector3(0.0f, 0.0f, -0.5f);
        }
        // The integer Range(0, 2) returns 0 or 1, giving each explosion an even chance.
        string name = UnityEngine.Random.Range(0, 2) != 0 ? "exploding_technics_2" : "exploding_technics_1";
        GameObject explosion = GameService.instance.effectManager.PlayEffect(name);
        if (explosion == null) {
            return;
        }
        explosion.transform.position = cachedTransform.position + new Vector3(0.0f, 0.0f, -0.5f);
    }

    protected override void HitEffect() {
        GameObject hit = GameService.instance.effectManager.PlayEffect("hit_ground");
        if (hit == null) {
            return;
        }
        hit.transform.position = cachedTransform.position + new Vector3(0.0f, 0.0f, -0.5f);
    }
}
