/*
 * Provides one public static delegate field per game event, each with its own delegate type and
 * preset to a default handler, so invoking a field needs no null check unless something sets it to
 * null. Each default either sends an analytics event through the ReportSystem singleton or does
 * nothing. The achievement, supply and purchase handlers call SaveLoader.Save before reporting.
 * Handlers that add mission or wave details read ProfileService.instance.currentLevelData and the
 * wave index from GameService, so they need an active level and throw a NullReferenceException if
 * either chain is null.
 */
using System.Collections.Generic;

public class CommonEvents
{
	public delegate void AchievementDoneDelegate(AchievementTypes type);

	public delegate void SupplyUsedDelegate(BonusTypes type);

	public delegate void MissionStartedDelegate(CurrentLevelData data);

	public delegate void MissionCompletedDelegate(CurrentLevelData data);

	public delegate void MissionLostDelegate(CurrentLevelData data);

	public delegate void SupplyUpgradedDelegate(BonusTypes type);

	public delegate void BuyTowerUpgradeDelegate(UpgradeDescriptor upgrade);

	public delegate void BuyCastleUpgradeDelegate(CastleDescriptor upgrade);

	public delegate void TowerUpgradeDelegate(BaseTower tower);

	public delegate void TowerBuyDelegate(BaseTower tower, bool isRearmed);

	public delegate void WindowOpenedDelegate(WindowTypes windowType);

	public delegate void BaseHealthChangedDelegate(int currentAmount);

	public delegate void GameMoneyChangedDelegate(int currentAmount);

	public delegate void GoldMoneyChangedDelegate(int currentAmount);

	public delegate void StarsMoneyChangedDelegate(int currentAmount);

	public delegate void PlayerPlayAgainDelegate(int daysInRow);

	public delegate void WatchCreditsDelegate();

	public delegate void TowerRepairedDelegate(BaseTower tower);

	public delegate void MessageAddedToCenterDelegate(MessageInCenter msg);

	public delegate void GamePausedDelegate();

	public delegate void GameUnpausedDelegate();

	public delegate void EnemyKilledByFireDelegate(EnemyUnit victim);

	public delegate void EnemyDeathDelegate();

	public delegate void TowerDestroyedDelegate(int count);

	public delegate void SoundVolumeChangedDelegate(float value);

	public delegate void MusicVolumeChangedDelegate(float value);

	public delegate void ProfileLoadedDelegate();

	public static CommonEvents.AchievementDoneDelegate AchievementDone = delegate(AchievementTypes type)
	{
		// Saving comes before reporting, so the profile is written even if the ReportSystem call
		// throws; the type is passed to the dictionary as the enum value, not as a string.
		SaveLoader.Save();
		Common.SingletonMonoBehaviour<Common.Statistic.ReportSystem>.Instance.ReportEvent("Achievement_done", new Dictionary<string, object>
		{
			{
				"type",
				type
			}
		});
	};

	public static CommonEvents.SupplyUsedDelegate SupplyUsed = delegate(BonusTypes type)
	{
		SaveLoader.Save();
		CurrentLevelData currentLevelData = ProfileService.instance.currentLevelData;
		// Pre-increment: the stored count is raised first and the new value is reported, so a type
		// with 2 earlier uses stores and reports 3. The save above runs before this increment.
		int value = ++currentLevelData.SupplyUsage[type];
		// The supply type is part of the event name, giving one event name per supply type, while
		// the mission is sent as worldType_levelType.
		Common.SingletonMonoBehaviour<Common.Statistic.ReportSystem>.Instance.ReportEvent("SupplyUsed_" + type, new Dictionary<string, object>
		{
			{
				"usageCount",
				value
			},
			{
				"mission",
				currentLevelData.worldType + "_" + currentLevelData.levelType
			},
			{
				"wave",
				GameService.instance.levelManager.waveManager.waveIndex
			}
		});
	};

	public static CommonEvents.MissionStartedDelegate MissionStarted = delegate(CurrentLevelData data)
	{
		// Unlike MissionCompleted and MissionLost, this puts world and level into the event name
		// itself and sends no parameters.
		Common.SingletonMonoBehaviour<Common.Statistic.ReportSystem>.Instance.ReportEvent("StartMission_" + data.worldType + "_" + data.levelType);
	};

	public static CommonEvents.MissionCompletedDelegate MissionCompleted = delegate(CurrentLevelData data)
	{
		Common.SingletonMonoBehaviour<Common.Statistic.ReportSystem>.Instance.ReportEvent("MissionCompleted", new Dictionary<string, object>
		{
			{
				"level",
				data.worldType + "_" + data.levelType
			},
			{
				"result",
				data.result
			}
		});
	};

	public static CommonEvents.MissionLostDelegate MissionLost = delegate(CurrentLevelData data)
	{
		// Unlike MissionCompleted, this sends the wave index reached instead of data.result, and
		// neither of them saves.
		Common.SingletonMonoBehaviour<Common.Statistic.ReportSystem>.Instance.ReportEvent("MissionLost", new Dictionary<string, object>
		{
			{
				"level",
				data.worldType + "_" + data.levelType
			},
			{
				"wave",
				GameService.instance.levelManager.waveManager.waveIndex
			}
		});
	};

