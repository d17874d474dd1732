// Stand-in for UnityEngine.Resources (Unity 4.x): loads by path from a Resources folder beside the
// program. A text file gives a TextAsset; prefabs and art are not written, so any other path gives
// a blank placeholder prefab (a GameObject outside the scene). The host and tests may register an object under a path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static readonly string[] textExtensions = { "xml", "txt", "csv", "json", "bytes" };

		/// <summary>Load(path) gives this object, a prefab the repository does not have: the host registers the two its run opens, tests the others they use.</summary>
		public static void Register(string path, Object obj)
		{
			registered[path] = obj;
		}

		internal static void Reset()
		{
			registered.Clear();
			loaded.Clear();
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		/// <summary>A component type finds that component on a prefab's root, as in Unity.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o;
			if (!registered.TryGetValue(path, out o) && !loaded.TryGetValue(path, out o))
			{
				o = Find(path);
				loaded[path] = o;
			}
			if (systemTypeInstance.IsInstanceOfType(o)) return o;
			GameObject prefab = o as GameObject;
			if (prefab != null)
				foreach (Component c in prefab.components)
					if (systemTypeInstance.IsInstanceOfType(c)) return c;
			return null;
		}

		static Object Find(string path)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			foreach (string ext in textExtensions)
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + "." + ext);
				if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = name };
			}
			Debug.Log("Resources: " + path + " is an engine asset that is not here; a blank placeholder stands for it");
			return Engine.Prefab(name);
		}
	}
}
