/*
 * In-game menu for a placed tower, offering repair, sell and upgrade. Init binds the menu to a
 * tower through SetTower, sets the visibility of the sell and cheat buttons, reads the castle
 * tower-cost discount into coef and fires TowerMenuOpened. Reinit then recomputes the repair and
 * sell prices and fills up to two upgrade buttons with bought next-level upgrades. While the menu
 * is open, upgrade purchases and tower health or max-experience events re-run Reinit, and money
 * changes refresh the repair button. Upgrades are paid from level money or, when money is short,
 * through a dialog that covers the shortfall with gold at 10 money per gold.
 */
using System;
using UnityEngine;
using Common.Other;

internal class TowerMenu : MainWindowScript {
	// Call Init and InitForDied from Tower.cs
    private const string UpdateSpritePrefix = "";

    public GameObject sellButton;
    public GameObject toMaxExpButton;
    public tk2dSprite repairSprite;
    public tk2dTextMesh sellPrice;
    public tk2dTextMesh repairPrice;

    /// <summary>
    /// Sprite names for the clickable and disabled repair button; the button's collider is switched
    /// on and off together with them.
    /// </summary>
    public string EnableRepairSprite = "tower_button_24";
    public string DisableRepairSprite = "tower_button_25";

    public string sellQuestion;
    public string reallyUpdateQuestion;

    public TowerMenuUpdateButton[] updateButtons;
    /// <summary>
    /// Local position for the first upgrade button when one or two upgrades are shown.
    /// </summary>
    public Vector2 oneUpButtonPos;
    public Vector2 twoUpButtonPos;

    int _repairPriceInt;
    int _sellPriceInt;

    BaseTower _tower;
    /// <summary>
    /// Divisor applied to upgrade prices, and 1 by default. A bought castle TowersCost upgrade with
    /// value 25 makes it 1.25, which turns a price of 100 into 80.
    /// </summary>
    float coef = 1;
    bool _activeHandlers;
    /// <summary>
    /// Tracks whether OnMaxExp, OnHealthChanged and OnDeath are subscribed on _tower. Setting the
    /// value it already has does nothing, so handlers are never added twice. With no tower the
    /// value stays false.
    /// </summary>
    bool ActiveHandlers {
        get {
            return _activeHandlers;
        }
        set {
            if (_activeHandlers == value) {
                return;
            }

            if (_tower != null) {
                _activeHandlers = value;

                if (value) {
                    _tower.onMaxExp += OnMaxExpHandler;
                    _tower.onHealthChanged += OnHealthChangedHandler;
                    _tower.onDeath += OnDeathHandler;
                }
                else {
                    _tower.onMaxExp -= OnMaxExpHandler;
                    _tower.onHealthChanged -= OnHealthChangedHandler;
                    _tower.onDeath -= OnDeathHandler;
                }
            }
            else {
                _activeHandlers = false;
            }
        }
    }

    /// <summary>
    /// Detaches the handlers from the old tower before switching and attaches them to the new one;
    /// passing the current tower again leaves the subscriptions as they are.
    /// </summary>
    void SetTower(BaseTower tower) {
        if (_tower != tower) {
            ActiveHandlers = false;
            _tower = tower;
            ActiveHandlers = true;
        }
    }

    public void Init(BaseTower tower) {
        SetTower(tower);
        UpgradeDescriptor flameUpgradeDesctiptor = GameService.instance.shopDescriptorCollection.GetUpgradeDescriptor(UpgradeTypes.flamethrower, UpgradeLevels.Level_1);
        // The sell button is hidden only in the FirstBlood world, on levels below the unlock level
        // of the first flamethrower upgrade.
        bool flameIsLocked = flameUpgradeDesctiptor.unlockLevel > (int)ProfileService.instance.currentLevelData.levelType && ProfileService.instance.currentLevelData.worldType == WorldTypes.FirstBlood;

        if (!flameIsLocked) {
            sellButton.SetActive(true);
        }
        else {
            sellButton.SetActive(false);
        }

        repairSprite.gameObject.SetActive(true);

        // The max-experience button is shown only when the build has cheats enabled.
        toMaxExpButton.SetActive(Common.SingletonMonoBehaviour<Common.BuildVersions>.Instance.IsCheatsEnabled);
        StopLightRepair();
        StopLightUpgrade();

        // coef changes only when the castle upgrade is found; otherwise the value from an earlier
        // Init, initially 1, stays.
        CastleDescriptor towersUpCDescr = ProfileService.instance.purchasesData.GetBoughtCastleDescriptor(CastleUpgrades.TowersCost);
        if (towersUpCDescr != null) {
            coef = 1 + towersUpCDescr.value / 100f;
        }

        EventDispatcher.instance.FireEvent(EventTypes.TowerMenuOpened, _tower);

        Reinit();
    }

