/*
 * Shows a bonus offer window for one of four bonus types and grants that bonus when the buy button
 * is clicked. Init must run before BuyButtonClick, because it stores the bonus type that both
 * methods use to find the matching entry in the static pack table. Init fills the sprite, count
 * and savings label from the pack, and the localized name and description from the shop
 * descriptor, then plays two sounds.
 */
using System.Linq;
using UnityEngine;


internal class BonusWindow : MainWindowScript
{
	private BonusTypes bonusType;
	public tk2dSprite bonusSprite;
	public tk2dTextMesh bonusCount;
	public tk2dTextMesh bonusName;
	public tk2dTextMesh bonusDescription;
	public tk2dTextMesh bonusNameShadow;
	public tk2dTextMesh bonusDescriptionShadow;
	public tk2dTextMesh saveMoneyLabel;

	private int starsBonus = 500;

	/// <summary>
	/// One entry per offered bonus type, holding sprite name, bonus count and the savings figure
	/// shown in the label.
	/// </summary>
	private static BonusPack[] packs = new[]
	                                       {
		                                       new BonusPack(BonusTypes.Repair, "infobar_23", 3, 1.39f),
		                                       new BonusPack(BonusTypes.Ressurection, "infobar_24", 3, 1.39f),
		                                       new BonusPack(BonusTypes.Freeze, "infobar_26", 2, 1.39f),
		                                       new BonusPack(BonusTypes.Meteor, "infobar_25", 5, 2.97f)
											   
	                                       };

	public void Init(BonusTypes _bonusType)
	{
		bonusType = _bonusType;
		var descr = GameService.instance.shopDescriptorCollection.GetBonusDescriptor(bonusType);
		// First throws if the type has no entry in packs, so only these four types can be shown.
		var pack = (from a in packs.AsEnumerable() where a.type == bonusType select a).First();
		bonusSprite.SetSprite(pack.spriteName);
		bonusCount.text = pack.count.ToString();
		bonusName.text = LanguageDispatcher.instance.GetString(descr.name);
		// Each shadow mesh gets the same localized string as its main text.
		bonusNameShadow.text = LanguageDispatcher.instance.GetString(descr.name);
		bonusDescription.text = LanguageDispatcher.instance.GetString(descr.description);
		bonusDescriptionShadow.text = LanguageDispatcher.instance.GetString(descr.description);
		// The float is printed with its default format, so 1.39f shows as "$1.39", with the
		// decimal separator of the current culture.
		saveMoneyLabel.text = "$" + pack.saveMoney.ToString();
			
		GameService.instance.soundManager.PlaySound("show_bonus_dialog");
		GameService.instance.soundManager.PlaySound("zvezda_fall");
	}

	public void BuyButtonClick()
	{
		// Adds a fixed 500 stars, then adds the pack count to the stored bonus item; buying Meteor
		// adds 5.
		ProfileService.instance.commonData.stars += starsBonus;
		var pack = (from a in packs.AsEnumerable() where a.type == bonusType select a).First();
		ProfileService.instance.purchasesData.GetBonusItem(bonusType).count += pack.count;

	}

   
}


class BonusPack
{
	public BonusTypes type;
	public int count;
	public float saveMoney;
	public string spriteName;

	public BonusPack(BonusTypes _type, string _spriteName, int _count, float _saveMoney)
	{
		type = _type;
		spriteName = _spriteName;
		count = _count;
		saveMoney = _saveMoney;
	}
}
