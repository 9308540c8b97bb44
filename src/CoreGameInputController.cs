/*
 * While input is on, a nonzero flick sends the active unit along its direction at its speed, turns
 * input off and tells the manager.
 */
using UnityEngine;

public class CoreGameInputController : SolvaraMonoSingleton<CoreGameInputController>
{
	public bool EnableUserInput;

	public void Flick(Vector2 direction)
	{
		var unit = CoreGameManager.Instance.CurActivePlayerUnit;
		if (!EnableUserInput || unit == null || direction.sqrMagnitude == 0) return;
		EnableUserInput = false;
		unit.Body.velocity = direction.normalized * unit.TotSuDu;
		CoreGameManager.Instance.UnitLaunched();
	}
}
