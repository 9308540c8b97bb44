
public partial class TranslationData
{
    /// <summary>
    /// Returns the translation with found true; for null input, no Dictionary or an unknown key, it
    /// returns the input with found false.
    /// </summary>
    public string Translate(string originalString, ref bool found)
    {
        string translated = null;
        found = originalString != null && Dictionary != null && Dictionary.TryGetValue(originalString, out translated);
        return found ? translated : originalString;
    }
}
