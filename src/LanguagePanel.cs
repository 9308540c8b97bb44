/// <summary>
/// Lets the player choose English, Chinese Traditional, Vietnamese or Thai. The choice is stored
/// and saved, its pack is pulled, and the panel closes.
/// </summary>
public class LanguagePanel : NonStackablePanel<LanguagePanel>
{
    public tk2dUIItem EnglishBtn;
    public tk2dUIItem ChineseTraditionalBtn;
    public tk2dUIItem VietnameseBtn;
    public tk2dUIItem ThaiBtn;

    protected override void Awake()
    {
        base.Awake();
        EnglishBtn.OnClick += () => SelectLanguage(Language.English);
        ChineseTraditionalBtn.OnClick += () => SelectLanguage(Language.ChineseTraditional);
        VietnameseBtn.OnClick += () => SelectLanguage(Language.Vietnamese);
        ThaiBtn.OnClick += () => SelectLanguage(Language.Thai);
    }

    void SelectLanguage(Language language)
    {
        SetPreferredLanguage(language);
        AnimateOut(true);
    }

    // Both language panels: the choice is saved and its pack pulled.
    public static void SetPreferredLanguage(Language language)
    {
        PersistentDataController.Instance.User.PreferredLanguage = language;
        PersistentDataController.Instance.SaveLocalData();
        // Not forced: a cached pack already in the chosen language is kept, and English gets an
        // empty pack with no download.
        DynamicAssetsManager.Instance.PullLanguagePack(false);
    }
}
