/*
 * Tests the bank window by building its prefab, opening it through WindowManager and tapping its
 * BankButtons. Each test sets up a profile with StartScene, registers the prefab, and then opens
 * the window or taps a coins button, so the registration comes before any opening. The checks read
 * state from three places: the level data in ProfileService.instance, the BankButtonTapped lines
 * that Logged captures, and the gold that Reload reads back from the save.
 */
using System;
using System.Linq;
using TowerWars.Enums;
using UnityEngine;
using Xunit;

/// <summary>The bank: gold spent on level money, lives and supplies by BankController's tables.</summary>
public class BankTests : ShopTest
{
	/// <summary>
	/// The bank window's prefab under "ui.window.<paramref name="window"/>": tab 0 level money,
	/// tab 1 coins, tab 2 lives, tab 3 supplies, one button each.
	/// </summary>
	static void BankPrefab(WindowTypes window)
	{
		GameObject root = Engine.Prefab("ui.window." + window);
		BankController bank = root.AddComponent<BankController>();
		WindowPanelController panel = root.AddComponent<WindowPanelController>();
		panel.mainWindowScript = bank;
		bank.windowController = panel;
		// Only the BankMap prefab gets onMap set, so a test can read this flag to tell which of
		// the two prefabs was opened.
		bank.onMap = window == WindowTypes.BankMap;
		bank.tabsController = root.AddComponent<BankTabsController>();
		// The collection holds one definition, so SetSprite(sprites, 0) on each tab back finds a
		// sprite at index 0.
		tk2dSpriteCollectionData sprites = Engine.Prefab("sprites").AddComponent<tk2dSpriteCollectionData>();
		sprites.spriteDefinitions = new[] { new tk2dSpriteDefinition { name = "tab" } };
		// There is one setter per tab, in tab order; the coins tab at index 1 sets nothing and
		// keeps the button's defaults.
		Action<BankButton>[] buttons =
		{
			b => b.silverPackage = BuyMoneyPackages.MoneyPackage2,
			b => { },
			b => b.healthPackage = BuyHealthPackages.HealthPackage2,
			b => { b.bonusType = BonusTypes.Freeze; b.supplyPackage = BuySupplyPackages.SupplyPackage1; }
		};
		foreach (Action<BankButton> set in buttons)
		{
			BankTab tab = Program.Child(root, "tab").AddComponent<BankTab>();
			tab.controller = bank.tabsController;
			tab.activeTabSprite = tab.passiveTabSprite = "";
			tab.tabBack = Program.Child(tab.gameObject, "back");
			tab.tabBack.AddComponent<tk2dSprite>().SetSprite(sprites, 0);
			BankButton button = Program.Child(tab.gameObject, "button").AddComponent<BankButton>();
			button.controller = bank;
			button.priceLabel = Program.Child(button.gameObject, "price").AddComponent<tk2dTextMesh>();
			button.resultLabel = Program.Child(button.gameObject, "result").AddComponent<tk2dTextMesh>();
			set(button);
			tab.elements.Add(button);
			bank.tabsController.tabs.Add(tab);
		}
		// Registration comes after all four tabs are built, so the window opened under this key
		// has every tab.
		Resources.Register("ui.window." + window, root);
	}

	/// <summary>A bank in a level, opened on the level money tab, as the level money counter opens it.</summary>
	static BankController OpenBankInLevel()
	{
		StartScene(1);
		BankPrefab(WindowTypes.Bank);
		// Every test that opens the bank this way expects these starting values of 30 money and 10
		// lives.
		ProfileService.instance.currentLevelData = new CurrentLevelData(WorldTypes.FirstBlood, LevelTypes.Level_1);
		ProfileService.instance.currentLevelData.money = 30;
		ProfileService.instance.currentLevelData.lives = 10;
		BankController bank = (BankController)WindowManager.instance.OpenWindow(WindowTypes.Bank).mainWindowScript;
		// Init(0) opens the bank on tab 0, the level money tab.
		bank.Init(0);
		return bank;
	}

	static BankButton Button(BankController bank, int tab)
	{
		return bank.tabsController.tabs[tab].elements[0];
	}

	static bool[] ShownTabs(BankController bank)
	{
		// A tab counts as shown when its button's object is active; { false, true, false, false }
		// means only the coins tab is shown.
		return bank.tabsController.tabs.Select(t => t.elements[0].gameObject.activeSelf).ToArray();
	}

