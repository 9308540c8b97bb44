/// <summary>
/// Holds one shared constant, CREEP_UNITS_Z_POS, set to zero.
/// </summary>
public static class LayerGuide
{
	public const float CREEP_UNITS_Z_POS = 0;
}
