using System.Collections.Generic;
using TowerWars.Enums;
using UnityEngine;
using Xunit;

/// <summary>The supplies (magic) shop: a tab of ShopBonusElements and the detail panel.</summary>
public class SupplyShopTests : ShopTest
{
	ShopElementInfo info;
	readonly List<BonusTypes> upgraded = new List<BonusTypes>();

	/// <summary>The shop with the element of <paramref name="type"/> selected.</summary>
	void OpenShop(BonusTypes type, int completedLevels)
	{
		StartScene(completedLevels);
		CommonEvents.SupplyUpgraded += upgraded.Add;
		ShopBonusElement element = Part<ShopBonusElement>();
		element.bonusType = type;
		info = ShopWindow(element).shopElementInfo;
	}

	static BonusItem Item(ProfileService profile, BonusTypes type)
	{
		return profile.purchasesData.GetBonusItem(type);
	}

	static int Currency(ProfileService profile, bool stars)
	{
		return stars ? profile.commonData.stars : profile.commonData.gold;
	}

	void Buy(bool stars)
	{
		if (stars)
			info.BuyBonusButtonStarsClick();
		else
			info.BuyBonusButtonGoldClick();
	}

	/// <summary>An owned supply sells the pack the panel shows, at the price it shows, and the save holds both sides.</summary>
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void BuyingASupplyPackAddsThePackShownAndIsSaved(bool stars)
	{
		OpenShop(BonusTypes.Repair, 0);
		ProfileService.instance.commonData.stars = 50;
		BonusDescriptor pack = GameService.instance.shopDescriptorCollection.GetBonusDescriptor(BonusTypes.Repair);
		Assert.Equal(pack.price.ToString(), info.buyBonusPriceGold.text);
		Assert.Equal("+" + pack.count, info.buyBonusCountGold.text);
		int count = Item(ProfileService.instance, BonusTypes.Repair).count;

		Buy(stars);

		ProfileService saved = Reload();
		Assert.Equal(count + pack.count, Item(saved, BonusTypes.Repair).count);
		Assert.Equal(50 - pack.price, Currency(saved, stars));
	}

	/// <summary>A supply locked by level is unlocked for its unlock price, adding its unlock bonus, with stars or gold.</summary>
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void UnlockingALockedSupplyChargesTheUnlockPriceAndAddsTheUnlockBonus(bool stars)
	{
		OpenShop(BonusTypes.Meteor, 0);
		ProfileService.instance.commonData.stars = 50;
		BonusDescriptor pack = GameService.instance.shopDescriptorCollection.GetBonusDescriptor(BonusTypes.Meteor);
		Assert.True(pack.minLevels > 0 && pack.unlockPrice != pack.price && pack.unlockBonus != pack.additCount);
		Assert.Equal(pack.unlockPrice.ToString(), info.buyBonusPriceGold.text);
		Assert.Equal("+" + pack.unlockBonus, info.buyBonusCountGold.text);
		int count = Item(ProfileService.instance, BonusTypes.Meteor).count;

		Buy(stars);

		ProfileService saved = Reload();
		Assert.True(Item(saved, BonusTypes.Meteor).bought);
		Assert.Equal(count + pack.unlockBonus, Item(saved, BonusTypes.Meteor).count);
		Assert.Equal(50 - pack.unlockPrice, Currency(saved, stars));
	}

	/// <summary>
	/// Each magic upgrade costs the gold price of the current level in XML/magic and raises the
	/// level, which then picks that level's description and next price; the last level offers none.
	/// </summary>
	[Fact]
	public void UpgradingAMagicRaisesItsLevelForItsGoldPrice()
	{
		OpenShop(BonusTypes.Freeze, 1);
		ProfileService.instance.commonData.gold = 100;
		FreezeMagicDescriptor magic = (FreezeMagicDescriptor)GameService.instance.shopDescriptorCollection.GetMagicDescriptor(BonusTypes.Freeze);
		Assert.Equal(magic.price_gold[0].ToString(), info.bonusUpgradePriceGold.text);

		info.BonusUpgradeGoldClick();

		Assert.Equal(new[] { BonusTypes.Freeze }, upgraded);
		Assert.Equal(LanguageDispatcher.instance.GetString(magic.description[1]), info.description.text);
		Assert.Equal(magic.price_gold[1].ToString(), info.bonusUpgradePriceGold.text);
		ProfileService saved = Reload();
		Assert.Equal(1, Item(saved, BonusTypes.Freeze)._level);
		Assert.Equal(100 - magic.price_gold[0], saved.commonData.gold);

		info.BonusUpgradeGoldClick();

		Assert.Equal(2, Item(ProfileService.instance, BonusTypes.Freeze)._level);
		Assert.Equal(LanguageDispatcher.instance.GetString(magic.description[2]), info.description.text);
		Assert.False(info.bonusUpgradeButtonGold.activeSelf);
	}
}
