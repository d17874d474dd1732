/*
 * Stores the player's shop state: bonus items with counts and levels, upgrade and castle-upgrade
 * items with bought flags, an extra-slot flag and special-offer data. The constructor fills any
 * null list from the shop descriptor collection. Lookups match items by type and level. The "next"
 * methods filter by type, sort by level and return the first unbought entry, or the highest level
 * once all are bought. Buy and upgrade methods find the matching item and change its flags or
 * counts, returning false when none matches.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;

[System.Serializable]
[DataContract]
public class PurchasesData
{
    #region Datamembers
    [DataMember]
    public List<BonusItem> bonuses;
    [DataMember]
    public List<PurchaseItem> items;
    [DataMember]
    public List<CastleItem> castleUps;
    [DataMember]
    public bool boughtAdditionalSlot;
    [DataMember]
    public SpecialOfferData specialOfferData;
    #endregion
    #region Constructors
    public PurchasesData()
    {
        if (bonuses == null)
            bonuses = GameService.instance.shopDescriptorCollection.InitBonuses();

        if (items == null)
            items = GameService.instance.shopDescriptorCollection.InitUpgrades();

        if (castleUps == null)
            castleUps = GameService.instance.shopDescriptorCollection.InitCastleUps();
    }
    #endregion
    #region Methods
    public PurchaseItem GetPurchaseItem(UpgradeTypes type, UpgradeLevels level)
    {
        PurchaseItem item = items.AsEnumerable().FirstOrDefault(a => a.type == type && a.upgradeLevel == level);
        if (item == null)
            return null;
        else
            return item;
    }
    public CastleItem GetCastleItem(CastleUpgrades type, UpgradeLevels level)
    {
        CastleItem item = castleUps.AsEnumerable().FirstOrDefault(a => a.type == type && a.upgradeLevel == level);
        if (item == null)
            return null;
        else
            return item;
    }
    public List<PurchaseItem> GetPurchaseItems()
    {
        return items;
    }

    public UpgradeDescriptor GetNextUpgradeDescriptor(UpgradeTypes type)
    {
        // The query is deferred, so the loop and Last() each re-run the filter and sort.
        var itemsToSort = items.AsEnumerable().Where(a => a.type == type).OrderBy((b) => b.upgradeLevel);
        foreach (var item in itemsToSort)
        {
            if (!item.bought)
                return item.GetDescriptor();
        }

        // Reached only when every level is bought; Last() throws InvalidOperationException if the
        // type has no items at all. The text after the first "/n/n" is cut from the description of
        // the top level.
        var descriptor = itemsToSort.Last().GetDescriptor();
        if (descriptor.description.Contains("/n/n"))
            descriptor.description = descriptor.description.Substring(0, descriptor.description.IndexOf("/n/n"));

        return descriptor;
    }

    public PurchaseItem GetNextPurchaseItem(UpgradeTypes type)
    {
        var itemsToSort = items.AsEnumerable().Where(a => a.type == type).OrderBy((b) => b.upgradeLevel);
        foreach (var item in itemsToSort)
        {
            if (!item.bought)
                return item;
        }

        return itemsToSort.Last();
    }
    public CastleDescriptor GetNextCastleDescriptor(CastleUpgrades type)
    {
        var itemsToSort = castleUps.AsEnumerable().Where(a => a.type == type).OrderBy((b) => b.upgradeLevel);
        foreach (var item in itemsToSort)
        {
            if (!item.bought)
                return item.GetDescriptor();
        }

        return itemsToSort.Last().GetDescriptor();
    }
    public CastleItem GetNextCastleItem(CastleUpgrades type)
    {
        var itemsToSort = castleUps.AsEnumerable().Where(a => a.type == type).OrderBy((b)=> b.upgradeLevel);
        foreach (var item in itemsToSort)
        {
            if (!item.bought)
                return item;
        }

        return itemsToSort.Last();
    }
    /// <summary>
    /// Walks levels upward and keeps the descriptor of the last bought level before the first
    /// unbought one; with levels 1 and 2 bought and 3 not, it returns level 2. Returns null when
    /// the lowest level is unbought or the type has no items.
    /// </summary>
    public CastleDescriptor GetBoughtCastleDescriptor(CastleUpgrades type)
    {
        var itemsToSort = castleUps.AsEnumerable().Where(a => a.type == type).OrderBy((b) => b.upgradeLevel);
        CastleDescriptor descriptor = null;
        foreach (var item in itemsToSort)
        {
            if (!item.bought)
                return descriptor;
            else
                descriptor = item.GetDescriptor();
        }

        return descriptor;
    }
    public BonusItem GetBonusItem(BonusTypes type)
    {
        return bonuses.AsEnumerable().FirstOrDefault(a => a.bonusType == type);
    }
    public void UseSupply(BonusTypes type)
    {
        // Lowers the stored count by one and then raises SupplyUsed for the type.
        BonusItem item = bonuses.AsEnumerable().FirstOrDefault(a => a.bonusType == type);
        item.count--;

        CommonEvents.SupplyUsed(type);
    }

    public bool BuyUpgrade(UpgradeDescriptor descriptor)
    {
        PurchaseItem item = items.AsEnumerable().FirstOrDefault(a => a.type == descriptor.type && a.upgradeLevel == descriptor.upgradeLevel);
        if (item != null)
        {
            item.bought = true;
            return true;
        }
        return false;
    }
    public bool BuyCastleUpgrade(CastleDescriptor descriptor)
    {
        CastleItem item = castleUps.AsEnumerable().FirstOrDefault(a => a.type == descriptor.type && a.upgradeLevel == descriptor.level);
        if (item != null)
        {
            item.bought = true;
            return true;
        }
        return false;
    }
    /// <summary>
    /// addit takes precedence over unlock; when both are false the descriptor's base count is
    /// added. The item is also marked bought.
    /// </summary>
    public bool BuyBonus(BonusDescriptor descriptor, bool addit, bool unlock)
    {
        BonusItem item = bonuses.AsEnumerable().FirstOrDefault(a => a.bonusType == descriptor.type);
        if (item != null)
        {
            item.bought = true;
            if (addit)
                item.count += descriptor.additCount;
            else if (unlock)
                item.count += descriptor.unlockBonus;
            else
                item.count += descriptor.count;
            return true;
        }
        return false;
    }
    public bool UpgradeBonus(BonusDescriptor descriptor)
    {
        BonusItem item = bonuses.AsEnumerable().FirstOrDefault(a => a.bonusType == descriptor.type);
        if (item != null)
        {
            // Only the item's level changes; its count and bought flag are left as they are.
            item._level++;
            Debug.Log("Level of bonus " + descriptor.type.ToString() + "equals" + item._level);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Returns null both when no offer is stored and when its seconds have run out, so callers need
    /// only a null check.
    /// </summary>
    public SpecialOfferData GetSpecialOfferData()
    {
        if (specialOfferData == null || specialOfferData.seconds <= 0)
            return null;
        return specialOfferData;
    }
    #endregion
}
