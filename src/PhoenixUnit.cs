/*
 * An enemy unit with soldier explosion sounds, parts and explosion effects, a heavy engine sound
 * and a soldier hit effect. Each effect that PlayEffect returns is placed at the unit with z
 * lowered by 0.5, and a null result is skipped. A missing explosion effect does not prevent the
 * parts effect from being placed.
 */
using UnityEngine;

internal class PhoenixUnit : EnemyUnit {
    public PhoenixUnit() {}

    protected override void ExplodeSound() {
        GameService.instance.soundManager.PlaySound("explode_unit_soldier");
        GameService.instance.soundManager.PlaySound("explode_unit_soldier_bonus0");
    }

    protected override void ExplodeEffect() {
        GameObject debris = GameService.instance.effectManager.PlayEffect("parts_soldier");
        if (debris != null) {
            debris.transform.position = cachedTransform.position + new Vector3(0.0f, 0.0f, -0.5f);
        }

        GameObject explosion = GameService.instance.effectManager.PlayEffect("exploding_soldier");
        if (explosion == null) {
            return;
        }
        explosion.transform.position = cachedTransform.position + new Vector3(0.0f, 0.0f, -0.5f);
    }

    protected override void PlayEngineSound() {
        GameService.instance.soundManager.PlaySound("unit_tank_heavy_engine");
    }

    protected override void HitEffect() {
        GameObject hit = GameService.instance.effectManager.PlayEffect("hit_soldier");
        if (hit == null) {
            return;
        }
        hit.transform.position = cachedTransform.position + new Vector3(0.0f, 0.0f, -0.5f);
    }
}
