using System.Collections.Generic;
using System.IO;
using Common.Purchases;
using UnityEngine;
using Xunit;

/// <summary>Gold and stars for real money: the store stand-in answers unpaid unless the test pays.</summary>
public class InAppPurchaseTests : ShopTest
{
	/// <summary>
	/// The bank's gold button and the star store's button ask the store; nothing is credited or
	/// saved until the store reports the payment, then PurchaseConsumer credits the configured pack,
	/// saves and reports it processed. The scripts name no product but Unknown, so the pack is that.
	/// </summary>
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void APackBoughtForMoneyIsCreditedOnlyOncePaid(bool stars)
	{
		InnAppSystem store = InnAppSystem.Instance;
		GameObject consumerObject = new GameObject("PurchaseConsumer");
		consumerObject.SetActive(false);
		consumerObject.AddComponent<PurchaseConsumer>().Purchases = new List<CurrencyPurchase>
		{
			new CurrencyPurchase { Name = PurchaseNames.Unknown, Currency = stars ? MyAchievement.RewardType.Stars : MyAchievement.RewardType.Coins, Amount = 120 }
		};
		consumerObject.SetActive(true);

		string tap = Logged(() =>
		{
			if (stars)
				new GameObject("BuyStarsButton").AddComponent<BuyStarsButton>().BuyPackage();
			else
				new GameObject("BankButton").AddComponent<BankButton>().BuyGoldButtonClick();
		});

		Assert.Equal(50, ProfileService.instance.commonData.gold);
		Assert.Equal(0, ProfileService.instance.commonData.stars);
		Assert.False(File.Exists(SavePath));
		Assert.Contains("purchase of Unknown not made", tap);
		Assert.Equal(!stars, tap.Contains("ReportEvent BankButtonTapped {button: Unknown}"));

		string paid = Logged(() => store.CompleteTestPurchase(PurchaseNames.Unknown));

		Assert.Contains("purchase of Unknown processed", paid);
		ProfileService saved = Reload();
		Assert.Equal(stars ? 50 : 170, saved.commonData.gold);
		Assert.Equal(stars ? 120 : 0, saved.commonData.stars);
	}
}
