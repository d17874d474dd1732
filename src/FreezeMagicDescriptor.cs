/*
 * Loads per-level freeze magic settings from an XML node into parallel arrays indexed by level,
 * and each ReadXML call replaces all six arrays.
 */
using UnityEngine;
using System.Xml;
using System.Globalization;

public class FreezeMagicDescriptor : BaseMagicDescriptor {
	public float[] slow_coefficient;
	public float[] time;
	public float[] damage;
	
	public FreezeMagicDescriptor() {}

    public void ReadXML(XmlNode node)
    {
        // One slot per child node, in document order; z counts the levels, comments skipped, so
        // level i is the i-th level element. A level that omits an attribute keeps 0 or null there.
        int lvs_count = node.ChildNodes.Count;
        slow_coefficient = new float[lvs_count];
        time = new float[lvs_count];
        damage = new float[lvs_count];
        description = new string[lvs_count];
        price_gold = new int[lvs_count];
        cooldown = new int[lvs_count];

        int z = 0;
        foreach (XmlNode node_level in node)
        {
            if (node_level is XmlComment)
                continue;

            foreach (XmlAttribute xa in node_level.Attributes)
            {
                switch (xa.Name)
                {
                    case "price_gold":
                        price_gold[z] = int.Parse(xa.Value);
                        break;
                    case "cooldown":
                        cooldown[z] = int.Parse(xa.Value);
                        break;
                    case "description":
                        description[z] = xa.Value;
                        break;
                    case "slow_coefficient":
                        // Invariant culture makes "0.5" read as 0.5 whatever the system locale is;
                        // a malformed value throws and stops the load.
                        slow_coefficient[z] = float.Parse(xa.Value, CultureInfo.InvariantCulture);
                        break;
                    case "time":
                        time[z] = float.Parse(xa.Value, CultureInfo.InvariantCulture);
                        break;
                    case "damage":
                        damage[z] = float.Parse(xa.Value, CultureInfo.InvariantCulture);
                        break;
                    default:
                        // An unrecognized attribute is logged by name and otherwise ignored.
                        Debug.Log(xa.Name);
                        break;
                }
            }
            // Advanced only after all of a level's attributes are read, so its values all land in
            // the same slot.
            ++z;
        }
    }
}
