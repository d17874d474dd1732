// The start: does the engine's part. It builds StartScene's root objects with the game's own
// classes, loads the scene and runs frames until Application.Quit or the frame count given.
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
		Engine.RegisterScene("StartScene", BuildStartScene);
		Engine.Run(frames);
	}

	/// <summary>The scene's root objects, as the scene holds them; the rest are created on first use by their singletons.</summary>
	static void BuildStartScene()
	{
		GameObject root = new GameObject("MainWorkflow");
		root.SetActive(false);
		MainWorkflow workflow = root.AddComponent<MainWorkflow>();
		workflow.worlds = new List<WorldDefinition>
		{
			new WorldDefinition { worldType = WorldTypes.FirstBlood, worldName = "world_01_name", levelCount = 2, starsPerLevel = 3, nextWorld = WorldTypes.None, weatherName = "rain" },
			new WorldDefinition { worldType = WorldTypes.Tournament, worldName = "world_06_name", levelCount = 1, nextWorld = WorldTypes.None, weatherName = "fog" }
		};
		root.SetActive(true);
		new GameObject("SoundManager").AddComponent<SoundManager>();
		new GameObject("WindowManager").AddComponent<WindowManager>();
	}
}
