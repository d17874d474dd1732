using UnityEngine;

/// <summary>
/// Plays the music and the sounds, by name, through two AudioSources of its own: a looping one
/// for the music and one for the sounds. Clips are loaded from Resources by name; a name with no
/// clip plays nothing, but the music name is still kept. The volumes are the profile's options
/// and follow their changes.
/// </summary>
class SoundManager : MonoBehaviour
{
	public string clickSoundName = "button_click";
	public string unClickSoundName = "button_unclick";

	public string currentMusic;

	private AudioSource musicSource;
	private AudioSource soundSource;

	private void Awake()
	{
		// As EffectManager: only the first live instance registers.
		if (GameService.instance.soundManager == null)
		{
			GameService.instance.soundManager = this;
		}

		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.loop = true;
		soundSource = gameObject.AddComponent<AudioSource>();
		ApplyVolumes();

		CommonEvents.MusicVolumeChanged += MusicVolumeChangedHandler;
		CommonEvents.SoundVolumeChanged += SoundVolumeChangedHandler;
		// A loaded or reset profile brings its own options.
		CommonEvents.OnProfileLoaded += ApplyVolumes;
	}

	private void OnDestroy()
	{
		CommonEvents.MusicVolumeChanged -= MusicVolumeChangedHandler;
		CommonEvents.SoundVolumeChanged -= SoundVolumeChangedHandler;
		CommonEvents.OnProfileLoaded -= ApplyVolumes;
	}

	private void ApplyVolumes()
	{
		musicSource.volume = ProfileService.instance.options.musicVolume;
		soundSource.volume = ProfileService.instance.options.soundVolume;
	}

	private void MusicVolumeChangedHandler(float value)
	{
		musicSource.volume = value;
	}

	private void SoundVolumeChangedHandler(float value)
	{
		soundSource.volume = value;
	}

	/// <summary>
	/// Switches to the named music and plays it from the start, even when it is the current one.
	/// </summary>
	public void SetMusic(string name)
	{
		currentMusic = name;
		Debug.Log("music: " + name);
		musicSource.clip = LoadClip(name);
		musicSource.Play();
	}

	public void PlayMusic()
	{
		musicSource.Play();
	}

	public void PlaySound(string name)
	{
		Play(LoadClip(name));
	}

	/// <summary>
	/// Plays the first sound, or the second when the first has no clip.
	/// </summary>
	public void PlaySoundOr(string name, string otherName)
	{
		AudioClip clip = LoadClip(name);
		if (clip == null)
		{
			clip = LoadClip(otherName);
		}
		Play(clip);
	}

	public void PlayClickSound()
	{
		PlaySound(clickSoundName);
	}

	public void PlayClickSound(string name)
	{
		PlaySound(name);
	}

	public void PlayUnClickSound()
	{
		PlaySound(unClickSoundName);
	}

	public void PlayUnClickSound(string name)
	{
		PlaySound(name);
	}

	private void Play(AudioClip clip)
	{
		if (clip != null)
		{
			soundSource.PlayOneShot(clip);
		}
	}

	/// <summary>
	/// An unset name, as a sound field left empty, has no clip.
	/// </summary>
	private AudioClip LoadClip(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		return Resources.Load(name, typeof(AudioClip)) as AudioClip;
	}
}
