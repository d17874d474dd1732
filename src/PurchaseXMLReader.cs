/*
 * Builds the shop's tower, castle and bonus descriptors from XML text assets loaded through
 * Resources. For towers it also joins each XML node with rows of a CSV table. Read must run before
 * ReadElement, because Read fills the static towersData table that ReadElement looks rows up in.
 * Each tower node becomes a chain of three level descriptors. Level 3 links to the first level of
 * each child node, so the result is a tree that is also returned as one flat list. Castle upgrades
 * become five-level chains that can point back to an earlier upgrade's level 3.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;
using System.Xml;
using UnityEngine;
using TowerWars.Enums;

public class PurchaseXMLReader
{
	/// <summary>
	/// Shared by Read and ReadElement and replaced on every Read call, so ReadElement only sees
	/// rows from the latest call.
	/// </summary>
	static CSVData towersData;

	public static List<UpgradeDescriptor> Read()
	{
	    List<UpgradeDescriptor> tree = new List<UpgradeDescriptor>();

		towersData = new CSVData(";", "\r\n");

	    var textAsset = Resources.Load("XML/towers_hierarchy") as TextAsset;
	    TextReader reader = new StringReader(textAsset.text);
		var xml = reader.ReadToEnd();

		textAsset = Resources.Load("towers_csv") as TextAsset;
		reader = new StringReader(textAsset.text);
		towersData.Read(reader.ReadToEnd());

		var xmldoc = new XmlDocument();
	    xmldoc.LoadXml(xml);

		// Only the first "towers" element is read; its direct children are the root towers, each
		// read as generation 0 with no parent.
		XmlNodeList nodeList = xmldoc.GetElementsByTagName("towers");

	    foreach (XmlNode node in nodeList[0].ChildNodes)
	    {
	        // XML comments are skipped here and in ReadElement's recursion.
	        if (node is XmlComment)
	            continue;

			// The returned level-1 descriptor is not kept here, because ReadElement has already
			// added every descriptor of the subtree to tree.
			ReadElement(tree, node, null, 0);
	    }

	    return tree;
	}

    public static List<CastleDescriptor> ReadCastleUpgrades()
    {
        var textAsset = Resources.Load("XML/castle") as TextAsset;
        TextReader reader = new StringReader(textAsset.text);
        var xml = reader.ReadToEnd();

        var xmldoc = new XmlDocument();
        xmldoc.LoadXml(xml);

        // GetElementsByTagName matches Upgrade elements at any depth in document order, and that
        // order matters for the previous_type lookup below.
        XmlNodeList nodeList = xmldoc.GetElementsByTagName("Upgrade");
        List<CastleDescriptor> upgrades = new List<CastleDescriptor>();
        // Each Upgrade element yields five descriptors for levels 1 to 5, linked through previous
        // so that level 5 leads back to level 1. New objects are created for every element, so the
        // array is only scratch space.
        CastleDescriptor[] ups = new CastleDescriptor[5];
        foreach (XmlNode node in nodeList)
        {
            ups[0] = new CastleDescriptor();
            ups[1] = new CastleDescriptor();
            ups[1].previous = ups[0];
            ups[2] = new CastleDescriptor();
            ups[2].previous = ups[1];
            ups[3] = new CastleDescriptor();
            ups[3].previous = ups[2];
            ups[4] = new CastleDescriptor();
            ups[4].previous = ups[3];
            foreach (XmlAttribute attribute in node.Attributes)
            {
                switch (attribute.Name)
                {
                    case "type":
                        // Enum.Parse throws on a name that is not a CastleUpgrades member, and
                        // that aborts the whole read.
                        ups[0].type = (TowerWars.Enums.CastleUpgrades)Enum.Parse(typeof(TowerWars.Enums.CastleUpgrades), attribute.Value);
                        ups[1].type = ups[0].type;
                        ups[2].type = ups[0].type;
                        ups[3].type = ups[0].type;
                        ups[4].type = ups[0].type;
                        break;
                    case "title":
                        ups[0].name = attribute.Value;
                        ups[1].name = ups[0].name;
                        ups[2].name = ups[0].name;
                        ups[3].name = ups[0].name;
                        ups[4].name = ups[0].name;
                        break;
                    case "previous_type":
                        TowerWars.Enums.CastleUpgrades previousType = (TowerWars.Enums.CastleUpgrades)Enum.Parse(typeof(TowerWars.Enums.CastleUpgrades), attribute.Value);
                        // An enum value of zero means no prerequisite. Otherwise the prerequisite
                        // is the level-3 descriptor of that type among the upgrades already read.
                        // It must therefore appear earlier in the file; if it does not, previous
                        // stays null.
                        if(previousType != 0)
                        {
                            ups[0].previous = upgrades.AsEnumerable().FirstOrDefault(a => a.type == previousType && a.level == TowerWars.Enums.UpgradeLevels.Level_3);
                        }
                        else
                        {
                            ups[0].previous = null;
                        }
                        break;
                    default:
                        // Attributes not in the switch are only logged by name.
                        Debug.Log(attribute.Name);
                        break;
                }
            }

            ups[0].level = TowerWars.Enums.UpgradeLevels.Level_1;
            ups[1].level = TowerWars.Enums.UpgradeLevels.Level_2;
            ups[2].level = TowerWars.Enums.UpgradeLevels.Level_3;
            ups[3].level = TowerWars.Enums.UpgradeLevels.Level_4;
            ups[4].level = TowerWars.Enums.UpgradeLevels.Level_5;

            foreach (XmlNode child in node)
            {
                switch (child.Name)
                {
                    
                    case "parameters":
                        // Each child of parameters fills the next level in turn: the first child
                        // sets level 1 and the fifth sets level 5.
                        int i = 0;
                        foreach(XmlNode levelNode in child)
                        {
                            foreach (XmlAttribute attribute in levelNode.Attributes)
                            {
                                switch (attribute.Name)
                                {
                                    case "gold_price":
                                        ups[i].goldPrice = int.Parse(attribute.Value);
                                        break;
                                    case "price":
                                        ups[i].starsPrice = int.Parse(attribute.Value);
                                        break;
                                    case "value":
                                        ups[i].value = int.Parse(attribute.Value);
                                        break;
                                    case "description":
                                        ups[i].description = attribute.Value;
                                        break;
                                    default:
                                        Debug.Log(attribute.Name);
                                        break;
                                }
                            }
                            i++;
                            // The index stops at 4, so a sixth or later child overwrites the
                            // level-5 values instead of going out of range.
                            if (i > 4)
                            {
                                i = 4;
                            }

                        }
                        break;

                    default:
                        Debug.Log(child.Name);
                        break;
                }
            }
            // The five levels are added in order, after all attributes and parameters have been
            // filled in.
            upgrades.Add(ups[0]);
            upgrades.Add(ups[1]);
            upgrades.Add(ups[2]);
            upgrades.Add(ups[3]);
            upgrades.Add(ups[4]);
        }
        return upgrades;
    }

    public static List<BonusDescriptor> ReadBonuses()
    {
        var textAsset = Resources.Load("XML/bonuses") as TextAsset;
        TextReader reader = new StringReader(textAsset.text);
        var xml = reader.ReadToEnd();

        var xmldoc = new XmlDocument();
        xmldoc.LoadXml(xml);

        // Each Bonus element at any depth becomes one descriptor. Attributes not in the switch are
        // skipped without logging, and a missing attribute leaves its field at the default.
        XmlNodeList nodeList = xmldoc.GetElementsByTagName("Bonus");
        var bonuses = new List<BonusDescriptor>();
        foreach (XmlNode node in nodeList)
        {
            var bonus = new BonusDescriptor();
            foreach (XmlAttribute attribute in node.Attributes)
            {
                switch (attribute.Name)
                {
                    case "type":
                        bonus.type = (TowerWars.Enums.BonusTypes)Enum.Parse(typeof(TowerWars.Enums.BonusTypes), attribute.Value);
                        break;
                    case "level":
                        bonus.minLevels = int.Parse(attribute.Value);
                        break;
                    case "description":
                        bonus.description = attribute.Value;
                        break;
                    case "title":
                        bonus.name = attribute.Value;
                        break;
                    case "price":
                        // Integer attributes are parsed with the current culture and throw on
                        // non-numeric text.
                        bonus.price = int.Parse(attribute.Value);
                        break;
                    case "pack":
                        bonus.count = int.Parse(attribute.Value);
                        break;
                    case "price_2":
                        bonus.additPrice = int.Parse(attribute.Value);
                        break;
                    case "pack_2":
                        bonus.additCount = int.Parse(attribute.Value);
                        break;
                    case "unlock_price":
                        bonus.unlockPrice = int.Parse(attribute.Value);
                        break;
                    case "unlock_bonus":
                        bonus.unlockBonus = int.Parse(attribute.Value);
                        break;
                }
            }



            bonuses.Add(bonus);
        }

        return bonuses;
    }

	/// <summary>
	/// Turns one tower node into three level descriptors of the given generation and recurses into
	/// its child nodes with generation + 1, returning level 1 so the caller can attach it. Example:
	/// a root with one child yields six list entries, root levels 1 to 3 and then child levels 1 to
	/// 3. Root level 3's next holds child level 1, and child level 1's previous is root level 3.
	/// </summary>
	static UpgradeDescriptor ReadElement(List<UpgradeDescriptor> list, XmlNode node, UpgradeDescriptor parent, int generation)
    {
		UpgradeDescriptor[] ups = new UpgradeDescriptor[3];
        for(int i=0 ; i<3 ; i++)
        {
            ups[i] = new UpgradeDescriptor();
            ups[i].generation = generation;
        }

        // Level 1 links back to the parent's level 3, or null for a root, so following previous
        // crosses generations.
        ups[0].previous = parent;
		ups[0].next.Add(ups[1]);

        ups[1].previous = ups[0];
		ups[1].next.Add(ups[2]);

		ups[2].previous = ups[1];
		// The levels are added before the children are read, so the list is in depth-first order
		// with each node's three levels ahead of its descendants.
		list.AddRange(ups);

		foreach (XmlNode childNode in node.ChildNodes)
		{
			// Comments are skipped here as at the top level.
			if (childNode is XmlComment)
				continue;
			// Only level 3 branches; levels 1 and 2 each have exactly one next.
			ups[2].next.Add(ReadElement(list, childNode, ups[2], generation+1));
		}

		ups[0].upgradeLevel = TowerWars.Enums.UpgradeLevels.Level_1;
		ups[1].upgradeLevel = TowerWars.Enums.UpgradeLevels.Level_2;
		ups[2].upgradeLevel = TowerWars.Enums.UpgradeLevels.Level_3;
 
        for(int j=0 ; j<3 ; j++)
        {
            string type = string.Empty;

            foreach (XmlAttribute attribute in node.Attributes)
            {
                switch (attribute.Name)
                {
                    case "type":
                        type = attribute.Value;
                        ups[0].type = (TowerWars.Enums.UpgradeTypes)Enum.Parse(typeof(TowerWars.Enums.UpgradeTypes), attribute.Value);
                        // The tower type comes from where the upgrade type falls in UpgradeTypes
                        // order: up to minigun is Shooter, then up to napalm is Flamethrower, up
                        // to groundrocket is Sniper and up to airrocket is Rocketman. A later
                        // value only logs an error and leaves towerType at its default.
                        if (ups[0].type <= TowerWars.Enums.UpgradeTypes.minigun)
                        {
                            ups[0].towerType = TowerWars.Enums.TowerTypes.Shooter;
                        }
                        else if (ups[0].type <= TowerWars.Enums.UpgradeTypes.napalm)
                        {
                            ups[0].towerType = TowerWars.Enums.TowerTypes.Flamethrower;
                        }
                        else if (ups[0].type <= TowerWars.Enums.UpgradeTypes.groundrocket)
                        {
                            ups[0].towerType = TowerWars.Enums.TowerTypes.Sniper;
                        }
                        else if (ups[0].type <= TowerWars.Enums.UpgradeTypes.airrocket)
                        {
                            ups[0].towerType = TowerWars.Enums.TowerTypes.Rocketman;
                        }
                        else
                        {
                            Debug.LogError("unknown tower type for this upgrade");
                        }


                        ups[1].type = ups[0].type;
                        ups[1].towerType = ups[0].towerType;

                        ups[2].type = ups[0].type;
                        ups[2].towerType = ups[0].towerType;
                        break;
                    case "unlock_level":
                        ups[0].unlockLevel = int.Parse(attribute.Value);
                        ups[1].unlockLevel = ups[0].unlockLevel;
                        ups[2].unlockLevel = ups[1].unlockLevel;
                        break;
                    case "defense":
                        // The value holds one number per level, separated by spaces, and is parsed
                        // with the invariant culture so '.' is the decimal point. Fewer than three
                        // numbers throws IndexOutOfRangeException.
                        var defenses = attribute.Value.Split(' ');
                        ups[0].defense = float.Parse(defenses[0], CultureInfo.InvariantCulture);
                        ups[1].defense = float.Parse(defenses[1], CultureInfo.InvariantCulture);
                        ups[2].defense = float.Parse(defenses[2], CultureInfo.InvariantCulture);
                        break;
                    case "defense_time":
                        var defenseTimes = attribute.Value.Split(' ');
                        ups[0].defenseTime = float.Parse(defenseTimes[0], CultureInfo.InvariantCulture);
                        ups[1].defenseTime = float.Parse(defenseTimes[1], CultureInfo.InvariantCulture);
                        ups[2].defenseTime = float.Parse(defenseTimes[2], CultureInfo.InvariantCulture);
                        break;
                    // Recognised but not read, so self_radius keeps its default from
                    // UpgradeDescriptor.
                    case "self_radius": break;
                    case "sprite_name":
                        ups[0].spriteName = attribute.Value;
                        ups[1].spriteName = attribute.Value;
                        ups[2].spriteName = attribute.Value;
                        break;
                    case "in_game_sprite_index":
                        ups[0].ingameSpriteIndex = attribute.Value;
                        ups[1].ingameSpriteIndex = attribute.Value;
                        ups[2].ingameSpriteIndex = attribute.Value;
                        break;
                    case "guns":
                        ups[0].gunsCount = int.Parse(attribute.Value);
                        ups[1].gunsCount = ups[0].gunsCount;
                        ups[2].gunsCount = ups[0].gunsCount;
                        break;
                    case "bullet_sprite_name":
                        // The folder prefix and the .png extension are stripped, leaving the bare
                        // sprite name.
                        ups[0].bulletSpriteName = attribute.Value.Replace("game/bullets/", string.Empty).Replace(".png", string.Empty);
                        ups[1].bulletSpriteName = ups[0].bulletSpriteName;
                        ups[2].bulletSpriteName = ups[0].bulletSpriteName;
                        break;
                    default:
                        break;
                }
            }

            for (int i = 0; i < 3; i++)
            {
                // CSV rows are keyed by the type attribute plus a zero-based level suffix: for
                // type shotgun, levels 1 to 3 read rows shotgun_0, shotgun_1 and shotgun_2. This
                // runs after every attribute has been seen, so attribute order in the XML does not
                // matter.
                var item = towersData.FindRecord("id", type + "_" + i);
                ups[i].attackRadius = float.Parse(item["attack_radius"], CultureInfo.InvariantCulture);
                ups[i].attackSpeed = float.Parse(item["attack_speed"], CultureInfo.InvariantCulture);
                ups[i].experience = float.Parse(item["experience"], CultureInfo.InvariantCulture);
                ups[i].expCoefficient = float.Parse(item["exp_coeff"], CultureInfo.InvariantCulture);
                ups[i].health = float.Parse(item["health"], CultureInfo.InvariantCulture);
                // A space-separated list that GetHitCoefficient later indexes by EnemyType value.
                var hitCoeff = item["hit_coefficient"].Split(' ');
                ups[i].hitCoefficients = new float[hitCoeff.Length];
                for (int ii = 0; ii < hitCoeff.Length; ii++)
                {
                    ups[i].hitCoefficients[ii] = float.Parse(hitCoeff[ii], CultureInfo.InvariantCulture);
                }
                // Prices are integers parsed with the current culture, unlike the float columns.
                ups[i].gamePrice = int.Parse(item["price"]);
                ups[i].shopPrice = int.Parse(item["price_shop"]);
                ups[i].goldShopPrice = int.Parse(item["gold_price_shop"]);
                ups[i].slow = float.Parse(item["slow"], CultureInfo.InvariantCulture);
                ups[i].slow_probability = float.Parse(item["slow_probability"], CultureInfo.InvariantCulture);
                ups[i].slowTime = float.Parse(item["slow_time"], CultureInfo.InvariantCulture);
                var slowFlags = item["slow_unit_id"].Split(' ');
                ups[i].slowflags = new float[slowFlags.Length];
                for (int a = 0; a < slowFlags.Length; a++)
                {
                    ups[i].slowflags[a] = float.Parse(slowFlags[a], CultureInfo.InvariantCulture);
                }
                ups[i].name = item["title"];
                ups[i].description = item["description"];
                ups[i].rotationSpeed = float.Parse(item["rotation_speed"], CultureInfo.InvariantCulture);
                ups[i].bulletPower = float.Parse(item["bullet_power"], CultureInfo.InvariantCulture);
                ups[i].bulletSpeed = float.Parse(item["bullet_speed"], CultureInfo.InvariantCulture);
                ups[i].bulletRange = float.Parse(item["bullet_range"], CultureInfo.InvariantCulture);
                ups[i].bulletSplashRadius = float.Parse(item["bullet_splash"], CultureInfo.InvariantCulture);
                ups[i].criticalStrikeProbability = float.Parse(item["critical_strike_prob"], CultureInfo.InvariantCulture);
                ups[i].criticalStrikeMultiplier  = float.Parse(item["critical_strike_mult"], CultureInfo.InvariantCulture);
                ups[i].killingProbability        = float.Parse(item["killing_prob"], CultureInfo.InvariantCulture);
                ups[i].burnDamagePerSecond       = float.Parse(item["burning_dps"], CultureInfo.InvariantCulture);
                ups[i].burningTime = float.Parse(item["burning_time"], CultureInfo.InvariantCulture);
                // bullet_angle is the only column checked for presence; without it coneSize stays
                // 0.
                if(item.ContainsKey("bullet_angle"))
                    ups[i].coneSize = float.Parse(item["bullet_angle"], CultureInfo.InvariantCulture);
            }
        }

		// The caller links this level-1 descriptor as a child of its own level 3.
		return ups[0];
    }
}
