using System;
using UnityEngine;

/// <summary>
/// Air unit: air explosion and hit effects, light engine sound.
/// </summary>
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
        GameObject obj1 = GameService.instance.effectManager.PlayEffect("parts_bomber");
        if (obj1 != null) {
            obj1.transform.position = cachedTransform.position + new Vector3(0.0f, 0.0f, -0.5f);
        }
        // Picks one of two explosion variants at even odds.
        string name = UnityEngine.Random.Range(0, 2) != 0 ? "exploding_technics_2" : "exploding_technics_1";
        GameObject obj2 = GameService.instance.effectManager.PlayEffect(name);
        if (obj2 == null) {
            return;
        }
        obj2.transform.position = cachedTransform.position + new Vector3(0.0f, 0.0f, -0.5f);
    }

    protected override void HitEffect() {
        GameObject obj = GameService.instance.effectManager.PlayEffect("hit_air");
        if (obj == null) {
            return;
        }
        obj.transform.position = cachedTransform.position + new Vector3(0.0f, 0.0f, -0.5f);
    }
}
