/*
 * Loads an XML text asset from Unity resources and turns each element under the first "units"
 * element into an EnemyUnitDescriptor. Read is the entry point: it gets the resource path from
 * GetPathByWorld and parses the document. For each unit element it takes the element name as the
 * EnemyType, fills fields from the attributes, and builds cannon and troop-carrier descriptors
 * from the child elements. Unknown attributes and child elements are written to the Unity log and
 * skipped. A malformed number or an unknown enum name throws, which ends the whole read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Xml;
using UnityEngine;

internal class EnemyUnitsParser
{
	public static List<EnemyUnitDescriptor> Read(WorldTypes worldType)
	{
		// If nothing is found at the path, or the asset is not a TextAsset, textAsset is null and
		// the next line throws a NullReferenceException.
		TextAsset textAsset = Resources.Load(GetPathByWorld(worldType)) as TextAsset;
		StringReader stringReader = new StringReader(textAsset.text);
		string xml = stringReader.ReadToEnd();
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.LoadXml(xml);
		XmlNodeList unitsNodes = xmlDocument.GetElementsByTagName("units");
		List<EnemyUnitDescriptor> descriptors = new List<EnemyUnitDescriptor>();
		// Only the first "units" element is read. If the document has none, the indexer returns
		// null and the loop throws.
		foreach (XmlNode xmlNode in unitsNodes[0].ChildNodes)
		{
			// Only comment nodes are filtered out. Any other non-element child would reach
			// Enum.Parse with a name such as "#text" and throw.
			if (xmlNode.NodeType != XmlNodeType.Comment)
			{
				EnemyUnitDescriptor enemyUnitDescriptor = new EnemyUnitDescriptor();
				// Enum.Parse is case-sensitive here, so the element name must match an EnemyType
				// member name exactly, or an ArgumentException stops the read.
				EnemyType enemyType = (EnemyType)Enum.Parse(typeof(EnemyType), xmlNode.Name);
				enemyUnitDescriptor.type = enemyType;
				foreach (XmlAttribute xmlAttribute in xmlNode.Attributes)
				{
					string name = xmlAttribute.Name;
					// The nested switches act as one flat lookup on the attribute name. Attributes
					// that are absent leave the descriptor's field at its initial value.
					switch (name)
					{
					case "health":
						// Numbers are written with a dot, whatever the device's language.
						enemyUnitDescriptor.health = float.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture);
						break;
					default:
						switch (name)
						{
						case "icon_sprite_name":
							enemyUnitDescriptor.iconName = xmlAttribute.Value;
							break;
						default:
							switch (name)
							{
							case "money":
								enemyUnitDescriptor.money = float.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture);
								break;
							case "health_delta":{
                                // Expects two numbers separated by one space. For example, "1.5 3"
                                // gives {1.5, 3}. A single value throws IndexOutOfRangeException,
                                // extra values are ignored, and a double space yields an empty
                                // part that fails to parse.
                                string[] values = xmlAttribute.Value.Split(' ');
								enemyUnitDescriptor.healthDelta = new float[]
								{
									float.Parse(values[0], CultureInfo.InvariantCulture),
									float.Parse(values[1], CultureInfo.InvariantCulture)
								};
								break;
							}
							case "kind":
								enemyUnitDescriptor.kind = int.Parse(xmlAttribute.Value);
								break;
							case "self_radius":
								enemyUnitDescriptor.selfRadius = float.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture);
								break;
							case "bonus_chance":
								enemyUnitDescriptor.bonusChance = float.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture);
								break;
							case "shoot_period":
								enemyUnitDescriptor.shootPeriod = float.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture);
								break;
							case "speed":
								enemyUnitDescriptor.speed = float.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture);
								break;
							case "damage_to_base":
								enemyUnitDescriptor.damageToBase = float.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture);
								break;
							case "time_stop_before_shoot":
								enemyUnitDescriptor.timeStopBeforeShoot = float.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture);
								break;
							case "track_delta":
								enemyUnitDescriptor.trackDelta = float.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture);
								break;
							case "body_disapear_time":
								enemyUnitDescriptor.bodyDisapearTime = float.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture);
								break;
							case "body_disapear_alpha_time":
								enemyUnitDescriptor.bodyDisapearAlphaTime = float.Parse(xmlAttribute.Value, CultureInfo.InvariantCulture);
								break;
							default:
								Debug.Log(xmlAttribute.Name);
								break;
							}
							break;
						}
						break;
					}
				}
				// The unit's child elements: "base" is ignored, "cannons" may hold any number of
				// "cannon" elements, "troop_carrier" describes carried units, and anything else is
				// logged.
				foreach (XmlNode childNode in xmlNode.ChildNodes)
				{
					if (childNode.NodeType != XmlNodeType.Comment)
					{
						string childName = childNode.Name;
						switch (childName)
						{
						// The switch has only a default branch, so it behaves exactly like the
						// if/else chain inside it.
						default:
							if (childName == "base") break;
							
							if (childName == "cannons")
							{
								foreach (XmlNode cannonNode in childNode.ChildNodes)
								{
									if (cannonNode.NodeType != XmlNodeType.Comment)
									{
										// Non-cannon elements inside "cannons" are skipped without
										// a log entry, unlike unknown attributes.
										if (cannonNode.Name == "cannon")
										{
											EnemyCannonDescriptor enemyCannonDescriptor = new EnemyCannonDescriptor();
											foreach (XmlAttribute cannonAttribute in cannonNode.Attributes)
											{
												string name = cannonAttribute.Name;
												switch (name)
												{
												default:
													switch (name)
													{
													case "bullet_power":
														enemyCannonDescriptor.bulletPower = float.Parse(cannonAttribute.Value, CultureInfo.InvariantCulture);
														break;
													case "bullet_range":
														enemyCannonDescriptor.bulletRange = float.Parse(cannonAttribute.Value, CultureInfo.InvariantCulture);
														break;
													case "bullet_speed":
														enemyCannonDescriptor.bulletSpeed = float.Parse(cannonAttribute.Value, CultureInfo.InvariantCulture);
														break;
													default:
														Debug.Log(cannonAttribute.Name);
														break;
													}
													break;
												case "attack_radius":
													enemyCannonDescriptor.attackRadius = float.Parse(cannonAttribute.Value, CultureInfo.InvariantCulture);
													break;
												case "attack_speed":
													enemyCannonDescriptor.attackSpeed = float.Parse(cannonAttribute.Value, CultureInfo.InvariantCulture);
													break;
												case "rotation_speed":
													enemyCannonDescriptor.rotationSpeed = float.Parse(cannonAttribute.Value, CultureInfo.InvariantCulture);
													break;
												case "bullet_sprite_name":
													enemyCannonDescriptor.bulletName = cannonAttribute.Value;
													break;
												}
											}
											// Cannons are appended in document order, one
											// descriptor per "cannon" element.
											enemyUnitDescriptor.cannons.Add(enemyCannonDescriptor);
										}
									}
								}
							}
							else if (childName == "troop_carrier")
							{
								EnemyTroopCarrierDescriptor enemyTroopCarrierDescriptor = new EnemyTroopCarrierDescriptor();
								foreach (XmlAttribute carrierAttribute in childNode.Attributes)
								{
									string name = carrierAttribute.Name;
									switch (name)
									{
									case "contain_id":
										// The carried units' type is parsed by the same
										// case-sensitive EnemyType name rule as the unit elements.
										enemyTroopCarrierDescriptor.type = (EnemyType)Enum.Parse(typeof(EnemyType), carrierAttribute.Value);
										break;
									default:
										if (name == "count")
										{
											enemyTroopCarrierDescriptor.count = int.Parse(carrierAttribute.Value);
										}
										else if (name == "delta_time")
										{
											enemyTroopCarrierDescriptor.deltaTime = float.Parse(carrierAttribute.Value, CultureInfo.InvariantCulture);
										}
										else
										{
											Debug.Log(carrierAttribute.Name);
										}
										break;
									}
								}
								// If a unit has several "troop_carrier" elements, each one
								// overwrites the previous, so the last one wins.
								enemyUnitDescriptor.troopCarrier = enemyTroopCarrierDescriptor;
							}
							else
							{
								Debug.Log(childNode.Name);
							}
							break;
						}
					}
				}
				descriptors.Add(enemyUnitDescriptor);
			}
		}
		return descriptors;
	}

	/// <summary>
	/// worldType is not read, so every world resolves to "XML/Missions/units_world_01". The path
	/// has no extension, which is the form Resources.Load takes.
	/// </summary>
	private static string GetPathByWorld(WorldTypes worldType)
	{
		string text = "XML/Missions/";
		text += "units_world_01";
		return text;
	}

	/// <summary>
	/// Every other member is static, so an instance is not needed in order to read units.
	/// </summary>
	public EnemyUnitsParser()
	{
	}
}
