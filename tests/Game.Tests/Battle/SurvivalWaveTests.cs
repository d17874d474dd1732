using System.Collections.Generic;
using System.Linq;
using TowerWars.Enums;
using UnityEngine;
using Xunit;

public class SurvivalWaveTests : TestGame
{
	/// <summary>XML/survival_mode_params: count, delta_time and factor_health of each unit.</summary>
	static readonly Dictionary<EnemyType, float[]> units = new Dictionary<EnemyType, float[]>
	{
		{ EnemyType.walker, new[] { 6f, 1.5f, 1f } },
		{ EnemyType.dogwalker, new[] { 4f, 2f, 1f } },
		{ EnemyType.halfwalker, new[] { 2f, 4f, 1f } },
	};

	[Fact]
	public void ATournamentLevelTakesItsEnemiesFromTheSurvivalParametersGrowingWithTheWave()
	{
		foreach (BaseTutorial tutorial in ProfileService.instance.tutorialData.tutorials)
			tutorial.finished = true;
		NewLevelManager level = LevelScene.Start(WorldTypes.Tournament, LevelTypes.Level_1);

		List<Wave> waves = level.missionDescriptor.waves;
		Assert.Equal(10, waves.Count);
		for (int i = 0; i < waves.Count; i++)
			foreach (SubWave subwave in waves[i].subWaves)
			{
				// Each wave adds 1 unit and 0.1 health, divides the interval by 1.05 and scales
				// the health by the wave's own factor (1.1 at wave 1, ..., 2 at wave 9).
				float[] unit = units[subwave.type];
				float waveFactor = i == 9 ? 2f : 1f + 0.1f * i;
				Assert.Equal(unit[0] + i, subwave.count);
				Assert.Equal(unit[1] / System.Math.Pow(1.05, i), subwave.deltaTime, 4);
				Assert.Equal((unit[2] + 0.1f * i) * waveFactor, subwave.factorHealth, 4);
				Assert.Equal(GameService.instance.enemyUnitDescriptorCollection.GetDescriptor(subwave.type).money, subwave.factorMoney);
				Assert.Equal(0, subwave.pathId);
			}

		// The first wave's units come with the health and money of their survival entry.
		SubWave first = waves[0].subWaves[0];
		GameService.instance.screenUIController.playButton.GetComponent<tk2dButton>().Click();
		Engine.Step((int)(first.deltaTime * 30) + 2);
		EnemyUnit enemy = Assert.Single(level.waveManager.attackers);
		Assert.Equal(first.type, enemy.descriptor.type);
		Assert.Equal(enemy.descriptor.health * first.factorHealth, enemy.health);
		Assert.Equal(first.factorMoney, enemy.money);
	}
}
