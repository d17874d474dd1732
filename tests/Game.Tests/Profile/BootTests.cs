/*
 * Saves gold to save.dat, forgets the profile in memory, then boots. It checks that the gold is
 * restored, the session count is 2, and the main menu is active with exactly one of its two logos
 * and the menu music. Play time reads 0 after 14 s and 0.5 after 31 s.
 */
using UnityEngine;
using Xunit;

public class BootTests : ProfileGame
{
	[Fact]
	public void BootLoadsTheSaveCountsPlayTimeAndShowsTheMainMenuWithMusic()
	{
		ProfileService.instance.commonData.gold = 321; // the setter writes save.dat
		ForgetProfile();

		MainWorkflow workflow = Boot();

		Assert.NotNull(workflow);
		Assert.Equal(321, ProfileService.instance.commonData.gold);
		Assert.Equal(2, ProfileService.instance.StatData.SessionsCount);
		MainMenu menu = GameObject.Find("ui.main.menu(Clone)").GetComponent<MainMenu>();
		Assert.True(menu.gameObject.activeSelf);
		Assert.NotEqual(menu.RussianLogo.activeSelf, menu.EnglishLogo.activeSelf);
		Assert.Equal("music_menu", GameService.instance.soundManager.currentMusic);

		// Steps run at about 30 per second: 419 steps make 14 s, and 510 more make 929 steps,
		// about 31 s.
		Engine.Step(419); // 14 s
		Assert.Equal(0f, ProfileService.instance.StatData.AllPlayTime);
		Engine.Step(510); // 31 s
		Assert.Equal(0.5f, ProfileService.instance.StatData.AllPlayTime);
	}
}
