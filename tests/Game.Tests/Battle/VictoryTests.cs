/*
 * Plays FirstBlood levels to a win or a loss and checks the medal, the award stars, the result
 * windows and what a reload of the save holds. Each test runs on a new instance whose constructor
 * routes the mission events into two lists, so a test tells a win from a loss by which list fills.
 * Play must run before the helpers, because it sets waves and hud and registers the window prefabs
 * before the game can open them. Most checks come after SaveLoader.Load, so they see the saved
 * profile and not the live one.
 */
using System.Collections.Generic;
using System.Linq;
using TowerWars;
using TowerWars.Enums;
using UnityEngine;
using Xunit;

public class VictoryTests : TestGame
{
	/// <summary>
	/// Set by Play and read by the frame loops.
	/// </summary>
	NewWaveManager waves;
	ScreenUIController hud;
	/// <summary>
	/// Each CurrentLevelData passed by MissionCompleted; it stays empty on a loss.
	/// </summary>
	readonly List<CurrentLevelData> completed = new List<CurrentLevelData>();
	readonly List<CurrentLevelData> lost = new List<CurrentLevelData>();
	VictoryWindow victoryWindow;

	/// <summary>
	/// The tutorials are finished so that no hint pauses the game during a test.
	/// </summary>
	public VictoryTests()
	{
		CommonEvents.MissionCompleted += completed.Add;
		CommonEvents.MissionLost += lost.Add;
		foreach (BaseTutorial tutorial in ProfileService.instance.tutorialData.tutorials)
			tutorial.finished = true;
	}

	/// <summary>
	/// Clicks play last, once the level, the HUD reference and the window prefabs are all in place.
	/// </summary>
	void Play(LevelTypes level)
	{
		waves = LevelScene.Start(WorldTypes.FirstBlood, level).waveManager;
		hud = GameService.instance.screenUIController;
		RegisterWindows();
		hud.playButton.GetComponent<tk2dButton>().Click();
	}

	/// <summary>The result windows as their prefabs hold them.</summary>
	void RegisterWindows()
	{
		GameObject victory = Engine.Prefab("ui.window.VictoryWindow");
		WindowPanelController victoryPanel = victory.AddComponent<WindowPanelController>();
		victoryWindow = victory.AddComponent<VictoryWindow>();
		victoryWindow.windowController = victoryPanel;
		victoryPanel.mainWindowScript = victoryWindow;
		victoryWindow.mission = victory.AddComponent<tk2dTextMesh>();
		victoryWindow.world = Program.Child(victory, "World").AddComponent<tk2dTextMesh>();
		victoryWindow.award = Program.Child(victory, "Award").AddComponent<tk2dTextMesh>();
		victoryWindow.nextButton = Program.Child(victory, "Next").AddComponent<tk2dButton>();
		tk2dSpriteCollectionData atlas = Program.Child(victory, "Atlas").AddComponent<tk2dSpriteCollectionData>();
		atlas.spriteDefinitions = new[] { new tk2dSpriteDefinition { name = "next", uvs = new Vector2[4] } };
		victoryWindow.nextButton.gameObject.AddComponent<tk2dSprite>().SetSprite(atlas, "next");
		Material material = new Material((Shader)null);
		material.mainTexture = new Texture { width = 512, height = 512 };
		victoryWindow.nextButton.gameObject.AddComponent<MeshRenderer>().sharedMaterial = material;
		victoryWindow.stars = new List<tk2dSprite>();
		for (int i = 0; i < 3; i++)
		{
			GameObject star = Program.Child(victory, "Star" + i);
			// Stars start inactive, so StarsShown counts only those that the window turns on.
			star.SetActive(false);
			victoryWindow.stars.Add(star.AddComponent<tk2dSprite>());
		}
		victoryWindow.starsAppearsEffectPrefab = Engine.Prefab("StarsAppear");
		victoryWindow.starsAppearsEffectPrefab.AddComponent<ParticleSystem>();
		// Registered under the name the window is loaded by, replacing any earlier prefab of that
		// name.
		Resources.Register("ui.window.VictoryWindow", victory);

		GameObject gameOver = Engine.Prefab("ui.window.GameOverWindow");
		WindowPanelController gameOverPanel = gameOver.AddComponent<WindowPanelController>();
		GameOverWindow gameOverWindow = gameOver.AddComponent<GameOverWindow>();
		gameOverWindow.windowController = gameOverPanel;
		gameOverPanel.mainWindowScript = gameOverWindow;
		Resources.Register("ui.window.GameOverWindow", gameOver);
	}