    /// <summary>
    /// Rebinds through Init only when the tower is a different one, then hides the sell, repair and
    /// upgrade buttons.
    /// </summary>
    public void InitForDied(BaseTower tower) {
        if (_tower != tower) {
            Init(tower);
        }

        sellButton.SetActive(false);
        repairSprite.gameObject.SetActive(false);

        foreach (var updateButton in updateButtons) {
            updateButton.gameObject.SetActive(false);
        }
    }

    void Reinit() {
        // Repair is clickable only when there is some money and health is missing; the price may
        // still be higher than the money held, which RepairButtonClick handles.
        if (ProfileService.instance.currentLevelData.money > 0 && _tower.health < _tower.MaxHealth) {
            repairSprite.SetSprite(EnableRepairSprite);
            repairSprite.collider.enabled = true;
        }
        else {
            repairSprite.SetSprite(DisableRepairSprite);
            repairSprite.collider.enabled = false;
        }

        // The repair price is the missing share of health times fullGamePrice times repairCoef,
        // rounded up. With health at half of MaxHealth, fullGamePrice 200 and repairCoef 0.5, the
        // price is 50.
        float repairPrice = (_tower.MaxHealth - _tower.health) / _tower.MaxHealth * _tower.descriptor.fullGamePrice * UpgradeDescriptor.repairCoef;
        _repairPriceInt = (int)Math.Ceiling(repairPrice);
        this.repairPrice.text = _repairPriceInt.ToString();

        // The sell price scales the same base price by sellCoef and the remaining health, rounded
        // down. At full health, with fullGamePrice 200 and sellCoef 0.5, the price is 100.
        float sellCoef = _tower.descriptor.fullGamePrice * UpgradeDescriptor.sellCoef * _tower.health / _tower.MaxHealth;
        _sellPriceInt = (int)Math.Floor(sellCoef);
        sellPrice.text = _sellPriceInt.ToString();

        // Both upgrade buttons start hidden; only the buttons filled below are shown again, by
        // their Init.
        updateButtons[0].Hide();
        updateButtons[1].Hide();
        // Upgrades are offered only when experience has reached the descriptor's threshold and a
        // next level exists.
        if (_tower.experience >= _tower.descriptor.experience && _tower.descriptor.next != null && _tower.descriptor.next.Count > 0) {
            int curIndex = 0;   // The first visible button is top one so first element of array and so on

            for (int index = 0; index < _tower.descriptor.next.Count; index++) {
                UpgradeDescriptor descriptor = _tower.descriptor.next[index];

                // Show only bought upgrades

                var purchaseItem = ProfileService.instance.purchasesData.GetPurchaseItem(descriptor.type, descriptor.upgradeLevel);
                // Buttons are filled in order, for bought upgrades only. The label shows the
                // discounted upgrade price plus the current repair price, which is the amount
                // UpgradeClicked charges.
                if (purchaseItem.bought) {
                    updateButtons[curIndex++].Init(descriptor, string.Empty + descriptor.ingameSpriteIndex, ((int)(descriptor.gamePrice / coef) + _repairPriceInt).ToString());
                }
            }

            // With two buttons shown, the first one moves to twoUpButtonPos; with one, it uses
            // oneUpButtonPos.
            if (curIndex == 2) {
                updateButtons[0].cachedTransform.localPosition = (Vector3)twoUpButtonPos;
            }
            else {
                updateButtons[0].cachedTransform.localPosition = (Vector3)oneUpButtonPos;
            }
        }
    }

    /// <summary>
    /// Money and upgrade-purchase events are subscribed only while the menu is open, so a closed
    /// menu does not refresh its prices.
    /// </summary>
    protected override void OnChangeStateHandler(bool isOpened, bool isShown) {
        EventDispatcher eDispatcher = EventDispatcher.instance;

        if (isOpened) {
            CommonEvents.GameMoneyChanged += UpdateMoneyHandler;
            CommonEvents.BuyTowerUpgrade += BuyUpgradeHandler;
            // The tower handlers are attached only while the menu is open; SetTower moves them when
            // the menu is opened for another tower.
            ActiveHandlers = true;
        }
        else {
            CommonEvents.GameMoneyChanged -= UpdateMoneyHandler; 
            CommonEvents.BuyTowerUpgrade -= BuyUpgradeHandler;
            ActiveHandlers = false;
        }
    }

