/*
 * Shows a one-time hint at the skip-wave button on Level_2. When a wave is ready to end and the
 * tutorial has not started, StartTutorial pauses the game and places a tooltip offset from the
 * button. Either pressing skip-wave or closing the tooltip resumes play and completes it.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization;

[DataContract]
[Serializable]
public class SkipWaveTutorial : BaseTutorial
{
    [NonSerialized]
    private bool started;

    public SkipWaveTutorial(){}

    protected override void Init() 
    {
        base.Init();
        type = TutorialType.SkipWave;
        if (!ProfileService.instance.tutorialData.CheckTutorial(type))
        {
            EventDispatcher.instance.Subscribe(EventTypes.WaveReadyToEnd, WaveReadyToEndHandler);
            EventDispatcher.instance.Subscribe(EventTypes.SkipWaveButtonPressed, SkipWaveButtonPressedHandler);
        }
    }

    protected override void StartTutorial()
    {
        base.StartTutorial();
        started = true;
        GameService.instance.Pause();

        Vector3 notifierTemPos = GameService.instance.screenUIController.skipWaveButton.transform.position;

        tooltip = Instantiate(Resources.Load("ui.tooltip")) as GameObject;
        tooltip.GetComponent<Tooltip>().Open(360, Tooltip.ArrowPos.BottomRight, Tooltip.TextType.SkipWaveTutor, new Vector3(notifierTemPos.x - 152, notifierTemPos.y + 157, notifierTemPos.z), this);
    }

    public void WaveReadyToEndHandler()
    {
        // started keeps later WaveReadyToEnd events from opening a second tooltip.
        if (!started)
            if (ProfileService.instance.currentLevelData.levelType == LevelTypes.Level_2)
            {
                StartTutorial();
            }
    }

    public void SkipWaveButtonPressedHandler()
    {
        if (started)
        {
            GameService.instance.Play();
            Complete();
        }
    }

    public override void CloseTip()
    {
        // Both exits call Play because StartTutorial paused the game; the started check keeps
        // either from running before that.
        if (started)
        {
            GameService.instance.Play();
            Complete();
        }
    }

    protected override void Unsubscribe()
    {
        EventDispatcher.instance.Unsubscribe(EventTypes.WaveReadyToEnd, WaveReadyToEndHandler);
        EventDispatcher.instance.Unsubscribe(EventTypes.SkipWaveButtonPressed, SkipWaveButtonPressedHandler);
        base.Unsubscribe();
    }
}
