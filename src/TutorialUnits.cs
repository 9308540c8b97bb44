/// <summary>
/// These are compile-time constants, so their values are copied into the code that uses them.
/// </summary>
public static class TutorialUnits
{
    public const int FUSION_UNIT = 4;
    public const int EVOLVE_UNIT = 5;
    public const int EVOLVE_MAT_1 = 6;
}
