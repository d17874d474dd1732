/*
 * Loads particle effect descriptors from the XML/particles text resource into a name-keyed
 * dictionary and registers itself with GameService. This happens only when GameService has no
 * effect manager yet. PlayEffect looks up a descriptor by name, loads the prefab named by its file
 * path from Resources, and instantiates it at either the descriptor's stored position or a given
 * one. Both public overloads return null for an unknown name, and the shared private overload
 * returns null for a resource that cannot be loaded.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using UnityEngine;

internal class EffectManager: BaseBehaviour
{
    private Dictionary<string, EffectDescriptor> effects = new Dictionary<string, EffectDescriptor>();

    private void Awake()
    {
        if (GameService.instance.effectManager == null)
        {
            ReadXML();
            
            GameService.instance.effectManager = this;
        }
    }

    public GameObject PlayEffect(string _name)
    {
        EffectDescriptor ed;
        effects.TryGetValue(_name, out ed);

        if (ed != null)
        {
            // The default placement takes x and y from the descriptor and fixes z at -5.
            Vector3 pos = new Vector3(ed.position.x, ed.position.y, -5);
            return PlayEffect(ed, pos);
        }

        return null;
    }

    public GameObject PlayEffect(string _name, Vector3 pos)
    {
        EffectDescriptor ed;
        effects.TryGetValue(_name, out ed);

        if (ed != null)
        {
            return PlayEffect(ed, pos);
        }

        return null;
    }

    private GameObject PlayEffect(EffectDescriptor ed, Vector3 pos)
    {
        Object o = Resources.Load(ed.file);
        
        if (o != null)
        {
            GameObject go = Instantiate(o) as GameObject;

            go.transform.position = pos;

            return go;
        }

        return null;
    }

    private void ReadXML()
    {
        TextAsset ta = Resources.Load("XML/particles") as TextAsset;
        StringReader sr = new StringReader(ta.text);

        string xml = sr.ReadToEnd();
        XmlDocument xmlDocument = new XmlDocument();
        // With no resolver set, external references in the XML are not fetched.
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(xml);

        XmlNodeList xmlNodeList = xmlDocument.GetElementsByTagName("particle");

        foreach (XmlNode node in xmlNodeList)
        {
            EffectDescriptor ed = new EffectDescriptor();

            foreach (XmlAttribute attr in node.Attributes)
            {
                switch (attr.Name)
                {
                    case "filename":
                        // Stripping the extension turns, for example, "fx/spark.pyro" into
                        // "fx/spark", the form Resources.Load is later given.
                        ed.file = attr.Value.Replace(".pyro", string.Empty);
                        break;

                    case "name":
                        ed.name = attr.Value;
                        break;

                    case "position":
                    case "offset":
                        string[] arr = attr.Value.Split(' ');
                        // Both attribute names fill the same position from two space-separated
                        // invariant-culture floats, shifted by -480 and -320; "500 300" becomes
                        // (20, -20).
                        ed.position = new Vector2(-480 + float.Parse(arr[0], CultureInfo.InvariantCulture), -320 + float.Parse(arr[1], CultureInfo.InvariantCulture));
                        break;

                    case "loop":
                        // Only the exact value "-1" changes loop; any other value leaves the
                        // descriptor's own value.
                        if (attr.Value == "-1")
                        {
                            ed.loop = false;
                        }
                        break;

                    case "period":
                        ed.period = float.Parse(attr.Value, CultureInfo.InvariantCulture);
                        break;

                    // For this flag and without_acceleration, the attribute's presence alone sets
                    // it true, whatever its value.
                    case "random":
                        ed.random = true;
                        break;

                    case "without_acceleration":
                        ed.withoutAcceleration = true;
                        break;
                }
            }

            // Dictionary.Add throws on a repeated name, and on a particle with no name attribute,
            // since the key is then null.
            effects.Add(ed.name, ed);
        }
    }
}
