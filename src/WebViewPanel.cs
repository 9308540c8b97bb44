// ShowNews asks the main menu to open the news page.
public class WebViewPanel : SolvaraMonoSingletonPanel<WebViewPanel>
{
    public static bool ShowNews;
}
