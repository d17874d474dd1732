/*
 * Checks the daily gift. EveryDayManager's session times decide whether a new calendar day has
 * begun and how many days in a row were played. DailyGifts turns the number of completed levels
 * into supply amounts, and the main menu hands them out once per day. NextDay adds one Day to
 * CheatCorrection, runs a frame so focus returns, then goes back to the main menu, where the gift
 * is given.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using TowerWars.Enums;
using UnityEngine;
using Xunit;

public class DailyGiftTests : ProfileGame
{
	static int[] Supplies()
	{
		PurchasesData p = ProfileService.instance.purchasesData;
		// Counts come in the fixed order Repair, Ressurection, Freeze, Meteor, matching the arrays
		// in the asserts.
		return new[] { BonusTypes.Repair, BonusTypes.Ressurection, BonusTypes.Freeze, BonusTypes.Meteor }.Select(t => p.GetBonusItem(t).count).ToArray();
	}

	/// <summary>The player comes back a day later: the program regains focus, then the main menu shows.</summary>
	static void NextDay(MainWorkflow workflow)
	{
		ProfileService.instance.everyDayManager.CheatCorrection += EveryDayManager.Day;
		Engine.Run(1);
		workflow.FromMapToMainMenu();
	}

	[Fact]
	public void TheMainMenuGivesTheDailyGiftOncePerCalendarDay()
	{
		MainWorkflow workflow = Boot();
		Assert.Equal(new[] { 5, 1, 1, 1 }, Supplies()); // each supply starts at 1; no level completed, so Repair alone
		Assert.Equal("4", GameObject.Find("repair").GetComponent<tk2dTextMesh>().text);
		Reload();
		Assert.Equal(new[] { 5, 1, 1, 1 }, Supplies()); // saved when the program lost focus

		// Returning to the main menu on the same day gives nothing more.
		workflow.FromMapToMainMenu();
		Assert.Equal(new[] { 5, 1, 1, 1 }, Supplies());

		// With one completed level, the next day's gift is the one-level reward from the theory
		// below: 5,1,1,1 plus 4,2,1,0 gives 9,3,2,1.
		ProfileService.instance.worlds[WorldTypes.FirstBlood].levels[0].Init(new CurrentLevelData(WorldTypes.FirstBlood, LevelTypes.Level_1) { result = LevelResult.Bronze });
		NextDay(workflow);
		Assert.Equal(new[] { 9, 3, 2, 1 }, Supplies());
	}

	[Theory]
	[InlineData(0, new[] { 4, 0, 0, 0 })]
	[InlineData(1, new[] { 4, 2, 1, 0 })]
	[InlineData(2, new[] { 4, 2, 1, 1 })]
	[InlineData(5, new[] { 6, 3, 1, 1 })]
	[InlineData(10, new[] { 8, 4, 2, 2 })]
	public void TheGiftGrowsWithCompletedLevelsAndHoldsSuppliesBackUntilTheirLevel(int completed, int[] reward)
	{
		// A ten-level world replaces the profile's worlds, so the number of completed levels is
		// exactly the loop count.
		WorldData world = new WorldData(new WorldDefinition { worldType = WorldTypes.FirstBlood, levelCount = 10 });
		ProfileService.instance._worlds = new Dictionary<WorldTypes, WorldData> { { WorldTypes.FirstBlood, world } };
		for (int i = 0; i < completed; i++)
			world.levels[i].Init(new CurrentLevelData(WorldTypes.FirstBlood, (LevelTypes)i) { result = LevelResult.Gold });

		// For example, 0 levels give 4 Repair only; Ressurection and Freeze join from 1 level,
		// Meteor from 2, and 5 levels give 6,3,1,1. GetReward only computes these, and no gift is
		// due in this setup.
		Assert.Equal(reward, ProfileService.instance.dailyGifts.GetReward());
		Assert.False(ProfileService.instance.dailyGifts.GivePresent());
	}

	[Theory]
	[InlineData(-1, true)] // the last second of the day before
	[InlineData(0, false)] // the first second of today
	public void AGiftIsDueOnlyAfterADayBoundary(int sinceDayStart, bool due)
	{
		ProfileService.instance.everyDayManager.SessionTimes = new List<int> { 10 * EveryDayManager.Day + 600 };
		// The session sits 600 into day 10. At -1 the last reward lies in day 9, so a boundary
		// falls between them and a gift is due; at 0 it is day 10 itself, so none is due.
		ProfileService.instance.dailyGifts._previousTimeRewarded = 10 * EveryDayManager.Day + sinceDayStart;

		Assert.Equal(due, ProfileService.instance.dailyGifts.GivePresent());
	}

	[Theory]
	[InlineData(new[] { 0 }, 1)]
	[InlineData(new[] { 0, 1, 2 }, 3)]
	[InlineData(new[] { 0, 1, 1, 2 }, 3)]
	[InlineData(new[] { 0, 2, 3 }, 2)]
	[InlineData(new[] { 0, 1, 3 }, 1)]
	public void DaysInARowCountBackFromTheLastSessionToAGap(int[] sessionDays, int inARow)
	{
		EveryDayManager days = ProfileService.instance.everyDayManager;
		// Each session is 600 into its day, from day 10 on. For days 0,2,3 the count goes back
		// from 3 to 2 and stops at the gap at 1, giving 2; a repeated day such as 1,1 counts once.
		days.SessionTimes = sessionDays.Select(d => 10 * EveryDayManager.Day + d * EveryDayManager.Day + 600).ToList();

		Assert.Equal(inARow, days.PlayDaysInARow);
	}

	[Fact]
	public void PlayingThreeDaysInARowCompletesTheReturnToGameAchievement()
	{
		// With KeyValue 3, Boot counts as day one (CurrentValue 1), and each NextDay adds one.
		MyAchievement returned = Achievement<ReturnToGameAchievementLogic>(AchievementTypes.ReturnToGame, 3, MyAchievement.RewardType.Stars, 50);
		AchievementSystem(returned);
		MainWorkflow workflow = Boot();
		Assert.Equal(1, returned.CurrentValue);

		NextDay(workflow);
		Assert.Equal(2, returned.CurrentValue);
		NextDay(workflow);

		Assert.True(returned.Completed);
		Assert.True(Reload().achievementsData.GetAchievementState(AchievementTypes.ReturnToGame).IsDone);
	}
}
