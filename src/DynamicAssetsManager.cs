/*
 * Loads what the game needs from the server before play: first the language pack for the saved
 * preferred language, then every asset bundle the server lists, kept as raw bytes in Bundles under
 * each bundle's Type. Start runs these in order and sets IsLoadingComplete after the last bundle,
 * while CurrentWWW, CurrentWWWIdx and TotalBundles show progress. Language pulls can also be
 * started later, and a pull that a newer one has overtaken discards its download. LoadSkill
 * separately builds skill assets from JSON files on disk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class DynamicAssetsManager : SolvaraService<DynamicAssetsManager>
{
    // Language pack php files, relative to the server's base address.
    public static string ArabicPHPFilePath = "language_ar.php";
    public static string ChineseSimplifiedPHPFilePath = "language_zhs.php";
    public static string ChineseTraditionalPHPFilePath = "language_zht.php";
    public static string VietPHPFilePath = "language_vi.php";
    public static string ThaiPHPFilePath = "language_th.php";

    public bool IsLanguageLoadingComplete;
    public bool IsLoadingComplete;

    // The download in progress, for the loading text.
    public WWW CurrentWWW;
    public string CurrentLoadingBundleType;
    public int CurrentWWWIdx;
    public int TotalBundles;

    public Dictionary<string, byte[]> Bundles = new Dictionary<string, byte[]>();

    /// <summary>
    /// Numbers each PullLanguagePack call; a running pull compares its own number with this to
    /// learn whether a newer one has started.
    /// </summary>
    int _languagePulls;

    class BundleInfo
    {
        public string Type;
        public string File;
    }

    IEnumerator Start()
    {
        PullLanguagePack(false);
        while (!IsLanguageLoadingComplete)
            yield return null;

        List<BundleInfo> bundles = null;
        WWWUtility.FetchFromServer("assetBundles.php", new Dictionary<string, string>(), json => bundles = JsonConvert.DeserializeObject<List<BundleInfo>>(json));
        while (bundles == null)
            yield return null;

        TotalBundles = bundles.Count;
        // CurrentWWWIdx doubles as the loop counter so the loading text can show it against
        // TotalBundles; an empty list goes straight to completion.
        for (CurrentWWWIdx = 0; CurrentWWWIdx < bundles.Count; CurrentWWWIdx++)
        {
            CurrentLoadingBundleType = bundles[CurrentWWWIdx].Type;
            WWW www = null;
            yield return WWWUtility.GetFromServer(bundles[CurrentWWWIdx].File, request => CurrentWWW = www = request);
            // Read after the yield, so this relies on the callback having assigned www by the time
            // the download's yield instruction finishes.
            Bundles[CurrentLoadingBundleType] = www.bytes;
        }
        CurrentWWW = null;
        IsLoadingComplete = true;
    }

    public void LoadChineseSimplifiedResources()
    {
        PersistentDataController.Instance.User.PreferredLanguage = Language.ChineseSimplified;
        PersistentDataController.Instance.SaveLocalData();
    }

    // English needs no pack; a later call supersedes one still running.
    public void PullLanguagePack(bool forceDownload)
    {
        // Cleared before the coroutine starts, because a pull needing no download runs without
        // yielding and sets it true again before StartCoroutine returns.
        IsLanguageLoadingComplete = false;
        StartCoroutine(PullLanguagePackCoroutine(++_languagePulls, forceDownload));
    }

    IEnumerator PullLanguagePackCoroutine(int pull, bool forceDownload)
    {
        Language language = PersistentDataController.Instance.User.PreferredLanguage;
        string file = LanguagePHPFilePath(language);
        TranslationData pack = PersistentDataController.Instance.LanguagePack;

        // English and Undefined have no file: an empty pack tagged with the language replaces the
        // old one, with no download and no save.
        if (file == null)
            PersistentDataController.Instance.LanguagePack = new TranslationData { CurrentLanguage = language };
        else if (forceDownload || pack == null || pack.CurrentLanguage != language || pack.Dictionary == null)
        {
            WWW www = null;
            yield return WWWUtility.GetFromServer(file, request => CurrentWWW = www = request);
            if (CurrentWWW == www)
                CurrentWWW = null;

            // With pulls 1 and 2 started, pull 1 finishing late sees 1 != 2 and leaves both the
            // pack and the completion flag to pull 2.
            if (pull != _languagePulls)
                yield break;
            PersistentDataController.Instance.LanguagePack = JsonConvert.DeserializeObject<TranslationData>(www.text);
            PersistentDataController.Instance.SaveLocalData();
        }

        if (pull == _languagePulls)
            IsLanguageLoadingComplete = true;
    }

    static string LanguagePHPFilePath(Language language)
    {
        switch (language)
        {
            case Language.Arabic:
                return ArabicPHPFilePath;
            case Language.ChineseSimplified:
                return ChineseSimplifiedPHPFilePath;
            case Language.ChineseTraditional:
                return ChineseTraditionalPHPFilePath;
            case Language.Vietnamese:
                return VietPHPFilePath;
            case Language.Thai:
                return ThaiPHPFilePath;
            default:
                return null;
        }
    }

    // Data/Skills/<type>/<name>.json: a skill asset's class and field values.
    public static string SkillsPath = Path.Combine(AppContext.BaseDirectory, "Data", "Skills");

    /// <summary>
    /// Type fs with name "Bomb" reads Data/Skills/fs/Bomb.json under AppContext.BaseDirectory; its
    /// "Class" entry must name a type that Type.GetType resolves and that derives from SkillBase.
    /// </summary>
    public SkillBase LoadSkill(SkillType type, string skillName)
    {
        var json = File.ReadAllText(Path.Combine(SkillsPath, type.ToString(), skillName + ".json"));
        var skill = (SkillBase)ScriptableObject.CreateInstance(Type.GetType((string)JObject.Parse(json)["Class"]));
        JsonConvert.PopulateObject(json, skill);
        skill.name = skillName;
        return skill;
    }
}
