/*
 * An enemy unit with soldier explosion sounds, parts and explosion effects, footstep sounds and a
 * soldier hit effect. Its shells are also treated differently: EnemyBullet checks for this type
 * and scales them along an arc in flight. Effects are placed at the unit with z lowered by 0.5,
 * and a null effect is skipped.
 */
using UnityEngine;

internal class WalkerUnit : EnemyUnit {
    public WalkerUnit() {}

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
        GameService.instance.soundManager.PlaySound("unit_soldier_step");
    }

    protected override void HitEffect() {
        GameObject hit = GameService.instance.effectManager.PlayEffect("hit_soldier");
        if (hit == null) {
            return;
        }
        hit.transform.position = cachedTransform.position + new Vector3(0.0f, 0.0f, -0.5f);
    }
}
