/*
 * After the first wave is completed, pauses the game and shows a tip at the screen UI position.
 * Closing the tip resumes play and completes the tutorial. The isStarted flag is runtime only and
 * is set after the tip opens, so CloseTip does nothing before then.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
[DataContract]
public class FirstWaveCompletedTutorial : BaseTutorial
{
	[NonSerialized]
	private bool isStarted;

	protected override void Init()
	{
		Debug.Log ("FirstWavePassTutorial Init");
		base.Init();
		type = TutorialType.FirstWaveCompleted;
		if (!ProfileService.instance.tutorialData.CheckTutorial(type)) {
			EventDispatcher.instance.Subscribe (EventTypes.FirstWaveCompleted, StartTutorial);
		}
	}

	protected override void StartTutorial()
	{
		base.StartTutorial();
		GameService.instance.Pause ();
		Vector3 tipPos = GameService.instance.screenUIController.transform.position;

		tooltip = UnityEngine.Object.Instantiate(Resources.Load("ui.tooltip")) as GameObject;
		tooltip.GetComponent<Tooltip> ().Open (360f, Tooltip.ArrowPos.None, Tooltip.TextType.FirstWaveCompleted, new Vector3(tipPos.x, tipPos.y, tipPos.z), this);
		isStarted = true;
	}

	public override void CloseTip()
	{
		Debug.Log ("CloseTip");
		if (isStarted) {
			GameService.instance.Play ();
			Debug.Log ("Complete");
			Complete ();
		}
	}

	protected override void Unsubscribe ()
	{
		// Removes the same method that Init subscribed, so after completion further first-wave
		// events no longer start the tip.
		EventDispatcher.instance.Unsubscribe(EventTypes.FirstWaveCompleted, StartTutorial);
		base.Unsubscribe();
	}
}
