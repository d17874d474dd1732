/*
 * Fills one bank button's price and result labels and forwards its taps; the package field that is
 * set decides the source. Gold is bought through the in-app purchase system after an analytics
 * event. Health, silver and supply purchases are handed to the BankController.
 */
using UnityEngine;
using Common.Statistic;
using System.Collections.Generic;

class BankButton : MonoBehaviour
{
	public BankController controller;
	public Common.Purchases.PurchaseNames CoinsPackage;
	public BuyHealthPackages healthPackage;
	public BuyMoneyPackages silverPackage;
	public BonusTypes bonusType;
	public BuySupplyPackages supplyPackage;
	public tk2dTextMesh priceLabel;
	public tk2dTextMesh resultLabel;

	/// <summary>
	/// The first package not equal to Unknown decides the labels, checked in the order coins,
	/// health, silver, supply. If all are Unknown, the labels keep their current text. Supply
	/// buttons show the owned count of bonusType rather than a package result.
	/// </summary>
	public void Init()
	{
		Common.Purchases.InnAppSystem inn = Common.SingletonMonoBehaviour<Common.Purchases.InnAppSystem>.Instance;
		PurchaseConsumer consumer = Common.SingletonMonoBehaviour<PurchaseConsumer>.Instance;
		if (CoinsPackage != Common.Purchases.PurchaseNames.Unknown) {
			priceLabel.text = inn.GetPrice(CoinsPackage);
			resultLabel.text = consumer.GetCurrencyPurchaseInfo(CoinsPackage).Amount.ToString();
		} else if(healthPackage != BuyHealthPackages.Unknown) {
			priceLabel.text = controller.healthPackages[healthPackage].price.ToString();
			resultLabel.text = controller.healthPackages[healthPackage].result.ToString();
		} else if(silverPackage != BuyMoneyPackages.Unknown) {
			priceLabel.text = controller.moneyPackages[silverPackage].price.ToString();
			resultLabel.text = controller.moneyPackages[silverPackage].result.ToString();
		} else if(supplyPackage != BuySupplyPackages.Unknown) {
			priceLabel.text = controller.supplyPackages[supplyPackage].price.ToString();
			resultLabel.text = ProfileService.instance.purchasesData.GetBonusItem(bonusType).count.ToString();
		}
	}

	public bool IsBonusBought()
	{
		return ProfileService.instance.purchasesData.GetBonusItem(bonusType).bought;
	}

	public void BuyGoldButtonClick()
	{
		Common.SingletonMonoBehaviour<ReportSystem>.Instance.ReportEvent("BankButtonTapped",
		                                                                  new Dictionary<string, object>{{"button",CoinsPackage.ToString()}});
		Common.SingletonMonoBehaviour<Common.Purchases.InnAppSystem>.Instance.Purchase(CoinsPackage);
	}

	public void BuyHealthButtonClick()
	{
		controller.BuyHealthButtonClick(healthPackage);
	}

	public void BuySilverButtonClick()
	{
		controller.BuyMoneyButtonClick(silverPackage);
	}

	public void BuySupplyButtonClick()
	{
		controller.BuySupplyButtonClick (bonusType, supplyPackage);
		// Re-reads the count after the controller handles the purchase, so the label reflects the
		// new amount.
		resultLabel.text = ProfileService.instance.purchasesData.GetBonusItem(bonusType).count.ToString();
	}
}
