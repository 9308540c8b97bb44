/*
 * Asset that pairs one stage's data with an array of user units.
 */
using UnityEngine;

public class PresetStageSO : ScriptableObject 
{
	public StageData StageData;
	public UserUnitData[] UserUnits;
}
