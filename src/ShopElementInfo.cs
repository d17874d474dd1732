#define SOOMLA
using System;
using UnityEngine;
using soomla;

/// <summary>
/// Takes all data from upgrade/bonus descriptor to form shop window.
/// </summary>
internal class ShopElementInfo : BaseBehaviour 
{
	public GameObject rifleGoal;
	public GameObject machineGoal;
	public GameObject airGoal;
	public Table goalsTable;
	public GameObject goals;

	public tk2dTextMesh name;
	public tk2dTextMesh description;
	public tk2dTextMesh warning;
	public tk2dSprite icon;

	public Table commonTable;

	public tk2dTextMesh starsPrice;
	public GameObject buyUpgradeForStarsButton;
	public GameObject graybuttonStars;

	public tk2dTextMesh goldPrice;
	public GameObject buyUpgradeForGoldButton;
	public GameObject graybuttonGold;

	public tk2dTextMesh bonusUpgradePriceGold;
	public GameObject bonusUpgradeButtonGold;
	public GameObject buyBonusButtonGold;

	public tk2dTextMesh buyBonusPriceGold;
	public tk2dTextMesh buyBonusCountGold;
	
	public tk2dTextMesh additString;

	public tk2dTextMesh currentValue;
	public tk2dTextMesh nextValue;

	public string buyPreviousText;
	public string needLevel;
	public string unlockImmed;

	private IShopDescriptor currentDescriptor;
	private ShopBuyElement currentElement;

	public Color disableArrowColor = new Color(155.0f / 256, 189.0f / 256, 149.0f / 256, 1);

    private string firstGenerationStrapSpriteName = "panel_towers_7_";
    private string secondGenerationStrapSpriteName = "panel_towers_1_";
    private string thirdGenerationStrapSpriteName = "panel_towers_3_";
    private string forthGenerationStrapSpriteName = "panel_towers_5_";

	/// <summary>
	/// Init the specified descriptor and element.
	/// </summary>
	/// <param name='descriptor'>
	/// Descriptor.
	/// </param>
	/// <param name='element'>
	/// Element.
	/// </param>
	public void Init(UpgradeDescriptor descriptor, ShopUpgradeElement element)
	{
		currentDescriptor = descriptor;
		currentElement = element;

		name.text = LanguageDispatcher.instance.GetString(descriptor.name);
		name.Commit();

		description.text = LanguageDispatcher.instance.GetString(descriptor.description);
		description.Commit();

		warning.gameObject.SetActive(false);

		starsPrice.text = descriptor.shopPrice.ToString();
		starsPrice.Commit();

		goldPrice.text = descriptor.goldShopPrice.ToString();
		goldPrice.Commit();

        switch (descriptor.generation)
        {
            case (int)TowerGenerationType.First:
                icon.SetSprite(firstGenerationStrapSpriteName + ((int)descriptor.upgradeLevel).ToString());
                break;

            case (int)TowerGenerationType.Second:
                icon.SetSprite(secondGenerationStrapSpriteName + ((int)descriptor.upgradeLevel).ToString());
                break;

            case (int)TowerGenerationType.Third:
                icon.SetSprite(thirdGenerationStrapSpriteName + ((int)descriptor.upgradeLevel).ToString());
                break;

            case (int)TowerGenerationType.Fourth:
                icon.SetSprite(forthGenerationStrapSpriteName + ((int)descriptor.upgradeLevel).ToString());
                break;
        }

		if(descriptor.hitCoefficients[0] > 0)
		{
			rifleGoal.SetActive(true);
		}
		else
		{
			rifleGoal.SetActive(false);
		}

		if(descriptor.hitCoefficients[1] > 0)
		{
			machineGoal.SetActive(true);
		}
		else
		{
			machineGoal.SetActive(false);
		}

		if(descriptor.hitCoefficients[6] > 0)
		{
			airGoal.SetActive(true);
		}
		else
		{
			airGoal.SetActive(false);
		}

		buyBonusButtonGold.SetActive(false);
		goals.SetActive(true);
		additString.gameObject.SetActive(false);

		PurchaseItem item = ProfileService.instance.purchasesData.GetNextPurchaseItem(descriptor.type);
		UpgradeDescriptor prevUpgradeDescriptor = item.GetDescriptor();

        bool enableLevelWarning = descriptor.unlockLevel + 1 > ProfileService.instance.commonData.completedLevels;

        if (enableLevelWarning == true)
        {
            buyUpgradeForStarsButton.SetActive(false);
            warning.gameObject.SetActive(true);

            warning.text = string.Format(LanguageDispatcher.instance.GetString(needLevel), descriptor.unlockLevel + 1);
            warning.Commit();
        }
        else
        {
            if (item.bought == true)
            {
                buyUpgradeForStarsButton.SetActive(false);
                icon.gameObject.SetActive(false);
            }
            else
            {
                icon.gameObject.SetActive(true);

                if (prevUpgradeDescriptor.previous == null || ProfileService.instance.purchasesData.GetPurchaseItem(prevUpgradeDescriptor.previous.type, prevUpgradeDescriptor.previous.upgradeLevel).bought == true)
                {
                    buyUpgradeForStarsButton.SetActive(true);

                    buyUpgradeForStarsButton.GetComponent<tk2dButton>().enabled = true;
                    buyUpgradeForStarsButton.GetComponent<tk2dButton>().messageName = "BuyUpgrade";

                    warning.gameObject.SetActive(false);
                }
                else
                {
                    buyUpgradeForStarsButton.SetActive(false);
                    buyUpgradeForStarsButton.GetComponent<tk2dButton>().enabled = false;

                    warning.gameObject.SetActive(true);
                    warning.text = LanguageDispatcher.instance.GetString(buyPreviousText);
                    warning.Commit();
                }
            }
        }

        goalsTable.Reposition();
		commonTable.Reposition();
	}

