/*
 * Asset that stores an array of CreepUnitTemplateData creep templates.
 */
using UnityEngine;

public class CreepUnitsTemplateEditor : ScriptableObject
{
	public CreepUnitTemplateData[] CreepUnitsTemplates;
}
