using System.Linq;
using TowerWars.Enums;
using UnityEngine;
using Xunit;

/// <summary>The rules a tower bullet applies where it lands, on enemies standing around the tower at place 1.</summary>
public class BulletTests : TestGame
{
	NewLevelManager level;
	BaseTower tower;

	BaseTower Tower(string prefab)
	{
		level = CombatScene.Start(WorldTypes.FirstBlood, LevelTypes.Level_1);
		tower = CombatScene.PlaceTower(level.towerPlaces[1], prefab);
		return tower;
	}

	EnemyUnit Enemy(EnemyType type, float distance, float x, float y)
	{
		return CombatScene.Enemy(level, type, distance, tower.transform.position + new Vector3(x, y, -0.5f));
	}

	/// <summary>Plays until the first bullet of the tower has landed.</summary>
	void FirstBulletLands()
	{
		GameService.instance.Play();
		CombatScene.StepUntil(() => Object.FindObjectsOfType<TowerBullet>().Length > 0, 10);
		CombatScene.StepUntil(() => Object.FindObjectsOfType<TowerBullet>().Length == 0, 30);
	}

	[Theory]
	[InlineData("Ack_Ack", EnemyType.halfwalker)] // sniper: hit coefficient 2 against halfwalkers, 1 against walkers
	[InlineData("Rifleman", EnemyType.walker)] // shooter: 1 against both, so the one nearer the end
	public void ATowerTargetsTheHighestHitCoefficientThenTheShortestRemainingPath(string prefab, EnemyType expected)
	{
		Tower(prefab);
		Enemy(EnemyType.halfwalker, 100, 40, 0);
		Enemy(EnemyType.walker, 500, -40, 0);
		Enemy(EnemyType.walker, 600, 500, 0); // nearer the end, out of range

		GameService.instance.Play();
		Engine.Step(1);

		Assert.Equal(expected, Object.FindObjectsOfType<TowerBullet>().Single().goal.descriptor.type);
	}

	[Fact]
	public void ACriticalHitMultipliesTheDamageOfEachTargetOfTheSplashOnce()
	{
		Tower("Cannon"); // rocketman: power 40, landing area 30, splash 40
		tower.descriptor.criticalStrikeProbability = 1; // a sure critical of x2 (the shipped ones are random)
		tower.descriptor.criticalStrikeMultiplier = 2;
		EnemyUnit goal = Enemy(EnemyType.halfwalker, 500, 60, 0);
		EnemyUnit left = Enemy(EnemyType.halfwalker, 100, 60 - 54, 0); // inside the splash, outside the landing area
		EnemyUnit right = Enemy(EnemyType.halfwalker, 100, 60 + 54, 0);

		FirstBulletLands();

		Assert.Equal(new[] { 220f, 220f, 220f }, new[] { goal.health, left.health, right.health }); // 300 - 40 x 2
	}

	[Fact]
	public void AKillChanceKillsTheGoalWhateverItsHealthAndGivesItAsExperience()
	{
		Tower("Rifleman").descriptor.killingProbability = 1; // no shipped tower has a kill chance
		EnemyUnit halfwalker = Enemy(EnemyType.halfwalker, 100, 40, 0);

		FirstBulletLands();

		Assert.Equal(EnemyUnitState.Lost, halfwalker.state);
		Assert.Equal(1, ProfileService.instance.currentLevelData.killed);
		Assert.Equal(100f, tower.experience); // 300 damage, capped at the level's 100
	}

	[Fact]
	public void AFlameHitsEveryEnemyInItsConeAndSetsTheGoalBurningForItsTime()
	{
		Tower("Flamethrower"); // power 5, cone 30 degrees, radius 100, burning 5 a second for 3 s
		EnemyUnit goal = Enemy(EnemyType.walker, 500, 50, 0);
		EnemyUnit inCone = Enemy(EnemyType.walker, 100, 80, 5);
		EnemyUnit behind = Enemy(EnemyType.walker, 100, -50, 0);
		goal.burningEffectName = "EnemyBurning";

		FirstBulletLands();
		Object.Destroy(tower.gameObject); // no more flames
		Engine.Step(1);

		Assert.Equal(95f, inCone.health);
		Assert.Equal(100f, behind.health);
		Assert.InRange(goal.health, 94f, 95f);
		GameObject flame = goal.transform.Find("EnemyBurning(Clone)").gameObject;
		Engine.Step(75); // 2.5 s of the 3 s burn
		Assert.True(flame.particleSystem.isPlaying);
		Engine.Step(30);
		Assert.False(flame.particleSystem.isPlaying);
		Assert.Equal(80f, goal.health, 1); // 5 + 5 x 3
	}

	[Fact]
	public void AFireFlameWithNoFireEffectToShowStillHitsTheConeOnceAndIsGone()
	{
		Tower("Flamethrower");
		((GameObject)Resources.Load("TowerBullet")).GetComponent<TowerBullet>().fireBullet = true; // the flames of a fire cannon
		Resources.Register("Particles/enemy_in_fire", null); // no effect file
		Enemy(EnemyType.walker, 500, 50, 0);
		EnemyUnit inCone = Enemy(EnemyType.walker, 100, 80, 5);

		FirstBulletLands();

		Assert.Empty(Object.FindObjectsOfType<TowerBullet>());
		Assert.Equal(95f, inCone.health);
	}

	[Fact]
	public void ASlowingBulletSlowsItsTargetForTheSlowTime()
	{
		Tower("Rifleman"); // given the values of a slowing tower: no shipped tower slows
		tower.descriptor.slow = 0.5f;
		tower.descriptor.slow_probability = 1;
		tower.descriptor.slowTime = 1;
		tower.descriptor.slowflags = new float[11];
		tower.descriptor.slowflags[(int)EnemyType.walker] = 1;
		EnemyUnit walker = Enemy(EnemyType.walker, 300, 40, 0);
		walker.state = EnemyUnitState.Move;

		FirstBulletLands();
		Object.Destroy(tower.gameObject);
		float start = walker.distance;
		Engine.Step(15);
		Assert.Equal(0.5f * 0.5f * 60 / 1.7f, walker.distance - start, 1); // half a second at half speed
		Engine.Step(30);
		start = walker.distance;
		Engine.Step(15);
		Assert.Equal(0.5f * 60 / 1.7f, walker.distance - start, 1);
	}
}
