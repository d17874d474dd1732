/*
 * Walks the player through the bombing ability with two tooltips while the game is paused. The
 * start event opens a tip by the squashing button and sets started. The button-pressed event
 * replaces that tip with a second one at the screen UI position. The fire event, or closing the
 * tip, resumes play and completes the tutorial. Each handler checks started, so events that arrive
 * before the start event do nothing.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
[DataContract]
public class BombingTutorial : BaseTutorial
{
	/// <summary>
	/// This flag is not saved, so after a reload the sequence waits again for a start event.
	/// </summary>
	[NonSerialized]
	private bool started;

	protected override void Init()
	{
		base.Init();
		type = TutorialType.Bombing;
		if (!ProfileService.instance.tutorialData.CheckTutorial(type)) {
			EventDispatcher.instance.Subscribe (EventTypes.BombingTutorStart, BombingTutorStartHandler);
			EventDispatcher.instance.Subscribe (EventTypes.BombingButtonPressed, BombingButtonPressedHandler);
			EventDispatcher.instance.Subscribe (EventTypes.BombingFire, BombingFireHandler);
		}

	}

	protected override void StartTutorial()
	{
		base.StartTutorial();
		started = true;
		GameService.instance.Pause();
		// The button is found by its scene name. The tip is placed 145 to the right of the button
		// and 180 above it.
		Vector3 butPos = (GameObject.Find("3.SquashingButton")).transform.position;
		tooltip = UnityEngine.Object.Instantiate(Resources.Load("ui.tooltip")) as GameObject;
		tooltip.GetComponent<Tooltip>().Open(360f, Tooltip.ArrowPos.BottomLeft, Tooltip.TextType.BombingTutor, new Vector3(butPos.x + 145f, butPos.y + 180f, butPos.z), this);
	}

	//EventTypes.BombingTutorStart
	public void BombingTutorStartHandler()
	{
		if (!started) {
			StartTutorial();
		}
	}

	//EventTypes.BombingButtonPressed
	public void BombingButtonPressedHandler()
	{
		if (started) {
			// The first tip is closed as completed before the field is pointed at the second tip,
			// so Complete later closes the second one.
			if (tooltip != null) {
				tooltip.GetComponent<Tooltip>().CloseByCompleted();
			}
			Vector3 tipPos = GameService.instance.screenUIController.transform.position;
			tooltip = UnityEngine.Object.Instantiate(Resources.Load("ui.tooltip")) as GameObject;
            tooltip.GetComponent<Tooltip>().Open(360f, Tooltip.ArrowPos.None, Tooltip.TextType.BombingTutor1, new Vector3(tipPos.x, tipPos.y, tipPos.z), this);
		}
	}

	//EventTypes.BombingFire
	public void BombingFireHandler()
	{
		if (started) {
			// Play undoes the Pause from StartTutorial, and then Complete closes the current tip
			// and unsubscribes.
			GameService.instance.Play();
			Complete();
		}
	}

	public override void CloseTip()
	{
		if (started) {
			GameService.instance.Play();
			Complete();
		}
	}

	protected override void Unsubscribe()
	{
		EventDispatcher.instance.Unsubscribe (EventTypes.BombingTutorStart, BombingTutorStartHandler);
		EventDispatcher.instance.Unsubscribe (EventTypes.BombingButtonPressed, BombingButtonPressedHandler);
		EventDispatcher.instance.Unsubscribe (EventTypes.BombingFire, BombingFireHandler);
		base.Unsubscribe();
	}
}