	/// <summary>Plays on, skipping each wave as soon as it may be skipped, until the last wave is running.</summary>
	void DefendToTheLastWave()
	{
		// Stops once currentWave reaches the last index; for example, with 10 waves it stops at 9.
		// The bound is 30 * 120 frames, two minutes at 30 frames a second. Killing all attackers
		// each frame keeps every life.
		for (int frame = 0; waves.currentWave < waves.waves.Count - 1; frame++)
		{
			Assert.True(frame < 30 * 120, "the last wave never came");
			Engine.Step(1);
			LevelScene.KillAll(waves);
			if (hud.skipWaveButton.gameObject.activeSelf)
				hud.skipWaveButton.Click();
		}
	}

	/// <summary>
	/// Runs LevelScene.Workflow, then takes the first FirstBlood record of that level type; First
	/// throws if none matches.
	/// </summary>
	LevelData Record(LevelTypes level)
	{
		LevelScene.Workflow();
		return ProfileService.instance.worlds[WorldTypes.FirstBlood].levels.First(l => l.levelType == level);
	}

	int StarsShown()
	{
		return GameObject.FindObjectOfType<VictoryWindow>().stars.Count(s => s.gameObject.activeSelf);
	}

	[Fact]
	public void WinningWithFullLivesGivesGoldItsAwardOpensTheNextLevelAndSaves()
	{
		Play(LevelTypes.Level_1);
		DefendToTheLastWave();
		// Keeps killing until MissionCompleted fires, so all 20 lives remain and the medal is
		// gold.
		for (int frame = 0; completed.Count == 0; frame++)
		{
			Assert.True(frame < 30 * 120, "the level was not won");
			Engine.Step(1);
			LevelScene.KillAll(waves);
		}

		CurrentLevelData data = ProfileService.instance.currentLevelData;
		Assert.Equal(LevelResult.Gold, data.result);
		Assert.Equal(3, data.award);
		Assert.Equal(GameModes.Pause, GameService.instance.mode);
		Assert.Empty(lost);

		// The flag stays 4 s, then the window shows the three stars one by one.
		Engine.Step(30 * 7);
		Assert.Equal(3, StarsShown());

		SaveLoader.Load();
		Assert.Equal(3, ProfileService.instance.commonData.stars);
		Assert.Equal(LevelResult.Gold, Record(LevelTypes.Level_1).levelResult);
		Assert.Equal(3, Record(LevelTypes.Level_1).award);
		Assert.True(Record(LevelTypes.Level_2).opened);
		// A won level leaves no between-waves save behind.
		Assert.Null(ProfileService.instance.beetweenWavesData.currentLevelData);
		// One level done unlocks the supply that needs one.
		Assert.True(ProfileService.instance.purchasesData.GetBonusItem(BonusTypes.Freeze).bought);
		Assert.False(ProfileService.instance.purchasesData.GetBonusItem(BonusTypes.Meteor).bought);
	}

	[Theory]
	// lives of 20 against the thresholds 0.75 and 0.5; moneyFinish "3 2 1" is gold, silver, bronze
	[InlineData(15, LevelResult.None, 0, LevelResult.Gold, 3)]
	[InlineData(14, LevelResult.None, 0, LevelResult.Silver, 2)]
	[InlineData(10, LevelResult.None, 0, LevelResult.Silver, 2)]
	[InlineData(9, LevelResult.None, 0, LevelResult.Bronze, 1)]
	// only the award over the best before is paid, never less than nothing; the best result stays
	[InlineData(20, LevelResult.Silver, 2, LevelResult.Gold, 1)]
	[InlineData(1, LevelResult.Silver, 2, LevelResult.Bronze, 0)]
	public void TheMedalGoesByLivesLeftAndTheAwardOverThePreviousBest(int lives, LevelResult before, int awardBefore, LevelResult result, int award)
	{
		// Set before Play, so the level starts with this recorded best.
		Record(LevelTypes.Level_1)._levelResult = before;
		Record(LevelTypes.Level_1).award = awardBefore;
		Play(LevelTypes.Level_1);
		ProfileService.instance.currentLevelData.lives = lives;

		// Worked out of 20 lives: 15 is 0.75, which gives Gold; 14 is 0.7, which gives Silver, as
		// does 10 at 0.5; 9 gives Bronze. The award is the new result's stars minus the earlier
		// award: Gold after Silver pays 3 - 2 = 1, and Bronze after Silver pays 1 - 2, which is
		// held at 0.
		GameService.instance.mainWorkflow.FinishLevel();

		Assert.Equal(result, ProfileService.instance.currentLevelData.result);
		Assert.Equal(award, ProfileService.instance.commonData.stars);
		SaveLoader.Load();
		// The better result by enum order is kept, and the award adds up; for example, Silver plus
		// Bronze keeps Silver with 2 + 0 stars.
		Assert.Equal((LevelResult)System.Math.Max((int)before, (int)result), Record(LevelTypes.Level_1).levelResult);
		Assert.Equal(awardBefore + award, Record(LevelTypes.Level_1).award);
	}

