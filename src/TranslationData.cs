/*
 * Holds a version number, a language and a string dictionary, and the one-argument Translate
 * delegates to a ref-flag overload.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public partial class TranslationData
{
    public int Version;
    public Language CurrentLanguage;
    public Dictionary<string, string> Dictionary;

    public string Translate(string originalString)
    {
        // The overload may set this flag, but this caller discards it.
        bool found = false;
        return Translate(originalString, ref found);
    }
}
