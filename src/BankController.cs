/*
 * Bank window that spends the profile's gold on in-level money, lives or bonus items, using fixed
 * package tables keyed by the enum each button passes in. Every purchase first reports a tap
 * event, then either moves currency or, when gold is short, calls Init(1) to reopen the tabs at
 * index 1 and refresh the labels. Labels are redrawn by UpdateLabels, which runs from Init, after
 * health and supply purchases, and from currency-change events attached while the window is open.
 * onMap chooses which labels are drawn.
 */
using System;
using System.Collections.Generic;
using Common.Statistic;
using UnityEngine;

internal class BankController : MainWindowScript
{
	public bool onMap;
	public BankTabsController tabsController;

	public CounterLabel silverLabel;
	public CounterLabel goldLabel;
	public CounterLabel lifesLabel;
	public CounterLabel starsLabel;
		
	public List<BankButton> buttons;
	
	/// <summary>
	/// Purchases compare price with gold and add result to the bought amount; an enum value missing
	/// from a table makes the click throw KeyNotFoundException.
	/// </summary>
	[HideInInspector] public Dictionary<BuyMoneyPackages, PurchasePackage> moneyPackages = new Dictionary<BuyMoneyPackages, PurchasePackage>()
	{
		{BuyMoneyPackages.MoneyPackage1, new PurchasePackage(1, 50)},
		{BuyMoneyPackages.MoneyPackage2, new PurchasePackage(2, 100)},
		{BuyMoneyPackages.MoneyPackage3, new PurchasePackage(3, 200)},
		{BuyMoneyPackages.MoneyPackage4, new PurchasePackage(5, 500)},
		{BuyMoneyPackages.MoneyPackage5, new PurchasePackage(9, 1000)},
		{BuyMoneyPackages.MoneyPackage6, new PurchasePackage(15, 2000)},
	};

	[HideInInspector] public Dictionary<BuyHealthPackages, PurchasePackage> healthPackages =
		new Dictionary<BuyHealthPackages, PurchasePackage>
		{
			{BuyHealthPackages.HealthPackage1, new PurchasePackage(1, 1)},
			{BuyHealthPackages.HealthPackage2, new PurchasePackage(5, 5)},
			{BuyHealthPackages.HealthPackage3, new PurchasePackage(9, 10)},
		};

	/// <summary>
	/// Each supply package's result is added to the count of the bonus item chosen by the button.
	/// </summary>
	[HideInInspector] public Dictionary<BuySupplyPackages, PurchasePackage> supplyPackages = new Dictionary<BuySupplyPackages, PurchasePackage>
	{
		{BuySupplyPackages.SupplyPackage1, new PurchasePackage(1, 1)},
		{BuySupplyPackages.SupplyPackage2, new PurchasePackage(2, 1)},
		{BuySupplyPackages.SupplyPackage3, new PurchasePackage(4, 1)},
		{BuySupplyPackages.SupplyPackage4, new PurchasePackage(5, 1)},
	};

	public void Init(int tabNum = 0)
	{
		UpdateLabels();
		tabsController.Init(tabNum);
	}

	private void UpdateLabels()
	{
		// A null or inactive label is skipped, so a layout may leave any label out; gold is drawn
		// in both modes.
		if (goldLabel != null && goldLabel.gameObject.active)
			goldLabel.Count(ProfileService.instance.commonData.gold);
		


		// On the map stars are shown; inside a level the level's money and lives are shown
		// instead.
		if (onMap)
		{
			if(starsLabel != null && starsLabel.gameObject.active)
				starsLabel.Count(ProfileService.instance.commonData.stars);
		}
		else
		{
			if(silverLabel != null && silverLabel.gameObject.active)
				silverLabel.Count(ProfileService.instance.currentLevelData.money);

			if(lifesLabel != null && lifesLabel.gameObject.active)
				lifesLabel.Count(ProfileService.instance.currentLevelData.lives);
		}
	}

