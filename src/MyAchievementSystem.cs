/*
 * A singleton that gathers the MyAchievement components under it and, if a JSON text asset is set,
 * overrides their settings from it. Each JSON key must name an AchievementTypes value. Active
 * matching achievements are reconfigured from key_value, title, description and PlatformId, while
 * inactive ones are dropped from the list and their component destroyed. Other code looks
 * achievements up by type, builds window items and asks for unclaimed rewards.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Common;
using OnePF;

public class MyAchievementSystem : SingletonMonoBehaviour<MyAchievementSystem>
{
    public List<MyAchievement> Achievements;    //gameobjects with MyAchievement logic
    public AchievementWindowItem Item;
    public TextAsset JsonConfig;

    #region unity methods

    void Awake()
    {
        base.Awake();
        // The list must be filled before ConfigureFromJson runs, because that method finds
        // achievements by searching this list.
        Achievements = GetComponentsInChildren<MyAchievement>().AsEnumerable().ToList();
        if (JsonConfig != null)
            ConfigureFromJson(new JSON(JsonConfig.text));
    }
    #endregion

    private void ConfigureFromJson(JSON json)
    {
        foreach (KeyValuePair<string, object> pair in json.fields)
        {
            AchievementTypes achievement;
            try
            {
                // Enum.Parse is case-sensitive here and throws ArgumentException for names not in
                // AchievementTypes; such keys are logged and skipped.
                achievement = (AchievementTypes) Enum.Parse(typeof (AchievementTypes), pair.Key);
            }
            catch (ArgumentException)
            {
                Debug.LogError("unknown achievement type " + pair.Key);
                continue;
            }

            JSON achievementData = json.ToJSON(pair.Key);
            MyAchievement myAchievement = GetAchievement(achievement);
            if (myAchievement != null)
            {               
                if (myAchievement.gameObject.activeInHierarchy)
                {
                    // The PlatformId value is wrapped in a Setting, and the id string passed on is
                    // whatever its Get returns.
                    Setting platformId = new Setting(achievementData.ToJSON("PlatformId"));
                    myAchievement.Configure(
                        achievementData.ToInt("key_value"),
                        achievementData.ToString("title"),
                        achievementData.ToString("description"),
                        platformId.Get()        
                        );
                }
                else
                {
                    //remove inactive achievement (i.e. android achievement should be editted on android)
                    Achievements.Remove(myAchievement);
                    // Only the MyAchievement component is destroyed, not its GameObject, and Unity
                    // removes it at the end of the frame.
                    Destroy(myAchievement);
                }
            }
            else
            {
                Debug.LogWarning("can't find achievement " + achievement);
            }
        }
    }

    public MyAchievement GetAchievement(AchievementTypes type) 
    {
        // Only the first achievement of a type is returned, so with duplicate types the later ones
        // are never found or configured; an unknown type gives null.
        return Achievements.AsEnumerable().FirstOrDefault(a => a.Type == type);
    }

    public AchievementWindowItem CreateItem(AchievementTypes type)
    {
        // The template item is cloned, the copy activated and bound to the achievement of that
        // type; a type not in the list passes null to Init.
        AchievementWindowItem item = Instantiate(Item) as AchievementWindowItem;
        item.gameObject.SetActive(true);
        item.Init(GetAchievement(type));
        return item;
    }
    
    public List<MyAchievement> GetUncollectedAchievements()
    {
        List<MyAchievement> uncollected = new List<MyAchievement>();
        foreach (var achievement in Achievements)
        {
            // An achievement counts only if it is completed, its reward not yet taken, and it pays
            // a non-zero amount of an actual reward type.
            if (achievement.Completed && !achievement.RewardGotten && achievement.RewardAmount != 0 && achievement.TypeOfReward != MyAchievement.RewardType.None)
            {
                uncollected.Add(achievement);
            }
        }
        return uncollected;
    }
}
