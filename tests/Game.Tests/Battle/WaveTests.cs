using System.Collections.Generic;
using System.Linq;
using TowerWars;
using TowerWars.Enums;
using UnityEngine;
using Xunit;

public class WaveTests : TestGame
{
	NewWaveManager waves;
	ScreenUIController hud;

	void Play(LevelTypes level)
	{
		foreach (BaseTutorial tutorial in ProfileService.instance.tutorialData.tutorials)
			tutorial.finished = true;
		waves = LevelScene.Start(WorldTypes.FirstBlood, level).waveManager;
		hud = GameService.instance.screenUIController;
		hud.playButton.GetComponent<tk2dButton>().Click();
	}

	/// <summary>Runs frames until the time given has passed on the clock since the wave started.</summary>
	void StepTo(float seconds)
	{
		Engine.Step((int)System.Math.Round(seconds * 30) - Time.frameCount + startFrame);
	}

	int startFrame;

	int OnPath(int path)
	{
		bool end;
		return waves.attackers.Count(u => Vector3.Distance(waves.Splines[path].GetPointByDistance(u.distance, out end), u.transform.position) < 12);
	}

	[Fact]
	public void SubwavesMakeTheirUnitsOnTimeOnTheirPathsAndTheSkipButtonPaysAndSaves()
	{
		Play(LevelTypes.Level_2);
		startFrame = Time.frameCount;

		// Path 0: 6 walkers every 1.5 s from 0 s; path 1: 6 walkers every 1.5 s from 3 s.
		StepTo(1.5f);
		Assert.Empty(waves.attackers);
		StepTo(1.6f);
		Assert.Equal(new[] { 1, 0 }, new[] { OnPath(0), OnPath(1) });
		StepTo(4.5f);
		Assert.Equal(new[] { 2, 0 }, new[] { OnPath(0), OnPath(1) });
		StepTo(4.6f);
		Assert.Equal(new[] { 3, 1 }, new[] { OnPath(0), OnPath(1) });
		// The skip button comes once every unit of the wave is out.
		while (!hud.skipWaveButton.gameObject.activeSelf)
			Engine.Step(1);
		Assert.Equal(new[] { 6, 6 }, new[] { OnPath(0), OnPath(1) });

		// 12 walkers of 10 money: half of 120 for the time left, 30 - 5.25 of 30 s.
		Engine.Step(158);
		int money = ProfileService.instance.currentLevelData.money;
		hud.skipWaveButton.Click();
		Assert.Equal(money + 49, ProfileService.instance.currentLevelData.money);
		Assert.Equal(1, waves.currentWave);

		SaveLoader.Load();
		BeetweenWavesSave saved = ProfileService.instance.beetweenWavesData;
		Assert.Equal(1, saved.nextWaveIndex);
		Assert.Equal(money + 49, saved.currentLevelData.money);
		Assert.Equal(LevelTypes.Level_2, saved.currentLevelData.levelType);
	}

	[Fact]
	public void AMarkerManagerInitedAgainShowsItsMarkersAtItsNewCycleOnly()
	{
		Play(LevelTypes.Level_2);
		Engine.Step(1); // path 0's first subwave has begun
		GameObject prefab = Engine.Prefab("ui.attack.marker");
		AttackMarker marker = prefab.AddComponent<AttackMarker>();
		marker.sprite = prefab.AddComponent<tk2dSprite>();
		marker.arrow = LevelScene.Child(prefab, "Arrow").AddComponent<tk2dSprite>();
		marker.arrowTransform = marker.arrow.transform;
		Resources.Register("ui.attack.marker", prefab);
		AttackMarkerManager markers = new GameObject("AttackMarkers").AddComponent<AttackMarkerManager>();

		markers.Init();
		Engine.Step(30);
		markers.Init();
		markers.UpdateState(0);

		// A cycle fades in and out over two seconds; the marker comes at the start of the next one.
		Engine.Step(45);
		Assert.Empty(Object.FindObjectsOfType<AttackMarker>());
		Engine.Step(30);
		Assert.Single(Object.FindObjectsOfType<AttackMarker>());
	}

	[Fact]
	public void TheNextWaveStartsWhenTheWaitRunsOut()
	{
		Play(LevelTypes.Level_1);
		while (!hud.skipWaveButton.gameObject.activeSelf)
			Engine.Step(1);

		Engine.Step(30 * 30 - 2);
		Assert.Equal(0, waves.currentWave);
		Engine.Step(3);
		Assert.Equal(1, waves.currentWave);
		Assert.False(hud.skipWaveButton.gameObject.activeSelf);
	}

	[Fact]
	public void ABossSubwaveSwitchesToTheBossMusicAndTheLastWaveCannotBeSkipped()
	{
		Play(LevelTypes.Level_2);
		SoundManager sound = GameService.instance.soundManager;
		while (waves.currentWave < 3)
		{
			Engine.Step(1);
			LevelScene.KillAll(waves);
			Assert.Equal("music_level", sound.currentMusic);
			if (hud.skipWaveButton.gameObject.activeSelf)
				hud.skipWaveButton.Click();
		}

		Engine.Step(1);
		Assert.Equal("music_boss", sound.currentMusic);
		Engine.Step(30 * 30);
		Assert.True(waves.AllSubwavesComplitlyStarted);
		Assert.False(hud.skipWaveButton.gameObject.activeSelf);
	}

	[Fact]
	public void EveryShootPeriodThUnitOfATypeShoots()
	{
		// Halfwalkers shoot every 2nd unit: of wave 2's two, only the first stops to fire at a tower.
		NewLevelManager level = CombatScene.Start(WorldTypes.FirstBlood, LevelTypes.Level_2);
		waves = level.waveManager;
		hud = GameService.instance.screenUIController;
		hud.playButton.GetComponent<tk2dButton>().Click();
		while (waves.currentWave < 1)
		{
			Engine.Step(1);
			LevelScene.KillAll(waves);
			if (hud.skipWaveButton.gameObject.activeSelf)
				hud.skipWaveButton.Click();
		}
		BaseTower tower = CombatScene.PlaceTower(level.towerPlaces[0], "Rifleman");

		List<EnemyUnit> halfwalkers = new List<EnemyUnit>();
		HashSet<EnemyUnit> fired = new HashSet<EnemyUnit>();
		for (int frame = 0; frame < 30 * 40; frame++)
		{
			Engine.Step(1);
			foreach (EnemyUnit unit in waves.attackers.Where(u => u.descriptor.type == EnemyType.halfwalker))
			{
				if (!halfwalkers.Contains(unit))
					halfwalkers.Add(unit);
				if (unit.state == EnemyUnitState.Attack)
					fired.Add(unit);
			}
		}

		Assert.Equal(2, halfwalkers.Count);
		Assert.Equal(new[] { halfwalkers[0] }, fired);
		// The tower stood all along, so the second passed it too.
		Assert.Equal(TowerStates.Live, tower.state);
	}
}
