// Stand-in for UnityEngine.Application (Unity 4.x): scene loading through the frame loop, the save
// folder, the device language and network; URLs and quitting are only logged (Quit ends the loop).
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public class Application
	{
		/// <summary>At the end of the frame: destroys what is not DontDestroyOnLoad, builds the scene, sends OnLevelWasLoaded.</summary>
		public static void LoadLevel(string name)
		{
			if (!Engine.HasScene(name))
			{
				Debug.LogError("scene " + name + " is not available: no builder is registered for it");
				return;
			}
			Engine.pendingScene = name;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.quit = true;
		}

		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.NotReachable; }
		}

		/// <summary>UNITY_PERSISTENT_DATA_PATH, else the folder "persistentData" beside the program; created on read.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(AppContext.BaseDirectory, "persistentData");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "ru": return SystemLanguage.Russian;
					case "be": return SystemLanguage.Belarusian;
					case "en": return SystemLanguage.English;
					default: return SystemLanguage.Unknown;
				}
			}
		}
	}
}
