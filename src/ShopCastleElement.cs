/*
 * Shop entry for a castle upgrade track. Init shows progress out of five on a background picked
 * from backName, then picks colour or grey icons by the prerequisite. ReInit refreshes every
 * element in the tab, reselects this one and plays an effect. Click hands the selection to the
 * tab.
 */
using UnityEngine;

internal class ShopCastleElement : ShopBuyElement
{
	public tk2dTextMesh level;
	public tk2dSprite border;
	public CastleUpgrades upgradeType;
	public string enableBorderSpriteName;
	public string disableBorderSpriteName;
    public string finisher;
    public string additString;
    /// <summary>
    /// One background per progress step; Init indexes entries 0 to 5.
    /// </summary>
    public string[] backName = {"ShopIcon_turquoise", "ShopIcon_turquoise", "ShopIcon_turquoise", "ShopIcon_turquoise", "ShopIcon_turquoise", "ShopIcon_turquoise" };
	
    private void InitSpriteNames()
    {
        enableSpriteName = icon.CurrentSprite.name;
        // The grey sprite name is the current icon's name with the suffix "_gray".
        disableSpriteName = enableSpriteName + "_gray";
    }

    public override void Init()
    {
        // Names are taken from the icon only when none were set, so inspector values take
        // priority.
        if (enableSpriteName == string.Empty)
        {
            InitSpriteNames();
        }

        CastleItem item = ProfileService.instance.purchasesData.GetNextCastleItem(upgradeType);
        CastleDescriptor descriptor = item.GetDescriptor();

        tk2dSprite _icon = this.GetComponent<tk2dSprite>();


        if (level != null)
        {
            // A bought next item is shown as full, 5/5 with the last background.
            if (item.bought)
            {
                level.text = "5/5";
                _icon.SetSprite(backName[5]);
            }
            else
            {
                // One less than the next item's level, e.g. a level that casts to 3 shows "2/5"
                // and backName[2].
                level.text = ((int)descriptor.level - 1).ToString() + "/5";
                _icon.SetSprite(backName[((int)descriptor.level - 1)]);
            }
        }

        if (EnableThis())
        {
            icon.SetSprite(enableSpriteName);
            border.SetSprite(enableBorderSpriteName);
        }
        else
        {
            icon.SetSprite(disableSpriteName);
            border.SetSprite(disableBorderSpriteName);
        }

        base.Init();
    }
	
	public override void ReInit()
	{
		foreach(ShopBuyElement element in tab.elements)
		{
			element.Init();
		}
		
		Click();
		

        GameService.instance.effectManager.PlayEffect("shop_stars_effect");
	}
	
	private bool EnableThis()
	{
        // Only the Level_1 descriptor is checked, so the whole track unlocks once its first
        // level's prerequisite is bought; no prerequisite means unlocked.
        CastleDescriptor currentDescriptor = GameService.instance.shopDescriptorCollection.GetCastleDescriptor(upgradeType, UpgradeLevels.Level_1);
		if (currentDescriptor.previous == null)
		{
			return true;
		}
		else
		{
			return ProfileService.instance.purchasesData.GetCastleItem(currentDescriptor.previous.type, currentDescriptor.previous.level).bought;
		}
	}
	
	public override void Click()
	{
		tab.CastleElementClicked(this);
	}
}
