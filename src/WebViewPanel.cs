/// <summary>
/// The in-game web view; ShowNews asks the main menu to open the news page.
/// </summary>
public class WebViewPanel : SolvaraMonoSingletonPanel<WebViewPanel>
{
    public static bool ShowNews;
}
