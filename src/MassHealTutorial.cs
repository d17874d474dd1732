/*
 * Offers the mass heal hint only after the repair tutorial is done and more than one tower is
 * badly hurt. RepairTutorialDone sets a flag and unsubscribes itself. Each FewHealth event then
 * checks the towers again until the tip opens, and opening it pauses the game beside the repair
 * button. Pressing mass heal while the tip is up resumes play and completes the tutorial.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
[DataContract]
public class MassHealTutorial : BaseTutorial
{
	[NonSerialized]
	private BaseTower tower;
	[NonSerialized]
	private bool started;
	/// <summary>
	/// Set by the repair-done event. FewHealth is ignored until then.
	/// </summary>
	private bool repairTutorialDone;

	protected override void Init()
	{
		base.Init();
		type = TutorialType.MassHeal;
		if (!ProfileService.instance.tutorialData.CheckTutorial(type)) {
			EventDispatcher.instance.Subscribe (EventTypes.FewHealth, FewHealthHandler);
			EventDispatcher.instance.Subscribe (EventTypes.MassHealButtonPressed, MassHealButtonPressedHandler);
			EventDispatcher.instance.Subscribe (EventTypes.RepairTutorialDone, RepairTutorialDoneHandler);
		}
	}

	protected override void StartTutorial()
	{
		base.StartTutorial();
		int counter = 0;
		foreach (TowerTargetPlace current in GameService.instance.levelManager.towerPlaces) {
			// A tower counts when its health is below 75% of its maximum. For example, with a
			// maximum of 200 it counts below 150. Empty places are skipped.
			if (current.Tower != null && current.Tower.health < current.Tower.MaxHealth * 0.75f) {
				counter++;
			}
		}
		// At least two hurt towers are needed. With one or none, started stays false, no tip
		// opens, and the next FewHealth event checks again.
		if (counter > 1) {
			started = true;
			GameService.instance.Pause ();
			Vector3 butPos = (GameObject.Find ("0.RepairButton")).transform.position;
			tooltip = UnityEngine.Object.Instantiate (Resources.Load ("ui.tooltip")) as GameObject;
			tooltip.GetComponent<Tooltip> ().Open (360f, Tooltip.ArrowPos.BottomLeft, Tooltip.TextType.MassHealTutor, new Vector3 (butPos.x + 145f, butPos.y + 180f, butPos.z), this);
		}
	}

	//EventTypes.RepairTutorialDone
	public void RepairTutorialDoneHandler()
	{
		// The handler removes itself because the flag only has to be set once.
		EventDispatcher.instance.Unsubscribe (EventTypes.RepairTutorialDone, RepairTutorialDoneHandler);
		repairTutorialDone = true;
	}

	//EventTypes.FewHealth
	public void FewHealthHandler(object o)
	{
		// Both conditions are needed: no tip is open yet, and the repair tutorial has finished.
		if (!started && repairTutorialDone) {
			StartTutorial();
		}
	}

	//EventTypes.MassHealButtonPressed
	public void MassHealButtonPressedHandler()
	{
		if (started) {
			GameService.instance.Play ();
			Complete ();
		}
	}

	protected override void Unsubscribe()
	{
		EventDispatcher.instance.Unsubscribe (EventTypes.FewHealth, FewHealthHandler);
		EventDispatcher.instance.Unsubscribe (EventTypes.MassHealButtonPressed, MassHealButtonPressedHandler);
		EventDispatcher.instance.Unsubscribe (EventTypes.RepairTutorialDone, RepairTutorialDoneHandler);
		base.Unsubscribe();
	}
}
