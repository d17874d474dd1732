using UnityEngine;
using Xunit;

public class BootTests : ProfileGame
{
	[Fact]
	public void BootLoadsTheSaveCountsPlayTimeAndShowsTheMainMenuWithMusic()
	{
		ProfileService.instance.commonData.gold = 321; // the setter writes save.dat
		ForgetProfile();
		MainMenu menu = Engine.Prefab("ui.main.menu").AddComponent<MainMenu>();
		menu.RussianLogo = Child(menu, "ru");
		menu.EnglishLogo = Child(menu, "en");
		menu.RussianLogo.SetActive(false);
		menu.EnglishLogo.SetActive(false);
		menu.playButton = Child(menu, "play").transform;
		menu.tournButton = Child(menu, "tournament").transform;
		Resources.Register("ui.main.menu", menu.gameObject);
		new GameObject("EffectManager").AddComponent<EffectManager>(); // the menu's effects

		MainWorkflow workflow = Boot();

		Assert.NotNull(workflow);
		Assert.Equal(321, ProfileService.instance.commonData.gold);
		Assert.Equal(2, ProfileService.instance.StatData.SessionsCount);
		menu = GameObject.Find("ui.main.menu(Clone)").GetComponent<MainMenu>();
		Assert.True(menu.gameObject.activeSelf);
		Assert.NotEqual(menu.RussianLogo.activeSelf, menu.EnglishLogo.activeSelf);
		Assert.Equal("music_menu", GameService.instance.soundManager.currentMusic);

		Engine.Step(419); // 14 s
		Assert.Equal(0f, ProfileService.instance.StatData.AllPlayTime);
		Engine.Step(510); // 31 s
		Assert.Equal(0.5f, ProfileService.instance.StatData.AllPlayTime);
	}
}
