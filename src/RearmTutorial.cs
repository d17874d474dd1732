/*
 * Walks the player through a fixed chain of tooltips once the first wave ends on the map whose
 * prefab name is "1_3". StartTutorial takes the first level tower whose name begins with Rifleman,
 * pauses the game and shows an intro tooltip. The step counter then advances strictly in order:
 * closing the intro moves 0 to 1, opening that tower's menu 1 to 2, opening the buy menu 2 to 3,
 * and pressing buy 3 to 4. Confirming completes the tutorial, and each handler ignores events
 * outside its own step.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Runtime.Serialization;

[DataContract]
[Serializable]
public class RearmTutorial : BaseTutorial
{
    [NonSerialized]
    private bool isStarted;

    [NonSerialized]
    private int step;

    [NonSerialized]
    private BaseTower tower;

    public RearmTutorial(){}

    protected override void Init() 
    {
        Debug.Log("Rearm init");
        base.Init();
        type = TutorialType.Rearm;
        if (!ProfileService.instance.tutorialData.CheckTutorial(type))
        {
            EventDispatcher.instance.Subscribe(EventTypes.FirstWaveCompleted, FirstWaveCompletedHandler);
            EventDispatcher.instance.Subscribe(EventTypes.TowerMenuOpened, TowerMenuOpenedHandler);
            EventDispatcher.instance.Subscribe(EventTypes.BuyTowerMenuOpened, Step1);
            EventDispatcher.instance.Subscribe(EventTypes.BuyTowerButtonPressed, Step2);
            EventDispatcher.instance.Subscribe(EventTypes.BuyTowerButtonConfirmPressed, Step3);
        }
    }

    protected override void StartTutorial()
    {
        base.StartTutorial();

        tower = GameService.instance.levelManager.towers.AsEnumerable().FirstOrDefault(a => a.name.StartsWith("Rifleman"));

        // Returning here leaves isStarted false with the wave handler still subscribed, so a later
        // FirstWaveCompleted can try again.
        if (tower == null)
        {
            return;
        }

        isStarted = true;

        // The wave event is dropped only after a tower was found, so the tutorial cannot start
        // twice.
        EventDispatcher.instance.Unsubscribe(EventTypes.FirstWaveCompleted, FirstWaveCompletedHandler);
        GameService.instance.Pause();

        Vector3 tempWV = GameService.instance.screenUIController.transform.position;
        tooltip = Instantiate(Resources.Load("ui.tooltip")) as GameObject;
        tooltip.GetComponent<Tooltip>().Open(360, Tooltip.ArrowPos.None, Tooltip.TextType.Rearm, tempWV, this);
    }

    private void FirstWaveCompletedHandler()
    {
        if (!isStarted)
        {
            if(GameService.instance.levelManager.missionDescriptor.mapPrefabName == "1_3")
            StartTutorial();
        }
    }

    public override void CloseTip()
    {
        Debug.Log("CloseTip");
        if (isStarted)
        {
            // Only the first close advances; later tooltip closes at step 1 or higher do nothing
            // here.
            if (step == 0)
            {
                tower.Light();
                tooltip = Instantiate(Resources.Load("ui.tooltip")) as GameObject;
                tooltip.GetComponent<Tooltip>().Open(360, Tooltip.ArrowPos.TopRight, Tooltip.TextType.Rearm1, new Vector3(tower.cachedTransform.position.x - 150, tower.cachedTransform.position.y + 1880), this);
                step = 1;
            }
        }
    }

    private void TowerMenuOpenedHandler(System.Object o)
    {
        if (step == 1)
        {
            // Menus opened for any other tower are ignored, keeping the player on the highlighted
            // one.
            if (tower == (o as BaseTower))
            {
                if (tooltip != null)
                    tooltip.GetComponent<Tooltip>().CloseByCompleted();

                tower.StopLight();

                WindowPanelController _windowController = WindowManager.instance.GetWindowController(WindowTypes.TowerMenu);
                TowerMenu tc = (_windowController.mainWindowScript as TowerMenu);
                tc.LightRepair();

                tooltip = Instantiate(Resources.Load("ui.tooltip")) as GameObject;
                tooltip.GetComponent<Tooltip>().Open(360, Tooltip.ArrowPos.BottomRight, Tooltip.TextType.Rearm2, new Vector3(tower.cachedTransform.position.x - 217, tower.cachedTransform.position.y + 2120), this);
                step = 2;
            }
        }
    }

    public void Step1(System.Object param)
    {
        if (step == 2)
        {
            if (tooltip != null)
                tooltip.GetComponent<Tooltip>().CloseByCompleted();
            Debug.Log("Step1");
            tooltip = Instantiate(Resources.Load("ui.tooltip")) as GameObject;
            Vector3 pos = GameService.instance.screenUIController.purchasePanel.flamethrowerButton.transform.position;
            tooltip.GetComponent<Tooltip>().Open(360, Tooltip.ArrowPos.Right, Tooltip.TextType.Rearm3,pos, this);
            // Parenting to the flamethrower button and then setting local offset (-360, -40)
            // replaces the world position passed to Open and keeps the tooltip beside the button.
            tooltip.transform.parent = GameService.instance.screenUIController.purchasePanel.flamethrowerButton.transform;
            tooltip.transform.localPosition = new Vector3(-360, -40);
            step = 3;
        }
    }

    public void Step2(System.Object param)
    {
        if (step == 3)
        {
            if (tooltip != null)
                tooltip.GetComponent<Tooltip>().CloseByCompleted();
            Debug.Log("Step2");
            // Reuses Step1's anchor and offset, changing only the tooltip text.
            tooltip = Instantiate(Resources.Load("ui.tooltip")) as GameObject;
            Vector3 pos = GameService.instance.screenUIController.purchasePanel.flamethrowerButton.transform.position;
            tooltip.GetComponent<Tooltip>().Open(360, Tooltip.ArrowPos.Right, Tooltip.TextType.BuyTower2, pos, this);
            tooltip.transform.parent = GameService.instance.screenUIController.purchasePanel.flamethrowerButton.transform;
            tooltip.transform.localPosition = new Vector3(-360, -40);
            step = 4;
        }
    }

    public void Step3(System.Object param)
    {
        if (step == 4)
        {
            Debug.Log("Complete");
            // Any value outside 0 to 4 stops every step handler and the CloseTip branch from
            // firing again.
            step = 100500;
            Complete();
        }
    }

    protected override void Unsubscribe()
    {
        EventDispatcher.instance.Unsubscribe(EventTypes.FirstWaveCompleted, FirstWaveCompletedHandler);
        EventDispatcher.instance.Unsubscribe(EventTypes.TowerMenuOpened, TowerMenuOpenedHandler);
        EventDispatcher.instance.Unsubscribe(EventTypes.BuyTowerMenuOpened, Step1);
        EventDispatcher.instance.Unsubscribe(EventTypes.BuyTowerButtonPressed, Step2);
        EventDispatcher.instance.Unsubscribe(EventTypes.BuyTowerButtonConfirmPressed, Step3);
        base.Unsubscribe();
    }
}
