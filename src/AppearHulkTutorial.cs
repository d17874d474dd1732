/*
 * Runs a multi-step guide that starts when a hulk first appears. It pauses the game, picks the
 * tower place that is highest on screen, and then walks the player through tooltips toward buying
 * an ackAck tower there. Each subscribed handler checks the step counter, and it acts only at its
 * own step, so the events must come in order. A place that already holds a tower adds a
 * TowerMenuOpened stage, which shifts every later step by one. The tutorial completes on the buy
 * confirmation, or when the tip is closed at the last step, and then play resumes.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using UnityEngine;
using Parse;
using Holoville.HOTween;

[DataContract]
[Serializable]
public class AppearHulkTutorial : BaseTutorial
{
    /// <summary>
    /// Step values: 0 means waiting for a hulk; 1 means the intro tooltip is open; 2 means the
    /// place tooltip is open; each later handler adds one. The final step is 4 when the chosen
    /// place is empty and 5 when it holds a tower.
    /// </summary>
    [NonSerialized]
    private int step = 0;
    [NonSerialized]
    private BaseTower		tower	= null;
    [NonSerialized]
    private TowerTargetPlace place 	= null;
    
    protected override void Init()
    {
        base.Init();
        type = TutorialType.AppearHulk;
        if (!ProfileService.instance.tutorialData.CheckTutorial(type))
        {
            EventDispatcher.instance.Subscribe(EventTypes.NewEnemyAppear, NewEnemyAppearHandler);
            EventDispatcher.instance.Subscribe(EventTypes.TowerMenuOpened, TowerMenuOpenedHandler);
            EventDispatcher.instance.Subscribe(EventTypes.BuildTower, BuildTowerHandler);
            EventDispatcher.instance.Subscribe(EventTypes.BuyTowerMenuOpened, Step1);
            EventDispatcher.instance.Subscribe(EventTypes.BuyTowerButtonPressed, Step2);
            EventDispatcher.instance.Subscribe(EventTypes.BuyTowerButtonConfirmPressed, Step3);
        }
    }
    
    public override void CloseTip()
    {
        Debug.Log("CloseTip");
        // Closing the intro tip moves the guide to the chosen place. The Vector3 constructor with
        // two arguments leaves z at 0.
        if (step == 1)
        {
            tooltip = Instantiate(Resources.Load("ui.tooltip")) as GameObject;
            
            var position = place.cachedTransform.position;
            tooltip.GetComponent<Tooltip>().Open
            (
                360,
                Tooltip.ArrowPos.TopRight,
                Tooltip.TextType.SniperTutor,
                new Vector3(position.x - 151, position.y + 1848), 
                this
            );
            
            step = 2;
        }
        else if
        (
            (step == 4 && tower == null)
        ||  (step == 5 && tower != null)
        )
        {
            Debug.Log("Complete");
            // 100500 is above every step value tested, so no handler acts after completion. Play
            // undoes the Pause in StartTutorial.
            step = 100500;
            base.Complete();
            GameService.instance.Play();
        }
    }
    
    private void TowerMenuOpenedHandler(object o)
    {
        // This acts only at step 2, and only for the menu of the tower captured in StartTutorial.
        // It closes the place tooltip and points at the tower.
        if (step == 2 && tower == (o as BaseTower))
        {
            if (tooltip != null)
            {
                tooltip.GetComponent<Tooltip>().CloseByCompleted();
            }
            
            var position = tower.cachedTransform.position;
            tooltip = Instantiate(Resources.Load("ui.tooltip")) as GameObject;
            tooltip.GetComponent<Tooltip>().Open
            (
                360,
                Tooltip.ArrowPos.TopRight,
                Tooltip.TextType.SniperTutor1,
                new Vector3(position.x - 217, position.y + 1760), 
                this
            );
            
            step = 3;
        }
    }
    
    public void Step1(object param)
    {
        if
        (
            (step == 2 && tower == null)
        ||  (step == 3 && tower != null)
        )
        {
            if ((param as TowerTargetPlace) == place)
            {
                if (tooltip != null)
                {
                    tooltip.GetComponent<Tooltip>().CloseByCompleted();
                }
            
                Debug.Log("Step1");
                tooltip = Instantiate(Resources.Load("ui.tooltip")) as GameObject;
                var position = GameService.instance.screenUIController.purchasePanel.ackAckButton.transform.position;
                tooltip.GetComponent<Tooltip>().Open
                (
                    360,
                    Tooltip.ArrowPos.TopRight,
                    Tooltip.TextType.SniperTutor2,
                    position, 
                    this
                );
                // The tooltip is reparented under the ackAck button and then placed at a local
                // offset, so it stays positioned relative to that button.
                tooltip.transform.parent = GameService.instance.screenUIController.purchasePanel.ackAckButton.transform;
                tooltip.transform.localPosition = new Vector3(-303, -203);
            
                step ++;
            }
        }
    }
    
    public void Step2(object param)
    {
        // There is no place check here. Any BuyTowerButtonPressed event at the matching step
        // advances the guide.
        if
        (
            (step == 3 && tower == null)
        ||  (step == 4 && tower != null)
        )
        {
            if (tooltip != null)
            {
                tooltip.GetComponent<Tooltip>().CloseByCompleted();
            }
            
            Debug.Log("Step2");
            tooltip = Instantiate(Resources.Load("ui.tooltip")) as GameObject;
            var position = GameService.instance.screenUIController.purchasePanel.ackAckButton.transform.position;
            tooltip.GetComponent<Tooltip>().Open
            (
                360,
                Tooltip.ArrowPos.TopRight,
                Tooltip.TextType.BuyTower2,
                position, 
                this
            );
            tooltip.transform.parent = GameService.instance.screenUIController.purchasePanel.ackAckButton.transform;
            tooltip.transform.localPosition = new Vector3(-303, -203);
            
            step ++;
        }
    }
    
    public void Step3(object param)
    {
        // The confirm press finishes the tutorial at the same step at which CloseTip would.
        // Setting step to 100500 keeps every other handler from matching afterwards.
        if
        (
            (step == 4 && tower == null)
        ||  (step == 5 && tower != null)
        )
        {
            Debug.Log("Complete");
            step = 100500;
            base.Complete();
            GameService.instance.Play();
        }
    }

    private void BuildTowerHandler(object o)
    {
    }
    
    private void NewEnemyAppearHandler(object enemyType)
    {
        // The step 0 check means only the first hulk appearance starts the guide.
        if (step == 0 && (int)enemyType == (int)EnemyType.hulk)
        {
            StartTutorial();
        }
    }
    
    protected override void StartTutorial()
    {
        base.StartTutorial();
        step = 1;
        GameService.instance.Pause();
        
        // This finds the place with the greatest y. With places at y 100, 250 and 180, place ends
        // at the 250 one. Because the comparison is strict, the first of several equal values
        // wins.
        float maxY = -100500;
        foreach (var towerPlace in GameService.instance.levelManager.towerPlaces)
        {
            if (towerPlace.cachedTransform.position.y > maxY)
            {
                maxY = towerPlace.cachedTransform.position.y;
                place = towerPlace;
            }
        }
        
        // The tower is captured only when the place is occupied, and that choice decides which
        // step numbers the later handlers expect.
        if (place.Tower != null)
        {
            tower = place.Tower;
        }
        
        var position = GameService.instance.screenUIController.transform.position;
        tooltip = Instantiate(Resources.Load("ui.tooltip")) as GameObject;
        tooltip.GetComponent<Tooltip>().Open
        (
            360,
            Tooltip.ArrowPos.TopRight,
            Tooltip.TextType.AppearHulk,
            new Vector3
            (
                position.x - 128, 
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
        EventDispatcher.instance.Unsubscribe(EventTypes.TowerMenuOpened, TowerMenuOpenedHandler);
        EventDispatcher.instance.Unsubscribe(EventTypes.BuyTowerMenuOpened, Step1);
        EventDispatcher.instance.Unsubscribe(EventTypes.BuyTowerButtonPressed, Step2);
        EventDispatcher.instance.Unsubscribe(EventTypes.BuyTowerButtonConfirmPressed, Step3);
        EventDispatcher.instance.Unsubscribe(EventTypes.BuildTower, BuildTowerHandler);
    }
}
