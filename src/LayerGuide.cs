/// <summary>
/// Depths of the battle field's layers.
/// </summary>
public static class LayerGuide
{
	public const float CREEP_UNITS_Z_POS = 0;
}
