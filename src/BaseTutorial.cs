/*
 * Base for the serializable tutorial steps stored in the profile's tutorial list. The type and
 * finished flag are saved, while the tooltip exists only at runtime. Reinit clears old
 * subscriptions and then runs Init, which subclasses override to subscribe to events while their
 * tutorial is unchecked. Subclasses open a tooltip in StartTutorial and end through Complete.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// The KnownType list lets a data contract serializer rebuild each listed subclass from a list
/// typed as BaseTutorial.
/// </summary>
[Serializable]
[DataContract]
[KnownType(typeof(AppearCrowsTutorial))]
[KnownType(typeof(AppearDemomanTutorial))]
[KnownType(typeof(AppearDogTutorial))]
[KnownType(typeof(AppearDogwalkerTutorial))]
[KnownType(typeof(AppearPhoenixTutorial))]
[KnownType(typeof(AppearToxicTutorial))]
[KnownType(typeof(AppearWingsTutorial))]
[KnownType(typeof(AppearHulkTutorial))]
[KnownType(typeof(AppearFlyingfatTutorial))]
[KnownType(typeof(BombingTutorial))]
[KnownType(typeof(BossesTutorial))]
[KnownType(typeof(BuyTowerTutorial))]
[KnownType(typeof(ClickPlayTutorial))]
[KnownType(typeof(CommonUpgradesTutorial))]
[KnownType(typeof(FirstShopTutorial))]
[KnownType(typeof(FirstWaveCompletedTutorial))]
[KnownType(typeof(FreezeTutorial))]
[KnownType(typeof(MassHealTutorial))]
[KnownType(typeof(RearmTutorial))]
[KnownType(typeof(ReanimationTutorial))]
[KnownType(typeof(RepairTowerTutorial))]
[KnownType(typeof(UpgradeTowerTutorial))]
[KnownType(typeof(ShortWayTutorial))]
[KnownType(typeof(SkipWaveTutorial))]
public class BaseTutorial
{
	[DataMember]
	public TutorialType type;
	[DataMember]
	public bool finished;
	/// <summary>
	/// Scene object that is not saved. After a load it is null until a subclass opens a tooltip.
	/// </summary>
	[NonSerialized]
	protected GameObject tooltip;

	private void LevelWasLoadedHandler()
	{
		Reinit();
	}

	protected virtual void Init()
	{
	}

	public void Reinit()
	{
		// Unsubscribing before Init means a repeated Reinit does not leave the earlier handlers
		// registered next to the new ones.
		Unsubscribe();
		Init();
	}

	protected void Complete()
	{
		// Finished is set before the tooltip closes and handlers are removed, so the saved state
		// marks this step done.
		finished = true;
		if (tooltip != null) {
			tooltip.GetComponent<Tooltip>().CloseByCompleted();
		}
		Unsubscribe();
	}

	protected virtual void StartTutorial()
	{
		// Hides, without destroying, the tooltip of every other unfinished tutorial so that only
		// the new tip is visible.
		foreach (BaseTutorial tutorial in ProfileService.instance.tutorialData.tutorials) {
			if (tutorial != this && !tutorial.finished && tutorial.tooltip != null) {
				tutorial.tooltip.SetActive(false);
			}
		}
	}

	protected virtual void Unsubscribe()
	{
	}

	public virtual void CloseTip()
	{
	}

	protected static UnityEngine.Object Instantiate(UnityEngine.Object original)
	{
		return UnityEngine.Object.Instantiate(original);
	}
}
