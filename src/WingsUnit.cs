/*
 * An air enemy unit whose Init and Move only defer to the base class. It supplies an air explosion
 * sound, a light engine sound, bomber parts, one of two explosion effects chosen at random, and an
 * air hit effect. Each effect PlayEffect returns is placed at the unit with z lowered by 0.5, and
 * a null result is skipped.
 */
using System;
using UnityEngine;

internal class WingsUnit : EnemyUnit {
    public WingsUnit() {}

    public override void Init(SubWave subwave, EnemyType _type, BSpline _spline) {
        base.Init(subwave, _type, _spline);
    }

    protected override void Move() {
        base.Move();
    }

    protected override void ExplodeSound() {
        GameService.instance.soundManager.PlaySound("explode_unit_air");
    }

    protected override void PlayEngineSound() {
        GameService.instance.soundManager.PlaySound("unit_tank_light_engine");
    }

    protected override void ExplodeEffect() {
        GameObject debris = GameService.instance.effectManager.PlayEffect("parts_bomber");
        if (debris != null) {
            debris.transform.position = cachedTransform.position + new Vector3(0.0f, 0.0f, -0.5f);
        }
        // The integer Range(0, 2) returns 0 or 1, so each explosion variant is equally likely.
        string name = UnityEngine.Random.Range(0, 2) != 0 ? "exploding_technics_2" : "exploding_technics_1";
        GameObject explosion = GameService.instance.effectManager.PlayEffect(name);
        if (explosion == null) {
            return;
        }
        explosion.transform.position = cachedTransform.position + new Vector3(0.0f, 0.0f, -0.5f);
    }

    protected override void HitEffect() {
        GameObject hit = GameService.instance.effectManager.PlayEffect("hit_air");
        // With no hit effect returned, there is nothing to place.
        if (hit == null) {
            return;
        }
        hit.transform.position = cachedTransform.position + new Vector3(0.0f, 0.0f, -0.5f);
    }
}
