/*
 * Asks the player to press Play once the buy-tower tutorial reports it is done. The done event
 * sets built and opens a tip attached to the play button, unless the game is already in Play mode.
 * A later switch to Play mode with built set completes the tutorial and stops the play button's
 * highlight.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
[DataContract]
public class ClickPlayTutorial : BaseTutorial
{
	/// <summary>
	/// Runtime only. It is set by the done event and must be true before a mode change can complete
	/// the tutorial.
	/// </summary>
	[NonSerialized]
	private bool built;

	protected override void Init()
	{
		Debug.Log ("ClickPlayTutorial Init");
		base.Init();
		type = TutorialType.ClickPlay;
		if (!ProfileService.instance.tutorialData.CheckTutorial(type))
		{
			EventDispatcher.instance.Subscribe (EventTypes.BuyTowerTutorialDone, BuyTowerTutorialDoneHandler);
			EventDispatcher.instance.Subscribe (EventTypes.GameModeChanged, GameModeChangedHandler);
		}
	}

	//EventTypes.BuyTowerTutorialDone
	private void BuyTowerTutorialDoneHandler()
	{
		built = true;
		// The tooltip is not shown if the mode is already Play.
		if (GameService.instance.mode != GameModes.Play)
		{
			StartTutorial();
		}
	}

	//EventTypes.GameModeChanged
	private void GameModeChangedHandler()
	{
		// Completes when the mode switches to Play after the buy-tower hint, and stops the
		// play button highlight.
		if (GameService.instance.mode == GameModes.Play && built)
		{
            Complete();
            tk2dSpriteExtends.StopLight(GameService.instance.screenUIController.playButton.GetComponent<tk2dSprite>());
        }
	}

	protected override void StartTutorial()
	{
		base.StartTutorial();
		tooltip = UnityEngine.Object.Instantiate( Resources.Load("ui.tooltip")) as GameObject;
        tooltip.GetComponent<Tooltip>().Open(360f, Tooltip.ArrowPos.BottomRight, Tooltip.TextType.ClickPlay, new Vector3(-100f, 100f));
		// Reparenting after Open makes the tip move with the play button, and the local offset of
		// -150, 180 sets where it finally sits.
		tooltip.transform.parent = GameService.instance.screenUIController.playButton.transform;
		tooltip.transform.localPosition = new Vector3(-150f,180f);
	}

	protected override void Unsubscribe()
	{
		EventDispatcher.instance.Unsubscribe (EventTypes.BuyTowerTutorialDone, BuyTowerTutorialDoneHandler);
		EventDispatcher.instance.Unsubscribe (EventTypes.GameModeChanged, GameModeChangedHandler);
		base.Unsubscribe();
	}
}
