
public partial class TranslationData
{
    /// <summary>
    /// Looks the string up in the pack's Dictionary; found tells whether it was there. An unknown
    /// string comes back as it is.
    /// </summary>
    public string Translate(string originalString, ref bool found)
    {
        string translated = null;
        found = originalString != null && Dictionary != null && Dictionary.TryGetValue(originalString, out translated);
        return found ? translated : originalString;
    }
}
