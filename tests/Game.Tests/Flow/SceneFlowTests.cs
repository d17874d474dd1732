/*
 * Drives the scene changes that go through Workflow after FlowTest's Boot: entering a level, and
 * leaving a level for the map, the map with the upgrades shop, or the main menu, plus reopening
 * the map. Each test prepares profile state such as currentLevelData, calls one Workflow method
 * and steps the engine until the change has run. It then reads levelLoads, loadedWorld and
 * loadedLevel, GetMap and MainMenusShown to see where the flow ended. The tests below show that
 * Level_2 ends FirstBlood unless worlds[0].nextWorld is set.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SceneFlowTests : FlowTest
{
	[Fact]
	public void ToLevel_LoadsTheLevelSceneForThatLevel()
	{
		Boot();

		Workflow.ToLevel(WorldTypes.FirstBlood, LevelTypes.Level_2);
		Engine.Step(1);

		Assert.Equal(1, levelLoads);
		Assert.Equal(WorldTypes.FirstBlood, Workflow.loadedWorld);
		Assert.Equal(LevelTypes.Level_2, Workflow.loadedLevel);
	}

	[Theory]
	[InlineData(LevelTypes.Level_2, "OkClick", true)]
	[InlineData(LevelTypes.Level_2, "CancelClick", false)]
	[InlineData(LevelTypes.Level_1, null, false)]
	public void ToLevel_WithABetweenWavesSave_AsksToContinueOnlyForThatLevel(LevelTypes savedLevel, string answer, bool resumed)
	{
		Boot();
		// Cases: a save for Level_2 with Ok is resumed, and with Cancel it is dropped. A save for
		// Level_1 raises no dialog and is dropped too. Every case loads Level_2 exactly once.
		ProfileService.instance.beetweenWavesData.currentLevelData = new CurrentLevelData(WorldTypes.FirstBlood, savedLevel);

		Workflow.ToLevel(WorldTypes.FirstBlood, LevelTypes.Level_2);
		if (answer != null)
		{
			// The first frame only opens the dialog; nothing is loaded until it is answered.
			Engine.Step(1);
			Assert.Equal(0, levelLoads);
			Assert.True(WindowManager.instance.TopWindow.IsOpened);
			Dialog dialog = (Dialog)WindowManager.instance.TopWindow.mainWindowScript;
			(answer == "OkClick" ? dialog.okButton.gameObject : dialog.cancelButton).GetComponent<tk2dButton>().Click();
		}
		// This frame runs the load, either after the answer or directly when no dialog was shown.
		Engine.Step(1);

		Assert.Equal(1, levelLoads);
		Assert.Equal(LevelTypes.Level_2, Workflow.loadedLevel);
		Assert.Equal(resumed, ProfileService.instance.beetweenWavesData.currentLevelData != null);
	}

	[Fact]
	public void FromLevelToMap_OpensTheMapOnTheNextLevel()
	{
		Boot();
		// Level_1 is not FirstBlood's last level here, so the map opens on Level_2 of the same
		// world and the main menu is never shown.
		ProfileService.instance.currentLevelData = new CurrentLevelData(WorldTypes.FirstBlood, LevelTypes.Level_1);

		Workflow.FromLevelToMap();
		Engine.Step(2);

		Assert.True(Workflow.GetMap().activeSelf);
		Assert.Equal(WorldTypes.FirstBlood, Workflow.loadedWorld);
		Assert.Equal(LevelTypes.Level_2, Workflow.loadedLevel);
		Assert.Null(ProfileService.instance.currentLevelData);
		Assert.Equal(0, MainMenusShown());
	}

	[Fact]
	public void FromLevelToMap_AfterAWorldsFinishingLevel_OpensTheMapOnTheNextWorld()
	{
		// Set before Boot, this makes finishing Level_2 continue to HardWinter's Level_1; the test
		// below leaves it unset and gets the main menu instead.
		worlds[0].nextWorld = WorldTypes.HardWinter;
		Boot();
		ProfileService.instance.currentLevelData = new CurrentLevelData(WorldTypes.FirstBlood, LevelTypes.Level_2);

		Workflow.FromLevelToMap();
		Engine.Step(2);

		Assert.True(Workflow.GetMap().activeSelf);
		Assert.Equal(WorldTypes.HardWinter, Workflow.loadedWorld);
		Assert.Equal(LevelTypes.Level_1, Workflow.loadedLevel);
		Map map = Workflow.GetMap().GetComponent<Map>();
		// The panel is scrolled so that element 1 sits at its origin; for example, an element at
		// local x 300 puts the panel at -300.
		Assert.Equal(-map.levelPanel.elements[1].localPosition.x, map.levelPanel.transform.localPosition.x);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AfterTheLastWorldsFinishingLevel_TheMainMenuOpensInsteadOfTheMap(bool withLevels)
	{
		Boot();
		ProfileService.instance.currentLevelData = new CurrentLevelData(WorldTypes.FirstBlood, LevelTypes.Level_2);

		if (withLevels)
			Workflow.FromLevelToMapWithLevels();
		else
			Workflow.FromLevelToMap();
		// Both entry points must end in the same place, so withLevels only chooses which method
		// starts the flow.
		Engine.Step(3);

		Assert.Equal(1, MainMenusShown());
		Assert.Null(Workflow.GetMap());
		Assert.Null(ProfileService.instance.currentLevelData);
	}

	[Fact]
	public void FromLevelToMapWithLevels_OpensTheMapOnTheNextLevelAndTheUpgradesShop()
	{
		Boot();
		ProfileService.instance.currentLevelData = new CurrentLevelData(WorldTypes.FirstBlood, LevelTypes.Level_1);

		Workflow.FromLevelToMapWithLevels();
		Engine.Step(2);

		Assert.True(Workflow.GetMap().activeSelf);
		Assert.Equal(LevelTypes.Level_2, Workflow.loadedLevel);
		// The shop window is expected on top and already open as soon as the map is active.
		WindowPanelController shop = WindowManager.instance.TopWindow;
		Assert.IsType<Shop>(shop.mainWindowScript);
		Assert.True(shop.IsOpened);
	}

	[Fact]
	public void FromLevelToMainMenu_ShowsTheMainMenu()
	{
		Boot();
		ProfileService.instance.currentLevelData = new CurrentLevelData(WorldTypes.FirstBlood, LevelTypes.Level_1);

		Workflow.FromLevelToMainMenu();
		Engine.Step(2);

		Assert.Equal(1, MainMenusShown());
		Assert.Null(Workflow.GetMap());
		Assert.Null(ProfileService.instance.currentLevelData);
	}

	/// <summary>The map opens again after elements came with receivers of their own; a drag on any of those no longer moves the panel.</summary>
	[Fact]
	public void ReopeningTheMapUnhooksTheReceiversOfEveryElementAddedBefore()
	{
		Boot();
		// The map is opened twice on purpose: the second call reopens it after the first one's
		// panel received the two elements.
		Workflow.FromMainMenuToMap();
		ScrollPanel panel = Workflow.GetMap().GetComponent<Map>().levelPanel;
		MouseEventReceiver first = new GameObject("first").AddComponent<MouseEventReceiver>();
		panel.AddElement(new GameObject("a").transform, new List<MouseEventReceiver> { first });
		panel.AddElement(new GameObject("b").transform, new List<MouseEventReceiver> { new GameObject("second").AddComponent<MouseEventReceiver>() });

		Workflow.FromMainMenuToMap();
		// A hold that starts at zero and moves to x = -500 would drag a hooked panel. A panel x
		// still at 0, with both elements kept, shows the receiver was unhooked.
		first.HoldingBeginReceive(Vector3.zero);
		first.HoldingReceive(new Vector3(-500, 0, 0));

		Assert.Equal(2, panel.elements.Count);
		Assert.Equal(0, panel.transform.localPosition.x);
	}
}
