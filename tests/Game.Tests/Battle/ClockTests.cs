/*
 * Checks when game time runs by summing every dt that the TimeManager's tick event hands out while
 * a level is played, sped up and paused through its HUD buttons or GameService calls. The asserts
 * take 30 frames as one second at normal speed. Two more tests check the lighting controllers and
 * an AnimatorsController destroyed along with its object.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ClockTests : TestGame
{
	/// <summary>
	/// Sum of the tick dt values; xUnit makes a new instance for each test, so it starts at zero
	/// every time.
	/// </summary>
	float ticked;

	void StartLevel()
	{
		LevelScene.Start(WorldTypes.FirstBlood, LevelTypes.Level_1);
		// Hooked only after Start, so any ticks during the level's loading frames are not counted.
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

		// Before Play the level stands paused, so 30 frames add nothing.
		Engine.Step(30);
		Assert.Equal(0f, ticked);

		Press(hud.playButton);
		Engine.Step(30);
		Assert.Equal(1f, ticked, 3);

		Press(hud.speedButton);
		Engine.Step(30);
		Assert.Equal(3f, GameService.instance.timeManager.timeScale);
		// At triple speed, 30 frames add 3 seconds: 1 + 3 = 4.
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

		// Two pauses stack here, so the first Play still leaves the game paused.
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

	[Fact]
	public void EachLightingPulsesTheMaterialOfItsOwnSprite()
	{
		ShaderForLightingController[] lights = new ShaderForLightingController[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject go = new GameObject("Lit" + i);
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Sprite"));
			lights[i] = go.AddComponent<ShaderForLightingController>();
		}

		Engine.Step(15);

		foreach (ShaderForLightingController light in lights)
			Assert.Equal(1.5f, light.renderer.sharedMaterial.GetFloat("_Brightness"), 3);
	}

	[Fact]
	public void AnAnimatorsControllerGoneWithItsFlagNoLongerPausesItsAnimators()
	{
		StartLevel();
		Press(GameService.instance.screenUIController.playButton);
		GameObject flag = new GameObject("Flag");
		tk2dSpriteAnimator animator = flag.AddComponent<tk2dSpriteAnimator>();
		flag.AddComponent<AnimatorsController>().animators = new List<tk2dSpriteAnimator> { animator };
		Engine.Step(1);
		// One frame runs with the controller in the scene; the next lets the Destroy take effect
		// before the pause button is pressed.
		Object.Destroy(flag);
		Engine.Step(1);

		Press(GameService.instance.screenUIController.pauseButton);

		Assert.Equal(GameModes.Pause, GameService.instance.mode);
		Assert.False(animator.Paused);
	}
}
