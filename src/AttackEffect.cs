/*
 * Loads a particle prefab by name from Resources and spawns it in one of three ways: parented to
 * this object with a direction-based offset and timed removal, parented with no removal scheduled,
 * or unparented at this object's world position with timed removal. Each spawn stops every child
 * particle system, sets its playback speed from the game's time scale, then restarts it. Only the
 * one-shot path remembers its instance, so the next one-shot call can switch off that instance's
 * emission.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackEffect : MonoBehaviour
{
	public string					effectName;
	public List<Vector2>			effectOffset;

	private bool					effectLoaded;
	public bool						onlyForOffsets;
	/// <summary>
	/// Set only by PlayEffect. Its emission is zeroed on the next call, so particles already alive
	/// finish rather than vanish.
	/// </summary>
	private GameObject				prevEffect;

	public void PlayEffect(int direction, Transform targetTransform)
	{
		GameObject prefab = Resources.Load(effectName) as GameObject;
		effectLoaded = (prefab != null);

		if (effectLoaded) {
			if (prevEffect != null) {
				ParticleSystem[] old_psl = prevEffect.GetComponentsInChildren<ParticleSystem> ();
				for (int i = 0; i < old_psl.Length; i++) {
					old_psl [i].emissionRate = 0f;
				}
			}

			GameObject effect = Instantiate (prefab) as GameObject;
			prevEffect = effect;
			effect.transform.parent = transform;
			effect.transform.localPosition = Vector3.zero;
			ParticleSystem[] psl = effect.GetComponentsInChildren<ParticleSystem> ();
			for (int i = 0; i < psl.Length; i++) {
				psl [i].Stop ();
			}

			// Integer division picks an offset slot: 135 gives 3 and 100 gives 2. An index past
			// the list's end keeps the zero local position.
			int offsetIndex = direction / 45;
			if (offsetIndex < effectOffset.Count)

				effect.transform.localPosition = effectOffset [offsetIndex];

			foreach (ParticleSystem ps in psl) {
				ps.startRotation = 0;
				ps.playbackSpeed = GameService.instance.timeManager.timeScale;
				ps.Play (true);
			}
		
			EffectsController efc = effect.GetComponent<EffectsController>();
			if (efc != null)
			{
				efc.SetDeepAndLayer ("AirUnitsShadow", 0);
				efc.TargetTransform = targetTransform;
				// Removal waits for the first system's duration plus its start lifetime, so late
				// particles can die out: 1s plus 0.5s gives 1.5s. This needs at least one particle
				// system.
				StartCoroutine (efc.DestroyDelay (psl [0].duration + psl [0].startLifetime));
			}
			else
			{
				Destroy (effect.gameObject, psl [0].duration + psl [0].startLifetime);
			}
		}
	}

	public void PlayEffectLooped(int direction, Transform targetTransform)
	{
		GameObject prefab = Resources.Load(effectName) as GameObject;
		effectLoaded = (prefab != null);

		if (effectLoaded) {
			// No removal is scheduled and the instance is not remembered, so later calls never
			// stop its emission.
			GameObject effect = Instantiate (prefab) as GameObject;

			effect.transform.parent = transform;
			effect.transform.localPosition = Vector3.zero;
			ParticleSystem[] psl = effect.GetComponentsInChildren<ParticleSystem> ();
			for (int i = 0; i < psl.Length; i++) {
				psl [i].Stop ();
			}

			int offsetIndex = direction / 45;
			if (offsetIndex < effectOffset.Count)

				effect.transform.localPosition = effectOffset [offsetIndex];

			EffectsController efc = effect.GetComponent<EffectsController>();
			if (efc != null)
			{
				efc.TargetTransform = targetTransform;
			}

			foreach (ParticleSystem ps in psl) {
				ps.startRotation = 0;
				ps.playbackSpeed = GameService.instance.timeManager.timeScale;
				ps.renderer.sortingLayerName = "Units";
				ps.Play (true);
			}
		}
	}

	public void PlayEffectFree()
	{
		GameObject prefab = Resources.Load(effectName) as GameObject;
		effectLoaded = (prefab != null);

		if (effectLoaded) {
			GameObject effect = Instantiate (prefab) as GameObject;

			// With no parent, local position equals world position, so the effect stays at the
			// spawn point and can outlive this object.
			effect.transform.localPosition = transform.position;
			ParticleSystem[] psl = effect.GetComponentsInChildren<ParticleSystem> ();
			for (int i = 0; i < psl.Length; i++) {
				psl [i].Stop ();
			}

			foreach (ParticleSystem ps in psl) {
				ps.playbackSpeed = GameService.instance.timeManager.timeScale;
				ps.renderer.sortingLayerName = "Units";
				ps.Play (true);
			}

			EffectsController efc = effect.GetComponent<EffectsController>();
			if (efc != null) {
				efc.DestroyWithDelay (psl[0].duration + psl[0].startLifetime);
			} else {
				Destroy (effect.gameObject, psl[0].duration + psl[0].startLifetime);
			}


		}
	}

	public void DestroyEffect()
	{
		// Destroys the whole object, including any effects parented to it.
		Destroy(gameObject);
	}
}
