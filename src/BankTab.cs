/*
 * Shows or hides one bank tab's buttons, swaps its background sprite and sets its draw order.
 * BankTabsController calls Show on the selected tab and Hide on the others, and Click reports a
 * tap back to it.
 */
using UnityEngine;
using System.Collections.Generic;

class BankTab : BaseBehaviour
{
	public List<BankButton> elements = new List<BankButton>();
	public string activeTabSprite;
	public string passiveTabSprite;
	public GameObject tabBack;
	public BankTabsController controller;
	public Vector3 firstElPos;
	public Vector3 offsetPos;
	public ModifiedScrollPanel scroll;
	public int downDeep = 2;
	public int upDeep = 4;

	public void Init() 
	{
		foreach(BankButton button in elements)
		{
			button.Init();
		}
	}
	
	public void Show()
	{
		foreach(BankButton button in elements) {
			// Non-supply buttons always appear. A supply button appears once its bonus is bought,
			// or once completed levels reach the bonus's minLevels. In that case it is marked
			// bought, so it stays visible afterwards.
			if(button.supplyPackage == BuySupplyPackages.Unknown)
				button.gameObject.SetActive(true);
			else if (button.IsBonusBought())
				button.gameObject.SetActive(true);
			else if (ProfileService.instance.commonData.completedLevels >= GameService.instance.shopDescriptorCollection.GetBonusDescriptor(button.bonusType).minLevels) {
				ProfileService.instance.purchasesData.GetBonusItem(button.bonusType).bought = true;
				button.gameObject.SetActive(true);
			} else 
				button.gameObject.SetActive(false);
		}
		
		// An empty sprite name leaves the background sprite unchanged.
		if (activeTabSprite != string.Empty)
			tabBack.GetComponent<tk2dSprite>().SetSprite(activeTabSprite);
		// GetComponentsInChildren also returns tabBack's own sprite, so the background is first
		// set to upDeep+1 here and reset to upDeep last. Keeping this order draws the child
		// sprites and labels one layer above the background.
		tk2dSprite[] sprites = tabBack.GetComponentsInChildren<tk2dSprite>();
		
		foreach(tk2dSprite sprite in sprites)
			sprite.SortingOrder = upDeep + 1;
		tk2dTextMesh[] texts = tabBack.GetComponentsInChildren<tk2dTextMesh>();
		
		foreach(tk2dTextMesh text in texts)
			text.SortingOrder = upDeep + 1;
		
		tabBack.GetComponent<tk2dSprite>().SortingOrder = upDeep;
	}

	public void Hide()
	{
		foreach(BankButton button in elements) {
			button.gameObject.SetActive(false);
		}
		
		if (passiveTabSprite != string.Empty)
			tabBack.GetComponent<tk2dSprite>().SetSprite(passiveTabSprite);
		tk2dSprite[] sprites = tabBack.GetComponentsInChildren<tk2dSprite>();
		
		foreach(tk2dSprite sprite in sprites)
			sprite.SortingOrder = downDeep + 1;
		tk2dTextMesh[] texts = tabBack.GetComponentsInChildren<tk2dTextMesh>();
		
		foreach(tk2dTextMesh text in texts)
			text.SortingOrder = downDeep + 1;

		// Same layering as Show but based on downDeep. With the defaults, a hidden tab (2) draws
		// beneath the shown one (4).
		tabBack.GetComponent<tk2dSprite>().SortingOrder = downDeep;
	}

	public void Click()
	{
		controller.TabClicked(this);
	}
}
