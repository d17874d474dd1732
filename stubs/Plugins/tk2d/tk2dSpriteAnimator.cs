// Stand-in for 2D Toolkit's tk2dSpriteAnimator: plays clips of its Library by name. It keeps the
// clip, the frame, the rate and the playing and paused states, and advances the frame with scaled
// time; it changes no sprite, as nothing is drawn.
using System;
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	[field: SerializeField]
	public tk2dSpriteAnimation Library { get; set; }

	private tk2dSpriteAnimationClip currentClip;
	private float clipTime;
	private float clipFps;
	private int frame;
	private bool playing;
	private bool paused;

	public tk2dSpriteAnimationClip CurrentClip
	{
		get { return currentClip; }
	}

	public int CurrentFrame
	{
		get { return frame; }
	}

	/// <summary>Frames a second of the current clip; without a clip it stays as it is, and 0 or less means the clip's own rate.</summary>
	public float ClipFps
	{
		get { return clipFps; }
		set
		{
			if (currentClip != null)
				clipFps = value > 0 ? value : currentClip.fps;
		}
	}

	/// <summary>True from Play until a clip played once ends; pausing does not change it.</summary>
	public bool Playing
	{
		get { return playing; }
	}

	public bool Paused
	{
		get { return paused; }
		set { paused = value; }
	}

	/// <summary>Plays the named clip of the Library from its first frame at its own rate, unpaused; an unknown name is logged and changes nothing.</summary>
	public void Play(string name)
	{
		tk2dSpriteAnimationClip clip = Library == null ? null : Array.Find(Library.clips, c => c.name == name);
		if (clip == null)
		{
			Debug.LogWarning("Unable to find clip named '" + name + "' in library");
			return;
		}
		Play(clip, 0);
	}

	/// <summary>Plays the current clip from the given frame at its own rate, unpaused.</summary>
	public void PlayFromFrame(int frame)
	{
		if (currentClip != null)
			Play(currentClip, frame);
	}

	public void Pause()
	{
		paused = true;
	}

	public void Resume()
	{
		paused = false;
	}

	void Play(tk2dSpriteAnimationClip clip, int startFrame)
	{
		currentClip = clip;
		clipFps = clip.fps;
		clipTime = startFrame;
		frame = startFrame;
		playing = true;
		paused = false;
	}

	void LateUpdate()
	{
		if (!playing || paused)
			return;
		clipTime += Time.deltaTime * clipFps;
		int count = currentClip.frames.Length;
		if (currentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop)
		{
			frame = count > 0 ? (int)clipTime % count : 0;
		}
		else if (clipTime >= count)
		{
			// A clip played once stops on its last frame.
			frame = Math.Max(count - 1, 0);
			playing = false;
		}
		else
		{
			frame = (int)clipTime;
		}
	}
}
