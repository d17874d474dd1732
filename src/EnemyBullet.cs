/*
 * A shell fired by an enemy unit at a tower. Init takes its power, speed and range from the cannon
 * descriptor, attaches an optional flying effect and shifts the shell by a random offset. Update
 * then moves it a bounded step each frame until the remaining distance reaches zero, and shells
 * from walker units grow and shrink along an arc. On arrival it plays an optional landing effect
 * on the goal, damages every tower that GetTowersInElips returns around the landing point, plays
 * the unit's sound and destroys itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class EnemyBullet : BaseBehaviour {
    public tk2dSprite sprite;
    public float damage;
    public float speed;
    public float distance;
    /// <summary>
    /// Starting travel distance, kept so the walker scale curve can be computed from how far the
    /// shell has gone.
    /// </summary>
    private float fullDistance;
    public float range;
    public BaseTower goal;
    public string soundName;
    public bool isWalker;
    public string flyingEffect;
    public string landingEffect;
    private Vector3 correctPos;
    /// <summary>
    /// Seconds after which the landing effect is destroyed.
    /// </summary>
    public float landEffectDelay = 1f;

    public EnemyBullet() {}

    /// <summary>
    /// dist is the distance left to travel, and hitFactor scales bulletPower: a power of 10 with a
    /// factor of 1.5 gives 15 damage per tower hit.
    /// </summary>
    public void Init(BaseTower _goal, EnemyUnit _unit, float dist, EnemyCannonDescriptor descr, float hitFactor) {
        goal = _goal;
        isWalker = _unit is WalkerUnit;
        soundName = GetSoundName(_unit);
        distance = dist;
        fullDistance = dist;
        damage = descr.bulletPower * hitFactor;
        speed = descr.bulletSpeed;
        range = descr.bulletRange;
        // The effect is parented to the shell so it travels with it, and it tracks the goal
        // tower's transform.
        if (flyingEffect != string.Empty) {
            UnityEngine.Object original = Resources.Load(flyingEffect) as GameObject;
            if (original != null) {
                GameObject effect = Instantiate(original) as GameObject;
                effect.transform.parent = transform;
                effect.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                effect.renderer.sortingLayerName = "AirUnitsShadow";
                EffectsController component = effect.GetComponent<EffectsController>();
                component.TargetTransform = goal.transform;
                component.Play();
            }
        }
        if (sprite != null) {
            sprite.SetSprite(descr.bulletName);
        }
        // Each axis gets a random offset within half the tower's radius, so a radius of 2 gives
        // offsets in [-1, 1]. The travel distance is not recomputed after this shift.
        correctPos = new Vector3(UnityEngine.Random.Range(-_goal.GetSelfRadius / 2f, _goal.GetSelfRadius / 2f), UnityEngine.Random.Range(-_goal.GetSelfRadius / 2f, _goal.GetSelfRadius / 2f), 0.0f);
        cachedTransform.Translate(correctPos);
    }

    private void Update() {
        // The shell is frozen outside Play mode; neither flight nor landing happens.
        if (GameService.instance.mode != GameModes.Play) {
            return;
        }
        // The last step is clamped to what remains: with speed 5 and delta 0.1 the step is 0.5,
        // but if only 0.3 remains the shell moves 0.3 and distance becomes exactly 0, which
        // triggers landing on the next frame.
        if (distance > 0.0f) {
            float step = speed * GameService.GameDeltaTime();
            if (distance < step) {
                step = distance;
                distance = 0.0f;
            }
            else {
                distance -= step;
            }
            // Movement is along the shell's own x axis, so its rotation decides the direction.
            cachedTransform.Translate(step, 0.0f, 0.0f);
            if (!isWalker) {
                return;
            }
            // Scale follows a parabola in travelled distance t: -2t²/D² + 2t/D + 0.3. It is 0.3 at
            // launch, peaks at 0.8 at half way, and returns to 0.3 on landing.
            float quadratic = -2f / fullDistance / fullDistance;
            float p0 = -quadratic * fullDistance;
            float travelled = fullDistance - distance;
            float scale = quadratic * travelled * travelled + p0 * travelled + 0.3f;
            cachedTransform.localScale = new Vector3(scale, scale, 1f);
        } else {
            // The landing effect is attached to the goal only if that tower still exists; the
            // damage below is applied either way.
            if (landingEffect != string.Empty) {
                UnityEngine.Object original = Resources.Load(landingEffect) as GameObject;
                if (original != null && goal != null) {
                    GameObject effect = Instantiate(original) as GameObject;
                    effect.transform.parent = goal.transform;
                    effect.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                    effect.renderer.sortingLayerName = "AirUnitsShadow";
                    EffectsController component = effect.GetComponent<EffectsController>();
                    component.Play();
                    component.DestroyWithDelay(landEffectDelay);
                }
            }
            // This is area damage around the landing point, so nearby towers are hit too and the
            // goal takes damage only if it lies inside the range.
            List<BaseTower> inEllips = GameService.instance.levelManager.GetTowersInElips(cachedTransform.position, range);
            foreach (BaseTower baseTower in inEllips) {
                baseTower.GetDamage(damage);
            }
            if (!string.IsNullOrEmpty(soundName)) {
                GameService.instance.soundManager.PlaySound(soundName);
            }
            // Destroying the shell in the same frame means the damage is applied exactly once.
            UnityEngine.Object.Destroy(gameObject);
        }
    }

    /// <summary>
    /// Maps the firing unit's type to a shot sound. Types not listed return an empty name, which
    /// Update skips.
    /// </summary>
    private string GetSoundName(EnemyUnit unit) {
        switch (unit.descriptor.type) {
            case EnemyType.walker: {
                return "fire_unit_grenade";
            }
            case EnemyType.dogwalker:
            case EnemyType.dog:
            case EnemyType.demoman: {
                return "fire_unit_tank_shoot";
            }
            case EnemyType.hulk: {
                return "fire_unit_grenade";
            }
            case EnemyType.phoenix: {
                return "fire_unit_grenade";
            }
            case EnemyType.wings:
            case EnemyType.flyingfat: {
                return "fire_unit_missile";
            }
            default: {
                return string.Empty;
            }
        }
    }
}
