/*
 * Completes the sibling achievement the first time a login is reported for the network chosen in
 * Type. It subscribes in Awake and unsubscribes in OnDestroy.
 */
using UnityEngine;
using Common.Social;

[RequireComponent(typeof (MyAchievement))]
public class LoginSomewhereAchievementLogic : MonoBehaviour
{
    private MyAchievement _achievement;
    public NetworkType Type;

    private void Awake()
    {
        _achievement = GetComponent<MyAchievement>();
        Events.PlayerLogined += OnPlayerLogined;
    }

    private void OnPlayerLogined(NetworkType where)
    {
        // Logins on other networks are ignored, and one matching login is enough, because progress
        // isn't counted.
        if (!_achievement.Completed && where == Type)
        {
            _achievement.Completed = true;
        }
    }

    private void OnDestroy()
    {
        Events.PlayerLogined -= OnPlayerLogined;
    }
}
