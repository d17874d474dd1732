/*
 * Tests MyAchievement and its logic components in a booted game. Events from CommonEvents and
 * PurchasesData raise CurrentValue until it reaches KeyValue, which marks the achievement
 * Completed. GetReward credits stars or coins once, and each state reaches the saved profile.
 * ProfileGame's Achievement and AchievementSystem helpers build the scene objects before Boot.
 * Reload returns the profile as read back from the save, which lets the tests check what was
 * stored.
 */
using TowerWars.Enums;
using UnityEngine;
using Xunit;

public class AchievementTests : ProfileGame
{
	/// <summary>The achievements window as its prefab: the rows' content, its camera and the scroll area.</summary>
	static void AchievementsWindow()
	{
		AchievementWindow w = Window<AchievementWindow>(WindowTypes.Achievements);
		Program.Child(w.gameObject, "WindowCamera").AddComponent<Camera>();
		w.Content = Program.Child(w.gameObject, "content");
		w.gameObject.AddComponent<tk2dUIScrollableArea>();
	}

	[Fact]
	public void RepairingTowersCompletesTheAchievementAndItsRewardIsCreditedOnce()
	{
		// With KeyValue 3 and a 100-star reward, three repairs complete it.
		MyAchievement repair = Achievement<RepairTowerAchievement>(AchievementTypes.RepairTower, 3, MyAchievement.RewardType.Stars, 100);
		AchievementSystem(repair);
		AchievementsWindow();
		Boot();

		for (int i = 0; i < 3; i++)
			CommonEvents.TowerRepaired(null);

		Assert.True(repair.Completed);
		Assert.True(Reload().achievementsData.GetAchievementState(AchievementTypes.RepairTower).IsDone);
		int stars = ProfileService.instance.commonData.stars;
		AchievementWindow window = WindowManager.instance.OpenWindow(WindowTypes.Achievements).mainWindowScript as AchievementWindow;
		window.Init(false);
		AchievementWindowItem row = window.Content.GetComponentInChildren<AchievementWindowItem>();
		// The row's button claims through GetReward, and then the achievement's own GetReward is
		// called again. Stars rise by 100 only once, so the second claim adds nothing, and the
		// button hides.
		row.getButton.Click();
		repair.GetReward();
		Assert.Equal(stars + 100, ProfileService.instance.commonData.stars);
		Assert.False(row.getButton.gameObject.activeSelf);
		ProfileService saved = Reload();
		Assert.Equal(stars + 100, saved.commonData.stars);
		Assert.True(saved.achievementsData.GetAchievementState(AchievementTypes.RepairTower).IsRewarded);
	}

	/// <summary>A level in progress, as the Level scene holds it before its Start: the level manager and its wave manager.</summary>
	static void LevelInProgress()
	{
		GameObject level = new GameObject("LevelManager");
		// Only the level manager and its wave manager exist; nothing else of the level scene runs.
		level.AddComponent<NewLevelManager>().waveManager = level.AddComponent<NewWaveManager>();
		ProfileService.instance.currentLevelData = new CurrentLevelData(WorldTypes.FirstBlood, LevelTypes.Level_1);
	}

	static CurrentLevelData Won(LevelResult result)
	{
		return new CurrentLevelData(WorldTypes.FirstBlood, LevelTypes.Level_1) { result = result };
	}