	public static CommonEvents.SupplyUpgradedDelegate SupplyUpgraded = delegate(BonusTypes type)
	{
		SaveLoader.Save();
		// This handler and the two purchase handlers below share the event name MoneySpent and are
		// told apart only by the reason string.
		Common.SingletonMonoBehaviour<Common.Statistic.ReportSystem>.Instance.ReportEvent("MoneySpent", new Dictionary<string, object>
		{
			{
				"reason",
				"SupplyUpgraded"
			},
			{
				"type",
				type
			}
		});
	};

	public static CommonEvents.BuyTowerUpgradeDelegate BuyTowerUpgrade = delegate(UpgradeDescriptor upgrade)
	{
		SaveLoader.Save();
		Common.SingletonMonoBehaviour<Common.Statistic.ReportSystem>.Instance.ReportEvent("MoneySpent", new Dictionary<string, object>
		{
			{
				"reason",
				"BuyTowerUpgrade"
			},
			{
				"type",
				upgrade.type.ToString() + upgrade.upgradeLevel
			}
		});
	};

	public static CommonEvents.BuyCastleUpgradeDelegate BuyCastleUpgrade = delegate(CastleDescriptor upgrade)
	{
		SaveLoader.Save();
		Common.SingletonMonoBehaviour<Common.Statistic.ReportSystem>.Instance.ReportEvent("MoneySpent", new Dictionary<string, object>
		{
			{
				"reason",
				"BuyCastleUpgrade"
			},
			{
				"type",
				upgrade.type.ToString() + upgrade.level
			}
		});
	};

	public static CommonEvents.TowerUpgradeDelegate TowerUpgrade = delegate(BaseTower tower)
	{
		// Neither this handler nor TowerBuy saves; they only report. The upgrade key joins type
		// and level with an underscore, unlike the MoneySpent keys.
		CurrentLevelData currentLevelData = ProfileService.instance.currentLevelData;
		Common.SingletonMonoBehaviour<Common.Statistic.ReportSystem>.Instance.ReportEvent("TowerUpgrade", new Dictionary<string, object>
		{
			{
				"upgrade",
				tower.type + "_" + tower.level
			},
			{
				"mission",
				currentLevelData.worldType + "_" + currentLevelData.levelType
			},
			{
				"wave",
				GameService.instance.levelManager.waveManager.waveIndex
			}
		});
	};

	public static CommonEvents.TowerBuyDelegate TowerBuy = delegate(BaseTower tower, bool isRearmed)
	{
		CurrentLevelData currentLevelData = ProfileService.instance.currentLevelData;
		// A rearm goes through the same handler but is reported under TowerRearm with the same
		// parameters.
		string evType = (!isRearmed) ? "TowerBuy" : "TowerRearm";
		Common.SingletonMonoBehaviour<Common.Statistic.ReportSystem>.Instance.ReportEvent(evType, new Dictionary<string, object>
		{
			{
				"tower",
				tower.type
			},
			{
				"mission",
				currentLevelData.worldType + "_" + currentLevelData.levelType
			},
			{
				"wave",
				GameService.instance.levelManager.waveManager.waveIndex
			}
		});
	};

	public static CommonEvents.WindowOpenedDelegate WindowOpened = delegate(WindowTypes windowType)
	{
		// Both dialog window types return early, so no WindowOpened event is sent for them.
		if (windowType == WindowTypes.Dialog || windowType == WindowTypes.OneButtonDialog)
		{
			return;
		}
		Common.SingletonMonoBehaviour<Common.Statistic.ReportSystem>.Instance.ReportEvent("WindowOpened", new Dictionary<string, object>
		{
			{
				"type",
				windowType.ToString()
			}
		});
	};

	/// <summary>
	/// This field and every field below default to an empty handler that ignores its argument, so
	/// invoking one does nothing until another handler is assigned or added.
	/// </summary>
	public static CommonEvents.BaseHealthChangedDelegate BaseHealthChanged = delegate(int amount)
	{
	};

	public static CommonEvents.GameMoneyChangedDelegate GameMoneyChanged = delegate(int a)
	{
	};

	public static CommonEvents.GoldMoneyChangedDelegate GoldMoneyChanged = delegate(int a)
	{
	};

	public static CommonEvents.StarsMoneyChangedDelegate StarsMoneyChanged = delegate(int a)
	{
	};

	public static CommonEvents.PlayerPlayAgainDelegate PlayerPlayAgain = delegate(int a)
	{
	};

	public static CommonEvents.WatchCreditsDelegate WatchCredits = delegate
	{
	};

	public static CommonEvents.TowerRepairedDelegate TowerRepaired = delegate(BaseTower a)
	{
	};

	public static CommonEvents.MessageAddedToCenterDelegate MessageAddedToCenter = delegate(MessageInCenter a)
	{
	};

	public static CommonEvents.GamePausedDelegate GamePaused = delegate
	{
	};

	public static CommonEvents.GameUnpausedDelegate GameUnpaused = delegate
	{
	};

	public static CommonEvents.EnemyKilledByFireDelegate EnemyKilledByFire = delegate(EnemyUnit a)
	{
	};

	public static CommonEvents.EnemyDeathDelegate EnemyDeath = delegate
	{
	};

	public static CommonEvents.TowerDestroyedDelegate TowerDestroyed = delegate(int a)
	{
	};

	public static CommonEvents.SoundVolumeChangedDelegate SoundVolumeChanged = delegate(float a)
	{
	};

	public static CommonEvents.MusicVolumeChangedDelegate MusicVolumeChanged = delegate(float a)
	{
	};

	public static CommonEvents.ProfileLoadedDelegate OnProfileLoaded = delegate
	{
	};
}
