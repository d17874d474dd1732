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
		// Loads a text asset by path relative to a Resources folder, without an extension; the
		// whole file is parsed before any unit is built.
		TextAsset textAsset = Resources.Load(EnemyUnitsParser.GetPathByWorld(worldType)) as TextAsset;
		StringReader stringReader = new StringReader(textAsset.text);
		string xml = stringReader.ReadToEnd();
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.LoadXml(xml);
		XmlNodeList elementsByTagName = xmlDocument.GetElementsByTagName("units");
		List<EnemyUnitDescriptor> list = new List<EnemyUnitDescriptor>();
		// The file must contain a units element. Only the first one is read, and each non-comment
		// child becomes one descriptor, kept in document order.
		foreach (XmlNode xmlNode in elementsByTagName[0].ChildNodes)
		{
			if (xmlNode.NodeType != XmlNodeType.Comment)
			{
				EnemyUnitDescriptor enemyUnitDescriptor = new EnemyUnitDescriptor();
				// The element name must exactly match an EnemyType member name, or Enum.Parse
				// throws and the whole read fails.
				EnemyType enemyType = (EnemyType)((int)Enum.Parse(typeof(EnemyType), xmlNode.Name));
				enemyUnitDescriptor.type = enemyType;
				foreach (XmlAttribute xmlAttribute in xmlNode.Attributes)
				{
					string name = xmlAttribute.Name;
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
                                // Needs at least two space-separated numbers, e.g. "5 10" gives
                                // {5, 10}. Extra values are ignored, and fewer throws.
                                string[] array = xmlAttribute.Value.Split(' ');
								enemyUnitDescriptor.healthDelta = new float[]
								{
									float.Parse(array[0], CultureInfo.InvariantCulture),
									float.Parse(array[1], CultureInfo.InvariantCulture)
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
								// Unknown attributes only log their name, so a misspelt stat
								// leaves its field at its default.
								Debug.Log(xmlAttribute.Name);
								break;
							}
							break;
						}
						break;
					}
				}
				foreach (XmlNode xmlNode2 in xmlNode.ChildNodes)
				{
					if (xmlNode2.NodeType != XmlNodeType.Comment)
					{
						string name2 = xmlNode2.Name;
						switch (name2)
						{
						default:
							// A base child is skipped silently, while other unknown children are
							// logged.
							if (name2 == "base") break;
							
							if (name2 == "cannons")
							{
								foreach (XmlNode xmlNode3 in xmlNode2.ChildNodes)
								{
									if (xmlNode3.NodeType != XmlNodeType.Comment)
									{
										// Non-cannon children of cannons are ignored without a log
										// entry.
										if (xmlNode3.Name == "cannon")
										{
											EnemyCannonDescriptor enemyCannonDescriptor = new EnemyCannonDescriptor();
											foreach (XmlAttribute xmlAttribute2 in xmlNode3.Attributes)
											{
												string name = xmlAttribute2.Name;
												switch (name)
												{
												default:
													switch (name)
													{
													case "bullet_power":
														enemyCannonDescriptor.bulletPower = float.Parse(xmlAttribute2.Value, CultureInfo.InvariantCulture);
														break;
													case "bullet_range":
														enemyCannonDescriptor.bulletRange = float.Parse(xmlAttribute2.Value, CultureInfo.InvariantCulture);
														break;
													case "bullet_speed":
														enemyCannonDescriptor.bulletSpeed = float.Parse(xmlAttribute2.Value, CultureInfo.InvariantCulture);
														break;
													default:
														Debug.Log(xmlAttribute2.Name);
														break;
													}
													break;
												case "attack_radius":
													enemyCannonDescriptor.attackRadius = float.Parse(xmlAttribute2.Value, CultureInfo.InvariantCulture);
													break;
												case "attack_speed":
													enemyCannonDescriptor.attackSpeed = float.Parse(xmlAttribute2.Value, CultureInfo.InvariantCulture);
													break;
												case "rotation_speed":
													enemyCannonDescriptor.rotationSpeed = float.Parse(xmlAttribute2.Value, CultureInfo.InvariantCulture);
													break;
												case "bullet_sprite_name":
													enemyCannonDescriptor.bulletName = xmlAttribute2.Value;
													break;
												}
											}
											enemyUnitDescriptor.cannons.Add(enemyCannonDescriptor);
										}
									}
								}
							}
							else if (name2 == "troop_carrier")
							{
								EnemyTroopCarrierDescriptor enemyTroopCarrierDescriptor = new EnemyTroopCarrierDescriptor();
								foreach (XmlAttribute xmlAttribute3 in xmlNode2.Attributes)
								{
									string name = xmlAttribute3.Name;
									switch (name)
									{
									case "contain_id":
										// contain_id must also name an EnemyType member.
										enemyTroopCarrierDescriptor.type = (EnemyType)((int)Enum.Parse(typeof(EnemyType), xmlAttribute3.Value));
										break;
									default:
										if (name == "count")
										{
											enemyTroopCarrierDescriptor.count = int.Parse(xmlAttribute3.Value);
										}
										else if (name == "delta_time")
										{
											enemyTroopCarrierDescriptor.deltaTime = float.Parse(xmlAttribute3.Value, CultureInfo.InvariantCulture);
										}
										else
										{
											Debug.Log(xmlAttribute3.Name);
										}
										break;
									}
								}
								// If a unit has several troop_carrier elements, the last one wins.
								enemyUnitDescriptor.troopCarrier = enemyTroopCarrierDescriptor;
							}
							else
							{
								Debug.Log(xmlNode2.Name);
							}
							break;
						}
					}
				}
				list.Add(enemyUnitDescriptor);
			}
		}
		return list;
	}

	/// <summary>
	/// Ignores worldType, so every world resolves to the same units_world_01 file.
	/// </summary>
	private static string GetPathByWorld(WorldTypes worldType)
	{
		string text = "XML/Missions/";
		text += "units_world_01";
		return text;
	}

	public EnemyUnitsParser()
	{
	}
}
