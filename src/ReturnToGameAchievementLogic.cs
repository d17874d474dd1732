/*
 * Sets the sibling achievement's progress to the days-in-a-row count the PlayerPlayAgain event
 * carries. It subscribes in Awake and unsubscribes in OnDestroy.
 */
using UnityEngine;

[RequireComponent(typeof(MyAchievement))]
public class ReturnToGameAchievementLogic : MonoBehaviour
{
    private MyAchievement _achievement;


    private void Awake()
    {
        _achievement = GetComponent<MyAchievement>();
        CommonEvents.PlayerPlayAgain += OnPlayerPlayAgain;
    }

    private void OnPlayerPlayAgain(int daysInRow)
    {
        if (!_achievement.Completed)
        {
            // The value is replaced, not added to, so a broken streak can lower the progress
            // before completion.
            _achievement.CurrentValue = daysInRow;
        }
    }

    private void OnDestroy()
    {
        CommonEvents.PlayerPlayAgain -= OnPlayerPlayAgain;
    }
}
