public class LanguagePanelMENA : SolvaraMonoSingletonPanel<LanguagePanelMENA>
{
    public tk2dUIItem EnglishBtn;
    public tk2dUIItem ArabicBtn;

    protected override void Awake()
    {
        base.Awake();
        EnglishBtn.OnClick += () => SelectLanguage(Language.English);
        ArabicBtn.OnClick += () => SelectLanguage(Language.Arabic);
    }

    void SelectLanguage(Language language)
    {
        PersistentDataController.Instance.User.PreferredLanguage = language;
        PersistentDataController.Instance.SaveLocalData();
        DynamicAssetsManager.Instance.PullLanguagePack(false);
        AnimateOut(true);
    }
}
