/// <summary>
/// Offers English or Arabic and passes the choice to LanguagePanel.SetPreferredLanguage, which
/// saves it and pulls the pack, then closes.
/// </summary>
public class LanguagePanelMENA : NonStackablePanel<LanguagePanelMENA>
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
        LanguagePanel.SetPreferredLanguage(language);
        AnimateOut(true);
    }
}
