/*
 * Asset that holds world data, two deploy setting strings, two unit data asset references and a
 * creep template asset reference.
 */
using UnityEngine;

public class WorldDataEditor : ScriptableObject
{
	public string DeployPHPAddress;
	public string DeployPathAndFile;
    
    public UnitDataEditor UnitDataSO;
    public UnitDataEditor UnitDataOldSO;
	public CreepUnitsTemplateEditor2 CreepUnitTemplateEditor;
	
	public WorldData[] Worlds;
}
