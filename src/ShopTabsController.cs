using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Responsible for tabs in shop.
/// </summary>
internal class ShopTabsController : BaseBehaviour 
{
	/// <summary>
	/// Order matters: ShowBonus expects bonus elements in tab 0, and ShowUpgrade picks tabs 0 to 3
	/// by upgrade type range.
	/// </summary>
	public List<ShopTab> tabs = new List<ShopTab>();

	public float showHideTime;

	public Transform pointer;
	public Vector3 pointerOffset = new Vector3(0, 0, 0);

	private int currentTabIndex;

	public ShopElementInfo shopElementInfo;
	/// <summary>
	/// Init all data in all elements.
	/// </summary>
	public void Init()
	{
		// An empty tab list leaves the shop without a selected tab or detail panel.
		if (tabs.Count > 0)
		{
			pointer.position = tabs[0].icon.transform.position + pointerOffset;

			// currentTabIndex starts at 0, so TabClicked on tab 0 changes nothing here. The
			// pointer is placed by hand just above.
			TabClicked(tabs[0]);
			tabs[0].icon.Click();

			foreach(ShopBuyElement element in tabs[0].elements)
			{
				element.Init();
			}

			// Tabs after the first are initialised while still open, then closed, so every element
			// is ready before the player switches tabs.
			for (int i = 1; i < tabs.Count; i++)
			{
				foreach(ShopBuyElement element in tabs[i].elements)
				{
					element.Init();
				}

				tabs[i].Close();
			}
		}
	}

	/// <summary>
	/// Shows the bonus.
	/// </summary>
	/// <param name='bonusType'>
	/// Bonus type.
	/// </param>
	public void ShowBonus(BonusTypes bonusType)
	{
		TabClicked(tabs[0]);

		// First throws if no element matches. The cast yields null for any element that is not a
		// ShopBonusElement, so every element in tab 0 must be one.
		ShopBuyElement shopBuyElement = tabs[0].elements.AsEnumerable().First(a => ((a as ShopBonusElement).bonusType == bonusType));

		BonusElementClicked(shopBuyElement as ShopBonusElement);
		shopBuyElement.Click();		  
	}


	/// <summary>
	/// Shows the upgrade.
	/// </summary>
	/// <param name='upgradeType'>
	/// Upgrade type.
	/// </param>
	public void ShowUpgrade(UpgradeTypes upgradeType)
	{
		ShopTab tab = null;

        // Relies on UpgradeTypes being declared in tab order. The checks run from the highest
        // boundary down, so each type lands in the last range it reaches.
        if ((int)upgradeType >= (int)UpgradeTypes.rocketman)
        {
            tab = tabs[3];
        }
        else if ((int)upgradeType >= (int)UpgradeTypes.sniper)
        {
            tab = tabs[2];
        }
        else if ((int)upgradeType >= (int)UpgradeTypes.flamethrower)
        {
            tab = tabs[1];
        }
        else
        {
            tab = tabs[0];
        }

		Debug.Log(upgradeType.ToString());
		TabClicked(tab);
		ShopBuyElement shopBuyElement = tab.elements.AsEnumerable().First(a => ((a as ShopUpgradeElement).upgradeType == upgradeType));
		
		UpgradeElementClicked(shopBuyElement as ShopUpgradeElement);
		
		shopBuyElement.Click();
	}
	
	/// <summary>
	/// Tabs the clicked.
	/// </summary>
	/// <param name='clickedTab'>
	/// Clicked tab.
	/// </param>
	public void TabClicked(ShopTab clickedTab)
	{
		int clickedIndex = tabs.IndexOf(clickedTab);
	    // Clicking the tab already shown does nothing, so its contents and the pointer stay as
	    // they are.
	    if(currentTabIndex != clickedIndex)
	    {
	        tabs[currentTabIndex].Hide();
	        clickedTab.Show();
	        currentTabIndex = clickedIndex;
			pointer.position = clickedTab.icon.transform.position + pointerOffset;
	    }
	}

	/// <summary>
	/// Bonuses the element clicked.
	/// </summary>
	/// <param name='clickedElement'>
	/// Clicked element.
	/// </param>
	public void BonusElementClicked(ShopBonusElement clickedElement)
	{
		BonusDescriptor descriptor = GameService.instance.shopDescriptorCollection.GetBonusDescriptor(clickedElement.bonusType);
		// A bonus type without a descriptor leaves the detail panel showing the previous element.
		if(descriptor != null)
		{
			shopElementInfo.Init(descriptor, clickedElement);
		}
	}

	/// <summary>
	/// Upgrades the element clicked.
	/// </summary>
	/// <param name='clickedElement'>
	/// Clicked element.
	/// </param>
	public void UpgradeElementClicked(ShopUpgradeElement clickedElement)
	{
		pointer.position = clickedElement.icon.transform.position + pointerOffset;

		UpgradeDescriptor descriptor = ProfileService.instance.purchasesData.GetNextUpgradeDescriptor(clickedElement.upgradeType);

		if(descriptor != null)
		{
			shopElementInfo.Init(descriptor, clickedElement);
		}
	}

	/// <summary>
	/// Castles the element clicked.
	/// </summary>
	/// <param name='clickedElement'>
	/// Clicked element.
	/// </param>
	public void CastleElementClicked(ShopCastleElement clickedElement)
	{
		pointer.position = clickedElement.icon.transform.position + pointerOffset;
		
		CastleDescriptor descriptor = ProfileService.instance.purchasesData.GetNextCastleDescriptor(clickedElement.upgradeType);
		
		if(descriptor != null)
		{
			shopElementInfo.Init(descriptor, clickedElement);
		}
	}
}
