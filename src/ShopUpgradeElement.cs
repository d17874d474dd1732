/*
 * Builds one tower-upgrade button in the shop from saved purchase progress. Init reads the next
 * purchase item for upgradeType to set the level counter and background. It then shows enabled or
 * greyed icon, border and arrow depending on EnableThis. ReInit, called after a purchase, re-runs
 * Init across the whole tab and then clicks this element so the info panel shows its new next
 * level.
 */
using System;
using UnityEngine;

/// <summary>
/// Responsible for upgrades shop elements.
/// </summary>
internal class ShopUpgradeElement : ShopBuyElement
{
    public tk2dTextMesh level;
    public tk2dSprite border;
    public UpgradeTypes upgradeType;

    /// <summary>
    /// Indexed by owned level count: index 3 once fully bought, otherwise upgradeLevel minus 1.
    /// </summary>
    public string[] backName = { "ShopIcon_turquoise", "ShopIcon_green", "ShopIcon_Yellow", "ShopIcon_purple" };
    public string[] generationStrapSpriteNames = { "panel_towers_6", "panel_towers_0", "panel_towers_2", "panel_towers_4" };

    public string enableBorderSpriteName;
    public string disableBorderSpriteName;

    public tk2dSprite previousArrow;

    public string particleName;
    public Vector3 particlePos;

    private tk2dSprite thisSprite;

    /// <summary>
    /// Inits the name of the sprite.
    /// </summary>
    private void InitSpriteNames()
    {
        this.enableSpriteName = this.icon.CurrentSprite.name;
        this.disableSpriteName = "ShopIcon_green_gray";
    }

    /// <summary>
    /// Init this instances depended on upgrade state.
    /// </summary>
    public override void Init()
    {
        // Captures the icon's starting sprite once, while enableSpriteName is still empty, before
        // Init swaps the icon; a later capture could record the grey sprite instead.
        if (this.enableSpriteName == String.Empty)
        {
            this.InitSpriteNames();
        }

        this.thisSprite = this.GetComponent<tk2dSprite>();

        PurchaseItem purchaseItem = ProfileService.instance.purchasesData.GetNextPurchaseItem(upgradeType);

        UpgradeDescriptor descriptor = purchaseItem.GetDescriptor();

        if (this.level != null)
        {
            if (purchaseItem.bought == true)
            {
                // A bought next item is shown as complete with the last background, whatever
                // descriptor holds.
                this.level.text = "3/3";
                this.thisSprite.SetSprite(backName[3]);
            }
            else
            {
                // For a next level whose integer value is 2, this shows "1/3" and uses
                // backName[1].
                this.level.text = ((int)descriptor.upgradeLevel - 1).ToString() + "/3";
                this.thisSprite.SetSprite(backName[(int)descriptor.upgradeLevel - 1]);

            }
        }

        // Availability looks only at the Level_1 prerequisite, so the same result holds for every
        // level of this upgrade.
        bool enableBorder = this.EnableThis();

        if (enableBorder == true)
        {
            this.icon.SetSprite(this.enableSpriteName);
            this.border.SetSprite(this.enableBorderSpriteName);

            if (this.previousArrow != null)
            {
                this.previousArrow.color = new Color(1, 1, 1, 1);
            }

            // The effect is parented to this element so it moves with it; it is skipped when
            // particleName is empty.
            if (this.particleName != string.Empty)
            {
                GameObject particle = GameService.instance.effectManager.PlayEffect(this.particleName);
                if (particle != null)
                {
                    particle.transform.parent = this.cachedTransform;
                    particle.transform.localPosition = this.particlePos;
                }
            }
        }
        else
        {
            this.icon.SetSprite(this.disableSpriteName);

            this.border.SetSprite(this.disableBorderSpriteName);

            if (this.previousArrow != null)
            {
                this.previousArrow.color = new Color(135.0f / 256, 163.0f / 256, 131.0f / 256, 1);
            }
        }

        base.Init();
    }

    /// <summary>
    /// ReInit all elements in tab.
    /// </summary>
    public override void ReInit()
    {
        // Every element in the tab is refreshed because a purchase can satisfy another element's
        // prerequisite.
        foreach (ShopBuyElement element in tab.elements)
        {
            element.Init();
        }

        Click();

        GameService.instance.effectManager.PlayEffect("shop_stars_effect");
    }

    /// <summary>
    /// Ses if this instance availible to buy.
    /// </summary>
    /// <returns>
    /// <c>true</c> if this instance can buy; otherwise, <c>false</c>.
    /// </returns>
    private bool EnableThis()
    {
        UpgradeDescriptor nextUpgradeDescriptor = GameService.instance.shopDescriptorCollection.GetUpgradeDescriptor(upgradeType, UpgradeLevels.Level_1);

        // No previous descriptor means no prerequisite, so the upgrade is always available.
        if (nextUpgradeDescriptor.previous == null)
        {
            return true;
        }
        else
        {
            return ProfileService.instance.purchasesData.GetPurchaseItem(nextUpgradeDescriptor.previous.type, nextUpgradeDescriptor.previous.upgradeLevel).bought;
        }
    }

    /// <summary>
    /// Click this instance.
    /// </summary>
    public override void Click()
    {
        tab.UpgradeElementClicked(this);
    }
}
