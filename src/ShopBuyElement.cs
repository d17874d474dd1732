/*
 * Base shop entry: Init and ReInit do nothing, and Click selects the tab's first entry.
 */
using UnityEngine;

internal class ShopBuyElement : BaseBehaviour
{
	public ShopTab tab;
	public tk2dSprite icon;
	public string enableSpriteName;
	public string disableSpriteName;
	
	public virtual void Init()
	{
		
	}
	
	public virtual void ReInit()
	{
		
	}
	
	public virtual void Click()
	{
		tab.elements[0].Click();
	}
}
