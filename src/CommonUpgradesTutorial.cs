/*
 * Shows a tip beside the magic button the first time the shop between levels opens. The handler
 * unsubscribes itself before it starts, so a later shop opening does not create another tip. The
 * tooltip is moved to the WindowContent layer and parented to the button. Closing it completes the
 * tutorial unless it is already finished.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
[DataContract]
public class CommonUpgradesTutorial : BaseTutorial
{
	protected override void Init()
	{
		Debug.Log ("CommonUpgradesTutorial.Init() -------------------------------------------------");
		
		base.Init();
		type = TutorialType.CommonUpgrades;
		if (!ProfileService.instance.tutorialData.CheckTutorial (type)) {
			EventDispatcher.instance.Subscribe (EventTypes.OpenShopBeetweenLevels, OpenShopBeetweenLevelsHandler);
		}
	}

	//EventTypes.OpenShopBeetweenLevels
	private void OpenShopBeetweenLevelsHandler()
	{
		EventDispatcher.instance.Unsubscribe (EventTypes.OpenShopBeetweenLevels, OpenShopBeetweenLevelsHandler);
		StartTutorial ();
	}

	protected override void StartTutorial()
	{
		base.StartTutorial ();
		Debug.Log ("CommonUpgradesTutorial.StartTutorial");
		// The button is found by its scene name, so the shop must already be open when this runs.
		GameObject magicButton = GameObject.Find ("MagicButton");
		Vector3 mbPos = magicButton.transform.position;
		tooltip = UnityEngine.Object.Instantiate (Resources.Load ("ui.tooltip")) as GameObject;
		// Only the tooltip and its direct children get the layer. Deeper descendants keep their
		// own layer.
		tooltip.layer = LayerMask.NameToLayer("WindowContent");
		foreach (Transform child in tooltip.transform) {
			child.gameObject.layer = tooltip.layer;
		}

		// The tip is offset -153 and +180 from the button, and its z is set to -10 instead of the
		// button's z.
		tooltip.GetComponent<Tooltip> ().Open (360f, Tooltip.ArrowPos.BottomRight, Tooltip.TextType.CommonUpgradesShop, new Vector3(mbPos.x - 153f, mbPos.y + 180f, -10), this);
		tooltip.transform.parent = magicButton.transform;
	}

	public override void CloseTip()
	{
		Debug.Log ("CloseTip");
		// The finished check stops a second close from running Complete again.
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
		base.Unsubscribe();
	}
}