	/// <summary>
	/// Init the specified descriptor and element.
	/// </summary>
	/// <param name='descriptor'>
	/// Descriptor.
	/// </param>
	/// <param name='element'>
	/// Element.
	/// </param>
	public void Init(BonusDescriptor descriptor, ShopBonusElement element)
	{
		currentDescriptor = descriptor;
		currentElement = element;
		
		name.text = LanguageDispatcher.instance.GetString(descriptor.name);
		name.Commit();

		int level = ProfileService.instance.purchasesData.GetBonusItem(descriptor.type)._level;

		BaseMagicDescriptor magicDescriptor = GameService.instance.shopDescriptorCollection.GetMagicDescriptor(descriptor.type);

		description.text = LanguageDispatcher.instance.GetString(magicDescriptor.description[level]);

		description.Commit();

		buyUpgradeForStarsButton.SetActive(false);
		buyBonusButtonGold.SetActive(true);
		bonusUpgradeButtonGold.SetActive(true);

		icon.gameObject.SetActive(false);
		goals.SetActive(false);

		if(ProfileService.instance.commonData.completedLevels >= descriptor.minLevels || ProfileService.instance.purchasesData.GetBonusItem(descriptor.type).bought == true)
		{
			warning.gameObject.SetActive(false);

			buyBonusPriceGold.text = descriptor.price.ToString();
			buyBonusPriceGold.Commit();

			buyBonusCountGold.text = "+" + descriptor.count.ToString();
			buyBonusCountGold.Commit();

			additString.gameObject.SetActive(false);

			if ((level + 1) >= magicDescriptor.description.Length)
			{
				bonusUpgradeButtonGold.SetActive(false);
			}
			else
			{
				bonusUpgradePriceGold.text = magicDescriptor.price_gold[level].ToString();
				bonusUpgradePriceGold.Commit();
			}
		}
		else
		{
			warning.gameObject.SetActive(true);
			warning.text = string.Format(LanguageDispatcher.instance.GetString(needLevel), descriptor.minLevels.ToString());
			warning.Commit();
	
			buyBonusButtonGold.SetActive(true);
			bonusUpgradeButtonGold.SetActive(false);
			
			buyBonusPriceGold.text = descriptor.unlockPrice.ToString();
			buyBonusPriceGold.Commit();
	
			buyBonusCountGold.text = "+" + descriptor.unlockBonus.ToString();
			buyBonusCountGold.Commit();

			additString.gameObject.SetActive(true);
			additString.text = string.Format(LanguageDispatcher.instance.GetString(unlockImmed), descriptor.unlockPrice.ToString(), descriptor.unlockBonus.ToString());
			additString.Commit();
		}

		commonTable.Reposition();
	}

