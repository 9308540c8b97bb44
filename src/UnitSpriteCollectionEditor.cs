/*
 * Asset that groups tk2d sprite collections into portraits, creeps, discs and icons, plus a second
 * parallel set of the same four kinds under the Mena prefix.
 */
using UnityEngine;

[System.Serializable]
public class UnitSpriteCollectionEditor : ScriptableObject
{
    public tk2dSpriteCollectionData[] Portraits;
    public tk2dSpriteCollectionData[] Creeps;
    public tk2dSpriteCollectionData[] Discs;
    public tk2dSpriteCollectionData[] Icons;
    
    public tk2dSpriteCollectionData[] MenaPortraits;
    public tk2dSpriteCollectionData[] MenaCreeps;
    public tk2dSpriteCollectionData[] MenaDiscs;
    public tk2dSpriteCollectionData[] MenaIcons;
}
