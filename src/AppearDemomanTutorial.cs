/*
 * Shows a one-time introduction to the demoman enemy. Once Init has subscribed, the first
 * NewEnemyAppear event carrying that type pauses the game and opens a tooltip. Closing the tooltip
 * completes the tutorial and resumes play. The started flag links the event handler, StartTutorial
 * and CloseTip, and it is set before the pause.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using UnityEngine;
using Parse;

[DataContract]
[Serializable]
public class AppearDemomanTutorial : BaseTutorial
{
    [NonSerialized]
    private bool started = false;
    
    protected override void Init()
    {
        base.Init();
        type = TutorialType.AppearDemoman;
        // The handler is subscribed only when CheckTutorial returns false for AppearDemoman.
        if (!ProfileService.instance.tutorialData.CheckTutorial(type))
        {
            EventDispatcher.instance.Subscribe(EventTypes.NewEnemyAppear, NewEnemyAppearHandler);
        }
    }
    
    public override void CloseTip()
    {
        Debug.Log("CloseTip");
        // This guard keeps Complete and Play from running unless StartTutorial has already paused
        // the game.
        if (started)
        {
            Debug.Log("Complete");
            base.Complete();
            GameService.instance.Play();
        }
    }
    
    private void LevelWasLoadedHandler()
    {
        StartTutorial();
    }
    
    private void NewEnemyAppearHandler(object enemyType)
    {
        if (!started)
        {
            if ((int)enemyType == (int)EnemyType.demoman)
            {
                StartTutorial();
            }    
        }
    }
    
    protected override void StartTutorial()
    {
        base.StartTutorial();
        started = true;
        
        GameService.instance.Pause();
        var position = GameService.instance.screenUIController.transform.position;
        
        tooltip = Instantiate(Resources.Load("ui.tooltip")) as GameObject;
        // The anchor is offset from the screen UI controller's position; with that position at
        // (500, 300, 0), the tooltip opens at (260, 430, 0) with its arrow at the bottom left.
        tooltip.GetComponent<Tooltip>().Open
        (
            360,
            Tooltip.ArrowPos.BottomLeft,
            Tooltip.TextType.AppearDemoman,
            new Vector3
            (
                position.x - 240, 
                position.y + 130, 
                position.z
            ),
            this
        );
    }
    
    protected override void Unsubscribe()
    {
        base.Unsubscribe();
        EventDispatcher.instance.Unsubscribe(EventTypes.NewEnemyAppear, NewEnemyAppearHandler);
    }
}