	/// <summary>
	/// Init the specified descriptor and element.
	/// </summary>
	/// <param name='descriptor'>
	/// Descriptor.
	/// </param>
	/// <param name='element'>
	/// Element.
	/// </param>
	public void Init(CastleDescriptor descriptor, ShopCastleElement element)
	{
		currentDescriptor = descriptor;
		additString.text = LanguageDispatcher.instance.GetString(element.additString);
		additString.Commit();
		additString.gameObject.SetActive(true);
		currentElement = element;

		name.text = LanguageDispatcher.instance.GetString(descriptor.name);
		name.Commit();

		description.text = LanguageDispatcher.instance.GetString(descriptor.description);
		description.Commit();
		
		starsPrice.text = descriptor.starsPrice.ToString();
		starsPrice.Commit();

		goldPrice.text = descriptor.goldPrice.ToString();
		goldPrice.Commit();

		buyBonusButtonGold.SetActive(false);

		var item = ProfileService.instance.purchasesData.GetNextCastleItem(descriptor.type);
		var itemDescriptor = item.GetDescriptor();

		if (item.bought == true)
		{
			buyUpgradeForStarsButton.SetActive(false);

			icon.gameObject.SetActive(false);

			currentValue.text = descriptor.value.ToString() + element.finisher;
			nextValue.gameObject.SetActive(false);
		}
		else
		{
			nextValue.gameObject.SetActive(true);
			nextValue.text = descriptor.value.ToString() + element.finisher;
			
			icon.gameObject.SetActive(true);
			buyUpgradeForStarsButton.SetActive(true);

			if(itemDescriptor.previous == null)
			{
				currentValue.text = "0" + element.finisher;
			}
			else
			{
				currentValue.text = descriptor.previous.value.ToString() + element.finisher;
			}
			
			graybuttonStars.SetActive(false);
			graybuttonGold.SetActive(false);
			buyUpgradeForStarsButton.GetComponent<tk2dButton>().enabled = true;
			buyUpgradeForStarsButton.GetComponent<tk2dButton>().messageName = "BuyCastleUpgrade";
			warning.gameObject.SetActive(false);
		}

		goalsTable.Reposition();
		commonTable.Reposition();
	}

	/// <summary>
	/// Buies the castle upgrade.
	/// </summary>
#if SOOMLA
	[Obsolete("Using SOOMLA.iap")]
#endif
	public void BuyCastleUpgrade ()
	{
		CastleDescriptor descriptor = currentDescriptor as CastleDescriptor;
		int price = descriptor.starsPrice;

		CommonData commonData = ProfileService.instance.commonData; 

		if (ProfileService.instance.commonData.TrySpendStars(price) == true)
		{
			UpgradeCurrentCastle();
		}
		else
		{
			int priceGold = (int)Math.Ceiling((price - commonData.stars) * 0.1);
			WindowPanelController windowController = WindowManager.instance.OpenWindow(WindowTypes.Dialog);
			Dialog dialog = windowController.mainWindowScript as Dialog;
			dialog.Init(UpgradeCastleCombinedPrice, null, DialogTextTypes.UpgradeWithGoldAndCoins, new string[] { commonData.stars.ToString(), priceGold.ToString() });
		}
	}
	
	/// <summary>
	/// Buies the castle upgrade gold.
	/// </summary>
#if SOOMLA
	[Obsolete("Using SOOMLA.iap")]
#endif
	public void BuyCastleUpgradeGold ()
	{
		CastleDescriptor descriptor = currentDescriptor as CastleDescriptor;
		
		if(ProfileService.instance.commonData.TrySpendGold(descriptor.goldPrice) == true)
		{
			UpgradeCurrentCastle();
		}
		else
		{
			WindowPanelController windowController = WindowManager.instance.OpenWindow(WindowTypes.BankMap);
			BankController controller = windowController.mainWindowScript as BankController;
			controller.Init(1);
		}
	}