    /// <summary>
    /// Runs the close path so that no event subscriptions outlive the menu; ActiveHandlers ignores
    /// a repeated false.
    /// </summary>
    void OnDestroy() {
        OnChangeStateHandler(false, false);
        Debug.Log("Tower menu destroyed");
    }

    /// <summary>
    /// Refreshes only the repair button from the new money amount; prices are not recomputed here.
    /// </summary>
    void UpdateMoneyHandler(int current) {
        bool repairActive = current > 0 && _tower.health < _tower.MaxHealth;
        repairSprite.SetSprite(repairActive ? EnableRepairSprite : DisableRepairSprite);
        repairSprite.collider.enabled = repairActive;
    }

    void OnMaxExpHandler() {
        Reinit();
    }

    void OnHealthChangedHandler() {
        Reinit();
    }

    void OnDeathHandler() {
    }

    /// <summary>
    /// Closes the tower menu and opens the place's buy-tower menu. Paying out and removing the
    /// tower happen in CompleteSell.
    /// </summary>
    public void SellButtonClick() {
        float sellPrice = _tower.descriptor.fullGamePrice * UpgradeDescriptor.sellCoef * _tower.health / _tower.descriptor.health;
        int sellPriceInt = (int)Math.Floor(sellPrice);
        Debug.Log("Sell button click");
        _tower.CloseMenu();
        _tower.thisPlace.OpenBuyTowerMenu();
    }

    /// <summary>
    /// Uses the sell price cached by the last Reinit rather than computing it again.
    /// </summary>
    void CompleteSell() {
        ProfileService.instance.currentLevelData.money += _sellPriceInt;
        GameService.instance.soundManager.PlaySound("sell_tower");
        
        Destroy(_tower.gameObject);
    }

    public void RepairButtonClick() {
        CurrentLevelData levelData = ProfileService.instance.currentLevelData;
        UpgradeDescriptor descriptor = _tower.descriptor;

        // Inverts the repair price formula to get how much health _repairPriceInt buys. With
        // MaxHealth 100, a price of 50, fullGamePrice 200 and repairCoef 0.5, the repair restores
        // 50.
        float repairCount = (_tower.MaxHealth * _repairPriceInt) / (descriptor.fullGamePrice * UpgradeDescriptor.repairCoef);

        // With more money than the price, the price is paid and the menu closes. Otherwise money
        // is set to zero and the menu stays open, refreshed by Reinit.
        if (levelData.money > _repairPriceInt) {
            levelData.money -= _repairPriceInt;
            _tower.Repair(repairCount);
            GameService.instance.soundManager.PlaySound("repair_tower");

            _tower.CloseMenu();
        }
        else {
            _tower.Repair(repairCount);

            levelData.money = 0;
            GameService.instance.soundManager.PlaySound("repair_tower");

            Reinit();
        }
    }

    public void UpdateButtonClick() {
        UpgradeClicked(0);
    }

    public void Update1ButtonClick() {
        UpgradeClicked(1);
    }

    /// <summary>
    /// Replaces the tower with a new instance from the prefab named by the upgrade's spriteName.
    /// The new tower takes the old tower's position and experience. The place is cleared before Set
    /// attaches the new tower, then the old object is destroyed and the upgrade is applied. If the
    /// old tower's menu was open, the menu is reopened on the new tower.
    /// </summary>
    private void ChangeTower(int button){
        bool towerMenuActive = false;

        GameObject prefab = Resources.Load(updateButtons[button].descriptor.spriteName) as GameObject;
        GameObject createdTowerGo = Instantiate(prefab) as GameObject;
        BaseTower newTower = createdTowerGo.GetComponent<BaseTower>();
        newTower.cachedTransform.position = _tower.thisPlace.cachedTransform.position;
        (newTower.cachedCollider as BoxCollider).size = new Vector3(40, 40, 1);
        _tower.thisPlace.Tower = null;
        newTower.experience = _tower.experience;
        newTower.reachedExperience = _tower.reachedExperience;
        newTower.Set(_tower.thisPlace, false);

        // Read before Destroy so the old tower's menu state is still available.
        towerMenuActive = _tower.isOpenedMenu;

        Destroy(_tower.gameObject);

        newTower.Upgrade(updateButtons[button].descriptor, false);

        if (towerMenuActive) {
            newTower.OpenMenu2();
        }
    }

    void ToMaxExp() {
        _tower.experience = _tower.descriptor.experience;
    }

