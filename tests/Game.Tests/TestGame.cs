using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on a new game: an empty engine, no services, the events as the game starts
/// them, and a save folder of its own.
/// </summary>
public abstract class TestGame : IDisposable
{
	const BindingFlags AnyStatic = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
	static readonly Dictionary<FieldInfo, object> startEvents = new Dictionary<FieldInfo, object>();
	protected readonly string saveFolder;

	static TestGame()
	{
		foreach (FieldInfo f in typeof(CommonEvents).GetFields(AnyStatic))
			if (typeof(Delegate).IsAssignableFrom(f.FieldType))
				startEvents[f] = f.GetValue(null);
	}

	protected TestGame()
	{
		NewSession();
		// As the host: the data files write numbers with a dot, whatever the machine's language.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		UnityEngine.Random.seed = 1;
		saveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", saveFolder);
	}

	/// <summary>As a new start of the program: an empty engine, no services, the events as the game starts them; the save folder stays.</summary>
	protected static void NewSession()
	{
		Engine.Reset();
		foreach (KeyValuePair<FieldInfo, object> e in startEvents)
			e.Key.SetValue(null, e.Value);
		foreach (Type t in new[] { typeof(GameService), typeof(ProfileService), typeof(EventDispatcher), typeof(LanguageDispatcher), typeof(WindowManager) })
			foreach (FieldInfo f in t.GetFields(AnyStatic))
				if (f.FieldType == t)
					f.SetValue(null, null);
	}

	/// <summary>save.dat read back by the game into a new profile.</summary>
	internal static ProfileService Reload()
	{
		ProfileService before = ProfileService.instance;
		TowerWars.SaveLoader.Load();
		Xunit.Assert.NotSame(before, ProfileService.instance);
		return ProfileService.instance;
	}

	/// <summary>The Dialog window's prefab with these texts; its OK and Cancel buttons send OkClick and CancelClick to it.</summary>
	internal static Dialog DialogWindow(params DialogText[] texts)
	{
		GameObject go = Engine.Prefab("ui.window.Dialog");
		Dialog dialog = go.AddComponent<Dialog>();
		dialog.windowController = go.AddComponent<WindowPanelController>();
		dialog.windowController.mainWindowScript = dialog;
		dialog.textMesh = go.AddComponent<tk2dTextMesh>();
		dialog.strings.AddRange(texts);
		dialog.okButton = DialogButton(go, "OkClick").transform;
		dialog.cancelButton = DialogButton(go, "CancelClick");
		Resources.Register("ui.window.Dialog", go);
		return dialog;
	}

	static GameObject DialogButton(GameObject dialog, string message)
	{
		GameObject go = Engine.Prefab(message);
		go.transform.parent = dialog.transform;
		tk2dButton button = go.AddComponent<tk2dButton>();
		button.targetObject = dialog;
		button.messageName = message;
		return go;
	}

	public void Dispose()
	{
		Engine.Reset();
		if (Directory.Exists(saveFolder))
			Directory.Delete(saveFolder, true);
	}
}
