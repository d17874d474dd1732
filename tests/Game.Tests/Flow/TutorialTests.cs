/*
 * Runs tutorials against events fired through EventDispatcher, as level objects raise them. It
 * checks that a tip pauses the game, and that the right closing event resumes play and marks the
 * tutorial finished. The constructor registers the tooltip prefab and adds disabled
 * MouseDispatcher and ScreenUIController objects for the tips to reach. Each test first sets
 * currentLevelData or finished flags and then calls tutorialData.Reinit, so the tutorials arm from
 * that state before any event fires. Tips are closed by calling MouseDispatcher's onMouseDown
 * directly.
 */
using System;
using System.Linq;
using TowerWars;
using TowerWars.Enums;
using UnityEngine;
using Xunit;

/// <summary>
/// The tutorials as the Level scene runs them: NewLevelManager.Init calls tutorialData.Reinit, the
/// level's objects fire the events, and a tip is a "ui.tooltip" prefab closed by a mouse-down.
/// </summary>
public class TutorialTests : TestGame
{
	public TutorialTests()
	{
		// Makes the "ui.tooltip" prefab available for the tips to instantiate.
		LevelScene.TooltipPrefab();
		// The level's input and HUD register in Awake; the tips need no more of them, so they do not run.
		new GameObject("MouseDispatcher").AddComponent<MouseDispatcher>().enabled = false;
		ScreenUIController ui = new GameObject("ScreenUIController").AddComponent<ScreenUIController>();
		ui.enabled = false;
		ui.skipWaveButton = new GameObject("skipWaveButton").AddComponent<tk2dButton>();
	}

	static BaseTutorial Tutorial(TutorialType type)
	{
		// Single throws when a type is missing or listed twice, so each lookup also checks there
		// is exactly one tutorial of that type.
		return ProfileService.instance.tutorialData.tutorials.Single(t => t.type == type);
	}

	[Fact]
	public void SkipWaveTutorial_InLevel2_PausesOnWaveReadyToEnd_CompletesOnSkip_AndStaysCompletedAfterSaveAndLoad()
	{
		ProfileService.instance.currentLevelData = new CurrentLevelData(WorldTypes.FirstBlood, LevelTypes.Level_2);
		// Reinit comes after currentLevelData is set, because SkipWave arms only in Level_2
		// (compare the Level_1 test below).
		ProfileService.instance.tutorialData.Reinit();

		EventDispatcher.instance.FireEvent(EventTypes.WaveReadyToEnd);
		Assert.Equal(GameModes.Pause, GameService.instance.mode);
		EventDispatcher.instance.FireEvent(EventTypes.SkipWaveButtonPressed);
		Assert.Equal(GameModes.Play, GameService.instance.mode);
		Assert.True(Tutorial(TutorialType.SkipWave).finished);

		// Load yields a new ProfileService, so the finished flag after it can only come from the
		// file; after Reinit, the same WaveReadyToEnd no longer pauses.
		SaveLoader.Save();
		ProfileService saved = ProfileService.instance;
		SaveLoader.Load();
		Assert.NotSame(saved, ProfileService.instance);
		ProfileService.instance.currentLevelData = new CurrentLevelData(WorldTypes.FirstBlood, LevelTypes.Level_2);
		ProfileService.instance.tutorialData.Reinit();
		EventDispatcher.instance.FireEvent(EventTypes.WaveReadyToEnd);

		Assert.Equal(GameModes.Play, GameService.instance.mode);
		Assert.True(Tutorial(TutorialType.SkipWave).finished);
		// One entry per tutorial, each kept with its type. BonusTutorial is not registered.
		Assert.Equal(Enum.GetValues(typeof(TutorialType)).Cast<TutorialType>().Where(t => t != TutorialType.Bonuses),
			ProfileService.instance.tutorialData.tutorials.Select(t => t.type).OrderBy(t => t));
	}

	[Fact]
	public void SkipWaveTutorial_OutsideLevel2_NeitherStartsNorCompletes()
	{
		ProfileService.instance.currentLevelData = new CurrentLevelData(WorldTypes.FirstBlood, LevelTypes.Level_1);
		ProfileService.instance.tutorialData.Reinit();

		EventDispatcher.instance.FireEvent(EventTypes.WaveReadyToEnd);
		EventDispatcher.instance.FireEvent(EventTypes.SkipWaveButtonPressed);

		Assert.Equal(GameModes.Play, GameService.instance.mode);
		Assert.False(Tutorial(TutorialType.SkipWave).finished);
	}

