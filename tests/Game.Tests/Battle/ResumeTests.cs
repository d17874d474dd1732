/*
 * Plays the first wave of level 1 with one damaged Rifleman, skips to the next wave, then starts a
 * new session and checks that the restarted level carries on from wave 1. Lives, money and the
 * tower's type, health, experience, place and state must all come back as they were when the wave
 * was skipped.
 */
using System.Linq;
using TowerWars.Enums;
using UnityEngine;
using Xunit;

public class ResumeTests : TestGame
{
	[Fact]
	public void TheLevelIsSavedBetweenWavesAndAResumedLevelGoesOnFromThatWaveWithItsTowers()
	{
		NewLevelManager level = CombatScene.Start(WorldTypes.FirstBlood, LevelTypes.Level_1);
		TowerTargetPlace place = level.towerPlaces[0];
		BaseTower tower = CombatScene.PlaceTower(place, "Rifleman");
		// Leaves the tower below full health, so the restored health checked below can only have
		// come from the save.
		tower.GetDamage(10);
		// As a replacement tower carries over the experience its place had reached.
		tower.reachedExperience = 30;
		ScreenUIController hud = GameService.instance.screenUIController;
		hud.playButton.GetComponent<tk2dButton>().Click();
		// Kills every attacker on each frame until the skip button shows, so no life is lost. The
		// bound of 30 * 30 frames is 30 s at 30 frames a second. ToArray enumerates a copy, so
		// changes to attackers while killing don't disturb the loop.
		for (int frame = 0; !hud.skipWaveButton.gameObject.activeSelf; frame++)
		{
			Assert.True(frame < 30 * 30, "the wave was not all out");
			Engine.Step(1);
			foreach (EnemyUnit unit in level.waveManager.attackers.ToArray())
				unit.GetDamage(unit.MaxHealth);
		}
		hud.skipWaveButton.Click();
		// Read after the skip, so these values include what the skip paid.
		int lives = ProfileService.instance.currentLevelData.lives;
		int money = ProfileService.instance.currentLevelData.money;
		float health = tower.health;

		NewSession();
		level = CombatScene.Start(WorldTypes.FirstBlood, LevelTypes.Level_1);

		// Waves count from 0, so 1 is the wave after the skipped one.
		Assert.Equal(1, level.waveManager.currentWave);
		Assert.Equal(lives, ProfileService.instance.currentLevelData.lives);
		Assert.Equal(money, ProfileService.instance.currentLevelData.money);
		BaseTower restored = Assert.Single(level.towers);
		Assert.Equal(UpgradeTypes.shooter, restored.type);
		Assert.Equal(health, restored.health);
		Assert.Equal(30, restored.experience);
		Assert.Equal(30, restored.reachedExperience);
		Assert.Same(restored, level.towerPlaces[0].Tower);
		Assert.Equal(TowerStates.Live, restored.state);

		// Wave 2 of the level opens with dogwalkers.
		GameService.instance.screenUIController.playButton.GetComponent<tk2dButton>().Click();
		// Just over two seconds at 30 frames a second, which is room for exactly one unit of wave
		// 2, as Assert.Single requires.
		Engine.Step(2 * 30 + 2);
		Assert.Equal(EnemyType.dogwalker, Assert.Single(level.waveManager.attackers).descriptor.type);
	}
}
