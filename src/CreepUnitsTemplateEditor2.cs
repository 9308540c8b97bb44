/*
 * Asset of creep templates in which each entry sets a display title, unit number, sprite radius,
 * collider type with radius and half height, and a list of skill variants, each an array of FS
 * data and passive data. The asset also references a unit data asset and a
 * CreepUnitsTemplateEditor asset.
 */
using UnityEngine;

public class CreepUnitsTemplateEditor2 : ScriptableObject
{
	public UnitDataEditor UnitDataEditor;
    public CreepUnitsTemplateEditor OldTemplate;
	public CreepUnitTemplateData2[] CreepUnitsTemplates;
}

[System.Serializable]
public class CreepUnitTemplateData2
{
	public string DisplayTitle;
	public int UnitNum;
	
	public float SpriteRadius;
	
	public ColliderTypeEnum ColliderType;
	public float Radius;
	public float HalfHeight;
	
	public CreepUnitTemplateSkills[] SkillVariants;
}

[System.Serializable]
public class CreepUnitTemplateSkills
{
	public CreepUnitFSData[] FS;
	public CreepUnitPassiveData[] Passives;
}
