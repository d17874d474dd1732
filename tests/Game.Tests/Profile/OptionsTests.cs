/*
 * Checks the options window opened over a booted game. Its sliders set the sound manager's volumes
 * and the saved Options. The restart button goes through a confirm dialog to a progress reset, and
 * the credits button opens the credits window and completes WatchCredits. OpenOptions registers
 * the window prefab with the bars, texts and message buttons it needs, opens it through
 * WindowManager and runs Init. Click presses the tk2dButton on a child found by name.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class OptionsTests : ProfileGame
{
	/// <summary>
	/// The options window as its prefab, opened as the menu's settings button opens it; its
	/// buttons send their messages to it.
	/// </summary>
	static OptionsController OpenOptions()
	{
		OptionsController w = Window<OptionsController>(WindowTypes.Options);
		w.musicBar = Program.Child(w.gameObject, "music").AddComponent<tk2dUIScrollbar>();
		w.soundBar = Program.Child(w.gameObject, "sound").AddComponent<tk2dUIScrollbar>();
		w.FbButtonText = Program.Child(w.gameObject, "facebook").AddComponent<tk2dTextMesh>();
		w.TwButtonText = Program.Child(w.gameObject, "twitter").AddComponent<tk2dTextMesh>();
		foreach (string message in new[] { "RestartButtonClick", "CreditsButtonClick" })
		{
			// Each button is named after the message it sends, so Click finds it by that same
			// name.
			tk2dButton button = Program.Child(w.gameObject, message).AddComponent<tk2dButton>();
			button.targetObject = w.gameObject;
			button.messageName = message;
		}
		OptionsController options = WindowManager.instance.OpenWindow(WindowTypes.Options).mainWindowScript as OptionsController;
		options.Init();
		return options;
	}

	static void Click(Component window, string button)
	{
		window.transform.Find(button).GetComponent<tk2dButton>().Click();
	}

	[Fact]
	public void TheVolumeSlidersReachTheSoundManagerAndAreSaved()
	{
		Boot();
		OptionsController options = OpenOptions();
		// After Init on a fresh profile, the music bar reads 0.7.
		Assert.Equal(0.7f, options.musicBar.Value);

		// Each value is followed by its scroll handler, which carries it on to the sound manager.
		options.musicBar.Value = 0.25f;
		options.OnMusicScroll();
		options.soundBar.Value = 0.5f;
		options.OnSoundScroll();

		AudioSource[] sources = GameService.instance.soundManager.GetComponentsInChildren<AudioSource>();
		// In child order, the sound manager's first AudioSource carries the music volume and the
		// second the sound volume.
		Assert.Equal(new[] { 0.25f, 0.5f }, new[] { sources[0].volume, sources[1].volume });
		Engine.Run(1); // the program loses focus and saves
		Options saved = Reload().options;
		Assert.Equal(new[] { 0.25f, 0.5f }, new[] { saved.musicVolume, saved.soundVolume });
	}

	[Fact]
	public void ResettingProgressKeepsGoldAndAchievementsAndOpensTheLevelsAnew()
	{
		MyAchievement repair = Achievement<RepairTowerAchievement>(AchievementTypes.RepairTower, 3, MyAchievement.RewardType.Stars, 10);
		AchievementSystem(repair);
		// The restart confirmation's text is registered before Boot so the dialog can open.
		DialogWindow(new DialogText(DialogTextTypes.RestartAll, "dialog_restart_all"));
		Boot();
		ProfileService p = ProfileService.instance;
		p.commonData.stars = 40;
		p.commonData.gold = 90;
		p.worlds[WorldTypes.FirstBlood].levels[0].Init(new CurrentLevelData(WorldTypes.FirstBlood, LevelTypes.Level_1) { result = LevelResult.Gold, award = 30 });
		p.worlds[WorldTypes.FirstBlood].levels[1].opened = true;
		CommonEvents.TowerRepaired(null);
		OptionsController options = OpenOptions();

		// Restart hides the options window while the dialog is up; OK then runs the reset and
		// leaves the window closed.
		Click(options, "RestartButtonClick");
		Assert.False(options.gameObject.activeSelf);
		Click(WindowManager.instance.TopWindow, "OkClick");

		Assert.False(options.gameObject.activeSelf);
		Assert.False(options.windowController.IsOpened);
		ProfileService saved = Reload();
		// Stars drop from 40 to 0 while the 90 gold stays. Level 1 stays opened with its result
		// and award cleared, level 2 is closed again, and the repair count of 1 survives.
		Assert.Equal(new[] { 0, 90 }, new[] { saved.commonData.stars, saved.commonData.gold });
		List<LevelData> levels = saved.worlds[WorldTypes.FirstBlood].levels;
		Assert.Equal(new object[] { true, LevelResult.None, 0, false }, new object[] { levels[0].opened, levels[0].levelResult, levels[0].award, levels[1].opened });
		Assert.Equal(1, saved.achievementsData.GetAchievementState(AchievementTypes.RepairTower).CurrentValue);
	}

	[Fact]
	public void TheCreditsButtonCompletesTheWatchCreditsAchievement()
	{
		MyAchievement credits = Achievement<WatchCreditsAchievement>(AchievementTypes.WatchCredits, 1, MyAchievement.RewardType.Stars, 10);
		AchievementSystem(credits);
		// The credits prefab gets only a WindowPanelController, which is enough for it to open on
		// top of the options window.
		GameObject creditsWindow = Engine.Prefab("ui.window.Credits");
		creditsWindow.AddComponent<WindowPanelController>();
		Resources.Register("ui.window.Credits", creditsWindow);
		Boot();
		OptionsController options = OpenOptions();

		Click(options, "CreditsButtonClick");

		Assert.True(credits.Completed);
		Assert.True(Reload().achievementsData.GetAchievementState(AchievementTypes.WatchCredits).IsDone);
		Assert.False(options.gameObject.activeSelf);
		// Closing the credits window shows the options window again.
		WindowManager.instance.TopWindow.Close();
		Assert.True(options.gameObject.activeSelf);
	}
}
