/*
 * Adds one to the sibling achievement's progress each time the supply type chosen in SupplyType is
 * upgraded. It subscribes in Awake and unsubscribes in OnDestroy.
 */
using UnityEngine;

[RequireComponent(typeof (MyAchievement))]
public class UpgradeSupplyAcgievementLogic : MonoBehaviour
{
    private MyAchievement _achievement;
    public BonusTypes SupplyType;

    private void Awake()
    {
        _achievement = GetComponent<MyAchievement>();
        CommonEvents.SupplyUpgraded += OnSupplyUpgraded;
    }

    private void OnSupplyUpgraded(BonusTypes type)
    {
        // Upgrades of any other supply type leave the progress unchanged.
        if (!_achievement.Completed && type == SupplyType)
        {
            _achievement.CurrentValue ++;
        }
    }

    private void OnDestroy()
    {
        CommonEvents.SupplyUpgraded -= OnSupplyUpgraded;
    }
}
