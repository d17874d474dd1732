/*
 * Teaches tower upgrading the first time a tower hits its experience cap while the upgrade is both
 * bought and affordable. The cap handler records and highlights that tower, pauses the game and
 * shows a tooltip above it. Opening that tower's menu highlights the upgrade control with a second
 * tooltip. A BuildTower event for the same tower clears the highlight and completes the tutorial.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization;

[DataContract]
[Serializable]
public class UpgradeTowerTutorial : BaseTutorial
{
    [NonSerialized]
    private BaseTower tower;

     public UpgradeTowerTutorial(){}

    protected override void Init() 
     {
        base.Init();
        type = TutorialType.UpgradeTower;
        if (!ProfileService.instance.tutorialData.CheckTutorial(type))
        {
            EventDispatcher.instance.Subscribe(EventTypes.MaxLevelExper, MaxLevelExperHandler);
            EventDispatcher.instance.Subscribe(EventTypes.TowerMenuOpened, TowerMenuOpenedHandler);
            EventDispatcher.instance.Subscribe(EventTypes.BuildTower, BuildTowerHandler);
        }
    }

    protected override void StartTutorial()
    {
        base.StartTutorial();
        tooltip = Instantiate(Resources.Load("ui.tooltip")) as GameObject;
        tooltip.GetComponent<Tooltip>().Open(360, Tooltip.ArrowPos.TopRight, Tooltip.TextType.ClickToUpgrade, new Vector3(tower.cachedTransform.position.x - 150, tower.cachedTransform.position.y + 1860));
    }

    private void MaxLevelExperHandler(System.Object o)
    {
        // Both checks use the first next entry of the tower's descriptor: its purchase item must
        // be bought, and level money must be at least its gamePrice. With price 250, money 300
        // passes and money 200 fails; the handler then stays subscribed for the next capped tower.
        if (ProfileService.instance.purchasesData.GetPurchaseItem((o as BaseTower).descriptor.next[0].type,((o as BaseTower).descriptor.next[0].upgradeLevel)).bought&&ProfileService.instance.currentLevelData.money>=ProfileService.instance.purchasesData.GetPurchaseItem((o as BaseTower).descriptor.next[0].type, ((o as BaseTower).descriptor.next[0].upgradeLevel)).GetDescriptor().gamePrice)
        {
            GameService.instance.Pause();
            tower = (o as BaseTower);
            tower.Light();
            // Unsubscribing here limits the tutorial to the first tower that passes the check.
            EventDispatcher.instance.Unsubscribe(EventTypes.MaxLevelExper, MaxLevelExperHandler);
            StartTutorial();
        }
    }
    private void TowerMenuOpenedHandler(System.Object o)
    {
        if (tower == (o as BaseTower))
        {
            tower.StopLight();
            WindowPanelController _windowController = WindowManager.instance.GetWindowController(WindowTypes.TowerMenu);
            TowerMenu tc = (_windowController.mainWindowScript as TowerMenu);
            tc.LightUpgrade();
            tooltip = Instantiate(Resources.Load("ui.tooltip")) as GameObject;
            tooltip.GetComponent<Tooltip>().Open(360, Tooltip.ArrowPos.Right, Tooltip.TextType.ClickToUpgrade1, new Vector3(tower.cachedTransform.position.x - 345, tower.cachedTransform.position.y + 2100));
        }
    }

    private void BuildTowerHandler(System.Object o)
    {
        // Completion needs a BuildTower event whose object is the highlighted tower.
        if (tower == (o as BaseTower))
        {
            WindowPanelController _windowController = WindowManager.instance.GetWindowController(WindowTypes.TowerMenu);
            TowerMenu tc = (_windowController.mainWindowScript as TowerMenu);
            tc.StopLightUpgrade();
            Complete();
        }
    }

    protected override void Unsubscribe()
    {
        EventDispatcher.instance.Unsubscribe(EventTypes.TowerMenuOpened, TowerMenuOpenedHandler);
        EventDispatcher.instance.Unsubscribe(EventTypes.BuildTower, BuildTowerHandler);
        base.Unsubscribe();
    }
}
