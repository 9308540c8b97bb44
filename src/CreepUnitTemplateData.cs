/*
 * Serializable named creep template that pairs a list of unit numbers with one creep unit's data.
 */
using UnityEngine;

[System.Serializable]
public class CreepUnitTemplateData
{
	public string Name;
	public int[] UnitNums;
	public CreepUnitData CreepUnit;
}
