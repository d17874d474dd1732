using UnityEngine;
using Xunit;

public class ClockTests : TestGame
{
	float ticked;

	void StartLevel()
	{
		LevelScene.Start(WorldTypes.FirstBlood, LevelTypes.Level_1);
		GameService.instance.timeManager.tickEvent += dt => ticked += dt;
	}

	static void Press(GameObject button)
	{
		button.GetComponent<tk2dButton>().Click();
	}

	[Fact]
	public void TheClockTicksOnlyWhileTheGameRunsAndThreeTimesFasterAtSpeed()
	{
		StartLevel();
		ScreenUIController hud = GameService.instance.screenUIController;

		Engine.Step(30);
		Assert.Equal(0f, ticked);

		Press(hud.playButton);
		Engine.Step(30);
		Assert.Equal(1f, ticked, 3);

		Press(hud.speedButton);
		Engine.Step(30);
		Assert.Equal(3f, GameService.instance.timeManager.timeScale);
		Assert.Equal(4f, ticked, 3);

		Press(hud.pauseButton);
		Engine.Step(30);
		Assert.Equal(GameModes.Pause, GameService.instance.mode);
		Assert.Equal(4f, ticked, 3);
		Assert.Equal(0f, GameService.GameDeltaTime());

		// Unpausing from the pause button drops back to normal speed.
		Press(hud.pauseButton);
		Engine.Step(30);
		Assert.Equal(5f, ticked, 3);
	}

	[Fact]
	public void PausesNestAndOnlyTheLastPlayRunsTheClockAgain()
	{
		StartLevel();
		GameService game = GameService.instance;
		Press(game.screenUIController.playButton);

		game.Pause();
		game.WindowPause();
		game.Play();
		Assert.Equal(GameModes.Pause, game.mode);
		Engine.Step(30);
		Assert.Equal(0f, ticked);

		game.Play();
		Assert.Equal(GameModes.Play, game.mode);
		// A Play too many changes nothing.
		game.Play();
		game.Pause();
		Assert.Equal(GameModes.Pause, game.mode);
		game.Play();
		Engine.Step(30);
		Assert.Equal(1f, ticked, 3);
	}
}
