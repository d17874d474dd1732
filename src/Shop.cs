/*
 * Window for the upgrade and magic shops, plus a tab variant that keeps a pointer on the selected
 * bonus. Init and InitAfterFinish share the same setup, and only InitAfterFinish fires the
 * between-levels event. The mCoin button hides the shop behind a bank window and restores it
 * through SubWindowClosed when that window closes.
 */
using UnityEngine;

internal class BonusShopTab : ShopTab
{
    public Transform pointer;

    public override void CustomShow()
    {
        // Places the pointer at the first element's icon, offset 6 units left and 6 up, before
        // base display logic runs; elements must be non-empty.
        pointer.position = elements[0].icon.transform.position + new Vector3(-6, 6, 0);
        base.CustomShow();
    }

    public override void BonusElementClicked(ShopBonusElement clickedElement)
    {
        pointer.position = clickedElement.icon.transform.position + new Vector3(-6, 6, 0);
        base.BonusElementClicked(clickedElement);
    }
}

internal class Shop : MainWindowScript
{
	public ShopTabsController tabsController;
    public GameObject nextButton;
	public tk2dButton closeButton;
	
	public ResourcesPanel resPanel;
    private WindowPanelController newWindowController;
    WorldTypes worldType;
    LevelTypes levelType;


    public void Init()
    {
        // Stops the star-purchase button's highlight and shows only the gold and mCoin counters.
        Debug.Log("Shop.Init() =======================================================");
        tabsController.Init();
        nextButton.SetActive(false);
        tk2dSpriteExtends.StopLight(tabsController.shopElementInfo.buyUpgradeForStarsButton.GetComponent<tk2dSprite>());
        resPanel.Init(false, false, true, true);
    }

    public void InitAfterFinish()
    {
        Debug.Log("Shop.InitAfterFinish() =======================================================");
        tabsController.Init();
        nextButton.SetActive(false);
        tk2dSpriteExtends.StopLight(tabsController.shopElementInfo.buyUpgradeForStarsButton.GetComponent<tk2dSprite>());
        resPanel.Init(false, false, true, true);


        EventDispatcher.instance.FireEvent(EventTypes.OpenShopBeetweenLevels);
    }

	public void ShowBonus(BonusTypes bonusType)
	{
		tabsController.ShowBonus(bonusType);
	}
	
	public void GetFreeStarsButtonClick()
	{
		WindowManager.instance.OpenWindow(WindowTypes.GetFreeStars);
	}


    public void NextLevelButtonClick()
    {
        WindowPanelController objecLevelStartMenu = WindowManager.instance.OpenWindow(WindowTypes.LevelStart);
        LevelStartMenu levelStartMenu = objecLevelStartMenu.mainWindowScript as LevelStartMenu;
        // worldType and levelType are passed to the level-start menu before the shop closes
        // itself.
        levelStartMenu.Init(worldType, levelType);
        windowController.Close();
    }

    public void mCoinButtonClick()
    {
        // Hides the shop while the bank is open; SubWindowClosed restores it when the bank's state
        // reports not opened.
        newWindowController = WindowManager.instance.OpenWindow(WindowTypes.BankMap);
        if (newWindowController)
        {
            BankController dialog = newWindowController.mainWindowScript as BankController;
            if (dialog != null)
                dialog.Init(1);
            newWindowController.onChangeState += SubWindowClosed;
            gameObject.SetActive(false);
        }
    }

    public void SubWindowClosed(bool isOpened, bool isShown)
    {
        if (!isOpened)
        {
            gameObject.SetActive(true);
            newWindowController.onChangeState -= SubWindowClosed;
        }
    }
}
