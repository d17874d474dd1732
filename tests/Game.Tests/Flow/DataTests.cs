/*
 * Checks how the static game data is parsed. Numbers with a dot must read correctly under a German
 * culture. XML comments inside the tower tree and a mission must be skipped, and a subwave colour
 * attribute is read byte by byte. CSV rows must be read with or without a trailing line break or a
 * quoted last field. Edited loads a registered text asset, asserts that the text to replace is
 * present, and returns a replaced copy. The tests register that copy under the same path before
 * the data is first read.
 */
using System.Globalization;
using TowerWars.Enums;
using UnityEngine;
using Xunit;

/// <summary>The static data, read lazily by GameService and the shop collection from the files under Resources.</summary>
public class DataTests : TestGame
{
	[Fact]
	public void TheDataFilesReadNumbersWithADotWhateverTheLanguage()
	{
		// de-DE uses a comma as the decimal separator, so parsing that followed the current
		// culture would misread values such as 1.5.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");

		Assert.Equal(1.5f, GameService.instance.shopDescriptorCollection.GetUpgradeDescriptor(UpgradeTypes.shooter, UpgradeLevels.Level_1).attackSpeed);
		Assert.Equal(0.3f, ((MeteorMagicDescriptor)GameService.instance.shopDescriptorCollection.GetMagicDescriptor(BonusTypes.Meteor)).explosion_damage[0]);
		Assert.Equal(0.5f, GameService.instance.enemyUnitDescriptorCollection.GetDescriptor(EnemyType.halfwalker).timeStopBeforeShoot);
		Assert.Equal(1.5f, GameService.instance.worldDescriptorCollection.GetWorldDescriptor(WorldTypes.FirstBlood).missions[0].waves[1].subWaves[1].deltaTime);
		Assert.Equal(1.05f, GameService.instance.tournData.enemyFrequeceMultiplier);
	}

	[Fact]
	public void CommentsInsideTheTowerTreeAndAMissionAreSkipped()
	{
		// Comments are inserted where the parser reads child elements, and the child lists must
		// still hold only the real entries.
		Resources.Register("XML/towers_hierarchy", Edited("XML/towers_hierarchy", "guns=\"1\">", "guns=\"1\"><!-- upgrades -->"));
		Resources.Register("XML/Missions/mission_01_01", Edited("XML/Missions/mission_01_01", "<opening_levels>", "<opening_levels><!-- next -->"));

		UpgradeDescriptor shooter = GameService.instance.shopDescriptorCollection.GetUpgradeDescriptor(UpgradeTypes.shooter, UpgradeLevels.Level_3);
		Assert.Equal(UpgradeTypes.machinegun, Assert.Single(shooter.next).type);
		Assert.Equal(1, GameService.instance.worldDescriptorCollection.GetWorldDescriptor(WorldTypes.FirstBlood).missions[0].openedLevels[0]);
	}

	[Fact]
	public void ASubwaveColourIsReadAsAlphaRedGreenBlueBytes()
	{
		// Alpha comes first: FF gives 1, then 33, 66 and 99 are 51, 102 and 153 out of 255, which
		// are 0.2, 0.4 and 0.6.
		Resources.Register("XML/Missions/mission_01_01", Edited("XML/Missions/mission_01_01", "count=\"5\"", "count=\"5\" color=\"FF336699\""));

		SubWave subWave = GameService.instance.worldDescriptorCollection.GetWorldDescriptor(WorldTypes.FirstBlood).missions[0].waves[0].subWaves[0];

		Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 1f), subWave.color);
	}

	[Theory]
	[InlineData("id;title\r\na;x\r\nb;y")]
	[InlineData("id;title\r\na;\"x\"\r\nb;y\r\n")]
	[InlineData("id;title\r\na;'x'\r\nb;y\r\n")]
	public void EveryCsvRowIsReadWithOrWithoutALineBreakAfterTheLastAndAfterAQuotedLastField(string text)
	{
		// Fields split on ";" and records on CRLF, with the first row as the header.
		CSVData csv = new CSVData(";", "\r\n");
		csv.Read(text);

		Assert.Equal("x", csv.FindRecord("id", "a")["title"]);
		Assert.Equal("y", csv.FindRecord("id", "b")["title"]);
	}

	static TextAsset Edited(string path, string find, string replacement)
	{
		string text = ((TextAsset)Resources.Load(path)).text;
		// Fails early if the data file no longer contains the text, so the test does not register
		// an unchanged copy.
		Assert.Contains(find, text);
		return new TextAsset(text.Replace(find, replacement));
	}
}
