using System.Collections.Generic;
using TowerWars.Enums;
using UnityEngine;
using Xunit;

public class LevelStartTests : TestGame
{
	[Fact]
	public void StartingALevelReadsTheMissionAndStandsPaused()
	{
		ProfileService.instance.purchasesData.BuyCastleUpgrade(GameService.instance.shopDescriptorCollection.GetCastleDescriptor(CastleUpgrades.CastleDurability, UpgradeLevels.Level_1));
		List<CurrentLevelData> started = new List<CurrentLevelData>();
		CommonEvents.MissionStarted += started.Add;

		NewLevelManager level = LevelScene.Start(WorldTypes.FirstBlood, LevelTypes.Level_1);
		Engine.Step(60);

		CurrentLevelData data = ProfileService.instance.currentLevelData;
		Assert.Equal(new[] { data }, started);
		Assert.Equal(20 + 2, data.lives);
		Assert.Equal(300, data.money);
		Assert.Equal(GameModes.Pause, GameService.instance.mode);
		Assert.Equal(4, level.towerPlaces.Count);
		Assert.Equal(new[] { 0 }, level.waveManager.Splines.Keys);
		Assert.Empty(level.waveManager.attackers);
	}

	[Fact]
	public void RestartingALevelOnAMapPrefabKeepsTheMissionsPaths()
	{
		NewLevelManager first = LevelScene.Start(WorldTypes.FirstBlood, LevelTypes.Level_1);
		List<WavePath> paths = first.missionDescriptor.pathes;
		int count = paths.Count;

		GameService.instance.mainWorkflow.RestartLevel();
		Engine.Step(2);

		Assert.NotSame(first, GameService.instance.levelManager); // built again
		Assert.Equal(count, paths.Count);
	}
}
