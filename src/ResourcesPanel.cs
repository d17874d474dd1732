/*
 * Header bar showing up to four counters, picked by the flags given to Init. Init shows or hides
 * each panel, subscribes that panel's label to its change event and fills the current value.
 * Health and money come from currentLevelData, while the other two come from commonData. The
 * handlers ignore the event argument and reread the profile. OnDestroy removes the handlers by the
 * same flags.
 */
using UnityEngine;

internal class ResourcesPanel : MonoBehaviour
{
	public GameObject healthPanel;
	public GameObject moneyPanel;
	public GameObject goldPanel;
    public GameObject mCoinPanel;
	public CounterLabel healthLabel;
	public CounterLabel moneyLabel;
	public CounterLabel goldLabel;
    public CounterLabel mCoinLabel;
	
	
	/// <summary>
	/// Kept so that OnDestroy and UpdateLabels act only on the panels Init enabled.
	/// </summary>
	private bool hasHealthPanel;
	private bool hasMoneyPanel;
	private bool hasGoldPanel;
    private bool hasMCoinPanel;
	
	public void Init (bool _hasHealthPanel, bool _hasMoneyPanel, bool _hasGoldPanel, bool _hasMCoinPanel)
	{
		hasHealthPanel = _hasHealthPanel;
		hasMoneyPanel = _hasMoneyPanel;
		hasGoldPanel = _hasGoldPanel;
        hasMCoinPanel = _hasMCoinPanel;
		
		if (hasHealthPanel)
		{
			healthPanel.SetActive(true);
			CommonEvents.BaseHealthChanged += OnHealthChanged;
			// The null check lets the panel be set up outside a level; the label then keeps its
			// old value until an event or UpdateLabels.
			if (ProfileService.instance.currentLevelData != null)
				healthLabel.Count(ProfileService.instance.currentLevelData.lives);
		}
		else
			healthPanel.SetActive(false);
		
		
		
		if (hasMoneyPanel)
		{
			moneyPanel.SetActive(true);
			CommonEvents.GameMoneyChanged += OnMoneyChanged;
			if (ProfileService.instance.currentLevelData != null)
				moneyLabel.Count(ProfileService.instance.currentLevelData.money);
		}
		else
			moneyPanel.SetActive(false);
		
		
		if (hasGoldPanel)
		{
			goldPanel.SetActive(true);
			CommonEvents.StarsMoneyChanged += OnGoldChanged;
            // The gold panel's label shows commonData.stars and is driven by StarsMoneyChanged,
            // not by the gold value.
            goldLabel.Count(ProfileService.instance.commonData.stars);
		}
		else
			goldPanel.SetActive(false);

        if (hasMCoinPanel)
        {
            mCoinPanel.SetActive(true);
            CommonEvents.GoldMoneyChanged += OnMCoinChanged;
            mCoinLabel.Count(ProfileService.instance.commonData.gold);
        }
        else
        {
            mCoinPanel.SetActive(false);
        }
	}
	
	
	
	private void OnHealthChanged(int count)
	{
		// The count argument is not used; the value is reread so the label matches the profile.
		// This path has no null check, so currentLevelData must exist when the event fires.
		if (healthLabel != null && healthLabel.gameObject.active)
			healthLabel.Count(ProfileService.instance.currentLevelData.lives);
	}
	
	private void OnMoneyChanged(int count)
	{
		if (moneyLabel != null && moneyLabel.gameObject.active)
			moneyLabel.Count(ProfileService.instance.currentLevelData.money);
	}
	
	private void OnGoldChanged(int count)
	{
		if (goldLabel != null && goldLabel.gameObject.active)
            goldLabel.Count(ProfileService.instance.commonData.stars);
	}

    private void OnMCoinChanged(int count)
    {
        // Inactive labels are skipped; they catch up on the next event or UpdateLabels call.
        if (mCoinLabel != null && mCoinLabel.gameObject.active && mCoinLabel.gameObject.active)
            mCoinLabel.Count(ProfileService.instance.commonData.gold);
    }
	
	/// <summary>
	/// Pulls fresh values for every enabled, active label, e.g. after the profile changed without
	/// an event.
	/// </summary>
	public void UpdateLabels()
	{
		if (hasHealthPanel && healthLabel != null && healthLabel.gameObject.active)
			healthLabel.Count(ProfileService.instance.currentLevelData.lives);
		if (hasMoneyPanel && moneyLabel != null && moneyLabel.gameObject.active)
			moneyLabel.Count(ProfileService.instance.currentLevelData.money);
		if (hasGoldPanel && goldLabel != null && goldLabel.gameObject.active)
            goldLabel.Count(ProfileService.instance.commonData.stars);

        if (hasMCoinPanel && mCoinLabel != null && mCoinLabel.gameObject.active)
            mCoinLabel.Count(ProfileService.instance.commonData.gold);
	}
	
	public void OnDestroy()
	{
		if (hasHealthPanel)
			CommonEvents.BaseHealthChanged -= OnHealthChanged;
		if (hasMoneyPanel)
			CommonEvents.GameMoneyChanged -= OnMoneyChanged;
		if (hasGoldPanel)
			CommonEvents.StarsMoneyChanged -= OnGoldChanged;
        if (hasMCoinPanel)
            CommonEvents.GoldMoneyChanged -= OnMCoinChanged;
	}

    public void mCoinButtonClick()
    {
        // The gold panel being shown selects the BankMap window, otherwise the plain Bank; both
        // open with Init(1).
        if (hasGoldPanel)
        {
            WindowPanelController objecBank = WindowManager.instance.OpenWindow(WindowTypes.BankMap);
            // The cast result is used without a null check, so the opened window must hold a
            // BankController.
            BankController bank = objecBank.mainWindowScript as BankController;
            bank.Init(1);
        }
        else
        {
            WindowPanelController objecBank = WindowManager.instance.OpenWindow(WindowTypes.Bank);
            BankController bank = objecBank.mainWindowScript as BankController;
            bank.Init(1);
        }
    }

    public void gameMoneyButtonClick()
    {
        WindowPanelController objecBank = WindowManager.instance.OpenWindow(WindowTypes.Bank);
        BankController bank = objecBank.mainWindowScript as BankController;
        // Opens the bank on the tab for the Money bonus type, using the enum's integer value.
        bank.Init((int)BonusTypes.Money);
    }
}
