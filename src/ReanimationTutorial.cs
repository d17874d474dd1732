/*
 * Runs a one-time tutorial that points to the reanimation control after a tower dies. Init
 * subscribes to three events only while the profile has not marked this tutorial. The first tower
 * death on any level other than Level_1 records that tower, pauses the game and shows a tooltip
 * near the scene object named 1.RessurectionButton. Pressing that button replaces the tooltip with
 * one above the dead tower, and using reanimation completes the tutorial and resumes play.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization;

[DataContract]
[Serializable]
public class ReanimationTutorial : BaseTutorial
{
    [NonSerialized]
    private bool started;

    [NonSerialized]
    private BaseTower tower = null;

    public ReanimationTutorial() {}

    protected override void Init() 
    {
        base.Init();
        type = TutorialType.Reanimation;
        if (!ProfileService.instance.tutorialData.CheckTutorial(type))
        {
            EventDispatcher.instance.Subscribe(EventTypes.TowerDeath, TowerDeathHandler);
            EventDispatcher.instance.Subscribe(EventTypes.ReanimationButtonPressed, ReanimationButtonPressedHandler);
            EventDispatcher.instance.Subscribe(EventTypes.ReanimationUsed, ReanimationUsedHandler);
        }
    }

    private void TowerDeathHandler(System.Object _object)
    {
        // started stops a second tower death from restarting the tutorial and replacing the
        // recorded tower.
        if (!started)
            if (ProfileService.instance.currentLevelData.levelType != LevelTypes.Level_1)
            {
                tower = (_object as BaseTower);
                StartTutorial();
            }
    }

    private void ReanimationUsedHandler()
    {
        if (started)
        {
            Debug.Log("Complete");
            this.Complete();
            // Play undoes the Pause from StartTutorial.
            GameService.instance.Play();
        }
    }

    private void ReanimationButtonPressedHandler()
    {
        if (started)
        {
            // The first tooltip is closed before the next is created, so only one stays on screen.
            if (tooltip != null)
            {
                tooltip.GetComponent<Tooltip>().CloseByCompleted();
            }
            Vector3 tempPos = tower.transform.position;
            tooltip = Instantiate(Resources.Load("ui.tooltip")) as GameObject;



            tooltip.GetComponent<Tooltip>().Open(360, Tooltip.ArrowPos.TopRight, Tooltip.TextType.ReanimationTutor1, new Vector3(tempPos.x - 150, tempPos.y + 1860, tempPos.z), this);
        }
    }

    protected override void StartTutorial()
    {
        base.StartTutorial();
        // The button and reanimation handlers ignore events until this is true.
        started = true;

        GameService.instance.Pause();

        Vector3 ressTempPos = GameObject.Find("1.RessurectionButton").transform.position;

        tooltip = Instantiate(Resources.Load("ui.tooltip")) as GameObject;

        tooltip.GetComponent<Tooltip>().Open(360, Tooltip.ArrowPos.BottomLeft, Tooltip.TextType.ReanimationTutor, new Vector3(ressTempPos.x + 145, ressTempPos.y + 180, ressTempPos.z), this);
    }

    protected override void Unsubscribe()
    {
        base.Unsubscribe();
        EventDispatcher.instance.Unsubscribe(EventTypes.TowerDeath, TowerDeathHandler);
        EventDispatcher.instance.Unsubscribe(EventTypes.ReanimationButtonPressed, ReanimationButtonPressedHandler);
        EventDispatcher.instance.Unsubscribe(EventTypes.ReanimationUsed, ReanimationUsedHandler);
    }
}
