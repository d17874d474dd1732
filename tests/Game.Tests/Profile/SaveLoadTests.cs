/*
 * Round-trips the profile through save.dat. SaveLoader.Save writes it encrypted, and Reload
 * produces a new ProfileService that keeps levels, purchases, achievement counts, tutorial flags
 * and the between-waves save. A missing or unreadable save leaves the profile in memory as it was.
 */
using System.IO;
using System.Linq;
using TowerWars;
using TowerWars.Enums;
using Xunit;

public class SaveLoadTests : ProfileGame
{
	[Fact]
	public void SaveWritesTheProfileEncryptedAndLoadReadsItBack()
	{
		MyAchievement repair = Achievement<RepairTowerAchievement>(AchievementTypes.RepairTower, 5, MyAchievement.RewardType.Stars, 100);
		AchievementSystem(repair);
		Boot();
		ProfileService p = ProfileService.instance;
		p.commonData.stars = 77;
		p.commonData.gold = 155;
		// killed 40 comes back as the level's score, and the completed level is counted in
		// completedLevels.
		CurrentLevelData won = new CurrentLevelData(WorldTypes.FirstBlood, LevelTypes.Level_1) { result = LevelResult.Silver, award = 20, killed = 40 };
		p.worlds[WorldTypes.FirstBlood].levels[0].Init(won);
		p.worlds[WorldTypes.FirstBlood].levels[1].opened = true;
		p.purchasesData.GetBonusItem(BonusTypes.Freeze).count = 9;
		p.purchasesData.items[0].bought = true;
		repair.CurrentValue = 2;
		p.tutorialData.tutorials.OfType<SkipWaveTutorial>().Single().finished = true;
		p.beetweenWavesData.currentLevelData = new CurrentLevelData(WorldTypes.FirstBlood, LevelTypes.Level_2) { lives = 7, money = 250 };
		p.beetweenWavesData.nextWaveIndex = 3;

		SaveLoader.Save();

		string file = File.ReadAllText(Path.Combine(saveFolder, "save.dat"));
		// The stored text must not show the root element's name in plain form; decrypting it with
		// these parameters must give XML that begins with the ProfileService element.
		Assert.DoesNotContain("ProfileService", file);
		Assert.StartsWith("<ProfileService", Utils.Decrypt(file, "ENCRYPTION_PASSWORD_PLACEHOLDER", "SALT_PLACEHOLDER", "SHA1", 2, "IV_PLACEHOLDER16", 256));
		ProfileService r = Reload();
		Assert.NotSame(p, r);
		Assert.Equal(77, r.commonData.stars);
		Assert.Equal(155, r.commonData.gold);
		LevelData first = r.worlds[WorldTypes.FirstBlood].levels[0];
		Assert.Equal(new object[] { LevelResult.Silver, 20, 40, true }, new object[] { first.levelResult, first.award, first.score, first.opened });
		Assert.True(r.worlds[WorldTypes.FirstBlood].levels[1].opened);
		Assert.Equal(1, r.commonData.completedLevels);
		Assert.Equal(9, r.purchasesData.GetBonusItem(BonusTypes.Freeze).count);
		Assert.True(r.purchasesData.items[0].bought);
		Assert.Equal(2, r.achievementsData.GetAchievementState(AchievementTypes.RepairTower).CurrentValue);
		// The live achievement component also holds 2 after the load.
		Assert.Equal(2, repair.CurrentValue);
		Assert.True(r.tutorialData.tutorials.OfType<SkipWaveTutorial>().Single().finished);
		// FreezeTutorial was never finished, so a false flag here shows the flags are kept per
		// tutorial.
		Assert.False(r.tutorialData.tutorials.OfType<FreezeTutorial>().Single().finished);
		CurrentLevelData saved = r.beetweenWavesData.currentLevelData;
		Assert.Equal(new object[] { LevelTypes.Level_2, 7, 250, 3 }, new object[] { saved.levelType, saved.lives, saved.money, r.beetweenWavesData.nextWaveIndex });
	}

	[Theory]
	[InlineData(null)]
	[InlineData("not a save")]
	public void LoadingAMissingOrUnreadableFileKeepsTheProfile(string content)
	{
		Boot();
		ProfileService p = ProfileService.instance;
		p.commonData.stars = 12;
		string file = Path.Combine(saveFolder, "save.dat");
		// null deletes the file; any other content replaces it with text that is not an encrypted
		// profile.
		if (content == null)
			File.Delete(file);
		else
			File.WriteAllText(file, content);

		SaveLoader.Load();

		// Load keeps the same instance when it fails, so the stars set before still read 12.
		Assert.Same(p, ProfileService.instance);
		Assert.Equal(12, ProfileService.instance.commonData.stars);
	}
}
