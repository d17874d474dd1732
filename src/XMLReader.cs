/*
 * Holds every shop descriptor and builds per-player item lists from them. The constructor loads
 * tower upgrades, bonuses, magic and castle upgrades through the XML readers, so each new instance
 * reads those assets again. The Init methods turn descriptors into items carrying only type, level
 * and a bought flag. The Get methods find a descriptor by those same keys. UpgradeDescriptor,
 * BonusDescriptor and CastleDescriptor are the records the readers fill.
 */
using System.Collections.Generic;
using System.Linq;

using TowerWars.Enums;
using TowerWars;

class ShopDescriptionCollection
{
    List<UpgradeDescriptor> upgradeDescriptors = new List<UpgradeDescriptor>();
    List<BonusDescriptor> bonusDescriptors = new List<BonusDescriptor>();
    List<BaseMagicDescriptor> magicDescriptors = new List<BaseMagicDescriptor>();
    List<CastleDescriptor> castleDescriptors = new List<CastleDescriptor>();

    public ShopDescriptionCollection()
    {
        // The readers' results replace the lists created by the field initializers.
        upgradeDescriptors = PurchaseXMLReader.Read();
        bonusDescriptors = PurchaseXMLReader.ReadBonuses();
        magicDescriptors = MagicXMLReader.ReadBonuses();
        castleDescriptors = PurchaseXMLReader.ReadCastleUpgrades();
    }

    public void Add(BonusDescriptor descriptor)
    {
        bonusDescriptors.Add(descriptor);
    }

    public void Add(UpgradeDescriptor descriptor)
    {
        upgradeDescriptors.Add(descriptor);
    }

    public List<BonusItem> InitBonuses()
    {
        var items = new List<BonusItem>();
        foreach (var i in bonusDescriptors)
        {
            var item = new BonusItem();
            // Repair is the only bonus flagged as bought here.
            item.bought = (i.type == BonusTypes.Repair);
            item.bonusType = i.type;
            items.Add(item);
        }
        return items;
    }

    public List<PurchaseItem> InitUpgrades()
    {
        var items = new List<PurchaseItem>();
        foreach (var i in upgradeDescriptors)
        {
            var item = new PurchaseItem();
            item.type = i.type;
            item.upgradeLevel = i.upgradeLevel;

            // Only level 1 of each root tower is flagged as bought.
            if (i.generation == 0 && i.upgradeLevel == UpgradeLevels.Level_1)
                item.bought = true;

            items.Add(item);
        }
        return items;
    }

    public List<CastleItem> InitCastleUps()
    {
        var items = new List<CastleItem>();
        foreach (var i in castleDescriptors)
        {
            var item = new CastleItem();
            item.type = i.type;
            // No bought flag is set for castle items.
            item.upgradeLevel = i.level;
            
            items.Add(item);
        }
        return items;
    }

    public UpgradeDescriptor GetUpgradeDescriptor(UpgradeTypes type, UpgradeLevels level)
    {
        // Returns the first match in list order, or null if nothing matches.
        return upgradeDescriptors.AsEnumerable().FirstOrDefault(a => a.type == type && a.upgradeLevel == level);
    }

    public CastleDescriptor GetCastleDescriptor(CastleUpgrades type, UpgradeLevels level)
    {

        return castleDescriptors.AsEnumerable().FirstOrDefault(a => a.type == type && a.level == level);
    }

    public BonusDescriptor GetBonusDescriptor(TowerWars.Enums.BonusTypes type)
    {
        return bonusDescriptors.AsEnumerable().FirstOrDefault(a => a.type == type);
    }

    public BaseMagicDescriptor GetMagicDescriptor(TowerWars.Enums.BonusTypes type)
    {
        return magicDescriptors.AsEnumerable().FirstOrDefault(a => a.type == type);
    }


}

#region Description

public class UpgradeDescriptor : IShopDescriptor
{
    
    /// <summary>
    /// Indexes by the EnemyType integer value, so hitCoefficients needs an entry for every enemy
    /// type. Unlike GetSlowFlag, it has no null check.
    /// </summary>
    public float GetHitCoefficient(EnemyType enemyType)
    {
        return hitCoefficients[(int)enemyType];
    }

    public float GetSlowFlag(EnemyType enemyType)
    {
        // A missing slow list means no slow for any enemy.
        if (slowflags == null)
            return 0;
        return slowflags[(int)enemyType];
    }

    public static float repairCoef = 0.2f;
    public static float sellCoef = 0.5f;

	public float fullGamePrice
    {
		get
        {
		    // Sums gamePrice along the previous chain, which ReadElement links across generations.
		    // Example: root levels priced 100, 150 and 200 plus a child level 1 priced 300 give
		    // 750 for the child's level 1.
		    UpgradeDescriptor up = this;
			float res = 0;
            while(up != null)
            {
                res += up.gamePrice;
                up = up.previous;
            }
			return res;
		}
	}

