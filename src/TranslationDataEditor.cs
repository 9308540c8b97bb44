/*
 * Asset that configures translation deployment for each language. It stores source text paths and
 * glyph file indexes for Arabic, Simplified and Traditional Chinese, Vietnamese and Thai, along
 * with a chosen DeployLanguage. TranslationFilepath returns that language's text path.
 * CompleteDeployFilePath appends that language's path from DynamicAssetsManager to DeployPath.
 */
using UnityEngine;

[System.Serializable]
public class TranslationDataEditor : ScriptableObject
{
	public TMPro.TextMeshProFont ArabicFont;
	public UnitDataEditor UnitDataEditor;
	
	public TextAsset WorldDataDescriptions;
	public string DeployPHPAddress;
	public string DeployPath;
	public Language DeployLanguage;
	
	public string EnglishTextFilePath;
	public int ArabicTranslationGlyphFileIndex;
	public string ArabicTranslationTextFilePath;
	public int ChineseSimplifiedTranslationGlyphFileIndex;
	public string ChineseSimplifiedTranslationTextFilePath;
	public int ChineseTraditionalTranslationGlyphFileIndex;
	public string ChineseTraditionalTranslationTextFilePath;
    public int VietTranslationGlyphFileIndex;
    public string VietTranslationTextFilePath;
	public int ThaiTranslationGlyphFileIndex;
	public string ThaiTranslationTextFilePath;
	
	public string TranslationFilepath()
	{
		// A language with no case here, such as one matching EnglishTextFilePath, returns null, so
		// callers must handle a missing path.
		switch (DeployLanguage)
		{
		case Language.Arabic:
			return ArabicTranslationTextFilePath;
		case Language.ChineseSimplified:
			return ChineseSimplifiedTranslationTextFilePath;
		case Language.ChineseTraditional:
			return ChineseTraditionalTranslationTextFilePath;
        case Language.Vietnamese:
            return VietTranslationTextFilePath;
		case Language.Thai:
			return ThaiTranslationTextFilePath;
		default:
			return null;
		}
	}
	
	public string CompleteDeployFilePath()
	{
		// The result is plain string concatenation with no separator added. For example,
		// DeployPath "out/" with Thai gives "out/" followed by
		// DynamicAssetsManager.ThaiPHPFilePath.
		switch (DeployLanguage)
		{
		case Language.Arabic:
			return DeployPath + DynamicAssetsManager.ArabicPHPFilePath;
		case Language.ChineseSimplified:
			return DeployPath + DynamicAssetsManager.ChineseSimplifiedPHPFilePath;
		case Language.ChineseTraditional:
			return DeployPath + DynamicAssetsManager.ChineseTraditionalPHPFilePath;
        case Language.Vietnamese:
            return DeployPath + DynamicAssetsManager.VietPHPFilePath;
		case Language.Thai:
			return DeployPath + DynamicAssetsManager.ThaiPHPFilePath;
		default:
			// Unlisted languages still produce a path, DeployPath followed by error.php, instead
			// of null.
			return DeployPath + "error.php";
		}
	}
    
}
