/*
 * Adds one to the sibling achievement's progress for every tower repair, until it completes. It
 * unsubscribes in OnDestroy.
 */
using UnityEngine;

[RequireComponent(typeof (MyAchievement))]
public class RepairTowerAchievement : MonoBehaviour
{
	private MyAchievement _achievement;

	private void Awake()
	{
		_achievement = GetComponent<MyAchievement>();
		CommonEvents.TowerRepaired += OnTowerRepaired;
	}

	private void OnTowerRepaired(BaseTower tower)
	{
		if (!_achievement.Completed)
		{
			_achievement.CurrentValue++;
		}
	}

	private void OnDestroy()
	{
		CommonEvents.TowerRepaired -= OnTowerRepaired;
	}

}
