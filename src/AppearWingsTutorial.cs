/*
 * Runs a multi-step guide that starts when a wings enemy first appears. It pauses the game,
 * chooses a tower place by a level-dependent rule, and then leads the player through tooltips
 * toward buying a cannon tower there. A step counter orders the subscribed handlers, and each one
 * acts only at its own step. An occupied place adds a TowerMenuOpened stage, which shifts later
 * steps by one. The is7thLevel flag selects the place rule, the arrow side and the offsets
 * throughout. The guide completes on the buy confirmation, or when the tip is closed at the last
 * step, and then play resumes.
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
public class AppearWingsTutorial : BaseTutorial
{
    /// <summary>
    /// 0 means waiting for wings; 1 means the intro tooltip is open; 2 means the place tooltip is
    /// open; each later handler adds one. The final step is 4 for an empty place and 5 for an
    /// occupied one.
    /// </summary>
    [NonSerialized]
    private int step = 0;
    [NonSerialized]
    private BaseTower		tower	= null;
    [NonSerialized]
    private TowerTargetPlace place 	= null;
    
    /// <summary>
    /// This is recomputed in NewEnemyAppearHandler before StartTutorial reads it, so its initial
    /// true is not what the tutorial uses.
    /// </summary>
    [NonSerialized]
    private bool is7thLevel = true;
    
    protected override void Init()
    {
        base.Init();
        type = TutorialType.AppearWings;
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
        if (step == 1)
        {
            tooltip = Instantiate(Resources.Load("ui.tooltip")) as GameObject;
            
            var position = place.cachedTransform.position;
            // Both branches use the same text and height. They differ only in the arrow side and
            // in whether the tooltip sits right or left of the place.
            if (is7thLevel)
            {
                tooltip.GetComponent<Tooltip>().Open
                (
                    360,
                    Tooltip.ArrowPos.BottomLeft,
                    Tooltip.TextType.RocketmanTutor,
                    new Vector3(position.x + 147, position.y + 2156), 
                    this
                );
            }
            else
            {
                tooltip.GetComponent<Tooltip>().Open
                (
                    360,
                    Tooltip.ArrowPos.BottomRight,
                    Tooltip.TextType.RocketmanTutor,
                    new Vector3(position.x - 152, position.y + 2156), 
                    this
                );
            }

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
        // This advances only at step 2, and only when the opened menu is the tower captured in
        // StartTutorial. It replaces the place tooltip with one pointing at that tower.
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
                Tooltip.ArrowPos.BottomLeft,
                Tooltip.TextType.RocketmanTutor1,
                new Vector3(position.x + 80, position.y + 2130), 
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
            // Buy menus opened on any place other than the chosen one are ignored.
            if ((param as TowerTargetPlace) == place)
            {
                if (tooltip != null)
                {
                    tooltip.GetComponent<Tooltip>().CloseByCompleted();
                }
            
                Debug.Log("Step1");
                tooltip = Instantiate(Resources.Load("ui.tooltip")) as GameObject;
                var position = GameService.instance.screenUIController.purchasePanel.cannonButton.transform.position;
                if (is7thLevel)
                {
                    tooltip.GetComponent<Tooltip>().Open
                    (
                        360,
                        Tooltip.ArrowPos.BottomLeft,
                        Tooltip.TextType.RocketmanTutor2,
                        position, 
                        this
                    );
                    // The tooltip is reparented under the cannon button and then given a local
                    // offset. The offset is (277, 171) in this branch and (-24, 171) in the other,
                    // which keeps it tied to the button.
                    tooltip.transform.parent = GameService.instance.screenUIController.purchasePanel.cannonButton.transform;
					tooltip.transform.localPosition = new Vector3(277, 171);
				}
                else
                {
                    tooltip.GetComponent<Tooltip>().Open
                    (
                        360,
                        Tooltip.ArrowPos.BottomRight,
                        Tooltip.TextType.RocketmanTutor2,
                        position, 
                        this
                    );
                    tooltip.transform.parent = GameService.instance.screenUIController.purchasePanel.cannonButton.transform;
					tooltip.transform.localPosition = new Vector3(-24, 171);
				}
            
                step ++;
            }
        }
    }
    
    public void Step2(object param)
    {
        // Any BuyTowerButtonPressed at the matching step advances the guide, because the param is
        // not checked.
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
            var position = GameService.instance.screenUIController.purchasePanel.cannonButton.transform.position;
            if (is7thLevel)
            {
                tooltip.GetComponent<Tooltip>().Open
                (
                    360,
                    Tooltip.ArrowPos.BottomLeft,
                    Tooltip.TextType.BuyTower2,
                    position, 
                    this
                );
                tooltip.transform.parent = GameService.instance.screenUIController.purchasePanel.cannonButton.transform;
                tooltip.transform.localPosition = new Vector3(277, 171);
            }
            else
            {
                tooltip.GetComponent<Tooltip>().Open
                (
                    360,
                    Tooltip.ArrowPos.BottomRight,
                    Tooltip.TextType.BuyTower2,
                    position, 
                    this
                );
                tooltip.transform.parent = GameService.instance.screenUIController.purchasePanel.cannonButton.transform;
                tooltip.transform.localPosition = new Vector3(-24, 171);
            }
            
            step++;
        }
    }
    
    public void Step3(object param)
    {
        // Confirming at the last step completes the tutorial, just as CloseTip does at that step.
        // After that, step 100500 matches no handler.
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
        if (step == 0 && (int)enemyType == (int)EnemyType.wings)
        {
            // The flag is true only when the current level type is LevelTypes.Level_8.
            is7thLevel = ProfileService.instance.currentLevelData.levelType == LevelTypes.Level_8;
            StartTutorial();
        }
    }
    
    protected override void StartTutorial()
    {
        base.StartTutorial();
        step = 1;
        GameService.instance.Pause();
        
        if (is7thLevel)
        {
            // This picks the lowest place. With y values 300, 120 and 200, place ends at the 120
            // one.
            float minY = 100500;
            foreach (var towerPlace in GameService.instance.levelManager.towerPlaces)
            {
                if (towerPlace.cachedTransform.position.y < minY)
                {
                    minY = towerPlace.cachedTransform.position.y;
                    place = towerPlace;
                }
            }
        }
        else
        {
            float maxX = -100500;
            foreach (var towerPlace in GameService.instance.levelManager.towerPlaces)
            {
                if (towerPlace.cachedTransform.position.x > maxX)
                {
                    maxX = towerPlace.cachedTransform.position.x;
                    place = towerPlace;
                }
            }
            
            // This second pass picks the place with the largest x that is strictly below maxX.
            // With x values 100, 300 and 250, maxX is 300, and place ends at 250. If no place lies
            // below maxX, place stays at the max-x place from the first pass.
            float nextMaxX = -100500;
            foreach (var towerPlace in GameService.instance.levelManager.towerPlaces)
            {
                if (towerPlace.cachedTransform.position.x > nextMaxX && towerPlace.cachedTransform.position.x < maxX)
                {
                    nextMaxX = towerPlace.cachedTransform.position.x;
                    place = towerPlace;
                }
            }
        }

        // The tower is captured only for an occupied place, and this decides whether the later
        // handlers expect the extra step.
        if (place.Tower != null)
        {
            tower = place.Tower;
        }
        
        // The intro tooltip is anchored relative to the screen UI controller, not to the chosen
        // place.
        var position = GameService.instance.screenUIController.transform.position;
        
        tooltip = Instantiate(Resources.Load("ui.tooltip")) as GameObject;
        if (is7thLevel)
        {
            tooltip.GetComponent<Tooltip>().Open
            (
                360,
                Tooltip.ArrowPos.BottomLeft,
                Tooltip.TextType.AppearWings,
                new Vector3
                (
                    position.x - 220, 
                    position.y - 25, 
                    position.z
                ),
                this
            );
        }
        else
        {
            tooltip.GetComponent<Tooltip>().Open
            (
                360,
                Tooltip.ArrowPos.BottomRight,
                Tooltip.TextType.AppearWings,
                new Vector3
                (
                    position.x + 68, 
                    position.y - 50, 
                    position.z
                ),
                this
            );
        }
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
