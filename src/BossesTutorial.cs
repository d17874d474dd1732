/*
 * Pauses the game and shows a tip the first time bosses appear, and completes when the player
 * closes that tip. The started flag is runtime only. It stops a second BossesAppear from opening
 * another tip, and it stops CloseTip from completing before the tip exists.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
[DataContract]
public class BossesTutorial : BaseTutorial
{
	[NonSerialized]
	private bool started;

	protected override void Init()
	{
		base.Init();
		type = TutorialType.Bosses;
		if (!ProfileService.instance.tutorialData.CheckTutorial(type))
		{
			EventDispatcher.instance.Subscribe(EventTypes.BossesAppear, BossesAppearHandler);
		}
	}

	public override void CloseTip()
	{
		Debug.Log ("CloseTip");
		if (started) {
			Debug.Log ("Complete");
			Complete ();
		} else {
			return;
		}
	}

	//EventTypes.BossesAppear
	private void BossesAppearHandler()
	{
		if (!started) {
			StartTutorial ();
		} else {
			return;
		}
	}

	protected override void StartTutorial()
	{
		base.StartTutorial();
		started = true;
		GameService.instance.Pause();
		Vector3 tipPos = GameService.instance.screenUIController.transform.position;
		tooltip = UnityEngine.Object.Instantiate(Resources.Load("ui.tooltip")) as GameObject;
        // The tip sits 15 to the right of and 37 above the screen UI controller's position, with
        // its arrow on the right.
        tooltip.GetComponent<Tooltip>().Open(360f, Tooltip.ArrowPos.Right, Tooltip.TextType.BossesTutor, new Vector3(tipPos.x + 15f, tipPos.y + 37f, tipPos.z), this);
	}

	protected override void Unsubscribe ()
	{
		base.Unsubscribe ();
		EventDispatcher.instance.Unsubscribe (EventTypes.BossesAppear, BossesAppearHandler);
	}
}
