/*
 * Asset that holds a starting unit setup, a meta level and a reference to the unit data asset.
 */
using UnityEngine;

public class StartingUnitsEditor : ScriptableObject
{
	public UnitDataEditor UnitDataSO;
	public int MetaLevel;
	public UserUnitData[] UnitsSetup;
}
