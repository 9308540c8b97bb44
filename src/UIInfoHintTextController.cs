/// <summary>
/// The hint text that fills while an icon is pressed and held.
/// </summary>
public class UIInfoHintTextController : SolvaraMonoSingleton<UIInfoHintTextController>
{
	public float RevealPercent;
	public bool IsShowing;

	public void ShowHintText()
	{
		RevealPercent = 0;
		IsShowing = true;
	}

	public void HideHintText()
	{
		IsShowing = false;
	}
}
