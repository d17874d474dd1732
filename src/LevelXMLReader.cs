/*
 * Builds a WorldDescriptor for one world from XML text assets under Resources. Read loads the
 * world file chosen by GetPathByWorld. For every mission element in it, Read loads the mission
 * file named in its file_name attribute through GetPathByMission. Each mission element inside that
 * second file becomes one MissionDescriptor holding its attributes, background layout, paths,
 * waves and unlocked levels. Parse16 turns the hex pairs of enemy colours into channel values.
 * Decimal values are parsed with the invariant culture, and most unrecognised attribute and
 * element names are written to the Unity log and skipped.
 */
using System;
using UnityEngine;
using System.Globalization;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using System.Linq;
/// <summary>
/// добавил в путь до ресурсов XML/Missions/
/// добавил паут до ресурсов для гип текстур.
/// удалил расширение - .xml и .png
/// </summary>
internal class LevelXMLReader
{
    /// <summary>
    /// Failures surface as exceptions, not as a return value: a missing asset, malformed XML, an
    /// unknown enum name or an unparsable number stops the whole world load and nothing is
    /// returned. Missions are appended to d.missions in file order: first the order of the world
    /// file, then the order inside each mission file.
    /// </summary>
    public static WorldDescriptor Read(WorldTypes worldType)
    {
        // Resources.Load returns null when nothing exists at the path, so bindata.text then throws
        // NullReferenceException.
        TextAsset bindata = Resources.Load(GetPathByWorld(worldType)) as TextAsset;

        StringReader sreader = new StringReader(bindata.text);
        string xml = sreader.ReadToEnd();

        XmlDocument xdoc = new XmlDocument();
        // LoadXml throws XmlException on malformed text, which aborts the whole read.
        xdoc.LoadXml(xml);

        // GetElementsByTagName searches the whole tree, so every mission element at any depth of
        // the world file is taken as a pointer to a mission file.
        XmlNodeList nodeList = xdoc.GetElementsByTagName("mission");

        WorldDescriptor d = new WorldDescriptor();
        d.worldType = worldType;

        foreach (XmlNode node in nodeList)
        {
            TextAsset bindata2 = new TextAsset();
            foreach (XmlAttribute attr in node.Attributes)
            {
                switch (attr.Name)
                {
                    case "file_name":
                        // file_name is appended to XML/Missions/ unchanged, so it may name a file
                        // inside a sub folder.
                        bindata2 = Resources.Load(GetPathByMission(attr.Value)) as TextAsset;
                        break;
                }
            }

            StringReader sreader2 = new StringReader(bindata2.text);
            string xml2 = sreader2.ReadToEnd();

            XmlDocument xdoc2 = new XmlDocument();
            xdoc2.LoadXml(xml2);

            // A mission file may hold several mission elements, and each becomes its own
            // MissionDescriptor in the same world.
            XmlNodeList nodeList2 = xdoc2.GetElementsByTagName("mission");


            foreach (XmlNode node2 in nodeList2)
            {
                MissionDescriptor m = new MissionDescriptor();
                // Mission attributes are applied in document order, and each recognised one
                // overwrites its field.
                foreach (XmlAttribute attr in node2.Attributes)
                {
                    switch (attr.Name)
                    {
                        case "level_name":
                            m.missionName = attr.Value;
                            break;

                        case "lives":
                            // lives and money_start are parsed as integers with the current
                            // culture, while the decimal values use the invariant culture.
                            m.livesCount = int.Parse(attr.Value);
                            break;
						case "money_finish":
							// money_finish needs at least three values separated by single spaces,
							// and only the first three are used. For example, "10 20.5 30" gives
							// {10, 20.5, 30}. Two values throw IndexOutOfRangeException, and a
							// double space yields an empty item that fails to parse.
							string[] MoneyFinishSplit = attr.Value.Split(' ');
						m.moneyFinishAwards = new float[3];
						
						for(int i = 0; i < 3 ; i++)
							m.moneyFinishAwards[i] = float.Parse(MoneyFinishSplit[i], CultureInfo.InvariantCulture);
						
							break;
						case "money_start":
							m.moneyStart = int.Parse(attr.Value);
							break;
						case "finishing_level":
							// Only the exact integer 1 marks a finishing level; 0, 2 or -1 all
							// give false, and a non-integer throws.
							if(int.Parse(attr.Value) == 1)
								m.finishingLevel = true;
							else
								m.finishingLevel = false;
							break;
						default :
							Debug.Log(attr.Name);
							break;
                    }
                }

                // Child elements are dispatched by name. The background, waves and opening_levels
                // elements fill separate fields, so the order in which they appear does not
                // matter.
                foreach (XmlNode node3 in node2)
                {
                    switch (node3.Name)
                    {
                        case "background":
                            //ищем бэкграунды
                            XmlNode backNodes = node3;
                            // The outer background element carries mission-wide settings: the
                            // exploding box position and the mask file.
                            foreach (XmlAttribute attr in backNodes.Attributes)
                            {
                                switch (attr.Name)
                                {
                                    case "box_exploding_pos":
                                        // The position is "x y" with one space. For example,
                                        // "120.5 -40" becomes Vector2(120.5, -40); values after
                                        // the second are ignored, and a missing second value
                                        // throws.
                                        string[] spl = attr.Value.Split(' ');
                                        m.boxExplPos = new Vector2(float.Parse(spl[0], CultureInfo.InvariantCulture), float.Parse(spl[1], CultureInfo.InvariantCulture));
                                        break;

                                    case "mask":
                                        // Sub folders after game/worlds/ are kept. For example,
                                        // "game/worlds/w1/a.mask" becomes
                                        // "XML/Missions/Masks/w1/a".
                                        m.maskFile = "XML/Missions/Masks/" + attr.Value.Replace("game/worlds/", string.Empty).Replace(".mask", string.Empty);
                                        break;

                                    default:
                                        Debug.Log(attr.Name);
                                        break;
                                }
                            }

                            //тут лежат ноды фона
                            foreach (XmlNode node4 in backNodes.ChildNodes)
                            {
                                // Each inner child of background is dispatched by element name.
                                // Unknown names, including comment nodes, reach the silent default
                                // at the end and are not logged.
                                switch (node4.Name)
                                {
                                    case "background":
                                        foreach (XmlAttribute attr in node4.Attributes)
                                        {
                                            switch (attr.Name)
                                            {
                                                case "texture":
                                                    m.backSpriteName = attr.Value.Replace("game/worlds/", string.Empty).Replace(".png", string.Empty);
                                                    // The collection name is the first eleven characters
                                                    // of the stripped texture path, with every lowercase
                                                    // w made uppercase. For example,
                                                    // "game/worlds/world_02_bg.png" gives sprite
                                                    // "world_02_bg" and collection "World_02_bg". A
                                                    // stripped path shorter than eleven characters
                                                    // throws ArgumentOutOfRangeException.
                                                    m.spriteCollectionName = m.backSpriteName.Substring(0, 11);
                                                	m.spriteCollectionName = m.spriteCollectionName.Replace("w", "W");
                                                    break;

                                                case "map_prefab":
                                                    m.mapPrefabName = attr.Value;
                                                    break;

                                                // These attributes are accepted without being
                                                // stored, which keeps them out of the log.
                                                case "use_filter":
                                                case "rect":
                                                    break;

                                                default:
                                                    Debug.Log(attr.Name);
                                                    break;
                                            }
                                        }
                                        break;

                                    case "base":
                                        // A child becomes a background object only when its
                                        // element name equals a LevelObjectType member exactly,
                                        // including case. Anything else, comments included, is
                                        // skipped.
                                        foreach (XmlNode node5 in node4.ChildNodes)
                                        {
                                            string[] enums = Enum.GetNames(typeof(LevelObjectType));
                                            if (!enums.Contains(node5.Name))
                                                continue;

                                            object tempType = Enum.Parse(typeof(LevelObjectType), node5.Name);
                                            if (tempType == null)
                                            {
                                                Debug.Log(node5.Name);
                                                continue;
                                            }

                                            LevelBackObject lob = new LevelBackObject();
                                            lob.type = (LevelObjectType)tempType;
                                            // Each such child must have texture and position
                                            // attributes. A missing attribute makes the name
                                            // indexer return null, and the Value access then
                                            // throws.
                                            lob.spriteName = node5.Attributes["texture"].Value.Replace("game/worlds/", string.Empty).Replace(".png", string.Empty);

                                            string[] positionSplited = node5.Attributes["position"].Value.Split(' ');
                                            lob.pos = new Vector2(float.Parse(positionSplited[0], CultureInfo.InvariantCulture), float.Parse(positionSplited[1], CultureInfo.InvariantCulture));

                                            // Base elements and object elements share
                                            // m.levelObjects, in the order their elements appear.
                                            m.levelObjects.Add(lob);
                                        }
                                        break;

                                    case "extra_tower_places":
                                        foreach (XmlNode node5 in node4.ChildNodes)
                                        {
                                            string[] positionSplited = node5.Attributes["position"].Value.Split(' ');
                                            m.extraTowerPlaces.Add(new Vector2(float.Parse(positionSplited[0], CultureInfo.InvariantCulture), float.Parse(positionSplited[1], CultureInfo.InvariantCulture)));
                                        }
                                        break;

                                    case "objects":
                                        // counter pairs the n-th object element with the n-th
                                        // child of the sibling objectslist, which supplies its
                                        // texture. Only object elements advance counter, so other
                                        // nodes among them do not shift the pairing.
                                        int counter = 0;
                                        foreach (XmlNode node5 in node4.ChildNodes)
                                        {
                                            switch (node5.Name)
                                            {
                                                case "object":

                                                    LevelBackObject lob = new LevelBackObject();
                                                    foreach (XmlAttribute attr in node5.Attributes)
                                                    {
                                                        switch (attr.Name)
                                                        {
                                                            case "position":
                                                                string[] positionSplited = attr.Value.Split(' ');
                                                                lob.pos = new Vector2(float.Parse(positionSplited[0], CultureInfo.InvariantCulture), float.Parse(positionSplited[1], CultureInfo.InvariantCulture));
                                                                break;

                                                            case "id":
                                                                // Only id "0" gives Objects0, and any other id, such
                                                                // as "1" or "5", gives Objects1. An object without
                                                                // an id keeps the type's default value.
                                                                lob.type = attr.Value == "0" ? LevelObjectType.Objects0 : LevelObjectType.Objects1;
                                                                break;

                                                            default:
                                                                Debug.Log(attr.Name);
                                                                break;
                                                        }
                                                    }

                                                    // The lookup climbs to the enclosing background
                                                    // element and takes its first objectslist child; if
                                                    // there is none, First throws
                                                    // InvalidOperationException. If the list has fewer
                                                    // entries than there are object elements,
                                                    // ChildNodes[counter] is null and reading its
                                                    // Attributes throws.
                                                    foreach (XmlAttribute attr in node4.ParentNode.ChildNodes.OfType<XmlNode>().First(a => a.Name == "objectslist").ChildNodes[counter].Attributes)
                                                    {
                                                        switch (attr.Name)
                                                        {
                                                            case "texture":
                                                                lob.spriteName = attr.Value.Replace("game/worlds/", string.Empty).Replace(".png", string.Empty);
                                                                break;

                                                            case "fps":
                                                            case "frames":
                                                            case "use_filter":
                                                            case "rect":
                                                                break;

                                                            default:
                                                                Debug.Log(attr.Name);
                                                                break;
                                                        }
                                                    }
                                                    counter++;

                                                    m.levelObjects.Add(lob);
                                                    break;

                                                default:
                                                    Debug.Log(node5.Name);
                                                    break;
                                            }
                                        }
                                        break;

                                    // objectslist is read only through the lookup above, so here
                                    // it needs no handling of its own.
                                    case "objectslist":
                                        break;

                                    case "pathes":
                                        foreach (XmlNode node5 in node4.ChildNodes)
                                        {
                                            // Each path element needs an integer id and point
                                            // children with "x y" values. The points keep file
                                            // order in curVectors, which is passed to
                                            // BSpline.AddPointsToEnds and then stored in the
                                            // WavePath with that id.
                                            int curId = int.Parse(node5.Attributes["id"].Value);
                                            List<Vector2> curVectors = new List<Vector2>();

                                            foreach (XmlNode node6 in node5.ChildNodes)
                                            {
                                                string[] vectorSplited = node6.Attributes["point"].Value.Split(' ');

                                                curVectors.Add(new Vector2(float.Parse(vectorSplited[0], CultureInfo.InvariantCulture), float.Parse(vectorSplited[1], CultureInfo.InvariantCulture)));
                                            }

                                            BSpline.AddPointsToEnds(curVectors);
                                            m.pathes.Add(new WavePath(curId, curVectors));
                                        }
                                        break;

                                    default: break;
                                }
                            }

                            break;

                        case "waves":
                            XmlNode wavesNode = node3;
                            // Each child of waves becomes one Wave, which is added to m.waves
                            // after all its sub waves are read. While a wave is parsed,
                            // m.waves.Count is therefore the zero-based index of that wave.
                            foreach (XmlNode waveNode in wavesNode.ChildNodes)
                            {
                                Wave wave = new Wave();
                                foreach (XmlNode curWavesNode in waveNode.ChildNodes)
                                {
                                    switch (curWavesNode.Name)
                                    {
                                        case "enemies":
                                            foreach (XmlNode enemyDescrNode in curWavesNode.ChildNodes)
                                            {
                                                SubWave subWave = new SubWave();
                                                // Comment nodes are dropped before any attribute is
                                                // read, so they add no empty sub wave.
                                                if (enemyDescrNode.NodeType == XmlNodeType.Comment)
                                                    continue;
                                                foreach (XmlAttribute attr in enemyDescrNode.Attributes)
                                                {
                                                    switch (attr.Name)
                                                    {
                                                        // Attributes are read in document order, and random
                                                        // gates several of them. Once random is above zero,
                                                        // count, delta_time, enemy_id, factor_health, money
                                                        // and path_id are ignored, but only when they come
                                                        // after random; values read before it stay set.
                                                        // InitRandom gets the current wave index, for
                                                        // example 2 for the third wave.
                                                        case "random":
                                                            subWave.random = int.Parse(attr.Value);
                                                            if (subWave.random > 0)
	                                                            subWave.InitRandom(m.waves.Count);
                                                            break;

                                                        case "count":
                                                            if (subWave.random <= 0)
	                                                            subWave.count = int.Parse(attr.Value);
                                                            break;

                                                        case "delta_time":
                                                            if (subWave.random <= 0)
	                                                            subWave.deltaTime = float.Parse(attr.Value.Replace("z", string.Empty).Replace(",", "."), CultureInfo.InvariantCulture);
                                                            break;

                                                        case "enemy_id":
                                                            if (subWave.random <= 0)
	                                                            subWave.type = (EnemyType)Enum.Parse(typeof(EnemyType), attr.Value);
                                                            break;

                                                        case "carry_probability":
                                                            subWave.carry_probability = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                                                            break;

                                                        case "factor_health":
                                                            if (subWave.random <= 0)
	                                                            subWave.factorHealth = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                                                            break;

                                                        case "factor_hit_power":
                                                            subWave.factorHitPower = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                                                            break;

                                                        case "factor_speed_attack":
                                                            subWave.factorSpeedAttack = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                                                            break;

                                                        case "factor_speed_move":
                                                            subWave.factorSpeedMove = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                                                            break;

                                                        case "money":
                                                            if (subWave.random <= 0)
	                                                            subWave.factorMoney = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                                                            break;

                                                        case "path_id":
                                                            if (subWave.random <= 0)
	                                                            subWave.pathId = int.Parse(attr.Value);
                                                            break;

                                                        case "start_time":
                                                            subWave.startTime = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                                                            break;

                                                        case "boss":
                                                            // Any non-zero number marks a boss, for example "1"
                                                            // or "0.5"; "0" or "0.0" does not.
                                                            subWave.boss = float.Parse(attr.Value, CultureInfo.InvariantCulture) != 0;
                                                            break;

                                                        case "color":
                                                            // color needs at least eight hex digits, read from
                                                            // the left as four two-digit pairs. For example,
                                                            // "FF8000C0" gives 255, 128, 0 and 192. A shorter
                                                            // string throws ArgumentOutOfRangeException.
                                                            int r = Parse16(attr.Value.Substring(0, 2));
                                                            int g = Parse16(attr.Value.Substring(2, 2));
                                                            int b = Parse16(attr.Value.Substring(4, 2));
                                                            int a = Parse16(attr.Value.Substring(6, 2));
                                                            // The pairs go into the constructor rotated: the
                                                            // first pair ends up as alpha. Each channel is
                                                            // scaled from 0..255 to the 0..1 range.
                                                            subWave.color = new Color(g / 255f, b / 255f, a / 255f, r / 255f);
                                                            break;

                                                        default:
                                                            Debug.Log(attr.Name);
                                                            break;
                                                    }
                                                }
                                                // Sub waves keep their file order within the wave.
                                                wave.subWaves.Add(subWave);
                                            }
                                            break;

                                        default:
                                            Debug.Log(curWavesNode.Name);
                                            break;
                                    }
                                }
                                m.waves.Add(wave);
                            }
                            break;

                        case "opening_levels":
                            XmlNode levelNode = node3;
                            // The array is sized by all child nodes, comments included, but only
                            // level attributes fill it in order. Slots beyond the last level read
                            // stay 0.
                            m.openedLevels = new int[levelNode.ChildNodes.Count];
                            int numb = 0;
                            foreach (XmlNode childNode in levelNode)
                            {
                                if (childNode is XmlComment)
                                    continue;
                                foreach (XmlAttribute attr in childNode.Attributes)
                                {
                                    switch (attr.Name)
                                    {
                                        case "level":
                                            // numb counts level attributes, not child nodes, so
                                            // skipped comments leave no gap among the filled
                                            // slots.
                                            m.openedLevels[numb] = int.Parse(attr.Value);
                                            numb++;
                                            break;
                                        default:
                                            Debug.Log(attr.Name + "Jonas Test");
                                            break;
                                    }
                                }
                            }
                            break;

                        default:
                            Debug.Log(node3.Name);
                            break;
                    }
                }

                d.missions.Add(m);
            }
        }

        return d;
    }

