/*
 * Sets the sibling achievement's progress to the number of listed games found on the device. Awake
 * sets the target to the number of entries. Start then counts the entries that have at least one
 * Android package with a launch intent, and writes that count only if the achievement isn't
 * already completed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof (MyAchievement))]
public class InstallGameAchievement : MonoBehaviour
{
    #region classes

    [System.Serializable]
    public class GameToInstall
    {
        public List<string> IosNames;
        public List<string> AndroidNames;
    }

    #endregion

    #region variables/properties

    private MyAchievement _achievement;
    public List<GameToInstall> Games = new List<GameToInstall>(); 

    #endregion

    #region unity methods

    private void Awake()
    {
        _achievement = GetComponent<MyAchievement>();
        _achievement.KeyValue = Games.Count;
    }

    #endregion

    #region methods

    /// <summary>
    /// Only AndroidNames are checked. It returns true at the first package name with a non-null
    /// launch intent; a failing Java call is logged and the next name is tried.
    /// </summary>
    private bool IsGameInstalled(GameToInstall game)
    {
        foreach (string name in game.AndroidNames)
        {
            Debug.Log("checking if "+name+" installed");
            try
            {
                AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
                var intent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", name);
                if (intent != null)
                    return true;
            }
            catch (System.Exception e)
            {
                Debug.Log("exception"+e.Message);
            }
        }
        return false;
    }

    private void Start()
    {
        if (!_achievement.Completed)
        {
            // Count calls IsGameInstalled once per entry. For example, 3 entries with 2 found sets
            // progress to 2, which completes the achievement only if its KeyValue is 2 or less.
            _achievement.CurrentValue = Games.Count(IsGameInstalled);
        }
    }

    #endregion
}
