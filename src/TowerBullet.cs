/*
 * A tower's projectile that flies at an enemy and applies damage on arrival. Init reads power,
 * speed, range, splash and cone size from the upgrade descriptor, picks a random aim point near
 * the enemy, measures the distance to it, faces it, and adds the bought TowersDamage upgrade to
 * damageCoef. Update re-aims at the live goal every frame and advances until the distance is used
 * up. It then resolves the hit in one of three modes, cone, elliptical area or single target, and
 * destroys itself. DamageTarget handles the goal itself, and every hit adds experience to the
 * owning tower.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class TowerBullet : BaseBehaviour {
    public tk2dSprite sprite;
    public float damage;
    public float speed;
    public float distance;
    private float fullDistance;
    public float range;
    public float splashRadius;
    public BaseTower tower;
    public EnemyUnit goal;
    /// <summary>
    /// Random aim offset, reused at impact to centre area damage.
    /// </summary>
    private Vector3 correctPos;
    /// <summary>
    /// When set, non-goal enemies hit in cone or area mode are set on fire.
    /// </summary>
    public bool fireBullet;
    public bool isFireThrower;
    /// <summary>
    /// Cone angle in degrees, converted to radians at impact.
    /// </summary>
    public float coneSize;
    public AttackEffect flyingEffect;
    public AttackEffect landingEffect;
    /// <summary>
    /// Starts at 1 and grows by the purchased percentage: an upgrade value of 25 makes it 1.25.
    /// </summary>
    private float damageCoef = 1f;

    public TowerBullet() {}

    public void Init(BaseTower _tower, EnemyUnit _goal, UpgradeDescriptor descr) {
        goal = _goal;
        tower = _tower;
        damage = descr.bulletPower;
        speed = descr.bulletSpeed;
        range = descr.bulletRange;
        splashRadius = descr.bulletSplashRadius;
        coneSize = descr.coneSize;
        sprite.SetSprite(descr.bulletSpriteName);
        // Each axis is offset by up to half the enemy's radius in either direction.
        correctPos = new Vector3(UnityEngine.Random.Range(-_goal.GetSelfRadius / 2f, _goal.GetSelfRadius / 2f), UnityEngine.Random.Range(-_goal.GetSelfRadius / 2f, _goal.GetSelfRadius / 2f), 0.0f);
        Vector3 targetPos = goal.cachedTransform.position + correctPos;
        Vector3 startPos = cachedTransform.position;
        // Planar distance to the aim point minus the sprite's half-width, so the bullet stops when
        // its front edge arrives. For example, dx 3, dy 4 and extents 0.5 give 4.5. If the result
        // is zero or negative, the hit resolves on the first Update.
        distance = (float)Math.Sqrt(Math.Pow(targetPos.x - startPos.x, 2.0) + Math.Pow(targetPos.y - startPos.y, 2.0)) - renderer.bounds.extents.x;
        fullDistance = distance;
        // Atan only covers -90 to 90 degrees, so 180 is added when the target lies to the left.
        // For dx -1 and dy 1, atan gives -45, which becomes 135. A dx of zero gives ±90.
        float angle = (float)(Math.Atan((targetPos.y - startPos.y) / (targetPos.x - startPos.x)) * 180.0 / Math.PI);
        if (targetPos.x < startPos.x) {
            angle += 180f;
        }
        Quaternion rotation = cachedTransform.rotation;
        rotation.eulerAngles = new Vector3(0.0f, 0.0f, angle);
        cachedTransform.rotation = rotation;
        CastleDescriptor boughtCastleDescriptor = ProfileService.instance.purchasesData.GetBoughtCastleDescriptor(CastleUpgrades.TowersDamage);
        if (boughtCastleDescriptor != null) {
            damageCoef += boughtCastleDescriptor.value / 100f;
        }
        if (flyingEffect == null) {
            return;
        }
        // The looped effect gets the reverse heading (angle + 180) and follows the goal's
        // transform.
        flyingEffect.PlayEffectLooped((int)angle + 180, _goal.cachedTransform);
    }

    /// <summary>
    /// Called only on impact, for the goal. In cone and area modes it replaces the generic damage
    /// for the goal.
    /// </summary>
    private void DamageTarget() {
        if (goal == null) {
            Debug.LogError("bullet target is null");
        } else {
            // An instant kill deals the goal's full health and returns at once, so splash,
            // criticals, status effects and the landing effect are all skipped.
            if (tower.descriptor.killingProbability > 0.0) {
                if (UnityEngine.Random.value < tower.descriptor.killingProbability) {
                    tower.experience += goal.GetDamage(goal.health) / tower.descriptor.expCoefficient;
                    return;
                }
            }
            // The coefficient is computed from the goal's type and then applied to every splash
            // target, whatever their type.
            float hitCoefficient = tower.descriptor.GetHitCoefficient(goal.descriptor.type) * damageCoef;
            List<EnemyUnit> enemyUnitList = new List<EnemyUnit> {
                goal
            };
            // Splash gathers every attacker not in the Lost state whose offset from the goal
            // passes IsInElips with radius splashRadius plus its own radius. The goal is excluded
            // because it is already in the list.
            if (splashRadius > 0.01f) {
                foreach (EnemyUnit attacker in GameService.instance.levelManager.waveManager.attackers) {
                    if (attacker.state == EnemyUnitState.Lost) {
                        continue;
                    }
                    Vector3 position = attacker.cachedTransform.position - goal.cachedTransform.position;
                    float inRadius = splashRadius + attacker.GetSelfRadius;
                    if (attacker != goal && Utils.IsInElips(position, inRadius, 0.7f)) {
                        enemyUnitList.Add(attacker);
                    }
                }
            }
            // Each target takes the full damage, with no falloff, unlike area mode in Update.
            foreach (EnemyUnit target in enemyUnitList) {
                float targetDamage = damage;
                if (tower.descriptor.criticalStrikeProbability > 0.0) {
                    if (UnityEngine.Random.value < tower.descriptor.criticalStrikeProbability) {
                        // A critical multiplies the damage of this target only.
                        targetDamage *= tower.descriptor.criticalStrikeMultiplier;
                    }
                }
                // Experience is the value GetDamage returns divided by the descriptor's
                // expCoefficient.
                tower.experience += target.GetDamage(targetDamage * hitCoefficient) / tower.descriptor.expCoefficient;
                // Slowing applies only to types with a positive slow flag. A probability of
                // exactly 1 skips the roll.
                if (tower.descriptor.GetSlowFlag(target.descriptor.type) > 0.0) {
                    if (tower.descriptor.slow_probability == 1.0) {
                        target.Slow(tower, tower.descriptor.slow, tower.descriptor.slowTime);
                    }
                    else {
                        if (UnityEngine.Random.value < tower.descriptor.slow_probability) {
                            target.Slow(tower, tower.descriptor.slow, tower.descriptor.slowTime);
                        }
                    }
                }
                // Defense and burning apply to every target whenever their values are non-zero.
                if (tower.descriptor.defense != 0.0) {
                    target.Defense(tower, tower.descriptor.defense, tower.descriptor.defenseTime);
                }
                if (tower.descriptor.burnDamagePerSecond != 0.0) {
                    target.Burning(tower, tower.descriptor.burnDamagePerSecond, tower.descriptor.burningTime);
                }
            }
            if (landingEffect == null) {
                return;
            }
            landingEffect.PlayEffectFree();
        }
    }

    private void Update() {
        if (GameService.instance.mode != GameModes.Play) {
            return;
        }
        // The bullet reads the tower's descriptor when it lands, so if the tower is gone the
        // bullet is removed without dealing damage.
        if (tower == null) {
            Destroy(gameObject);
        } else {
            if (distance > 0.0) {
                float step = speed * GameService.GameDeltaTime();
                // The final step is clamped so the bullet never overshoots, and distance ends at
                // exactly 0.
                if (distance < step) {
                    step = distance;
                    distance = 0.0f;
                }
                else {
                    distance -= step;
                }
                // It homes on the goal's current centre, without the aim offset. If the goal is
                // gone, it keeps its last heading.
                if (goal != null) {
                    float angle = (float)(Math.Atan((goal.transform.position.y - transform.position.y) / (goal.transform.position.x - transform.position.x)) * 180.0 / Math.PI);
                    if (goal.transform.position.x < transform.position.x) {
                        angle += 180f;
                    }
                    Quaternion rotation = cachedTransform.rotation;
                    rotation.eulerAngles = new Vector3(0.0f, 0.0f, angle);
                    cachedTransform.rotation = rotation;
                }
                cachedTransform.Translate(step, 0.0f, 0.0f);
            }
            else {
                // The cone starts at the tower, not the bullet, and reaches out to the tower's
                // attack radius. It points at the goal, or at the bullet if the goal is gone. A 60
                // degree size becomes about 1.047 radians.
                if (coneSize > 0.0) {
                    Vector3 towerPos = tower.cachedTransform.position;
                    float attackRadius = tower.descriptor.attackRadius;
                    Vector3 coneDirection = goal != null ? goal.cachedTransform.position - towerPos : cachedTransform.position - towerPos;
                    List<EnemyUnit> enemiesInCone = GameService.instance.levelManager.GetEnemiesInCone(towerPos, attackRadius, coneDirection, coneSize * (float)Math.PI / 180f);
                    foreach (EnemyUnit enemyUnit in enemiesInCone) {
                        // Non-goal enemies take flat damage times their own type coefficient and
                        // damageCoef, with no criticals or status effects.
                        if (enemyUnit == goal) {
                            DamageTarget();
                        }
                        else {
                            float hitCoefficient = tower.descriptor.GetHitCoefficient(enemyUnit.descriptor.type) * damageCoef;
                            tower.experience += enemyUnit.GetDamage(damage * hitCoefficient) / tower.descriptor.expCoefficient;
                            // The fire-kill event is raised only here in cone mode, when the hit
                            // left the unit Lost.
                            if (fireBullet && enemyUnit.state == EnemyUnitState.Lost) {
                                CommonEvents.EnemyKilledByFire.Invoke(enemyUnit);
                            }
                            // The fire effect is created once per unit, only while its fire slot
                            // is empty.
                            if (fireBullet && enemyUnit.fire == null) {
                                enemyUnit.fire = GameService.instance.effectManager.PlayEffect("enemy_in_fire");
                                if (enemyUnit.fire != null) {
                                    enemyUnit.fire.transform.position = enemyUnit.cachedTransform.position + new Vector3(0.0f, 0.0f, -0.5f);
                                }
                            }
                        }
                    }
                }
                else if (range > 0.0) {
                    // The area is centred on the goal plus the aim offset, or on the bullet if the
                    // goal is gone.
                    Vector3 position = goal != null ? goal.cachedTransform.position + correctPos : cachedTransform.position;
                    List<EnemyUnit> enemiesInElips = GameService.instance.levelManager.GetEnemiesInElips(position, range);
                    foreach (EnemyUnit enemyUnit in enemiesInElips) {
                        if (enemyUnit == goal) {
                            DamageTarget();
                        }
                        else {
                            // The offset is a Vector2, so z is ignored in the falloff distance.
                            Vector2 offset = position - enemyUnit.cachedTransform.position;
                            float reach = range + enemyUnit.GetSelfRadius;
                            // Splash falls off linearly with distance: at half of range plus the
                            // enemy's radius, falloff is 0.5.
                            float falloff = 1f - offset.magnitude / reach;
                            float hitCoefficient = tower.descriptor.GetHitCoefficient(enemyUnit.descriptor.type) * damageCoef;
                            tower.experience += enemyUnit.GetDamage(damage * falloff * hitCoefficient) / tower.descriptor.expCoefficient;
                            if (fireBullet && enemyUnit.fire == null) {
                                enemyUnit.fire = GameService.instance.effectManager.PlayEffect("enemy_in_fire");
                                if (enemyUnit.fire != null) {
                                    enemyUnit.fire.transform.position = enemyUnit.cachedTransform.position + new Vector3(0.0f, 0.0f, -0.5f);
                                }
                            }
                        }
                    }
                }
                else if (goal != null) {
                    DamageTarget();
                }
                // The bullet is removed right after resolving, so each mode applies its damage
                // once.
                Destroy(gameObject);
            }
        }
    }
}