    /// <summary>
    /// Parses a hexadecimal string of any length. Before each digit is added, the result is
    /// multiplied by 16. For example, "7f" gives 7 * 16 + 15 = 127. A character that is neither a
    /// decimal digit nor a to f (either case) adds 0, and an empty string gives 0.
    /// </summary>
    static int Parse16(string s)
    {
        int result = 0;
        for (int i = 0; i < s.Length; i++)
        {
            result *= 16;
            // 48 to 57 are the character codes of '0' to '9'.
            if (s[i] >= 48 && s[i] <= 57)
            {
                result += int.Parse(s.Substring(i, 1));
            }
            else
            {
                switch (s[i])
                {
                    case 'A':
                    case 'a': result += 10; break;

                    case 'B':
                    case 'b': result += 11; break;

                    case 'C':
                    case 'c': result += 12; break;

                    case 'D':
                    case 'd': result += 13; break;

                    case 'E':
                    case 'e': result += 14; break;

                    case 'F':
                    case 'f': result += 15; break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// The mission name is used as given, so any sub folder in it stays part of the resource path.
    /// </summary>
    static string GetPathByMission(string _missionPath)
    {
        string path = "XML/Missions/";
        path += _missionPath;
        return path;
    }

    /// <summary>
    /// Maps each world type to its asset under XML/Missions/, and the numbering is not contiguous.
    /// Any type without a case returns the bare folder path, for which Read finds no TextAsset.
    /// </summary>
    static string GetPathByWorld(WorldTypes worldType)
    {
        string path = "XML/Missions/";
        switch (worldType)
        {
            case WorldTypes.FirstBlood:
                path += "world_01";
                break;

            case WorldTypes.HardWinter:
                path += "world_02";
                break;

            case WorldTypes.DieHard:
                path += "world_03";
                break;

            case WorldTypes.Tournament:
                path += "world_06";
                break;

		case WorldTypes.NewTide:
			path += "world_08";
			break;
        }
        return path;
    }
}
