/*
 * Reads the magic definitions asset from Resources into a list of descriptors, one per levels
 * element of a supported kind. ReadBonuses walks every magic element, taking its id as a
 * BonusTypes name and its cooldown reset price. For each levels child it builds the descriptor
 * subclass for that type and lets it read its own settings from the levels node. Only afterwards
 * are the type and price set on the descriptor. Elements without an id are skipped, and an id that
 * is not a BonusTypes name makes Enum.Parse throw.
 */
using System;
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System.IO;

public class MagicXMLReader
{
    public static List<BaseMagicDescriptor> ReadBonuses()
    {
        TextAsset bindata = Resources.Load("XML/magic") as TextAsset;

        StringReader sreader = new StringReader(bindata.text);
        string xml = sreader.ReadToEnd();

        XmlDocument xdoc = new XmlDocument();
        xdoc.LoadXml(xml);

        XmlNodeList nodeList = xdoc.GetElementsByTagName("magic");

        List<BaseMagicDescriptor> descriptors = new List<BaseMagicDescriptor>();

        foreach (XmlNode node in nodeList)
        {
            BonusTypes type = BonusTypes.Repair;
            int price = 0;
            // correct records whether an id was seen. The Repair default of type is never used on
            // its own, because elements without an id are skipped below.
            bool correct = false;

            foreach (XmlAttribute attr in node.Attributes)
            {
                switch (attr.Name)
                {
                    case "id":
                        type = (BonusTypes)Enum.Parse(typeof(BonusTypes), attr.Value);
                        correct = true;
                        break;
                    case "cooldown_reset_price":
                        // A missing cooldown_reset_price leaves the price at 0.
                        price = int.Parse(attr.Value);
                        break;
                    // Unknown attributes log their value, not their name.
                    default: Debug.Log(attr.Value); break;
                }
            }

            if (!correct)
            {
                continue;
            }

            foreach (XmlNode childNode in node.ChildNodes)
            {
                switch (childNode.Name)
                {
                    // Each levels child yields one descriptor, so two levels children add two
                    // entries and none adds nothing.
                    case "levels":
                        switch (type)
                        {
                            case BonusTypes.Meteor:
                                MeteorMagicDescriptor meteorDescr = new MeteorMagicDescriptor();
                                // ReadXML runs before type and price are assigned, so these two
                                // fields always end up taken from the magic element's attributes.
                                meteorDescr.ReadXML(childNode);
                                meteorDescr.type = type;
                                meteorDescr.cooldown_reset_price = price;
                                descriptors.Add(meteorDescr);
                                break;

                            case BonusTypes.Freeze:
                                FreezeMagicDescriptor freezeDescr = new FreezeMagicDescriptor();
                                freezeDescr.ReadXML(childNode);
                                freezeDescr.type = type;
                                freezeDescr.cooldown_reset_price = price;
                                descriptors.Add(freezeDescr);
                                break;

                            case BonusTypes.Repair:
                                RepairingMagicDescriptor repairingDescr = new RepairingMagicDescriptor();
                                repairingDescr.ReadXML(childNode);
                                repairingDescr.type = type;
                                repairingDescr.cooldown_reset_price = price;
                                descriptors.Add(repairingDescr);
                                break;

                            case BonusTypes.Ressurection:
                                RessurectMagicDescriptor ressurectDescr = new RessurectMagicDescriptor();
                                ressurectDescr.ReadXML(childNode);
                                ressurectDescr.type = type;
                                ressurectDescr.cooldown_reset_price = price;
                                descriptors.Add(ressurectDescr);
                                break;

                            // BonusTypes values without a case here are logged and produce no
                            // descriptor.
                            default: Debug.Log(type.ToString()); break;
                        }
                        break;

                    default: Debug.Log(childNode.Name); break;
                }
            }
        }

        return descriptors;
    }
}
