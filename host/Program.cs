// The start: does the engine's part. It builds StartScene's root objects with the game's own
// classes, registers the prefabs its own run opens, loads the scene and runs frames until
// Application.Quit or the frame count given. The tests build the scene and prefabs through it.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 300;
		// The data files write numbers with a dot, whatever the language of the interface.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Register();
		Engine.Run(frames);
	}

	/// <summary>StartScene, and the two prefabs that the boot opens without input: the main menu and the daily gift window.</summary>
	internal static void Register()
	{
		Engine.RegisterScene("StartScene", () => BuildStartScene());
		Resources.Register("ui.main.menu", MainMenuPrefab());
		Resources.Register("ui.window.DailyPresents", DailyPresentsPrefab());
	}

	/// <summary>The scene's root objects, as the scene holds them, with these worlds or else the game's two; the rest are created on first use by their singletons.</summary>
	internal static MainWorkflow BuildStartScene(List<WorldDefinition> worlds = null)
	{
		GameObject root = new GameObject("MainWorkflow");
		root.SetActive(false);
		MainWorkflow workflow = root.AddComponent<MainWorkflow>();
		workflow.worlds = worlds ?? new List<WorldDefinition>
		{
			new WorldDefinition { worldType = WorldTypes.FirstBlood, worldName = "world_01_name", levelCount = 2, starsPerLevel = 3, nextWorld = WorldTypes.None, weatherName = "rain" },
			new WorldDefinition { worldType = WorldTypes.Tournament, worldName = "world_06_name", levelCount = 1, nextWorld = WorldTypes.None, weatherName = "fog" }
		};
		root.SetActive(true);
		new GameObject("SoundManager").AddComponent<SoundManager>();
		new GameObject("WindowManager").AddComponent<WindowManager>();
		new GameObject("EffectManager").AddComponent<EffectManager>();
		return workflow;
	}

	/// <summary>"ui.main.menu": the menu with its two logos, both hidden until it picks one, and its play and tournament buttons.</summary>
	static GameObject MainMenuPrefab()
	{
		GameObject go = Engine.Prefab("ui.main.menu");
		MainMenu menu = go.AddComponent<MainMenu>();
		menu.RussianLogo = Child(go, "ru");
		menu.EnglishLogo = Child(go, "en");
		menu.RussianLogo.SetActive(false);
		menu.EnglishLogo.SetActive(false);
		menu.playButton = Child(go, "play").transform;
		menu.tournButton = Child(go, "tournament").transform;
		return go;
	}

	/// <summary>"ui.window.DailyPresents": the window's panel and script, and one hidden icon per supply that shows its count, the icons 150 apart.</summary>
	static GameObject DailyPresentsPrefab()
	{
		GameObject go = Engine.Prefab("ui.window.DailyPresents");
		DailyPresents window = go.AddComponent<DailyPresents>();
		window.windowController = go.AddComponent<WindowPanelController>();
		window.windowController.mainWindowScript = window;
		window.distance = 150;
		window.repairText = Icon(go, "repair", out window.repairGO);
		window.resurectText = Icon(go, "resurect", out window.resurectGO);
		window.freezeText = Icon(go, "freeze", out window.freezeGO);
		window.meteorText = Icon(go, "meteor", out window.meteorGO);
		return go;
	}

	static tk2dTextMesh Icon(GameObject window, string name, out GameObject icon)
	{
		icon = Child(window, name);
		icon.SetActive(false);
		return icon.AddComponent<tk2dTextMesh>();
	}

	/// <summary>A part of a prefab: outside the scene, as its parent is.</summary>
	internal static GameObject Child(GameObject parent, string name)
	{
		GameObject go = Engine.Prefab(name);
		go.transform.parent = parent.transform;
		return go;
	}
}
