/*
 * Completes the sibling achievement when a mission finishes with a Gold result. It subscribes in
 * Awake and unsubscribes in OnDestroy.
 */
using UnityEngine;

[RequireComponent(typeof (MyAchievement))]
public class WinFirstLevelGoldAchievement : MonoBehaviour
{
    private MyAchievement _achievement;

    private void Awake()
    {
        _achievement = GetComponent<MyAchievement>();
        CommonEvents.MissionCompleted += OnMissionCompleted;
    }

    private void OnMissionCompleted(CurrentLevelData cld)
    {
        // Any other level result leaves the achievement as it is.
        if (!_achievement.Completed && cld.result == LevelResult.Gold)
        {
            _achievement.Completed = true;
        }
    }

    private void OnDestroy()
    {
        CommonEvents.MissionCompleted -= OnMissionCompleted;
    }
}
