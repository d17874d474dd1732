// Not a Unity type: the part of the Unity player that runs the scripts. The host registers how to
// build each scene and runs frames; tests step frames and reset. A frame: pending Starts, Update,
// coroutines, LateUpdate, then end of frame: due destroys and a scene load.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Unscaled seconds each frame lasts.</summary>
		public static float FrameTime = 1f / 30f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> starts = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		static readonly List<string> sceneNames = new List<string>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static string pendingScene;
		internal static bool quit;
		internal static int loadedLevel = -1;

		/// <summary>Scenes get their build index in the order registered; the first one is the one Run starts with.</summary>
		public static void RegisterScene(string name, Action builder)
		{
			sceneNames.Add(name);
			builders[name] = builder;
		}

		internal static bool HasScene(string name)
		{
			return builders.ContainsKey(name);
		}

		/// <summary>A GameObject outside the scene, as a prefab is: it gets no messages; Instantiate of it makes a scene object.</summary>
		public static GameObject Prefab(string name)
		{
			return new GameObject(name, false);
		}

		/// <summary>
		/// Builds the first registered scene if none is loaded, sends OnApplicationFocus(true), runs
		/// frames until <paramref name="frames"/> have run or Application.Quit, then sends OnApplicationFocus(false).
		/// </summary>
		public static void Run(int frames)
		{
			if (loadedLevel < 0 && sceneNames.Count > 0)
			{
				loadedLevel = 0;
				builders[sceneNames[0]]();
			}
			SendAll("OnApplicationFocus", true);
			for (int i = 0; i < frames && !quit; i++) Frame();
			SendAll("OnApplicationFocus", false);
		}

		/// <summary>Runs frames without the focus messages, for tests.</summary>
		public static void Step(int frames)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>Forgets every object, scene, coroutine, registered resource and the time, for tests.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			starts.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			sceneNames.Clear();
			builders.Clear();
			pendingScene = null;
			quit = false;
			loadedLevel = -1;
			FrameTime = 1f / 30f;
			Time.Reset();
			Resources.Reset();
		}

		static void Frame()
		{
			Time.Advance(FrameTime);
			while (starts.Count > 0)
			{
				MonoBehaviour[] batch = starts.ToArray();
				starts.Clear();
				foreach (MonoBehaviour mb in batch)
				{
					if (mb.started || !Runs(mb)) continue;
					mb.started = true;
					mb.Send("Start");
				}
			}
			foreach (MonoBehaviour mb in Scripts())
				if (mb.started && Runs(mb)) mb.Send("Update");
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.owner && c.owner.gameObject.activeInHierarchy && c.Due) c.Step();
			coroutines.RemoveAll(c => c.done || !c.owner);
			foreach (MonoBehaviour mb in Scripts())
				if (mb.started && Runs(mb)) mb.Send("LateUpdate");
			DestroyDue();
			if (pendingScene != null)
			{
				LoadNow();
				// As in Unity, what is destroyed while the scene loads is gone before the next frame.
				DestroyDue();
			}
		}

		static void DestroyDue()
		{
			for (int i = 0; i < destroyQueue.Count; )
			{
				if (destroyQueue[i].Value > Time.timeD) { i++; continue; }
				Object o = destroyQueue[i].Key;
				destroyQueue.RemoveAt(i);
				DestroyNow(o);
			}
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		static List<MonoBehaviour> Scripts()
		{
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
				foreach (Component c in go.components)
					if (c is MonoBehaviour) all.Add((MonoBehaviour)c);
			return all;
		}

		static void SendAll(string message, object arg)
		{
			foreach (MonoBehaviour mb in Scripts())
				if (!mb.destroyed && mb.gameObject.activeInHierarchy) mb.Send(message, arg);
		}

		static void LoadNow()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			loadedLevel = sceneNames.IndexOf(name);
			builders[name]();
			SendAll("OnLevelWasLoaded", loadedLevel);
		}

		/// <summary>The object's activeInHierarchy changed: Awake/OnEnable or OnDisable through its subtree.</summary>
		internal static void ActiveChanged(GameObject go)
		{
			SetTreeActive(go, go.activeInHierarchy);
		}

		static void SetTreeActive(GameObject go, bool on)
		{
			if (!go.inScene) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				if (on) mb.Activate();
				else mb.Deactivate();
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) SetTreeActive(child.gameObject, on);
		}

		static void DestroyNow(Object o)
		{
			if (!o) return;
			GameObject go = o as GameObject;
			Component comp = o as Component;
			if (go != null)
			{
				if (go.inScene && go.activeInHierarchy) SetTreeActive(go, false);
				DestroyTree(go);
				go.transform.Attach(null);
			}
			else if (comp is MonoBehaviour)
			{
				MonoBehaviour mb = (MonoBehaviour)comp;
				if (mb.gameObject.inScene && mb.gameObject.activeInHierarchy) mb.Deactivate();
				if (mb.awoken) mb.Send("OnDestroy");
			}
			if (comp != null && !(comp is Transform)) comp.gameObject.components.Remove(comp);
			if (!(comp is Transform)) o.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.awoken) mb.Send("OnDestroy");
			}
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
			objects.Remove(go);
		}
	}
}