    /// <summary>
    /// The price is the discounted upgrade price plus the repair price: gamePrice 100 with coef
    /// 1.25 and a repair price of 10 costs 90. If the price is affordable it is paid and the
    /// upgrade applied; otherwise a dialog offers to cover the shortfall with gold.
    /// </summary>
    void UpgradeClicked(int button) {
        int price = (int)(updateButtons[button].descriptor.gamePrice / coef) + _repairPriceInt;
        if (ProfileService.instance.currentLevelData.money >= price) {
            ProfileService.instance.currentLevelData.money -= price;

            // If the object name, without Unity's "(Clone)" suffix, differs from the upgrade's
            // prefab name, a new prefab is needed; otherwise the upgrade is applied to the
            // existing tower.
            if (_tower.name.Replace("(Clone)", string.Empty) != updateButtons[button].descriptor.spriteName) {
                ChangeTower(button);
            }
            else {
                _tower.Upgrade(updateButtons[button].descriptor, false);
            }

            // The menu closes when no further upgrade exists or when experience is below the next
            // threshold.
            if (_tower.descriptor.next == null || _tower.descriptor.next.Count == 0 || _tower.descriptor.experience > _tower.experience) {
                _tower.CloseMenu();
            }
        }
        else {
            // The gold needed is the money shortfall divided by 10 and rounded up: a price of 90
            // with 45 money needs 5 gold.
            int needGold = (int)Math.Ceiling((price - ProfileService.instance.currentLevelData.money) / 10f);

            string coins = ProfileService.instance.commonData.gold.ToString();
            WindowPanelController win = WindowManager.instance.OpenWindow(WindowTypes.Dialog);
            Dialog dialog = win.mainWindowScript as Dialog;
            // The dialog callback takes no argument, so a separate method carries which button was
            // pressed.
            if (button == 0) {
                dialog.Init(CompleteUpdate, null, DialogTextTypes.UpgradeWithGoldAndCoins, new string[] { coins, needGold.ToString() });
            }
            else {
                dialog.Init(CompleteUpdate1, null, DialogTextTypes.UpgradeWithGoldAndCoins, new string[] { coins, needGold.ToString() });
            }
        }
    }

    /// <summary>
    /// Pays with all the level money held and covers the rest with gold at 10 money per gold: a
    /// price of 90 with 45 money takes 45 money and 5 gold. If gold is too low, it opens the bank
    /// window instead and nothing is charged.
    /// </summary>
    void UpdateTowerWithCombinedPrice(int type) {
        int price = (int)(updateButtons[type].descriptor.gamePrice / coef) + _repairPriceInt;
        int costMoney = 0;

        if (ProfileService.instance.currentLevelData.money < price) {
            costMoney = (int)Math.Ceiling((price - ProfileService.instance.currentLevelData.money) / 10f);
            price = ProfileService.instance.currentLevelData.money;
        }

        if (ProfileService.instance.commonData.gold < costMoney) {
            WindowPanelController win = WindowManager.instance.OpenWindow(WindowTypes.BankMap);
            (win.mainWindowScript as BankController).Init(1);
        }
        else {
            ProfileService.instance.commonData.gold -= costMoney;
            ProfileService.instance.currentLevelData.money -= price;

            if (_tower.name.Replace("(Clone)", string.Empty) != updateButtons[type].descriptor.spriteName) {
                ChangeTower(type);
            }
            else {
                _tower.Upgrade(updateButtons[type].descriptor, false);
            }

            if (_tower.descriptor.next == null || _tower.descriptor.next.Count == 0 || _tower.descriptor.experience > _tower.experience) {
                _tower.CloseMenu();
            }
        }
    }

    void CompleteUpdate() {
        UpdateTowerWithCombinedPrice(0);
    }

    void CompleteUpdate1() {
        UpdateTowerWithCombinedPrice(1);
    }

    void BuyUpgradeHandler(UpgradeDescriptor descr) {
        Reinit();
    }

    /// <summary>
    /// Highlight helpers for the repair button and the first upgrade button; Init stops both
    /// highlights, so a newly opened menu starts without them.
    /// </summary>
    public void LightRepair() {
        tk2dSpriteExtends.Light(repairSprite, 2, 1);
    }

    public void StopLightRepair() {
        tk2dSpriteExtends.StopLight(repairSprite);
    }

    public void LightUpgrade() {
        tk2dSpriteExtends.Light(updateButtons[0].GetComponent<tk2dSprite>(), 2, 1);
    }

    public void StopLightUpgrade() {
        tk2dSpriteExtends.StopLight(updateButtons[0].GetComponent<tk2dSprite>());
    }
}
