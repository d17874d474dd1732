/*
 * A singleton component holding per-build settings: the store and platform build type, cheat and
 * debug flags, language and a free-form list of string key/value settings. Awake lets only one
 * instance live, and other code reads these values through it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Common
{
//extends SingletonMonoBehaviour to be initialized at game start
public class BuildVersions : SingletonMonoBehaviour<BuildVersions> 
{

	[Serializable]
	public class KeyValue
	{
		public string Key;
		public string Value;
	}
	public enum Types
	{
		GooglePaid,
		GoogleFree,
		IosPaid,
		IosFree,
		Windows,
		Unknown
	}
	public bool UseRetina;
	//should be configured automatically
	public TextAsset ConfigJson;

	[SerializeField]
	private Types _currentType = Types.Unknown;
	

	public bool IsCheatsEnabled = true;
	public bool IsDebug = true;
	public SystemLanguage CurrentLanguage = SystemLanguage.Unknown;
    public List<KeyValue> OtherSettings = new List<KeyValue>();

    public string GetSetting(string settingName)
    {
        // The first entry with a matching key wins; a missing key returns an empty string, so a
        // missing key and an empty value look the same to callers.
        var setting = OtherSettings.FirstOrDefault(kv => kv.Key == settingName);
        return setting != null ? setting.Value : string.Empty;
    }
	
	public bool IsFree
	{
		get
		{
			switch (CurrentType)
			{
				case Types.GoogleFree:
				case Types.IosFree:
					return true;
				// An unconfigured build type counts as not free but logs a warning, so the gap
				// shows in the console.
				case Types.Unknown:
					Debug.LogWarning("Don't know free or not. Return false");
					return false;
				default:
					return false;
			}
		}
	}

	//manages its instance, should be overwritten even if empty to destroy ovverwritten BuildVersions
    void Awake()
    {
        // A second copy destroys its whole GameObject and returns before base.Awake runs, so the
        // existing instance stays in place.
        if (SingletonMonoBehaviour<BuildVersions>.DoesInstanceExist() && SingletonMonoBehaviour<BuildVersions>.Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        base.Awake();
    }

	public Types CurrentType
	{
		get { return _currentType; }
		set { _currentType = value; }
	}
}
}
