using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens the windows by type and keeps the open ones in a stack, the topmost last. A window is
/// the scene's own when it registered through InitWindow; otherwise it is made from its prefab
/// "ui.window.&lt;type&gt;" the first time it is needed and kept for the rest of the scene. One
/// manager lives in each scene and takes over instance in its Awake.
/// </summary>
class WindowManager : MonoBehaviour
{
	public static WindowManager instance;

	/// <summary>
	/// How much nearer the camera each window sits than the one below it.
	/// </summary>
	const float WindowDepth = 10;

	private Dictionary<WindowTypes, WindowPanelController> windows = new Dictionary<WindowTypes, WindowPanelController>();
	private List<WindowPanelController> openedWindows = new List<WindowPanelController>();

	public static bool HaveInstance()
	{
		return instance != null;
	}

	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// The most recently opened window still open, or null when none is.
	/// </summary>
	public WindowPanelController TopWindow
	{
		get
		{
			return openedWindows.Count > 0 ? openedWindows[openedWindows.Count - 1] : null;
		}
	}

	public void InitWindow(WindowTypes type, WindowPanelController window)
	{
		windows[type] = window;
	}

	/// <summary>
	/// The window of this type, made from its prefab if the scene has none yet, without opening it.
	/// Null, after a log line, when there is no such prefab.
	/// </summary>
	public WindowPanelController GetWindowController(WindowTypes type)
	{
		WindowPanelController window;
		if (windows.TryGetValue(type, out window) && window != null)
		{
			return window;
		}

		string path = "ui.window." + type;
		WindowPanelController prefab = Resources.Load(path, typeof(WindowPanelController)) as WindowPanelController;
		if (prefab == null)
		{
			Debug.LogWarning("window " + type + " is not available: no prefab " + path);
			return null;
		}
		window = Instantiate(prefab) as WindowPanelController;
		windows[type] = window;
		return window;
	}

	/// <summary>
	/// Opens the window of this type and puts it on top. It is stacked after Open, because a
	/// window's BeforeOpen may close it first (the tower menus do when reopened).
	/// </summary>
	public WindowPanelController OpenWindow(WindowTypes type)
	{
		WindowPanelController window = GetWindowController(type);
		if (window == null)
		{
			return null;
		}
		window.Open();
		openedWindows.Remove(window);
		openedWindows.Add(window);
		CommonEvents.WindowOpened(type);
		return window;
	}

	/// <summary>
	/// Keeps the open windows in stack order in depth: the bottom one stays where it is, and each
	/// one above sits WindowDepth nearer the camera than the one below, so the top is drawn in
	/// front.
	/// </summary>
	public void SetPositions()
	{
		for (int i = 1; i < openedWindows.Count; i++)
		{
			Transform t = openedWindows[i].transform;
			Vector3 position = t.position;
			position.z = openedWindows[0].transform.position.z - i * WindowDepth;
			t.position = position;
		}
	}

	public void OnWindowClosed(WindowPanelController window)
	{
		openedWindows.Remove(window);
	}
}
