/*
 * Asset that holds an array of unit data plus two deploy setting strings.
 */
using UnityEngine;

[System.Serializable]
public class UnitDataEditor : ScriptableObject
{
	public string DeployPHPAddress;
	public string DeployPathAndFile;
	public UnitData[] UnitsData;
}
