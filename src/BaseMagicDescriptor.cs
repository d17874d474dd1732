/*
 * Loads per-level tables for spells from XML. Each non-comment child element of the given node is
 * one level, and its attributes fill slot i of parallel arrays, so index i of price_gold,
 * cooldown, description and the spell-specific arrays all describe the same level. The base class
 * holds the shared price, cooldown and text arrays. Each subclass allocates those together with
 * its own arrays in its ReadXML, then walks the children in document order. An attribute that a
 * child omits leaves its slot at 0 or null.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;
using System.Xml;

public class BaseMagicDescriptor
{
	/// <summary>
	/// None of the ReadXML methods here assign this field.
	/// </summary>
	public BonusTypes type;
	
	/// <summary>
	/// A single value rather than a per-level array, and no ReadXML here reads it.
	/// </summary>
	public int cooldown_reset_price;
	public int[] price_gold;
	public int[] cooldown;
	public string[] description;
	
	public virtual void ReadXML(XmlNode node) { }
}

public class MeteorMagicDescriptor : BaseMagicDescriptor
{
	public float[] explosion_damage;
	public float[] explosion_damage_max;
	public float[] radius;
	public float[] burning_area_damage;
	public float[] burning_area_time;
	
	public void ReadXML(XmlNode node) {
		// Counts every child node, comments included, so when the XML holds comments the arrays
		// are longer than the number of levels and the trailing slots keep their default values.
		int attrCount = node.ChildNodes.Count;
		
		explosion_damage = new float[attrCount];
		explosion_damage_max = new float[attrCount];
		radius = new float[attrCount];
		burning_area_damage = new float[attrCount];
		burning_area_time = new float[attrCount];
		description	= new string[attrCount];
		price_gold = new int[attrCount];
		cooldown = new int[attrCount];
		
		int i = 0;
		// i advances only for elements, because comment nodes skip the increment through continue;
		// three elements with one comment between them fill slots 0, 1 and 2.
		foreach(XmlNode fields in node.ChildNodes) {
			if (fields is XmlComment)
				continue;
			foreach(XmlAttribute item in fields.Attributes) {
				switch (item.Name) {
				case "price_gold":
					// The int attributes are parsed with the current culture, while the float
					// attributes below use the invariant culture, so a decimal point parses the
					// same way on every device.
					price_gold[i] = int.Parse(item.Value);
					break;
				case "cooldown":
					cooldown[i] = int.Parse(item.Value);
					break;
				case "description":
					description[i] = item.Value;
					break;
				case "explosion_damage":
					explosion_damage[i] = float.Parse(item.Value, CultureInfo.InvariantCulture);
					break;
				case "explosion_damage_max":
					explosion_damage_max[i] = float.Parse(item.Value, CultureInfo.InvariantCulture);
					break;
				case "radius":
					radius[i] = float.Parse(item.Value, CultureInfo.InvariantCulture);
					break;
				case "burning_area_damage":
					burning_area_damage[i] = float.Parse(item.Value, CultureInfo.InvariantCulture);
					break;
				case "burning_area_time":
					burning_area_time[i] = float.Parse(item.Value, CultureInfo.InvariantCulture);
					break;
				default:
					// An unrecognised attribute is only logged by name, and parsing of the
					// remaining attributes continues.
					Debug.Log(item.Name);
					break;
				}
			}
			i++;
		}
	}
}

public class RessurectMagicDescriptor : BaseMagicDescriptor
{
	public float[] tower_health_percent;
	public float[] castle_health_percent;
	public float[] immortal_time;
	
	public void ReadXML(XmlNode node) {
		// Same layout as the meteor reader: comment children count toward the array length but not
		// toward i.
		int attrCount = node.ChildNodes.Count;
		
		tower_health_percent = new float[attrCount];
		castle_health_percent = new float[attrCount];
		immortal_time = new float[attrCount];
		description	= new string[attrCount];
		price_gold = new int[attrCount];
		cooldown = new int[attrCount];
		
		int i = 0;
		foreach(XmlNode fields in node.ChildNodes) {
			if (fields is XmlComment)
				continue;
			foreach(XmlAttribute item in fields.Attributes) {
				switch (item.Name) {
				case "price_gold":
					price_gold[i] = int.Parse(item.Value);
					break;
				case "cooldown":
					cooldown[i] = int.Parse(item.Value);
					break;
				case "description":
					description[i] = item.Value;
					break;
				case "tower_health_percent":
					tower_health_percent[i] = float.Parse(item.Value, CultureInfo.InvariantCulture);
					break;
				case "castle_health_percent":
					castle_health_percent[i] = float.Parse(item.Value, CultureInfo.InvariantCulture);
					break;
				case "immortal_time":
					immortal_time[i] = float.Parse(item.Value, CultureInfo.InvariantCulture);
					break;
				default:
					Debug.Log(item.Name);
					break;
				}
			}
			i++;
		}
	}
}

public class RepairingMagicDescriptor : BaseMagicDescriptor
{
	public float[] repair_time;
	public float[] castle_health_repair;
	public float[] tower_health_repair;
	
	public void ReadXML(XmlNode node) {
		// Same pattern again, with unknown attribute names logged and otherwise ignored.
		int attrCount = node.ChildNodes.Count;
		
		repair_time = new float[attrCount];
		castle_health_repair = new float[attrCount];
		tower_health_repair	= new float[attrCount];
		description	= new string[attrCount];
		price_gold = new int[attrCount];
		cooldown = new int[attrCount];
		
		int i = 0;
		foreach(XmlNode fields in node.ChildNodes) {
			if (fields is XmlComment)
				continue;
			foreach(XmlAttribute item in fields.Attributes) {
				switch (item.Name) {
				case "price_gold":
					price_gold[i] = int.Parse(item.Value);
					break;
				case "cooldown":
					cooldown[i] = int.Parse(item.Value);
					break;
				case "description":
					description[i] = item.Value;
					break;
				case "repair_time":
					repair_time[i] = float.Parse(item.Value, CultureInfo.InvariantCulture);
					break;
				case "castle_health_repair":
					castle_health_repair[i] = float.Parse(item.Value, CultureInfo.InvariantCulture);
					break;
				case "tower_health_repair":
					tower_health_repair[i] = float.Parse(item.Value, CultureInfo.InvariantCulture);
					break;
				default:
					Debug.Log(item.Name);
					break;
				}
			}
			i++;
		}
	}
}