	/// <summary>
	/// Upgrades the current castle.
	/// </summary>
#if SOOMLA
	[Obsolete("Using SOOMLA.iap")]
#endif
	private void UpgradeCurrentCastle()
	{
		CastleDescriptor descriptor = currentDescriptor as CastleDescriptor;
		ProfileService.instance.purchasesData.BuyCastleUpgrade(descriptor);
		currentElement.ReInit();
		CommonEvents.BuyCastleUpgrade.Invoke(descriptor);
	}

	/// <summary>
	/// Upgrades the current tower.
	/// </summary>
#if SOOMLA
	[Obsolete("Using SOOMLA.iap")]
#endif
	private void UpgradeCurrentTower()
	{
		UpgradeDescriptor descriptor = currentDescriptor as UpgradeDescriptor;
		ProfileService.instance.purchasesData.BuyUpgrade(descriptor);
		currentElement.ReInit();
		CommonEvents.BuyTowerUpgrade.Invoke(descriptor);
	}

	/// <summary>
	/// Upgrades the castle combined price.
	/// </summary>
#if SOOMLA
	[Obsolete("Using SOOMLA.iap")]
#endif
	private void UpgradeCastleCombinedPrice()
	{
		CommonData commonData = ProfileService.instance.commonData;
		
		CastleDescriptor descriptor = currentDescriptor as CastleDescriptor;
		int price = descriptor.starsPrice;

		int currentStars = commonData.stars >= price ? price : commonData.stars;
		int priceGold = (int)Math.Ceiling((price - currentStars) * 0.1);

		if(commonData.gold < priceGold)
		{
			WindowPanelController windowController = WindowManager.instance.OpenWindow(WindowTypes.BankMap);
			BankController controller = windowController.mainWindowScript as BankController;
			controller.Init(1);
		}
		else
		{
			commonData.stars -= currentStars;
			commonData.gold -= priceGold;
			
			UpgradeCurrentCastle();
		}
	}

	/// <summary>
	/// Upgrades the combined price.
	/// </summary>
#if SOOMLA
	[Obsolete("Using SOOMLA.iap")]
#endif
	private void UpgradeCombinedPrice()
	{
		CommonData commonData = ProfileService.instance.commonData;
		
		UpgradeDescriptor descriptor = currentDescriptor as UpgradeDescriptor;
		int price = descriptor.shopPrice;
		
		int currentStars = commonData.stars >= price ? price : commonData.stars;
		int priceGold = (int)Math.Ceiling((price - currentStars) * 0.1);
		
		if(commonData.gold < priceGold)
		{
			WindowPanelController windowController = WindowManager.instance.OpenWindow(WindowTypes.BankMap);
			BankController controller = windowController.mainWindowScript as BankController;
			controller.Init(1);
		}
		else
		{
			commonData.stars -= currentStars;
			commonData.gold -= priceGold;
			
			UpgradeCurrentTower();
		}
	}

	/// <summary>
	/// Buies the upgrade.
	/// </summary>
#if SOOMLA
	[Obsolete("Using SOOMLA.iap")]
#endif
	public void BuyUpgrade ()
	{
		CommonData commonData = ProfileService.instance.commonData;

		UpgradeDescriptor descriptor = currentDescriptor as UpgradeDescriptor;
		int price = descriptor.shopPrice;

		if (ProfileService.instance.commonData.TrySpendStars(price) == true)
		{
			UpgradeCurrentTower();
		}
		else
		{
			int priceGold = (int)Math.Ceiling((price - commonData.stars) * 0.1);
			WindowPanelController windowController = WindowManager.instance.OpenWindow(WindowTypes.Dialog);
			Dialog dialog = windowController.mainWindowScript as Dialog;
			dialog.Init(UpgradeCombinedPrice, null, DialogTextTypes.UpgradeWithGoldAndCoins, new string[] { commonData.stars.ToString(), priceGold.ToString() });
		}
	}
	
