/*
 * Adds one to the sibling achievement's progress for every enemy killed by fire, until it
 * completes. It subscribes in Awake and unsubscribes in OnDestroy, so the event stops reaching
 * destroyed components.
 */
using UnityEngine;

[RequireComponent(typeof (MyAchievement))]
public class KillByFireAchievementLogic : MonoBehaviour
{
    private MyAchievement _achievement;

    private void Awake()
    {
        _achievement = GetComponent<MyAchievement>();
        CommonEvents.EnemyKilledByFire += OnEnemyKilledByFire;
    }

    private void OnEnemyKilledByFire(EnemyUnit victim)
    {
        if (!_achievement.Completed)
        {
            _achievement.CurrentValue++;
        }
    }

    private void OnDestroy()
    {
        CommonEvents.EnemyKilledByFire -= OnEnemyKilledByFire;
    }
}
