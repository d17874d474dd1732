/*
 * Drives a tk2dSpriteAnimator for an isometric unit by joining a state name and a snapped
 * direction into a clip name such as Move45. Directions above 180 reuse the mirrored clip and
 * negate the x scale, so clips are needed only from 0 to 180. Changing State restarts the clip,
 * while changing Angle keeps the proportional frame position. The playback rate is the clip fps
 * times the global time scale times animSpeedCoef, and the GameModeChanged and SpeedChanged events
 * pause the animator or reapply that rate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IsometricAnimation : MonoBehaviour {
	#region PublicFields
	/// <summary>
	/// Indexed by (int)StateType, so Lost plays the fourth name; an empty entry means that state
	/// has no animation and ApplyNewAnimation skips it.
	/// </summary>
	public List<string> AnimationNames = new List<string>() {
		"Idle",
		"Move",
		"Attack",
		"Death"
	};
	/// <summary>
	/// Only 0 to 180 are listed; Awake appends the mirrored values, so this default becomes 0, 45,
	/// 90, 135, 180, 225, 270, 315.
	/// </summary>
	public List<int> Directions = new List<int>() {
		0,
		45,
		90,
		135,
		180
	};
	#endregion

	#region PublicProperties
	public enum StateType {
		Idle,
		Move,
		Attack,
		Lost
	}

	public float Speedup {
		set {
			if (_anim.CurrentClip == null) {
				return;
			}
			// Example: a 12 fps clip with time scale 2 and coefficient 1 plays at 24 fps.
			_anim.ClipFps = _anim.CurrentClip.fps * value;
		}
	}
	
	public StateType State {
		get {
			return _unitState;
		}
		set {
			if (_unitState == value) {
				return;
			}
			_unitState = value;
			ApplyNewAnimation(true);
		}
	}

	public int Angle {
		set {
			// The angle is shifted by 90 before snapping, so a value of 0 selects direction 90.
			int direction = GetDirectionFromAngle(value + 90);
			if (_dirrectiton == direction) {
				return;
			}
			_dirrectiton = direction;
			ApplyNewAnimation(false);
		}
	}
	#endregion

	#region Public Methods
	public float GetTimeToAnimationEnd() {
		tk2dSpriteAnimationClip clip = _anim.CurrentClip;
		if (clip == null) {
			return 0.0f;
		}
		// Example: 10 frames, current frame 4 and ClipFps 12 give 5 / 12, about 0.42 seconds.
		return (clip.frames.Length - 1 - _anim.CurrentFrame) / _anim.ClipFps;
	}

	private int GetMirroredDirection(int direction) {
		if (direction == 0 || direction == 180) {
			return direction;
		}
		return 360 - direction;
	}
	#endregion

	#region PivateMethods
	private void ApplyNewAnimation(bool startFromBegining) {
		if (AnimationNames[(int)_unitState] == string.Empty) {
			return;
		}
		// Example: direction 225 plays the 135 clip, and the x scale is negated only when the
		// current world flip disagrees with the needed one.
		bool inverse = _dirrectiton > 180;
		int animationDirection = !inverse ? _dirrectiton : GetMirroredDirection(_dirrectiton);
		tk2dSpriteAnimationClip lastClip = _anim.CurrentClip;

		bool flipped = transform.lossyScale.x < 0.0f;
		if (inverse != flipped) {
			Vector3 scale = transform.localScale;
			transform.localScale = new Vector3(-1.0f * scale.x, scale.y, scale.z);
		}
		bool paused = false;
		int lastPlayFrame = 0;
        if (lastClip != null)
        {
            lastPlayFrame = _anim.CurrentFrame;
            paused = _anim.Paused;
        }
		string name = AnimationNames[(int)_unitState] + animationDirection;
		_anim.Play(name);
        // The speed is applied now and once more one frame later through the coroutine.
        StartCoroutine(DelayedFpsChange());
        SpeedChangedHandler();
		_anim.Paused = paused;

		if (!startFromBegining && lastClip != null) {
			tk2dSpriteAnimationClip newClip = _anim.CurrentClip;
			// Integer scaling keeps the relative position: frame 3 of an 8-frame clip becomes 3 *
			// 12 / 8 = 4 in a 12-frame clip.
			int newFrame = lastPlayFrame * newClip.frames.Length / lastClip.frames.Length;
			_anim.PlayFromFrame(newFrame);
		}
	}
	IEnumerator DelayedFpsChange() {
		yield return null;
		SpeedChangedHandler();
	}

	public void Replay() {
		_anim.PlayFromFrame(0);
	}

	private int GetDirectionFromAngle(int deegree) {
		int direction = Directions[0];
		int distance = System.Math.Abs(direction - deegree);
		for (int i = 1; i < Directions.Count; i++) {
			int newDirection = Directions[i];
			int newDistance = System.Math.Abs(newDirection - deegree);
			if (newDistance < distance) {
				distance = newDistance;
				direction = newDirection;
			}
		}

		//Специальный случай - анимации из 3х частей, нужна обработка старта и конца анимации
		if (Directions[0] == 0 && 360 - deegree < distance) {
			direction = 0;
		}
		return direction;
	}
	#endregion

	#region MonoBehaviour
	void Awake() {
		_anim = GetComponent<tk2dSpriteAnimator>();
		_unitState = AnimationNames[0] != string.Empty ? StateType.Idle : StateType.Move;
		
		// imax is fixed before the loop, so appended mirrored values are not mirrored again.
		for (int i = 0, imax = Directions.Count; i < imax; i++) {
			if (Directions[i] != 0 && Directions[i] != 180) {
				Directions.Add(GetMirroredDirection(Directions[i]));
			}
		}
		Directions.Sort();
	}

	void Start() {
		ApplyNewAnimation(true);
		EventDispatcher.instance.Subscribe(EventTypes.GameModeChanged, GameModeChangedHandler);
		EventDispatcher.instance.Subscribe(EventTypes.SpeedChanged, SpeedChangedHandler);
	}

	void OnDestroy() {
		EventDispatcher.instance.Unsubscribe(EventTypes.GameModeChanged, GameModeChangedHandler);
		EventDispatcher.instance.Unsubscribe(EventTypes.SpeedChanged, SpeedChangedHandler);
	}

	private void GameModeChangedHandler() {
		if (_anim.CurrentClip == null) {
			return;
		}
		_anim.Paused = GameService.instance.mode != GameModes.Play;
	}

	private void SpeedChangedHandler() {
		Speedup = GameService.instance.timeManager.timeScale * animSpeedCoef;
	}

	public float animSpeedCoef {
		get {
			return _animSpeedCoef;
		}
		set {
			_animSpeedCoef = value;
			Speedup = GameService.instance.timeManager.timeScale * animSpeedCoef;
		}
	}
	#endregion

	#region Private Fields
	tk2dSpriteAnimator _anim;
	public int _dirrectiton = 0;
	StateType _unitState;
	public float _animSpeedCoef = 1.0f;
	#endregion
}
