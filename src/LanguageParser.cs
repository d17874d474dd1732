/*
 * Builds the string table from the XML resource. Each "s" element pairs its "text" child with the
 * child named after the chosen language, and falls back to the text itself when that child is
 * missing. CurrentTranslition reduces the configured or device language to English or Russian.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Common;
using UnityEngine;

internal class LanguageParser
{
    public static void Read(List<StringElement> strings)
    {
        // The tag is the enum name, for example "Russian", so the XML translation elements must
        // use exactly those names.
        var lang = CurrentTranslition().ToString();
        Debug.Log("current language tag: " + lang);
        var filestring = Resources.Load("XML/stringsNorm") as TextAsset;

        var stringReader = new StringReader(filestring.text);
        var s = stringReader.ReadToEnd();
        var dom = new XmlDocument();
        dom.LoadXml(s);
        var nodes = dom.GetElementsByTagName("s");
        foreach (XmlNode sInfo in nodes)
        {
            var noTranslation = true;
            var element = new StringElement();
            // If several children match, the later one overwrites the earlier.
            foreach (XmlNode info in sInfo.ChildNodes)
            {
                if (info.Name == "text")
                {
                    element.text = info.InnerText;
                }
                else if (info.Name == lang)
                {
                    noTranslation = false;
                    element.translation = info.InnerText;
                }
            }

            // An entry with no matching language child gets its source text as the translation,
            // and a warning is logged.
            if (noTranslation)
            {
                element.translation = element.text;
                Debug.LogWarning("text: " + element.text + " not translated");
            }
            strings.Add(element);
        }

    }

    public static SystemLanguage CurrentTranslition()
    {
        // A CurrentLanguage of Unknown in BuildVersions means the device language is used instead.
        SystemLanguage initLanguage = SingletonMonoBehaviour<BuildVersions>.Instance.CurrentLanguage == SystemLanguage.Unknown
            ? Application.systemLanguage
            : SingletonMonoBehaviour<BuildVersions>.Instance.CurrentLanguage;
        // Only two results are possible. Belarusian maps to Russian, and every other language,
        // English included, ends up as English.
        switch (initLanguage)
        {
            case SystemLanguage.English:
                return initLanguage;
            case SystemLanguage.Belarusian:
            case SystemLanguage.Russian:
                return SystemLanguage.Russian;
            default:
                return SystemLanguage.English;
        }
    }
}
