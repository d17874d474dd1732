/*
 * Builds the Cheats window prefab by hand and registers it so Cheats.Open can load it. The prefab
 * has a container and a default button with a tk2dButton and a label. The test boots the start
 * scene, opens the window and clicks buttons found by name. It then checks the profile, reloading
 * the save to confirm that stars and gold were stored.
 */
using System.Linq;
using TowerWars;
using UnityEngine;
using Xunit;

public class CheatsTests : FlowTest
{
	public CheatsTests()
	{
		GameObject window = Engine.Prefab("ui.window.Cheats");
		window.AddComponent<WindowPanelController>();
		Cheats cheats = window.AddComponent<Cheats>();
		cheats.Container = Program.Child(window, "Container");
		cheats.DefaultButton = Engine.Prefab("DefaultButton");
		cheats.DefaultButton.AddComponent<tk2dButton>();
		Program.Child(cheats.DefaultButton, "label").AddComponent<tk2dTextMesh>();
		Resources.Register("ui.window.Cheats", window);
	}

	static void Click(string cheat)
	{
		// Buttons are found by GameObject name, so each cheat button must be named after its
		// cheat.
		GameObject.Find(cheat).GetComponent<tk2dButton>().Click();
	}

	[Fact]
	public void CheatButtons_ChangeTheProfileAsTheirNamesSay()
	{
		Boot();
		ProfileService.instance.currentLevelData = new CurrentLevelData(WorldTypes.FirstBlood, LevelTypes.Level_1);
		Cheats.Open();
		// Boot marks today's gift as taken, so none is due yet.
		Assert.False(ProfileService.instance.dailyGifts.GivePresent());

		Click("Add20000Stars");
		Click("Add200Coins");
		Click("AddGameMoney");
		Click("OpenAllLevels");
		// Two 12-hour waits pass a day, after which a gift is due again.
		Click("Wait12hours");
		Click("Wait12hours");

		Assert.True(ProfileService.instance.dailyGifts.GivePresent());
		Assert.Equal(1000, ProfileService.instance.currentLevelData.money);
		Assert.True(ProfileService.instance.worlds.Values.SelectMany(w => w.levels).All(l => l.opened));
		// Stars and gold are read after SaveLoader.Load, so the cheats must have saved them and
		// not only changed memory.
		SaveLoader.Load();
		Assert.Equal(20000, ProfileService.instance.commonData.stars);
		Assert.Equal(250, ProfileService.instance.commonData.gold);
	}
}