	[Theory]
	[InlineData(AchievementTypes.KillByFire)]
	[InlineData(AchievementTypes.UseSupply)]
	[InlineData(AchievementTypes.WinFirstLevelGold)]
	public void EachLogicCountsOnlyItsOwnEventUpToItsKeyValue(AchievementTypes type)
	{
		MyAchievement a = type == AchievementTypes.KillByFire ? Achievement<KillByFireAchievementLogic>(type, 2, MyAchievement.RewardType.Stars, 10)
			: type == AchievementTypes.UseSupply ? Achievement<UseSupplyAchievementLogic>(type, 2, MyAchievement.RewardType.Stars, 10) // of Repair
			: Achievement<WinFirstLevelGoldAchievement>(type, 1, MyAchievement.RewardType.Stars, 10);
		AchievementSystem(a);
		Boot();
		LevelInProgress();
		PurchasesData supplies = ProfileService.instance.purchasesData;
		System.Action own = type == AchievementTypes.KillByFire ? () => CommonEvents.EnemyKilledByFire(null)
			: type == AchievementTypes.UseSupply ? () => supplies.UseSupply(BonusTypes.Repair)
			: (System.Action)(() => CommonEvents.MissionCompleted(Won(LevelResult.Gold)));
		int done = 0;
		// Counting AchievementDone shows that completion is announced exactly once.
		CommonEvents.AchievementDone += t => done++;

		// Three foreign events come first: a repair, a Freeze supply use and a silver win. None of
		// them may move CurrentValue for any of the three logics.
		CommonEvents.TowerRepaired(null);
		supplies.UseSupply(BonusTypes.Freeze);
		CommonEvents.MissionCompleted(Won(LevelResult.Silver));
		Assert.Equal(0, a.CurrentValue);
		// Before each of the KeyValue own events, the achievement must still be incomplete; with
		// KeyValue 2, for example, it completes only after the second call.
		for (int i = 0; i < a.KeyValue; i++)
		{
			Assert.False(a.Completed);
			own();
		}

		Assert.True(a.Completed);
		Assert.Equal(1, done);
	}

	[Theory]
	[InlineData(MyAchievement.RewardType.Coins, true, 0, 25)]
	[InlineData(MyAchievement.RewardType.Stars, false, 0, 0)]
	[InlineData(MyAchievement.RewardType.None, true, 0, 0)]
	public void TheRewardIsCreditedInItsCurrencyOnlyForACompletedAchievement(MyAchievement.RewardType reward, bool completed, int stars, int gold)
	{
		// The reward is 25 in the chosen currency. The None case expects nothing credited even
		// though it is completed.
		MyAchievement credits = Achievement<WatchCreditsAchievement>(AchievementTypes.WatchCredits, 1, reward, 25);
		AchievementSystem(credits);
		Boot();
		CommonData money = ProfileService.instance.commonData;
		int stars0 = money.stars, gold0 = money.gold;
		credits.Completed = completed;

		// GetReward runs twice, but the expected totals hold one credit: Coins completed gives
		// gold0 + 25, not + 50.
		credits.GetReward();
		credits.GetReward();

		Assert.Equal(new[] { stars0 + stars, gold0 + gold }, new[] { money.stars, money.gold });
		// RewardGotten turns true for any completed achievement, including RewardType.None, and
		// stays false when the achievement is not completed.
		Assert.Equal(completed, credits.RewardGotten);
	}

	[Fact]
	public void AchievementStatesOutliveAHardResetAndKeepCounting()
	{
		MyAchievement repair = Achievement<RepairTowerAchievement>(AchievementTypes.RepairTower, 3, MyAchievement.RewardType.Stars, 10);
		MyAchievement kills = Achievement<KillByFireAchievementLogic>(AchievementTypes.KillByFire, 1, MyAchievement.RewardType.Coins, 10);
		AchievementSystem(repair, kills);
		Boot();
		CommonEvents.TowerRepaired(null);
		CommonEvents.EnemyKilledByFire(null);
		kills.GetReward();
		int gold = ProfileService.instance.commonData.gold;

		// After HardReset, the earlier claim still counts: GetReward adds no gold, and the repair
		// count goes on from 1 to 2.
		ProfileService.instance.HardReset();
		kills.GetReward();
		CommonEvents.TowerRepaired(null);
		Engine.Run(1); // the program loses focus and saves

		Assert.Equal(gold, ProfileService.instance.commonData.gold);
		AchievementsData saved = Reload().achievementsData;
		Assert.Equal(2, saved.GetAchievementState(AchievementTypes.RepairTower).CurrentValue);
		Assert.True(saved.GetAchievementState(AchievementTypes.KillByFire).IsRewarded);
	}
}
