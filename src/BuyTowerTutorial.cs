/*
 * Guides the first tower purchase through a chain of tooltips. When the tutorial is unchecked,
 * Init opens the first tip at once and subscribes Step1, Step2 and Step3 to the menu-opened,
 * buy-button and confirm events. Step1 and Step2 attach their tips to the rifleman button. Step3
 * opens a tip at the screen UI position and sets tooltipIndex to 4. That is the only value at
 * which CloseTip completes and fires BuyTowerTutorialDone.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
[DataContract]
public class BuyTowerTutorial : BaseTutorial
{
	/// <summary>
	/// This index is not saved. It stays 0 until Step3 runs, so closing an earlier tip leaves the
	/// tutorial open.
	/// </summary>
	[NonSerialized]
	private int tooltipIndex;

	protected override void Init()
	{
		base.Init();
		type = TutorialType.BuyTower;
		if (!ProfileService.instance.tutorialData.CheckTutorial(type)) {
			// This calls the class's own LevelWasLoadedHandler, which opens the first tip right
			// away instead of waiting for a level-load event.
			LevelWasLoadedHandler();
            EventDispatcher.instance.Subscribe(EventTypes.BuyTowerMenuOpened, Step1);
            EventDispatcher.instance.Subscribe(EventTypes.BuyTowerButtonPressed, Step2);
            EventDispatcher.instance.Subscribe(EventTypes.BuyTowerButtonConfirmPressed, Step3);
			EventDispatcher.instance.Subscribe(EventTypes.BuildTower, BuildTowerHandler);
		}
	}

	public override void CloseTip()
	{
		Debug.Log ("CloseTip");
		if (tooltipIndex == 4) {
			Debug.Log ("Complete");
			Complete ();
			// Fired after Complete, so any listener sees this tutorial already finished. The
			// click-play tutorial subscribes to this event.
			EventDispatcher.instance.FireEvent (EventTypes.BuyTowerTutorialDone);
		} else {
			return;
		}
	}

	public void Step1(object param)
    {
        Debug.Log("Step1");
        tooltip = UnityEngine.Object.Instantiate(Resources.Load("ui.tooltip")) as GameObject;
        var buttonPosition = GameService.instance.screenUIController.purchasePanel.riflemanButton.transform.position;
		tooltip.GetComponent<Tooltip>().Open(360f, Tooltip.ArrowPos.Right, Tooltip.TextType.BuyTower1, buttonPosition, this);
		// Parenting makes the tip follow the button. The next line then replaces the position
		// given to Open with a local offset of 360 left and 40 down.
		tooltip.transform.parent = GameService.instance.screenUIController.purchasePanel.riflemanButton.transform;
		tooltip.transform.localPosition = new Vector3 (-360.0f, -40.0f);
    }

    public void Step2(object param)
    {
        Debug.Log("Step2");
        // Each step creates a new tooltip and overwrites the field, so Complete closes only the
        // newest tip.
        tooltip = UnityEngine.Object.Instantiate(Resources.Load("ui.tooltip")) as GameObject;
        var buttonPosition = GameService.instance.screenUIController.purchasePanel.riflemanButton.transform.position;
		tooltip.GetComponent<Tooltip>().Open(360f, Tooltip.ArrowPos.Right, Tooltip.TextType.BuyTower2, buttonPosition, this);
		tooltip.transform.parent = GameService.instance.screenUIController.purchasePanel.riflemanButton.transform;
		tooltip.transform.localPosition = new Vector3 (-360.0f, -40.0f);

    }

    public void Step3(object param)
    {
        Debug.Log("Step3");
		tooltip = UnityEngine.Object.Instantiate(Resources.Load("ui.tooltip")) as GameObject;
		Vector3 tipPos = GameService.instance.screenUIController.transform.position;
		tooltip.GetComponent<Tooltip>().Open(360f, Tooltip.ArrowPos.None, Tooltip.TextType.BuyTower3, tipPos , this);
		// The value 4 marks the last step, and this is the only place in the class that sets it.
		tooltipIndex = 4;
    }


	private void LevelWasLoadedHandler ()
	{
		StartTutorial ();
	}

	//EventTypes.BuildTower
	private void BuildTowerHandler(object _object)
	{
    }

	protected override void StartTutorial()
	{
		base.StartTutorial ();
		tooltip = UnityEngine.Object.Instantiate (Resources.Load ("ui.tooltip")) as GameObject;
		// The first tip is opened at fixed coordinates 123, 2112, with its arrow at the bottom
		// right.
		tooltip.GetComponent<Tooltip> ().Open (360f, Tooltip.ArrowPos.BottomRight, Tooltip.TextType.BuyTower, new Vector3 (123f, 2112f), this);
	}

	protected override void Unsubscribe()
	{
		base.Unsubscribe();
		EventDispatcher.instance.Unsubscribe(EventTypes.LevelWasLoaded, LevelWasLoadedHandler);
        EventDispatcher.instance.Unsubscribe(EventTypes.BuildTower, BuildTowerHandler);
        EventDispatcher.instance.Unsubscribe(EventTypes.BuyTowerMenuOpened, Step1);
        EventDispatcher.instance.Unsubscribe(EventTypes.BuyTowerButtonPressed, Step2);
        EventDispatcher.instance.Unsubscribe(EventTypes.BuyTowerButtonConfirmPressed, Step3);
	}
}
