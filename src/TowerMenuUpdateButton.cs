/*
 * One upgrade button in the tower menu. Init activates the button, stores the upgrade descriptor
 * that the menu's click handlers read, and sets the icon, the price label and a background color
 * chosen by upgrade level.
 */
using UnityEngine;

class TowerMenuUpdateButton : BaseBehaviour {
    public UpgradeDescriptor descriptor;
    public tk2dSprite sprite;
    public tk2dSprite backColorSprite;
    public tk2dTextMesh label;

    public string[] backName = new string[] { "ShopIcon_Turquoise", "ShopIcon_Green", "ShopIcon_Yellow", "ShopIcon_Purple" };

    public void Init(UpgradeDescriptor _descr, string spriteName, string labelText) {
        gameObject.SetActive(true);
        descriptor = _descr;
        sprite.SetSprite(spriteName);
        label.text = labelText;
        // The integer value of upgradeLevel indexes backName, so it must be between 0 and 3 for
        // the default four names.
        int levelInt = (int)_descr.upgradeLevel;
        backColorSprite.SetSprite(backName[levelInt]);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }
}
