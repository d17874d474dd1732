/*
 * Shows a bonus hint once, after a bonus count has changed and the game then enters Play mode. The
 * count-change handler only sets timeToShow, which is a data member and so is saved. The mode
 * handler presses the play button, opens a tooltip and a border around the bonus panel, and
 * completes at once. CloseTip destroys the border.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
[DataContract]
public class BonusTutorial : BaseTutorial
{
	[DataMember]
	public bool timeToShow;
	/// <summary>
	/// Only this field holds the border, so CloseTip can remove it after the tutorial has already
	/// completed.
	/// </summary>
	[NonSerialized]
	public GameObject border;

	protected override void Init()
	{
		base.Init ();
		type = TutorialType.Bonuses;
		if (!ProfileService.instance.tutorialData.CheckTutorial (type))
		{
			EventDispatcher.instance.Subscribe(EventTypes.BonusItemCountChanged, BonusItemCountChangedHandler);
			EventDispatcher.instance.Subscribe(EventTypes.GameModeChanged, GameModeChangedHandler);
		}
	}

	//EventTypes.BonusItemCountChanged
	private void BonusItemCountChangedHandler()
	{
		timeToShow = true;
		EventDispatcher.instance.Subscribe(EventTypes.BonusItemCountChanged, BonusItemCountChangedHandler);
	}

	//EventTypes.GameModeChanged
	private void GameModeChangedHandler()
	{
		// Shows only when the mode becomes Play after a bonus count change. Complete runs
		// at once, so the hint is shown only one time.
		if (GameService.instance.mode == GameModes.Play && timeToShow) {
			GameService.instance.screenUIController.PlayButtonClick();
			StartTutorial();
			Complete();
		}
	}

	protected override void StartTutorial()
	{
		base.StartTutorial();
		// The tooltip goes into a local variable, not the tooltip field. Complete runs right after
		// and does not close it, so it stays open until the player closes it.
		GameObject _tooltip = UnityEngine.Object.Instantiate(Resources.Load("ui.tooltip")) as GameObject;
		_tooltip.GetComponent<Tooltip>().Open(360f, Tooltip.ArrowPos.Right, Tooltip.TextType.BonusesText, new Vector3(250f, 2050f));
		_tooltip.GetComponent<Tooltip>().tutorial = this;
		border = UnityEngine.Object.Instantiate(Resources.Load("ui.bonus.border")) as GameObject;
		// The border is placed on the bonus controller's cached transform position.
		border.transform.position = GameService.instance.screenUIController.bonusController.cachedTransform.position;
	}

	protected override void Unsubscribe ()
	{
		EventDispatcher.instance.Unsubscribe (EventTypes.GameModeChanged, GameModeChangedHandler);
		EventDispatcher.instance.Unsubscribe (EventTypes.BonusItemCountChanged, BonusItemCountChangedHandler);
		base.Unsubscribe();
	}

	public override void CloseTip()
	{
		base.CloseTip ();
		UnityEngine.Object.Destroy (border);
	}
}
