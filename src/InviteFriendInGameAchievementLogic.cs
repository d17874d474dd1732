/*
 * Adds one to the sibling achievement's progress each time NewPlayerInvited fires, until it
 * completes. It subscribes in Awake and unsubscribes in OnDestroy, so the event stops calling a
 * destroyed component.
 */
using Common.Social;
using UnityEngine;

[RequireComponent(typeof (MyAchievement))]
public class InviteFriendInGameAchievementLogic : MonoBehaviour
{
    private MyAchievement _achievement;

    private void Awake()
    {
        _achievement = GetComponent<MyAchievement>();
        Events.NewPlayerInvited += OnNewPlayerInvited;
    }

    private void OnNewPlayerInvited(User friend)
    {
        if (!_achievement.Completed)
        {
            _achievement.CurrentValue ++;
        }
    }

    private void OnDestroy()
    {
        Events.NewPlayerInvited -= OnNewPlayerInvited;
    }

}
