/*
 * Base for flow tests. The constructor registers a StartScene built from the worlds list and a
 * Level scene whose load only increments levelLoads. It also registers hand-built map, world,
 * dialog and shop prefabs under the resource names the flow loads. A test calls Boot to reach the
 * main menu, then drives MainWorkflow through Workflow and checks MainMenusShown or levelLoads.
 * Each prefab builder creates children with Program.Child and sets the component fields the
 * scripts read.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// StartScene built as host/Program.cs builds it (its worlds set by the test), a Level scene that
/// only counts its loads, and the map prefabs the flow opens, made as the prefabs would be.
/// </summary>
public abstract class FlowTest : TestGame
{
	/// <summary>
	/// Two worlds of two levels each, and neither leads to a next world.
	/// </summary>
	protected readonly List<WorldDefinition> worlds = new List<WorldDefinition>
	{
		new WorldDefinition { worldType = WorldTypes.FirstBlood, worldName = "world_01_name", levelCount = 2, starsPerLevel = 3, levelSpritePrefix = "level_", nextWorld = WorldTypes.None },
		new WorldDefinition { worldType = WorldTypes.HardWinter, worldName = "world_02_name", levelCount = 2, starsPerLevel = 3, levelSpritePrefix = "level_", nextWorld = WorldTypes.None }
	};
	protected int levelLoads;

	protected FlowTest()
	{
		// Registered as a factory, so BuildStartScene runs on every StartScene load and reads the
		// worlds list as it is at that moment.
		Engine.RegisterScene("StartScene", () => Program.BuildStartScene(worlds));
		Engine.RegisterScene("Level", () => levelLoads++);
		Resources.Register("ui.map", MapPrefab());
		Resources.Register("ui.map.world1", WorldPrefab());
		Resources.Register("ui.map.world2", WorldPrefab());
		DialogWindow(new DialogText(DialogTextTypes.ContinuePrev, "ContinuePrev"));
		Resources.Register("ui.window.UpgradesShop", ShopPrefab());
	}

	internal MainWorkflow Workflow
	{
		get { return GameService.instance.mainWorkflow; }
	}

	/// <summary>Loads StartScene and runs to MainWorkflow.Start (the main menu), with today's gift already taken.</summary>
	protected void Boot()
	{
		// Setting the last reward time to the last saved time marks today's gift as taken, so
		// GivePresent reports nothing due until a day passes.
		ProfileService.instance.dailyGifts._previousTimeRewarded = ProfileService.instance.everyDayManager.LastSavedTime;
		Application.LoadLevel("StartScene");
		// Two frames carry the scene from its load to the main menu.
		Engine.Step(2);
	}

	protected static int MainMenusShown()
	{
		// Counts main menu instances by their clone name, so a test can tell whether one menu or
		// several were opened.
		return Object.FindObjectsOfType<GameObject>().Count(go => go.name == "ui.main.menu(Clone)");
	}

	static GameObject MapPrefab()
	{
		GameObject go = Engine.Prefab("ui.map");
		Map map = go.AddComponent<Map>();
		map.levelsCamera = Program.Child(go, "levelsCamera").AddComponent<Camera>();
		map.levelPanel = Program.Child(go, "levelPanel").AddComponent<ScrollPanel>();
		map.levelPanel.mouseEventReceiver = map.levelPanel.gameObject.AddComponent<MouseEventReceiver>();
		map.levelPanel.gameObject.AddComponent<BoxCollider>();
		map.levelPanel.camera = map.levelsCamera;
		map.levelPanel.distance = 1000;
		map.worldsRegion = Program.Child(go, "worldsRegion");
		map.levelsRegion = Program.Child(go, "levelsRegion");
		map.resPanel = ResourcesPanel(go);
		return go;
	}

	internal static ResourcesPanel ResourcesPanel(GameObject parent)
	{
		ResourcesPanel panel = Program.Child(parent, "resPanel").AddComponent<ResourcesPanel>();
		panel.healthPanel = Program.Child(panel.gameObject, "healthPanel");
		panel.moneyPanel = Program.Child(panel.gameObject, "moneyPanel");
		panel.goldPanel = Program.Child(panel.gameObject, "goldPanel");
		panel.mCoinPanel = Program.Child(panel.gameObject, "mCoinPanel");
		// Only the gold and mCoin panels get counter labels, while the health and money panels
		// stay without one.
		panel.goldLabel = Label(panel.goldPanel);
		panel.mCoinLabel = Label(panel.mCoinPanel);
		return panel;
	}

	static CounterLabel Label(GameObject parent)
	{
		CounterLabel label = Program.Child(parent, "label").AddComponent<CounterLabel>();
		label.textMesh = label.gameObject.AddComponent<tk2dTextMesh>();
		return label;
	}

	static GameObject WorldPrefab()
	{
		GameObject go = Engine.Prefab("ui.map.world");
		WorldMapScript world = go.AddComponent<WorldMapScript>();
		world.worldName = Program.Child(go, "worldName").AddComponent<tk2dTextMesh>();
		world.starsStat = Program.Child(go, "starsStat").AddComponent<tk2dTextMesh>();
		world.levels = new List<GameObject>();
		tk2dSpriteCollectionData sprites = Program.Child(go, "sprites").AddComponent<tk2dSpriteCollectionData>();
		// Five definitions, level_1 to level_5, carry the same levelSpritePrefix the worlds use,
		// each with four empty UVs.
		sprites.spriteDefinitions = Enumerable.Range(1, 5).Select(i => new tk2dSpriteDefinition { name = "level_" + i, uvs = new Vector2[4] }).ToArray();
		// Two cards, matching the levelCount of 2 in each defined world.
		for (int i = 0; i < 2; i++)
		{
			LevelCard card = Program.Child(go, "level" + i).AddComponent<LevelCard>();
			card.sprite = card.gameObject.AddComponent<tk2dSprite>();
			card.sprite.SetSprite(sprites, 0);
			card.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { mainTexture = new Texture { width = 512, height = 512 } };
			card.button = card.gameObject.AddComponent<tk2dButton>();
			card.gameObject.AddComponent<BoxCollider>();
			card.levelLabel = Program.Child(card.gameObject, "levelLabel").AddComponent<tk2dTextMesh>();
			world.levels.Add(card.gameObject);
		}
		return go;
	}

	static GameObject ShopPrefab()
	{
		GameObject go = Engine.Prefab("ui.window.UpgradesShop");
		WindowPanelController window = go.AddComponent<WindowPanelController>();
		Shop shop = go.AddComponent<Shop>();
		// The window and the shop reference each other both ways.
		window.mainWindowScript = shop;
		shop.windowController = window;
		shop.tabsController = Program.Child(go, "tabs").AddComponent<ShopTabsController>();
		shop.tabsController.shopElementInfo = Program.Child(go, "info").AddComponent<ShopElementInfo>();
		shop.tabsController.shopElementInfo.buyUpgradeForStarsButton = Program.Child(go, "buyUpgradeStarsButton");
		shop.tabsController.shopElementInfo.buyUpgradeForStarsButton.AddComponent<tk2dSprite>();
		shop.nextButton = Program.Child(go, "nextButton");
		shop.resPanel = ResourcesPanel(go);
		return go;
	}
}
