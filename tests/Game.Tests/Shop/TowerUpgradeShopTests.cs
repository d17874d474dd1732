using System.Collections.Generic;
using TowerWars.Enums;
using UnityEngine;
using Xunit;

/// <summary>The tower upgrades shop: ShopTabsController with one tab of upgrade elements and the detail panel.</summary>
public class TowerUpgradeShopTests : ShopTest
{
	ShopTabsController tabs;
	ShopElementInfo info;
	ShopUpgradeElement shooter;
	ShopUpgradeElement machinegun;
	readonly List<UpgradeDescriptor> bought = new List<UpgradeDescriptor>();

	void OpenShop(int completedLevels, int stars)
	{
		StartScene(completedLevels);
		new GameObject("WindowManager").AddComponent<WindowManager>();
		ProfileService.instance.commonData.stars = stars;
		CommonEvents.BuyTowerUpgrade += bought.Add;
		shooter = Part<ShopUpgradeElement>("ShopIcon_green", "ShopIcon_green_gray");
		shooter.upgradeType = UpgradeTypes.shooter;
		machinegun = Part<ShopUpgradeElement>("ShopIcon_green", "ShopIcon_green_gray");
		machinegun.upgradeType = UpgradeTypes.machinegun;
		tabs = ShopWindow(shooter, machinegun);
		info = tabs.shopElementInfo;
	}

	PurchaseItem Item(UpgradeTypes type, UpgradeLevels level)
	{
		return ProfileService.instance.purchasesData.GetPurchaseItem(type, level);
	}

	void ClickBuy()
	{
		info.buyUpgradeForStarsButton.GetComponent<tk2dButton>().Click();
	}

	/// <summary>The panel's stars button buys the next level for its shop price, marks it bought, tells the listeners and saves.</summary>
	[Fact]
	public void BuyingAnUpgradeWithStarsSpendsItsShopPriceAndIsSaved()
	{
		OpenShop(1, 5);
		shooter.Click();
		UpgradeDescriptor next = ProfileService.instance.purchasesData.GetNextUpgradeDescriptor(UpgradeTypes.shooter);
		Assert.Equal(UpgradeLevels.Level_2, next.upgradeLevel);

		ClickBuy();

		Assert.Equal(new[] { next }, bought);
		ProfileService saved = Reload();
		Assert.Equal(5 - next.shopPrice, saved.commonData.stars);
		Assert.True(saved.purchasesData.GetPurchaseItem(UpgradeTypes.shooter, UpgradeLevels.Level_2).bought);
		Assert.False(saved.purchasesData.GetPurchaseItem(UpgradeTypes.shooter, UpgradeLevels.Level_3).bought);
	}

	/// <summary>
	/// Short of stars, the dialog offers all the stars plus a tenth of the rest in gold, rounded
	/// up; OK charges exactly that and buys the upgrade.
	/// </summary>
	[Fact]
	public void ShortOfStarsTheDialogOffersTheCombinedPriceThatOkCharges()
	{
		DialogWindow(new DialogText(DialogTextTypes.UpgradeWithGoldAndCoins, "{0} stars and {1} gold"));
		OpenShop(2, 0);
		Item(UpgradeTypes.shooter, UpgradeLevels.Level_2).bought = true;
		Item(UpgradeTypes.shooter, UpgradeLevels.Level_3).bought = true;
		ProfileService.instance.commonData.stars = 1;
		machinegun.Click();
		UpgradeDescriptor next = ProfileService.instance.purchasesData.GetNextUpgradeDescriptor(UpgradeTypes.machinegun);
		int gold = (int)System.Math.Ceiling((next.shopPrice - 1) * 0.1);
		Assert.True(gold > 0 && next.shopPrice - 1 > gold);

		ClickBuy();

		Dialog dialog = (Dialog)WindowManager.instance.TopWindow.mainWindowScript;
		Assert.Equal("1 stars and " + gold + " gold", dialog.textMesh.text);
		Assert.Empty(bought);
		Assert.Equal(1, ProfileService.instance.commonData.stars);

		dialog.okButton.GetComponent<tk2dButton>().Click();

		Assert.Equal(new[] { next }, bought);
		ProfileService saved = Reload();
		Assert.Equal(0, saved.commonData.stars);
		Assert.Equal(50 - gold, saved.commonData.gold);
		Assert.True(saved.purchasesData.GetPurchaseItem(UpgradeTypes.machinegun, UpgradeLevels.Level_1).bought);
	}

	/// <summary>
	/// An upgrade whose unlock level is not reached, or whose previous upgrade is not bought, shows
	/// a warning instead of its buy button.
	/// </summary>
	[Theory]
	[InlineData(UpgradeTypes.shooter, 0, "need_level")]
	[InlineData(UpgradeTypes.machinegun, 2, "buy_previous")]
	public void ALockedUpgradeHasNoBuyButton(UpgradeTypes type, int completedLevels, string warning)
	{
		OpenShop(completedLevels, 5);
		info.needLevel = "need_level";
		info.buyPreviousText = "buy_previous";

		(type == UpgradeTypes.shooter ? shooter : machinegun).Click();

		Assert.False(info.buyUpgradeForStarsButton.activeSelf);
		Assert.True(info.warning.gameObject.activeSelf);
		Assert.Equal(warning, info.warning.text);
	}

	/// <summary>Buying the last level of a tower unlocks the next tower's element, which then shows its icon in colour.</summary>
	[Fact]
	public void AnUpgradeUnlockedByAPurchaseShowsItsIconAgain()
	{
		OpenShop(2, 5);
		Item(UpgradeTypes.shooter, UpgradeLevels.Level_2).bought = true;
		tabs.Init();
		Assert.Equal("ShopIcon_green_gray", machinegun.icon.CurrentSprite.name);
		shooter.Click();

		ClickBuy();

		Assert.True(Item(UpgradeTypes.shooter, UpgradeLevels.Level_3).bought);
		Assert.Equal("ShopIcon_green", machinegun.icon.CurrentSprite.name);
	}

	/// <summary>Showing an upgrade of a tab other than the one shown switches to that tab and selects the upgrade.</summary>
	[Fact]
	public void ShowingAnUpgradeOfAnotherTabShowsThatTab()
	{
		StartScene(1);
		shooter = Part<ShopUpgradeElement>("ShopIcon_green", "ShopIcon_green_gray");
		shooter.upgradeType = UpgradeTypes.shooter;
		ShopUpgradeElement flamethrower = Part<ShopUpgradeElement>("ShopIcon_green", "ShopIcon_green_gray");
		flamethrower.upgradeType = UpgradeTypes.flamethrower;
		tabs = ShopWindow(new ShopBuyElement[] { shooter }, new ShopBuyElement[] { flamethrower });
		Assert.False(tabs.tabs[1].content.activeSelf);

		tabs.ShowUpgrade(UpgradeTypes.flamethrower);

		Assert.True(tabs.tabs[1].content.activeSelf);
		Assert.False(tabs.tabs[0].activeTab.activeSelf);
		Assert.Equal(LanguageDispatcher.instance.GetString(ProfileService.instance.purchasesData.GetNextUpgradeDescriptor(UpgradeTypes.flamethrower).name), tabs.shopElementInfo.name.text);
	}
}
