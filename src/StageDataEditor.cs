/*
 * Asset of stage editing settings. It holds references to world and creep template assets, pattern
 * and wave numbers, a chosen creep template unit number and skill variant, a wave index pointer,
 * and boss and per-index creep meta levels. It also has per-index creep level minimums and
 * maximums, an optional random initial cooldown range, a creep data reference, and the stage data
 * itself.
 */
using UnityEngine;

public class StageDataEditor : ScriptableObject
{
	public enum StageType
	{
        Adventure,
        MoneyPlant,
        Flower,
	}
	
	public WorldDataEditor WorldDataEditor;
    public CreepUnitsTemplateEditor2 CreepUnitTemplateEditor;
	
	public string StageIdAnchor;
	public int PatternId;
	
	public int WaveNum;
	public int SwapWaveNum;
	
	[Space(10)]
	public int CreepTemplateUnitNum;
	public int CreepTemplateSkillVariant;
	
	public int CurWaveIdxPointer;

    public int BossMetaLvl;
    public int[] CreepMetaLvl;
    public int[] CreepLvlMin;
    public int[] CreepLvlMax;

    public bool RandomInitCd;
    public int CdInitMin;
    public int CdInitMax;

	[Space(10)]
	public CreepUnitData RuntimeCreepDataPointer;
	
	[Space(10)]
	public StageData StageData;
}
