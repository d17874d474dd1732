/*
 * An EnemyUnit that keeps the base setup and movement and adds sounds and effects: an engine sound
 * on each moving frame, an air explosion sound, airship parts plus one of two explosion effects on
 * death, and a hit effect on surviving hits, each effect offset by -0.5 in z.
 */
using UnityEngine;

internal class FlyingFatUnit : EnemyUnit
{
    public override void Init(SubWave subwave, EnemyType _type, BSpline _spline)
    {
        base.Init(subwave, _type, _spline);
    }

    protected override void Move()
    {
		base.Move();
    }

    protected override void ExplodeSound(){
        GameService.instance.soundManager.PlaySound("explode_unit_air");
    }

	protected override void PlayEngineSound() {
		GameService.instance.soundManager.PlaySound("unit_tank_light_engine");
	}

    protected override void ExplodeEffect(){
        var impactBoomEffect = GameService.instance.effectManager.PlayEffect("parts_airship");
        if (impactBoomEffect != null)
        {
            impactBoomEffect.transform.position = cachedTransform.position + new Vector3(0, 0, -0.5f);
        }
        // Integer Range(0, 2) returns 0 or 1, so each explosion variant is picked about half the
        // time.
        var explodeEffectName = Random.Range(0,2) == 0 ? "exploding_technics_1" : "exploding_technics_2";
        var effect = GameService.instance.effectManager.PlayEffect(explodeEffectName);
        if (effect != null)
        {
            effect.transform.position = cachedTransform.position + new Vector3(0, 0, -0.5f);
        }
    }

    protected override void HitEffect()
    {
            var hitEffect = GameService.instance.effectManager.PlayEffect("hit_air");
            if (hitEffect != null)
            {
                hitEffect.transform.position = cachedTransform.position + new Vector3(0, 0, -0.5f);
            }
    }
}
