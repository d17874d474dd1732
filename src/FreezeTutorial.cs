/*
 * Pauses the game and points at the protective barrage button when the freeze start event arrives.
 * Pressing that button or closing the tip resumes play and completes the tutorial. Both paths
 * check started, which is runtime only, so they do nothing before the tip has opened.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
[DataContract]
public class FreezeTutorial : BaseTutorial
{
	[NonSerialized]
	private bool started;

	protected override void Init()
	{
		base.Init();
		type = TutorialType.Freeze;
		if (!ProfileService.instance.tutorialData.CheckTutorial(type)) {
			EventDispatcher.instance.Subscribe(EventTypes.FreezeTutorStart, FreezeTutorStartHandler);
			EventDispatcher.instance.Subscribe(EventTypes.FreezeButtonPressed, FreezeButtonPressedHandler);
		}
	}

	protected override void StartTutorial()
	{
		base.StartTutorial();
		started = true;
		GameService.instance.Pause ();
		// Found by scene name, so the button must exist when the start event fires. The tip is
		// placed 145 to the right of it and 180 above it.
		Vector3 butPos = (GameObject.Find ("2.ProtectiveBarrageButton")).transform.position;
		tooltip = UnityEngine.Object.Instantiate(Resources.Load("ui.tooltip")) as GameObject;

		tooltip.GetComponent<Tooltip>().Open(360f, Tooltip.ArrowPos.BottomLeft, Tooltip.TextType.FreezeTutor, new Vector3(butPos.x + 145f, butPos.y + 180f, butPos.z), this);
	}

	//EventTypes.FreezeTutorStart
	public void FreezeTutorStartHandler()
	{
		// The started flag stops a second start event from opening another tip.
		if (!started) {
			StartTutorial();
		}
	}

	//EventTypes.FreezeButtonPressed
	public void FreezeButtonPressedHandler()
	{
		if (started) {
			GameService.instance.Play ();
			Complete ();
		}
	}

	public override void CloseTip()
	{
		if (started) {
			GameService.instance.Play ();
			Complete (); 
		}
		
	}

	protected override void Unsubscribe()
	{
		EventDispatcher.instance.Unsubscribe (EventTypes.FreezeTutorStart, FreezeTutorStartHandler);
		EventDispatcher.instance.Unsubscribe (EventTypes.FreezeButtonPressed, FreezeButtonPressedHandler);
		base.Unsubscribe();
	}
}
