// Stand-in for UnityEngine.ParticleSystem (Unity 4.x): simulates no particles; keeps its values and
// whether it plays. Once played it counts as playing for duration + startLifetime seconds of game
// time (as a system that does not loop: the emission, then the last particles dying out).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool _playing;
		bool _paused;
		double _started;
		double _pausedAt;

		public float duration { get; set; } = 5f;
		public float startLifetime { get; set; } = 5f;
		public float startRotation { get; set; }
		public float emissionRate { get; set; } = 10f;
		public float playbackSpeed { get; set; } = 1f;

		/// <summary>No particles are simulated.</summary>
		public int particleCount
		{
			get { return 0; }
		}

		public bool isPlaying
		{
			get { return _playing && !_paused && Time.timeD - _started < duration + startLifetime; }
		}

		public void Play()
		{
			Play(true);
		}

		/// <summary>Resumes a paused system; starts one that is not playing; leaves a playing one as it is.</summary>
		public void Play(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				if (ps._paused)
					ps._started += Time.timeD - ps._pausedAt;
				else if (!ps.isPlaying)
					ps._started = Time.timeD;
				ps._playing = true;
				ps._paused = false;
			}
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps._playing = false;
				ps._paused = false;
			}
		}

		public void Pause()
		{
			foreach (ParticleSystem ps in Systems(true))
			{
				if (ps.isPlaying)
				{
					ps._paused = true;
					ps._pausedAt = Time.timeD;
				}
			}
		}

		/// <summary>There are no particles to remove.</summary>
		public void Clear()
		{
		}

		ParticleSystem[] Systems(bool withChildren)
		{
			return withChildren && gameObject.activeInHierarchy ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
		}
	}
}