	/// <summary>
	/// Buies the upgrade gold.
	/// </summary>
#if SOOMLA
	[Obsolete("Using SOOMLA.iap")]
#endif
	public void BuyUpgradeGold ()
	{
		UpgradeDescriptor descriptor = currentDescriptor as UpgradeDescriptor;
		
		if(ProfileService.instance.commonData.TrySpendGold(descriptor.goldShopPrice) == true)
		{
			UpgradeCurrentTower();
		}
		else
		{
			WindowPanelController windowController = WindowManager.instance.OpenWindow(WindowTypes.BankMap);
			BankController controller = windowController.mainWindowScript as BankController;
			controller.Init(1);
		}
	}

	/// <summary>
	/// Buies the bonus upgrade gold.
	/// </summary>
#if SOOMLA
	[Obsolete("Using SOOMLA.iap")]
#endif
	public void BonusUpgradeGoldClick ()
	{
		BonusDescriptor descriptor = currentDescriptor as BonusDescriptor;
		
		int level = ProfileService.instance.purchasesData.GetBonusItem(descriptor.type)._level;
		BaseMagicDescriptor magicDescriptor = GameService.instance.shopDescriptorCollection.GetMagicDescriptor(descriptor.type);
		int price = magicDescriptor.price_gold[level];
		
		if(ProfileService.instance.commonData.TrySpendGold(price) == true)
		{
			ProfileService.instance.purchasesData.UpgradeBonus(descriptor);
			CommonEvents.SupplyUpgraded(descriptor.type);
			currentElement.ReInit();
		}
		else
		{
			WindowPanelController windowController = WindowManager.instance.OpenWindow(WindowTypes.BankMap);
			BankController controller = windowController.mainWindowScript as BankController;
			controller.Init(1);
		}
	}

	/// <summary>
	/// Buies the bonus button stars click.
	/// </summary>
#if SOOMLA
	[Obsolete("Using SOOMLA.iap")]
#endif
	public void BuyBonusButtonStarsClick ()
	{
		BonusDescriptor descriptor = currentDescriptor as BonusDescriptor;
		int price = ProfileService.instance.purchasesData.GetBonusItem(descriptor.type).bought ? descriptor.price : descriptor.unlockPrice;
		
		if(ProfileService.instance.commonData.TrySpendStars(price) == true)
		{
			if(ProfileService.instance.purchasesData.GetBonusItem(descriptor.type).bought == true)
			{
				ProfileService.instance.purchasesData.BuyBonus(descriptor, false, false);
			}
			else
			{
				ProfileService.instance.purchasesData.BuyBonus(descriptor, false, true);
			}
			SaveLoader.Save();
			
			currentElement.ReInit();
		}
		else
		{
			WindowPanelController windowController = WindowManager.instance.OpenWindow(WindowTypes.BankMap);
			BankController controller = windowController.mainWindowScript as BankController;
			controller.Init(1);
		}
	}
	
	/// <summary>
	/// Buies the bonus button gold click.
	/// </summary>
#if SOOMLA
	[Obsolete("Using SOOMLA.iap")]
#endif
	public void BuyBonusButtonGoldClick ()
	{
		BonusDescriptor descriptor = currentDescriptor as BonusDescriptor;
		
		bool isBought = ProfileService.instance.purchasesData.GetBonusItem(descriptor.type).bought;
		
		int price = isBought ? descriptor.price : descriptor.unlockPrice;

		Debug.Log(descriptor.price.ToString() + " " + descriptor.unlockPrice.ToString());
		Debug.Log(price.ToString());
		
		if(ProfileService.instance.commonData.TrySpendGold(price) == true)
		{
			if(isBought == true)
			{
				ProfileService.instance.purchasesData.BuyBonus(descriptor, false, false);
			}
			else
			{
				ProfileService.instance.purchasesData.BuyBonus(descriptor, false, true);
			}
			SaveLoader.Save();
			
			currentElement.ReInit();
		}
		else
		{
			WindowPanelController windowController = WindowManager.instance.OpenWindow(WindowTypes.BankMap);
			BankController controller = windowController.mainWindowScript as BankController;
			controller.Init(1);
		}
	}
}
