/*
 * Pauses and resumes a set of sprite animators when the game mode changes, and scales their clip
 * frame rates with game speed. Start snapshots each animator's playing state and base frame rate
 * into lists indexed like animators, subscribes to both events and applies the current speed;
 * OnDestroy removes both subscriptions.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class AnimatorsController : MonoBehaviour
{
    public List<tk2dSpriteAnimator> animators;
    /// <summary>
    /// Modes in which the animators run; switching to any other mode pauses them.
    /// </summary>
    public List<GameModes> enableGameModes = new List<GameModes> { GameModes.Play};
    private bool[] isAnimatorsPlaying;
    private List<float> defaultFPS;



    private void Start()
    {
        EventDispatcher.instance.Subscribe(EventTypes.GameModeChanged,GameModeChangedHandler);
        // Sized once here; both parallel lists must stay as long as animators.
        isAnimatorsPlaying = new bool[animators.Count];
        for (int i = 0; i < animators.Count; i++)
        {
            isAnimatorsPlaying[i] = animators[i].Playing;
        }
        defaultFPS = new List<float>();
        foreach (var animator in animators)
        {
            defaultFPS.Add(animator.ClipFps);
        }
        EventDispatcher.instance.Subscribe(EventTypes.SpeedChanged,SpeedChangedHandler);
        // Applied once now so the current time scale takes effect without waiting for a change
        // event.
        SpeedChangedHandler();

    }

    private void GameModeChangedHandler()
    {
        if (enableGameModes.Contains(GameService.instance.mode)){
            
            for (int i = 0; i < animators.Count; i++)
            {
                if (isAnimatorsPlaying[i])
                {
                    animators[i].Resume();
                }
            }

        } else
        {
            for (int i = 0; i < animators.Count; i++)
            {
                // Snapshot taken before pausing, so only animators that were playing get resumed
                // when an enabled mode returns.
                isAnimatorsPlaying[i] = animators[i].Playing;
                animators[i].Pause();
            }
        }
    }

	public void Pause()
    {
        for (int i = 0; i < animators.Count; i++)
        {
            animators[i].Pause();
        }
    }

    public void Resume()
    {
        for (int i = 0; i < animators.Count; i++)
        {
            if (animators[i].Paused)
                animators[i].Resume();
        }
    }

    private void SpeedChangedHandler()
    {
        for (int i = 0; i < animators.Count; i++)
        {
            // Scaled from the base rate taken in Start, not the current rate, so repeated changes
            // don't compound; e.g. base 12 fps at time scale 2 gives 24.
            animators[i].ClipFps = (defaultFPS[i] * GameService.instance.timeManager.timeScale);
        }
    }

    public void OnDestroy()
    {
        EventDispatcher.instance.Unsubscribe(EventTypes.GameModeChanged, GameModeChangedHandler);
        EventDispatcher.instance.Unsubscribe(EventTypes.SpeedChanged, SpeedChangedHandler);
    }
}
