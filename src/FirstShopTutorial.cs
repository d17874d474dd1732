/*
 * Teaches buying the first upgrade in the shop between levels. Opening the shop shows a single tip
 * over the star-purchase upgrade button, on the WindowContent layer. Buying any tower upgrade then
 * stops that button's highlight and completes the tutorial. Closing the tip also completes it
 * unless it is already finished.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
[DataContract]
public class FirstShopTutorial : BaseTutorial
{
	protected override void Init()
	{
		Debug.Log ("FirstShopTutorial.Init() -------------------------------------------------");
		
		base.Init();
		type = TutorialType.FirstShop;
		if (!ProfileService.instance.tutorialData.CheckTutorial (type)) {
			Debug.Log ("Subscribe");
			EventDispatcher.instance.Subscribe (EventTypes.OpenShopBeetweenLevels, OpenShopBeetweenLevelsHandler);
			// This is a C# event, not a dispatcher subscription, so Unsubscribe removes it with -=.
			CommonEvents.BuyTowerUpgrade += BuyUpgradeHandler;
		}
	}

	//EventTypes.OpenShopBeetweenLevels
	private void OpenShopBeetweenLevelsHandler()
	{
		// The handler removes itself first, so a later shop opening does not open another tip.
		EventDispatcher.instance.Unsubscribe (EventTypes.OpenShopBeetweenLevels, OpenShopBeetweenLevelsHandler);
		StartTutorial ();
	}

	private void BuyUpgradeHandler(UpgradeDescriptor descr)
	{
		Debug.Log ("FirstShopTutorial.BuyUpgradeHandler");
		// Reaches the star-purchase button through the upgrades shop window's main script cast to
		// Shop, then stops the highlight on that button's sprite.
		tk2dSpriteExtends.StopLight ((WindowManager.instance.GetWindowController (WindowTypes.UpgradesShop).mainWindowScript as Shop).tabsController.shopElementInfo.buyUpgradeForStarsButton.GetComponent<tk2dSprite> ());
		// The handler removes itself before Complete. Unsubscribe then removes it again, which has
		// no further effect on the event.
		CommonEvents.BuyTowerUpgrade -= BuyUpgradeHandler;
		Complete ();
	}

	protected override void StartTutorial()
	{
		// Unlike the other StartTutorial overrides shown here, this one does not call the base
		// method, so tips of other tutorials stay visible.
		Debug.Log ("FirstShopTutorial.StartTutorial");
		// Found by its scene name, so the upgrade info panel must be showing when the shop opens.
		GameObject buyUpgradeButton = GameObject.Find ("5.1.buyUpgradeStarsButton");
		Vector3 buPos = buyUpgradeButton.transform.position;
		tooltip = UnityEngine.Object.Instantiate(Resources.Load("ui.tooltip")) as GameObject;

		// Only the tooltip and its direct children are moved to WindowContent.
		tooltip.layer = LayerMask.NameToLayer("WindowContent");
		foreach (Transform child in tooltip.transform) {
			child.gameObject.layer = tooltip.layer;
		}
		

		tooltip.GetComponent<Tooltip>().Open(360f, Tooltip.ArrowPos.BottomRight, Tooltip.TextType.BuyUpgrade, new Vector3(buPos.x - 150f, buPos.y + 165f, -10), this);
		tooltip.transform.parent = buyUpgradeButton.transform;
	}

	public override void CloseTip()
	{
		Debug.Log ("CloseTip");
		if (!finished) {
			Debug.Log ("Complete");
			Complete ();
		} else {
			return;
		}
	}

	protected override void Unsubscribe()
	{
		EventDispatcher.instance.Unsubscribe (EventTypes.OpenShopBeetweenLevels, OpenShopBeetweenLevelsHandler);
		CommonEvents.BuyTowerUpgrade -= BuyUpgradeHandler;
		base.Unsubscribe();
	}
}
