using TowerWars.Enums;
using UnityEngine;
using Xunit;

public class EnemyTests : TestGame
{
	[Fact]
	public void AnEnemyWalksItsPathAtItsSpeedAndAtTheEndTakesItsDamageOffTheLives()
	{
		NewLevelManager level = CombatScene.Start(WorldTypes.FirstBlood, LevelTypes.Level_1);
		GameService.instance.Play();
		CombatScene.StepUntil(() => level.waveManager.attackers.Count > 0, 100);
		EnemyUnit walker = level.waveManager.attackers[0];
		float start = walker.distance;

		Engine.Step(30);
		Assert.Equal(60 / 1.7f, walker.distance - start, 2); // speed 60, one second
		Assert.Equal(20, ProfileService.instance.currentLevelData.lives);

		int frames = CombatScene.StepUntil(() => !walker, 2000);
		Assert.Equal(19, ProfileService.instance.currentLevelData.lives);
		Assert.DoesNotContain(walker, level.waveManager.attackers);
		Assert.InRange(frames, 800, 900); // the rest of the path, about 1030 units, at 35 a second
	}

	[Fact]
	public void AShootingEnemysShellsDamageTheNearestTowerInRangeWhichDiesAtZeroHealth()
	{
		NewLevelManager level = CombatScene.Start(WorldTypes.FirstBlood, LevelTypes.Level_2);
		BaseTower tower = CombatScene.PlaceTower(level.towerPlaces[0], "Rifleman");
		tower.GetDamage(tower.MaxHealth - 20); // left with 20 health, as a resumed level restores it
		level.waveManager.StartNextWave(); // wave 2: halfwalkers (shoot period 2: the first shoots) from 9 s on path 0
		GameService.instance.Play();

		CombatScene.StepUntil(() => tower.health < 20, 30 * 30);
		Assert.Equal(10f, tower.health); // bullet_power 10 x factor_hit_power 1
		Assert.Equal(TowerStates.Live, tower.state);

		CombatScene.StepUntil(() => tower.state == TowerStates.Died, 30 * 10);
		Assert.Equal(TowerStates.Died, tower.state);
		Assert.Equal(1, ProfileService.instance.currentLevelData.destroyedTowers);
		Assert.Null(level.GetNearestTower(tower.transform.position, 100));
	}
}
