// Stand-in for UnityEngine.AudioSource (Unity 4.x): plays nothing; keeps its clip, volume and loop.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }

		public void Play()
		{
		}

		public void PlayOneShot(AudioClip clip)
		{
		}
	}
}