    public string gameStrapName
    {
		get 
        {
			string res = "towers_";
			// Generation 0 maps to 3 and generation n to n - 1, so generation 1 gives "towers_0_"
			// and generation 2 gives "towers_1_". A '0' and the level's integer value follow.
			switch(generation)
            {
				case 0:
					res += "3_";
					break;
				default:
					res += (generation-1) + "_";
					break;
			}
			res += "0" + (int)upgradeLevel;
			return res;

		}
	}

    public string heroStrapName
    {
		get 
        {
			string res = "panel_towers_";
			// Generation 0 uses 7 and other generations use 2n - 1: generation 1 gives 1, 2 gives
			// 3 and 3 gives 5. The level's integer value follows with no leading '0'.
			switch(generation)
            {
				case 0:
					res += "7_";
					break;
				default:
					res += (generation*2-1) + "_";
					break;
			}
			res += "" + (int)upgradeLevel;
			return res;

		}
	}

    public string heroIconName
    {
        get
        {
            string res = "icons_hero_";

            // Some types share a number, such as machinegun and napalm. A type missing from the
            // switch returns the bare prefix.
            switch (type)
            {
                case UpgradeTypes.shotgun:
                    res += "0";
                    break;
                case UpgradeTypes.machinegun:
                case UpgradeTypes.napalm:
                    res += "1";
                    break;
                case UpgradeTypes.autoshotgun:
                    res += "2";
                    break;
                case UpgradeTypes.m2:
                    res += "3";
                    break;
                case UpgradeTypes.assaultrifle:
                    res += "4";
                    break;
                case UpgradeTypes.minigun:
                    res += "5";
                    break;
                case UpgradeTypes.armyflame:
                    res += "6";
                    break;
                case UpgradeTypes.heavyflame:
                    res += "7";
                    break;
                case UpgradeTypes.termit:
                    res += "8";
                    break;
                case UpgradeTypes.fugasflame:
                    res += "9";
                    break;
                case UpgradeTypes.groundrocket:
                    res += "10";
                    break;
                case UpgradeTypes.antitank:
                case UpgradeTypes.heavygroundrocket:
                    res += "11";
                    break;
                case UpgradeTypes.airrocket:
                    res += "12";
                    break;
                case UpgradeTypes.antiaircraft:
                    res += "13";
                    break;
                case UpgradeTypes.carabine:
                case UpgradeTypes.handgun:
                    res += "14";
                    break;
                case UpgradeTypes.rifle:
                    res += "15";
                    break;
                case UpgradeTypes.bigcaliber:
                    res += "16";
                    break;

            }
            return res;
        }
    }

    /// <summary>
    /// Levels 1 and 2 hold one entry each; level 3 holds the first level of each child tower and is
    /// empty for a leaf.
    /// </summary>
    public List<UpgradeDescriptor> next = new List<UpgradeDescriptor>();
    public UpgradeTypes type;
    public TowerTypes towerType;
    public UpgradeLevels upgradeLevel;
    public UpgradeDescriptor previous;
    public string name;
    public string description;

    public int unlockLevel;
    /// <summary>
    /// Depth in the tower tree, 0 for root towers.
    /// </summary>
    public int generation;
    public int gamePrice;
    public int shopPrice;
    public int goldShopPrice;

    public float attackRadius;
    public float attackSpeed;
    public float experience;
    public float expCoefficient;
    public float health;
    public float[] hitCoefficients;
    public float slow;
    public float slow_probability;
    public float slowTime;
    public float[] slowflags;
    public float defense;
    public float defenseTime;
    public string spriteName;
    public string ingameSpriteIndex;

    public float rotationSpeed;
    public float bulletPower;
    public float bulletRange;
    public float bulletSpeed;
    public float bulletSplashRadius;
    public string bulletSpriteName;
    /// <summary>
    /// Stays 1 when the XML node has no guns attribute.
    /// </summary>
    public int gunsCount = 1;
    /// <summary>
    /// The XML reader does not set this field, so it keeps 20 after loading.
    /// </summary>
    public float self_radius = 20.0f;
    public float criticalStrikeProbability;
    public float criticalStrikeMultiplier;
    public float killingProbability;
    public float burnDamagePerSecond;
    public float burningTime;
    public float coneSize;

}

/// <summary>
/// Filled by ReadBonuses from one Bonus element: minLevels comes from level, count and additCount
/// from pack and pack_2, and additPrice from price_2.
/// </summary>
public class BonusDescriptor : IShopDescriptor
{
    public BonusTypes type;
    public string name;
    public string description;
    public int price;
    public int count;
    public int additPrice;
    public int additCount;
    public int minLevels;

    public int unlockPrice;
    public int unlockBonus;
    
}

/// <summary>
/// One level of a castle upgrade. previous points to the level below, and for level 1 it points to
/// the prerequisite's level 3 or is null. starsPrice comes from the price attribute and goldPrice
/// from gold_price.
/// </summary>
public class CastleDescriptor : IShopDescriptor
{
    public TowerWars.Enums.CastleUpgrades type;
    public CastleDescriptor previous;
    public TowerWars.Enums.UpgradeLevels level;
    public int goldPrice;
    public int starsPrice;
    public int value;
    public string description;
    public string name;
}

#endregion