	[Fact]
	public void GoldBuysLevelMoneyLivesAndSuppliesByTheBankTables()
	{
		BankController bank = OpenBankInLevel();
		int freeze = ProfileService.instance.purchasesData.GetBonusItem(BonusTypes.Freeze).count;

		// All three taps write to one log, so each of the three reports is searched for in the
		// same text.
		string log = Logged(() =>
		{
			Button(bank, 0).BuySilverButtonClick();
			Button(bank, 2).BuyHealthButtonClick();
			Button(bank, 3).BuySupplyButtonClick();
		});

		// MoneyPackage2 adds 100 to the 30 level money, making 130; HealthPackage2 adds 5 to the
		// 10 lives, making 15.
		Assert.Equal(30 + 100, ProfileService.instance.currentLevelData.money);
		Assert.Equal(10 + 5, ProfileService.instance.currentLevelData.lives);
		Assert.Contains("ReportEvent BankButtonTapped {button: MoneyPackage2}", log);
		Assert.Contains("ReportEvent BankButtonTapped {button: HealthPackage2}", log);
		Assert.Contains("ReportEvent BankButtonTapped {button: FreezeSupplyPackage1}", log);
		Assert.Equal((freeze + 1).ToString(), Button(bank, 3).resultLabel.text);
		// Reloading save.dat proves the spending was saved: 50 gold less 2, 5 and 1 leaves 42.
		ProfileService saved = Reload();
		Assert.Equal(50 - 2 - 5 - 1, saved.commonData.gold);
		Assert.Equal(freeze + 1, saved.purchasesData.GetBonusItem(BonusTypes.Freeze).count);
	}

	/// <summary>Short of gold, a tap buys nothing, is still reported, and turns the bank to its coins tab.</summary>
	[Theory]
	[InlineData(0, "MoneyPackage2")]
	[InlineData(2, "HealthPackage2")]
	[InlineData(3, "FreezeSupplyPackage1")]
	public void ShortOfGoldTheBankTurnsToItsCoinsTab(int tab, string reported)
	{
		BankController bank = OpenBankInLevel();
		// With zero gold, any package that costs gold cannot be paid for.
		ProfileService.instance.commonData.gold = 0;
		int freeze = ProfileService.instance.purchasesData.GetBonusItem(BonusTypes.Freeze).count;

		string log = Logged(() =>
		{
			BankButton button = Button(bank, tab);
			if (tab == 0) button.BuySilverButtonClick();
			if (tab == 2) button.BuyHealthButtonClick();
			if (tab == 3) button.BuySupplyButtonClick();
		});

		Assert.Contains("ReportEvent BankButtonTapped {button: " + reported + "}", log);
		Assert.Equal(new[] { false, true, false, false }, ShownTabs(bank));
		// Money, lives, the Freeze count and the gold all keep their values from before the tap.
		Assert.Equal(30, ProfileService.instance.currentLevelData.money);
		Assert.Equal(10, ProfileService.instance.currentLevelData.lives);
		Assert.Equal(freeze, ProfileService.instance.purchasesData.GetBonusItem(BonusTypes.Freeze).count);
		Assert.Equal(0, ProfileService.instance.commonData.gold);
	}

	/// <summary>The coins buttons of the shop and of the currency counters open the bank on its coins tab.</summary>
	[Theory]
	[InlineData("shop")]
	[InlineData("counters on the map")]
	[InlineData("counters in a level")]
	public void TheCoinsButtonsOpenTheBankOnItsCoinsTab(string button)
	{
		StartScene(1);
		BankPrefab(WindowTypes.Bank);
		// Both prefabs are registered, so the test can open whichever bank the tapped button
		// picks.
		BankPrefab(WindowTypes.BankMap);
		if (button == "shop")
		{
			Shop shop = Part<Shop>();
			shop.windowController = shop.gameObject.AddComponent<WindowPanelController>();
			shop.gameObject.SetActive(true);
			shop.mCoinButtonClick();
		}
		else
		{
			ResourcesPanel counters = Part<ResourcesPanel>();
			counters.goldLabel = Part<CounterLabel>();
			counters.goldLabel.gameObject.SetActive(true);
			counters.gameObject.SetActive(true);
			// The third argument is true only for the map counters; the assertion on onMap below
			// expects the map bank in that case.
			counters.Init(false, false, button == "counters on the map", false);
			counters.mCoinButtonClick();
		}

		BankController bank = (BankController)WindowManager.instance.TopWindow.mainWindowScript;
		// The shop and the map counters open the map bank, while the level counters open the level
		// bank.
		Assert.Equal(button != "counters in a level", bank.onMap);
		Assert.Equal(new[] { false, true, false, false }, ShownTabs(bank));
	}
}