	[Fact]
	public void FirstWaveCompletedTutorial_PausesWithATip_AndCompletesWhenTheTipIsClosed()
	{
		// Rearm, on the same event, is done, so only this tip opens.
		ProfileService.instance.tutorialData.tutorials.OfType<RearmTutorial>().Single().finished = true;
		ProfileService.instance.tutorialData.Reinit();

		EventDispatcher.instance.FireEvent(EventTypes.FirstWaveCompleted);
		Assert.Equal(GameModes.Pause, GameService.instance.mode);
		// Unity's bool test on an object turns false once it is destroyed; the final
		// Assert.False(tip) relies on that to check the tip is gone.
		Tooltip tip = UnityEngine.Object.FindObjectOfType<Tooltip>();
		Assert.True(tip);
		MouseDispatcher.instance.onMouseDown(0, Vector3.zero, null);
		// Unity destroys objects at the end of a frame, so the step is needed before the tip can
		// read as gone.
		Engine.Step(1);

		Assert.Equal(GameModes.Play, GameService.instance.mode);
		Assert.True(Tutorial(TutorialType.FirstWaveCompleted).finished);
		Assert.False(tip);
	}

	[Theory]
	[InlineData(EnemyType.hulk, typeof(AppearHulkTutorial))]
	[InlineData(EnemyType.wings, typeof(AppearWingsTutorial))]
	public void AppearTutorialWithPurchaseSteps_PausesOnTheEnemy_AndResumesWhenTheLastTipIsClosed(EnemyType enemy, Type tutorial)
	{
		// Every other tutorial is marked finished, so only the one under test reacts to these
		// events.
		foreach (BaseTutorial other in ProfileService.instance.tutorialData.tutorials.Where(t => t.GetType() != tutorial))
			other.finished = true;
		ProfileService.instance.currentLevelData = new CurrentLevelData(WorldTypes.FirstBlood, LevelTypes.Level_8);
		// The level's build place and the HUD's buy menu, as the tips point at them.
		GameObject level = new GameObject("LevelManager");
		// On an inactive object, AddComponent does not run NewLevelManager's Awake; the test only
		// uses its towerPlaces list.
		level.SetActive(false);
		GameService.instance.levelManager = level.AddComponent<NewLevelManager>();
		TowerTargetPlace place = new GameObject("TowerPlace").AddComponent<TowerTargetPlace>();
		GameService.instance.levelManager.towerPlaces.Add(place);
		GameObject panel = new GameObject("PurchasePanel");
		panel.SetActive(false);
		TargetTowerMenu menu = panel.AddComponent<TargetTowerMenu>();
		menu.ackAckButton = new GameObject("AckAckButton");
		menu.cannonButton = new GameObject("CannonButton");
		GameService.instance.screenUIController.purchasePanel = menu;
		ProfileService.instance.tutorialData.Reinit();

		// The enemy type rides along as the event argument, and the matching tutorial opens its
		// intro tip and pauses.
		EventDispatcher.instance.FireEvent(EventTypes.NewEnemyAppear, enemy);
		Assert.Equal(GameModes.Pause, GameService.instance.mode);
		MouseDispatcher.instance.onMouseDown(0, Vector3.zero, null); // closes the intro tip
		// Opening the buy menu on the registered place and then a buy press move the tutorial to
		// its last tip; the next mouse-down closes that tip.
		EventDispatcher.instance.FireEvent(EventTypes.BuyTowerMenuOpened, place);
		EventDispatcher.instance.FireEvent(EventTypes.BuyTowerButtonPressed, UpgradeTypes.sniper);
		MouseDispatcher.instance.onMouseDown(0, Vector3.zero, null); // closes the buy tip
		Engine.Step(1);

		Assert.True(ProfileService.instance.tutorialData.tutorials.Single(t => t.GetType() == tutorial).finished);
		Assert.Equal(GameModes.Play, GameService.instance.mode);
		Assert.False(UnityEngine.Object.FindObjectOfType<Tooltip>());
	}
}
