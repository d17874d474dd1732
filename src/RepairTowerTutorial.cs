/*
 * Teaches tower repair the first time a tower reports low health. FewHealthHandler pauses the
 * game, stops listening for further low-health events, highlights that tower and places a tooltip
 * above it. Opening that tower's menu moves the highlight to the repair control and shows a second
 * tooltip. The TowerRepaired event then removes the repair highlight, fires RepairTutorialDone and
 * completes the tutorial.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization;

[DataContract]
[Serializable]
public class RepairTowerTutorial : BaseTutorial
{
    [NonSerialized]
    private BaseTower tower;

    public RepairTowerTutorial(){}

    protected override void Init() 
    {
        base.Init();
        type = TutorialType.RepairTower;
        if (!ProfileService.instance.tutorialData.CheckTutorial(type))
        {
            EventDispatcher.instance.Subscribe(EventTypes.FewHealth, FewHealthHandler);
            EventDispatcher.instance.Subscribe(EventTypes.TowerMenuOpened, TowerMenuOpenedHandler);
            // TowerRepaired is a C# event rather than a dispatcher event, so Unsubscribe removes
            // it with -=.
            CommonEvents.TowerRepaired += RepairTowerHandler;
        }
    }

    protected override void StartTutorial()
    {
        base.StartTutorial();
        tooltip = Instantiate(Resources.Load("ui.tooltip")) as GameObject;
        tooltip.GetComponent<Tooltip>().Open(360, Tooltip.ArrowPos.TopRight, Tooltip.TextType.ClickToRepair, new Vector3(tower.cachedTransform.position.x - 150, tower.cachedTransform.position.y + 1860));
    }

    private void FewHealthHandler(System.Object o)
    {
        {
            GameService.instance.Pause();
            // Unsubscribing right away means only the first low-health event drives the tutorial.
            EventDispatcher.instance.Unsubscribe(EventTypes.FewHealth, FewHealthHandler);
            tower = (o as BaseTower);
            tower.Light();
            StartTutorial();
        }
    }

    private void TowerMenuOpenedHandler(System.Object o)
    {
        // Menu openings for other towers are ignored.
        if (tower == (o as BaseTower))
        {
            tower.StopLight();
            WindowPanelController _windowController = WindowManager.instance.GetWindowController(WindowTypes.TowerMenu);
            TowerMenu tc = (_windowController.mainWindowScript as TowerMenu);
            tc.LightRepair();

            // The first tooltip is closed so only the repair hint remains.
            if (tooltip != null)
            {
                tooltip.GetComponent<Tooltip>().CloseByCompleted();
            }
            tooltip = Instantiate(Resources.Load("ui.tooltip")) as GameObject;
            tooltip.GetComponent<Tooltip>().Open(360, Tooltip.ArrowPos.BottomRight, Tooltip.TextType.ClickToRepair1, new Vector3(tower.cachedTransform.position.x - 94, tower.cachedTransform.position.y + 2120));
        }
    }

    /// <summary>
    /// Any tower repaired while subscribed completes the tutorial; the repaired tower is not
    /// compared with the highlighted one.
    /// </summary>
    private void RepairTowerHandler(BaseTower tower)
    {
        WindowPanelController _windowController = WindowManager.instance.GetWindowController(WindowTypes.TowerMenu);
        TowerMenu tc = (_windowController.mainWindowScript as TowerMenu);
        tc.StopLightRepair();
        EventDispatcher.instance.FireEvent(EventTypes.RepairTutorialDone);
        Complete();
    }

    protected override void Unsubscribe()
    {
        EventDispatcher.instance.Unsubscribe(EventTypes.FewHealth, FewHealthHandler);
        EventDispatcher.instance.Unsubscribe(EventTypes.TowerMenuOpened, TowerMenuOpenedHandler);
        CommonEvents.TowerRepaired -= RepairTowerHandler;
        base.Unsubscribe();
    }
}
