/*
 * Asset that holds one chapter's data, with world and chapter ids and references to the world,
 * unit and creep template assets.
 */
using UnityEngine;

public class ChapterDataEditor : ScriptableObject
{
	public WorldDataEditor WorldDataEditor;
	public UnitDataEditor UnitDataSO;
    public CreepUnitsTemplateEditor2 CreepUnitTemplateEditor;
	public int WorldId;
	public int ChapterId;
	
	[Space(10)]
	public ChapterData Chapter;
}
