/*
 * An enemy unit variant that fills in the EnemyUnit hooks with its own sounds and effects; Init
 * only defers to the base class. An explosion plays ground and truck-bonus sounds, truck parts and
 * one of two explosion effects chosen at random, and a hit shows the ground hit effect. Each
 * effect is placed at the unit's position with z lowered by 0.5.
 */
using System;
using UnityEngine;

internal class HalfwalkerUnit : EnemyUnit {
    public HalfwalkerUnit() {}

    public override void Init(SubWave subwave, EnemyType _type, BSpline _spline) {
        base.Init(subwave, _type, _spline);
    }

    protected override void ExplodeSound() {
        GameService.instance.soundManager.PlaySound("explode_unit_ground");
        GameService.instance.soundManager.PlaySound("explode_unit_truck_bonus");
    }

    protected override void PlayEngineSound() {
        GameService.instance.soundManager.PlaySound("unit_soldier_step");
    }

    protected override void ExplodeEffect() {
        GameObject partsEffect = GameService.instance.effectManager.PlayEffect("parts_truck");
        // A null from PlayEffect is treated as no effect, and placement is skipped.
        if (partsEffect != null) {
            partsEffect.transform.position = cachedTransform.position + new Vector3(0.0f, 0.0f, -0.5f);
        }
        // Range(0, 2) on integers yields 0 or 1, so each explosion variant has an even chance.
        string name = UnityEngine.Random.Range(0, 2) != 0 ? "exploding_technics_2" : "exploding_technics_1";
        GameObject explosionEffect = GameService.instance.effectManager.PlayEffect(name);
        if (explosionEffect == null) {
            return;
        }
        explosionEffect.transform.position = cachedTransform.position + new Vector3(0.0f, 0.0f, -0.5f);
    }

    protected override void HitEffect() {
        GameObject hitEffect = GameService.instance.effectManager.PlayEffect("hit_ground");
        if (hitEffect == null) {
            return;
        }
        hitEffect.transform.position = cachedTransform.position + new Vector3(0.0f, 0.0f, -0.5f);
    }
}
