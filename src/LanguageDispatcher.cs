/*
 * Lazily created singleton holding translation pairs filled by LanguageParser.Read; it returns a
 * tag's translation, or the tag itself with a warning when nothing matches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;


class LanguageDispatcher {
    private static LanguageDispatcher _instance;

    public LanguageDispatcher() {
        LanguageParser.Read(strings);
    }

    public static  LanguageDispatcher instance {
        get {
            if (_instance == null) {
                _instance = new LanguageDispatcher();
            }
            return _instance;
        }
    }

    public string GetString(string tag) {
        StringElement result = strings.AsEnumerable().FirstOrDefault(a => {
            // Line breaks are stored as the two characters /n, so the tag is encoded before
            // comparison and the translation decoded after; the first match wins.
            return a.text == tag.Replace("\n", "/n");
        });

        if (result == null)
        {
            Debug.LogWarning("can't find translation of " + tag);
            return tag;
        }
        else
            return result.translation.Replace("/n", "\n");
    }

    List<StringElement> strings = new List<StringElement>();
}
