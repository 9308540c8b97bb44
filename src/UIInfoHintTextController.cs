/// <summary>
/// Only records hint state; showing resets RevealPercent to zero.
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
