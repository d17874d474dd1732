/*
 * Shop entry for one bonus. Init shows price, owned count and level when unlocked, or greys it out
 * when locked. ReInit refreshes every element of the tab, reselects this one and plays a highlight
 * effect.
 */
using UnityEngine;

internal class ShopBonusElement : ShopBuyElement
{
	public BonusTypes bonusType;
	public tk2dTextMesh priceLabel;
	public tk2dTextMesh countLabel;
	public tk2dTextMesh levelLabel;
    public string particleName;
    public Vector3 particlePos;
	
	public override void Init()
	{
		if (EnableThis())
		{
			icon.SetSprite(enableSpriteName);
			
			priceLabel.gameObject.SetActive(true);
			countLabel.gameObject.SetActive(true);
            levelLabel.gameObject.SetActive(true);
			
            // Count and level come from the player's purchase record, and the price comes from the
            // shop descriptor.
            countLabel.text = ProfileService.instance.purchasesData.GetBonusItem(bonusType).count.ToString();
            countLabel.Commit();
			
			priceLabel.text = GameService.instance.shopDescriptorCollection.GetBonusDescriptor(bonusType).price.ToString();
			priceLabel.Commit();

            // The stored level is zero-based, so _level 0 shows as "1".
            levelLabel.text = (ProfileService.instance.purchasesData.GetBonusItem(bonusType)._level+1).ToString();
            levelLabel.Commit();

            // The effect is parented to this element and placed at particlePos in its local space,
            // so it moves with the element.
            if (particleName != string.Empty)
            {
                GameObject go = GameService.instance.effectManager.PlayEffect(particleName);
                if (go != null)
                {
                    go.transform.parent = cachedTransform;
                    go.transform.localPosition = particlePos;
                }
            }
                
		}
		else
		{
			icon.SetSprite(disableSpriteName);
			priceLabel.gameObject.SetActive(false);
			countLabel.gameObject.SetActive(false);
            levelLabel.gameObject.SetActive(false);
		}
		
		base.Init();
	}
	
	public override void ReInit()
	{
		// Refreshes the whole tab, since unlocks and counts on other entries may change after a
		// purchase.
		foreach(ShopBuyElement element in tab.elements)
		{
			element.Init();
		}
		
		Click();
		
		base.ReInit();

        GameObject effect = GameService.instance.effectManager.PlayEffect("shop_icons_effect");
        if (effect != null)
            effect.transform.position = this.cachedTransform.position + new Vector3(0, 0, -0.5f);
	}
	
	public override void Click()
	{
		tab.BonusElementClicked(this);
	}
	
	private bool EnableThis()
	{
		BonusDescriptor descriptor = GameService.instance.shopDescriptorCollection.GetBonusDescriptor(bonusType);
		
		// Unlocked by progress or by an earlier purchase, e.g. minLevels 5 with 4 completed levels
		// and nothing bought stays locked.
		if (ProfileService.instance.commonData.completedLevels >= descriptor.minLevels || (ProfileService.instance.purchasesData.GetBonusItem(descriptor.type).bought))
		{
			return true;
		}
		else
		{
			return false;
		}
	}
}
