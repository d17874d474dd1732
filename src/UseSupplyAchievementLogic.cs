/*
 * Adds one to the sibling achievement's progress each time the supply type chosen in SupplyType is
 * used, until it completes. It unsubscribes in OnDestroy.
 */
using UnityEngine;

[RequireComponent(typeof (MyAchievement))]
public class UseSupplyAchievementLogic : MonoBehaviour
{
    private MyAchievement _achievement;
    public BonusTypes SupplyType;

    private void Awake()
    {
        _achievement = GetComponent<MyAchievement>();
        CommonEvents.SupplyUsed += OnSupplyUsed;
    }

    private void OnSupplyUsed(BonusTypes type)
    {
        if (!_achievement.Completed && type == SupplyType)
        {
            _achievement.CurrentValue++;
        }
    }

    private void OnDestroy()
    {
        CommonEvents.SupplyUsed -= OnSupplyUsed;
    }
}
