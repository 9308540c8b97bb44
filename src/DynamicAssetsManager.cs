using UnityEngine;

/// <summary>
/// Pulls the asset bundles and the language pack from the server, and loads the game's assets.
/// </summary>
public partial class DynamicAssetsManager : SolvaraMonoSingleton<DynamicAssetsManager>
{
    // Language pack php files, relative to the server's base address.
    public static string ArabicPHPFilePath = "language_ar.php";
    public static string ChineseSimplifiedPHPFilePath = "language_zhs.php";
    public static string ChineseTraditionalPHPFilePath = "language_zht.php";
    public static string VietPHPFilePath = "language_vi.php";
    public static string ThaiPHPFilePath = "language_th.php";
}