	[Fact]
	public void AFinishingLevelOpensTheNextWorld()
	{
		Play(LevelTypes.Level_2);
		// Changed after Play and before FinishLevel, so finishing opens the first level of
		// Tournament.
		GameService.instance.mainWorkflow.worlds[0].nextWorld = WorldTypes.Tournament;

		GameService.instance.mainWorkflow.FinishLevel();

		SaveLoader.Load();
		Assert.True(ProfileService.instance.worlds[WorldTypes.Tournament].levels[0].opened);
	}

	[Fact]
	public void TheWindowShowsOnlyTheStarsEarned()
	{
		// With Bronze already recorded, 1 life gives Bronze again; the window still shows its one
		// star.
		Record(LevelTypes.Level_1)._levelResult = LevelResult.Bronze;
		Play(LevelTypes.Level_1);
		ProfileService.instance.currentLevelData.lives = 1;

		GameService.instance.mainWorkflow.FinishLevel();
		Engine.Step(30 * 7);

		Assert.Equal(1, StarsShown());
	}

	[Fact]
	public void AtZeroLivesTheLevelIsLost()
	{
		Play(LevelTypes.Level_1);
		hud.speedButton.GetComponent<tk2dButton>().Click();
		// Nothing kills enemies here, so they reach the end until the lives run out; the bound is
		// 30 * 600 frames.
		for (int frame = 0; lost.Count == 0; frame++)
		{
			Assert.True(frame < 30 * 600, "the level was not lost");
			Engine.Step(1);
		}

		CurrentLevelData data = ProfileService.instance.currentLevelData;
		// MissionLost fires exactly once, with the live level data.
		Assert.Equal(new[] { data }, lost);
		Assert.True(data.lives <= 0);
		Assert.True(data.finished);
		Assert.Equal(GameModes.Pause, GameService.instance.mode);
		Engine.Step(30 * 5);
		Assert.True(GameObject.FindObjectOfType<GameOverWindow>().windowController.IsOpened);
		Assert.Empty(completed);
	}

	[Fact]
	public void TheLastEnemyBreakingTheCastleLosesTheLevel()
	{
		Play(LevelTypes.Level_1);
		DefendToTheLastWave();
		// Every enemy of the last wave but the one made last falls on arrival.
		for (int frame = 0; ; frame++)
		{
			Assert.True(frame < 30 * 60, "the last wave was not all out");
			Engine.Step(1);
			// Checked before KillAll, so the unit made last is never killed.
			if (waves.AllSubwavesComplitlyStarted)
				break;
			LevelScene.KillAll(waves);
		}
		Assert.Single(waves.attackers);
		// A single life left, so the last enemy's arrival loses the level, even though every other
		// enemy fell.
		ProfileService.instance.currentLevelData.lives = 1;
		for (int frame = 0; waves.attackers.Count > 0; frame++)
		{
			Assert.True(frame < 30 * 120, "the last enemy never arrived");
			Engine.Step(1);
		}
		Engine.Step(30 * 5);

		Assert.Single(lost);
		Assert.Empty(completed);
		// A loss pays no stars, opens no level and shows no victory window.
		Assert.Equal(0, ProfileService.instance.commonData.stars);
		Assert.False(Record(LevelTypes.Level_2).opened);
		Assert.Null(GameObject.FindObjectOfType<VictoryWindow>());
	}
}
