/*
 * Reads survival-mode parameters from the XML/survival_mode_params asset into a new TournData.
 * Only the first endless_mode_params element is used, and each of its children is matched by
 * element name; other names are ignored. Elements are applied in document order. A repeated scalar
 * element overwrites the earlier value, while unit entries are appended and a repeated wave id
 * overwrites its slot.
 */
using System;
using System.IO;
using System.Globalization;
using System.Xml;
using UnityEngine;
using TowerWars.Enums;

namespace TowerWars
{
    class TournXMLReader
    {
        public static TournData Read()
        {
            var data = new TournData();

            var textAsset = Resources.Load("XML/survival_mode_params") as TextAsset;
            TextReader reader = new StringReader(textAsset.text);
            var xml = reader.ReadToEnd();

            var xmldoc = new XmlDocument();
            xmldoc.LoadXml(xml);

            XmlNodeList nodeList = xmldoc.GetElementsByTagName("endless_mode_params");

            foreach(XmlNode node in nodeList[0].ChildNodes)
            {
                switch (node.Name)
                {
                    case "enemy_count":
                        // The value comes from the element's first attribute, whatever its name,
                        // and an element with no attributes throws.
                        data.enemyCountDelta = int.Parse(node.Attributes[0].InnerText);
                        break;
                    case "enemy_frequece":
                        data.enemyFrequeceMultiplier = float.Parse(node.Attributes[0].InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "enemy_health":
                        data.enemyHealthDelta = float.Parse(node.Attributes[0].InnerText, CultureInfo.InvariantCulture);
                        break;
                    case "units_params":
                        // Each child of units_params adds one UnitParam; attributes not listed
                        // leave their field at the default.
                        foreach (XmlNode unitNode in node.ChildNodes)
                        {
                            var unit = new TournData.UnitParam();
                            foreach (XmlAttribute attr in unitNode.Attributes)
                            {
                                switch (attr.Name)
                                {
                                    case "enemy_id":
                                        unit.type = (EnemyType)Enum.Parse(typeof(EnemyType), attr.InnerText);
                                        break;
                                    case "delta_time":
                                        unit.deltaTime = float.Parse(attr.InnerText, CultureInfo.InvariantCulture);
                                        break;
                                    case "count":
                                        unit.count = int.Parse(attr.InnerText);
                                        break;
                                    case "factor_health":
                                        unit.factorHealth = float.Parse(attr.InnerText, CultureInfo.InvariantCulture);
                                        break;
                                }
                            }
                            data.unitParams.Add(unit);
                        }
                        break;
                    case "waves_params":
                        foreach(XmlNode waveNode in node)
                        {
                            // Defaults used when an attribute is missing: a health factor of 1 and
                            // wave id 0, so a wave with no id writes slot 0.
                            float factorHealth = 1;
                            int waveId = 0;
                            foreach(XmlAttribute waveAttr in waveNode.Attributes)
                            {
                                switch(waveAttr.Name)
                                {
                                    case "id":
                                        waveId = int.Parse(waveAttr.Value);
                                        break;
                                    case "factor_health":
                                        factorHealth = float.Parse(waveAttr.Value, CultureInfo.InvariantCulture);
                                        break;
                                }
                            }

                            // Ids must lie between 0 and 101, or IndexOutOfRangeException is
                            // thrown. Example: id 5 with factor_health 1.5 sets
                            // waveFactorHealth[5] to 1.5.
                            data.waveFactorHealth[waveId] = factorHealth;
                        }
                        break;
                }
            }

            return data;
        }
    }
}