	private bool handlersAdded = false;
	/// <summary>
	/// handlersAdded tracks whether the three currency handlers are attached. Repeated open or
	/// close calls then neither attach them twice nor detach them when absent.
	/// </summary>
	protected override void OnChangeStateHandler(bool isOpened, bool isShown)
	{
		Debug.Log("Bank Cahged State");
		if (isOpened && !handlersAdded)
		{
			Debug.Log("+ event");
			CommonEvents.StarsMoneyChanged += OnCurrency;
			CommonEvents.GoldMoneyChanged += OnCurrency;
			CommonEvents.GameMoneyChanged += OnCurrency;
			handlersAdded = true;
		}
		if (!isOpened && handlersAdded)
		{
			Debug.Log("- event");
			CommonEvents.StarsMoneyChanged -= OnCurrency;
			CommonEvents.GoldMoneyChanged -= OnCurrency;
			CommonEvents.GameMoneyChanged -= OnCurrency;
			handlersAdded = false;
		}
	}

	/// <summary>
	/// The amount is ignored; every label is re-read from the profile.
	/// </summary>
	private void OnCurrency(int amount)
	{
		UpdateLabels();
	}

	void OnDestroy()
	{
		// Passing false detaches the handlers if they are still attached, so the events no longer
		// call OnCurrency on a destroyed window.
		OnChangeStateHandler(false, false);
	}
	
	public void BuyMoneyButtonClick(BuyMoneyPackages package)
	{
		// The tap is reported before the gold check, so unaffordable taps are counted too.
		Common.SingletonMonoBehaviour<Common.Statistic.ReportSystem>.Instance.ReportEvent("BankButtonTapped", new Dictionary<string, object>() {{"button", package.ToString()}});
		// Gold equal to the price is enough: the purchase goes through and leaves zero gold.
		if (ProfileService.instance.commonData.gold >= moneyPackages[package].price)
		{
			ProfileService.instance.currentLevelData.money += (int)moneyPackages[package].result;
			ProfileService.instance.commonData.gold -= (int)moneyPackages[package].price;
		}
		else
		{
			Init(1);
		}
		
	}

	public void BuyHealthButtonClick (BuyHealthPackages _package)
	{
		Common.SingletonMonoBehaviour<Common.Statistic.ReportSystem>.Instance.ReportEvent("BankButtonTapped", new Dictionary<string, object>() {{"button", _package.ToString()}});
		// Price and result are cast to int before use, so any fractional part is dropped toward
		// zero.
		if ((int)healthPackages[_package].price <= ProfileService.instance.commonData.gold)
		{
			ProfileService.instance.commonData.gold -= (int)healthPackages[_package].price;
			ProfileService.instance.currentLevelData.lives += (int)healthPackages[_package].result;
			UpdateLabels();
		}
		else
		{
			Init(1);
		}
	}

	public void BuySupplyButtonClick (BonusTypes _bonusType, BuySupplyPackages _package)
	{
		// The reported button name joins the bonus type and package names with no separator.
		Common.SingletonMonoBehaviour<Common.Statistic.ReportSystem>.Instance.ReportEvent("BankButtonTapped", new Dictionary<string, object>() {{"button", _bonusType.ToString() + _package.ToString()}});
		if (ProfileService.instance.commonData.gold >= (int) supplyPackages[_package].price)
		{
			// GetBonusItem picks the item for the chosen bonus type; its count rises by the
			// package result before the gold is taken.
			ProfileService.instance.purchasesData.GetBonusItem(_bonusType).count +=(int) supplyPackages[_package].result;
			ProfileService.instance.commonData.gold -= (int) supplyPackages[_package].price;
			UpdateLabels();
		}
		else
		{
			if (onMap)
			{
				Init(1);
			}
			else
			{
				Init(1);
			}
		}
	}

	public void Close()
	{
		
	}
	
	public void ShareOnFacebook()
	{
	}

	public void ShareOnTwitter()
	{
		
	}

	public void SubscribeOnFacebook()
	{
	}

	public void SubscribeTo()
	{
	}
	public void ShareWithFriend()
	{
	}
}
