/*
 * Asset that only references a unit data asset and a world data asset.
 */
using UnityEngine;

[System.Serializable]
public class UnitWikiDataEditor : ScriptableObject
{
	public UnitDataEditor UnitDataEditor;
	public WorldDataEditor WorldDataEditor;
}
