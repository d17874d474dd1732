/*
 * Checks the state of a level right after LevelScene.Start: the mission data is raised once
 * through CommonEvents.MissionStarted, the level stands paused, and the build places and paths are
 * set up. It also checks that RestartLevel rebuilds the level without changing the mission's
 * paths. Two tests build MapPrefabCreator and SlicedTiledSprite by hand.
 */
using System.Collections.Generic;
using TowerWars.Enums;
using UnityEngine;
using Xunit;

public class LevelStartTests : TestGame
{
	[Fact]
	public void StartingALevelReadsTheMissionAndStandsPaused()
	{
		// The durability upgrade is bought before the level starts; the expected lives count it as
		// 2 extra.
		ProfileService.instance.purchasesData.BuyCastleUpgrade(GameService.instance.shopDescriptorCollection.GetCastleDescriptor(CastleUpgrades.CastleDurability, UpgradeLevels.Level_1));
		List<CurrentLevelData> started = new List<CurrentLevelData>();
		CommonEvents.MissionStarted += started.Add;

		NewLevelManager level = LevelScene.Start(WorldTypes.FirstBlood, LevelTypes.Level_1);
		// Sixty more frames while paused still let no enemy in.
		Engine.Step(60);

		CurrentLevelData data = ProfileService.instance.currentLevelData;
		Assert.Equal(new[] { data }, started);
		Assert.Equal(20 + 2, data.lives);
		Assert.Equal(300, data.money);
		Assert.Equal(GameModes.Pause, GameService.instance.mode);
		// These are the four build spots that LevelScene.Map lays out; the one spline key is path
		// Id 0.
		Assert.Equal(4, level.towerPlaces.Count);
		Assert.Equal(new[] { 0 }, level.waveManager.Splines.Keys);
		Assert.Empty(level.waveManager.attackers);
	}

	[Fact]
	public void AMapFileGivesEachImageItsSpriteOnTheMapObjectsLayerInFileOrder()
	{
		tk2dSpriteCollectionData sprites = new GameObject("Sprites").AddComponent<tk2dSpriteCollectionData>();
		sprites.spriteDefinitions = new[] { new tk2dSpriteDefinition { name = "tree" }, new tk2dSpriteDefinition { name = "house" } };
		MapPrefabCreator creator = new GameObject("MapPrefabCreator").AddComponent<MapPrefabCreator>();
		creator.collectionsData = new[] { sprites };
		// The map file as the editor hands it over: a text asset.
		creator.mapXml = new TextAsset(
			"<Images><Image File=\"tree.png\" Rect=\"{X=10,Y=20,Width=30,Height=40}\"/><Image File=\"house.png\" Rect=\"{X=100,Y=200,Width=50,Height=60}\"/></Images>");

		creator.createFromXml();

		Renderer tree = GameObject.Find("tree").renderer, house = GameObject.Find("house").renderer;
		Assert.Equal(new[] { "MapObjects", "MapObjects" }, new[] { tree.sortingLayerName, house.sortingLayerName });
		// Sorting order counts down from -1 in file order, so the house, second in the file, gets
		// -2.
		Assert.Equal(new[] { -1, -2 }, new[] { tree.sortingOrder, house.sortingOrder });
	}

	[Fact]
	public void ASlicedTiledSpriteOneCentreTileHighHasItsCentreRowBetweenItsBorders()
	{
		tk2dSpriteCollectionData sprites = new GameObject("Sprites").AddComponent<tk2dSpriteCollectionData>();
		sprites.spriteDefinitions = new[] { new tk2dSpriteDefinition {
			name = "frame",
			positions = new[] { new Vector3(0, 0, 0), new Vector3(40, 0, 0), new Vector3(0, 40, 0), new Vector3(40, 40, 0) },
			uvs = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) },
			texelSize = new Vector2(1, 1),
			untrimmedBoundsData = new[] { new Vector3(20, 20, 0), new Vector3(40, 40, 0) } } };
		GameObject go = new GameObject("Frame");
		go.AddComponent<MeshFilter>();
		SlicedTiledSprite sprite = go.AddComponent<SlicedTiledSprite>();
		sprite.SetSprite(sprites, "frame");
		// A quarter of the 40-texel sprite on each side gives borders of 10, leaving a centre of
		// 20.
		sprite.borderTop = sprite.borderBottom = sprite.borderLeft = sprite.borderRight = 0.25f;
		// Borders of 10 around a centre tile of 20: a height of 30 takes one tile, cut to 10.
		sprite.dimensions = new Vector2(30, 30);

		sprite.Build();

		// Three quads a row, so four vertices; the first of each row.
		Vector3[] vertices = go.GetComponent<MeshFilter>().mesh.vertices;
		// The rows run 0 to 10 for the bottom border, 10 to 20 for the centre tile cut from 20
		// down to 10, and 20 to 30 for the top border.
		Assert.Equal(new[] { 0f, 10f, 20f, 30f }, new[] { vertices[0].y, vertices[4].y, vertices[8].y, vertices[12].y });
	}

	[Fact]
	public void RestartingALevelOnAMapPrefabKeepsTheMissionsPaths()
	{
		NewLevelManager first = LevelScene.Start(WorldTypes.FirstBlood, LevelTypes.Level_1);
		// The list is taken from before the restart, so the check fails if restarting adds to it
		// or empties it in place.
		List<WavePath> paths = first.missionDescriptor.pathes;
		int count = paths.Count;

		GameService.instance.mainWorkflow.RestartLevel();
		// Two frames, as in LevelScene.Start, build the scene again and run the new
		// NewLevelManager's Start.
		Engine.Step(2);

		Assert.NotSame(first, GameService.instance.levelManager); // built again
		Assert.Equal(count, paths.Count);
	}
}
