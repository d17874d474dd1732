/*
 * A heavy enemy unit with soldier explosion sounds and effects, a heavy engine sound and a soldier
 * hit effect. On attack effect index 1 it also fires every cannon at once, each at the nearest
 * tower within its reach, and restarts that cannon's timer.
 */
using UnityEngine;

internal class HulkUnit : EnemyUnit {
    public HulkUnit() {}

    protected override void ExplodeSound() {
        GameService.instance.soundManager.PlaySound("explode_unit_soldier");
        GameService.instance.soundManager.PlaySound("explode_unit_soldier_bonus0");
    }

    protected override void ExplodeEffect() {
        GameObject partsEffect = GameService.instance.effectManager.PlayEffect("parts_soldier");
        // The parts effect is placed on its own, so it still appears if the explosion effect
        // fails.
        if (partsEffect != null) {
            partsEffect.transform.position = cachedTransform.position + new Vector3(0.0f, 0.0f, -0.5f);
        }

        GameObject explosionEffect = GameService.instance.effectManager.PlayEffect("exploding_soldier");
        if (explosionEffect == null) {
            return;
        }
        explosionEffect.transform.position = cachedTransform.position + new Vector3(0.0f, 0.0f, -0.5f);
    }

    protected override void PlayEngineSound() {
        GameService.instance.soundManager.PlaySound("unit_tank_heavy_engine");
    }

    protected override void HitEffect() {
        GameObject hitEffect = GameService.instance.effectManager.PlayEffect("hit_soldier");
        if (hitEffect == null) {
            return;
        }
        hitEffect.transform.position = cachedTransform.position + new Vector3(0.0f, 0.0f, -0.5f);
    }

    protected override void OnAttackEffect(int index) {
        base.OnAttackEffect(index);
        // Only index 1 triggers the volley; other indices run just the base behaviour.
        if (index != 1) {
            return;
        }
        foreach (EnemyCannon cannon in cannons) {
            // Reach is the cannon's attack radius plus the hulk's own radius, so a radius of 3 and
            // a self radius of 1 search out to 4. A cannon with no tower in reach is skipped.
            BaseTower nearestTower = GameService.instance.levelManager.GetNearestTower(cannon.cachedTransform.position, cannon.descriptor.attackRadius + descriptor.selfRadius);
            if (nearestTower == null) {
                continue;
            }
            // Casting to Vector2 drops z, so the distance passed on is planar.
            Vector2 toTower = (Vector2)(nearestTower.cachedTransform.position - cannon.cachedTransform.position);
            cannon.Shoot(nearestTower, toTower.magnitude, subwave.factorHitPower);
            // The timer is reset after this forced shot.
            cannon.ResetTimer();
        }
    }
}
