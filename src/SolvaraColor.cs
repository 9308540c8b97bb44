/*
 * Holds shared colours: a red, a green, and two palettes with one entry per element, the second
 * darker in every component.
 */
using UnityEngine;

// The element colours are indexed by (int)ElementEnum.
public static class SolvaraColor
{
	public static Color Red = new Color(0.93f, 0.2f, 0.2f, 1f);
	public static Color Green = new Color(0.3f, 0.85f, 0.3f, 1f);
	public static Color[] ElementColor1 = { new Color(1f, 0.45f, 0.1f, 1f), new Color(0.2f, 0.55f, 1f, 1f), new Color(0.35f, 0.8f, 0.25f, 1f), new Color(1f, 0.9f, 0.4f, 1f), new Color(0.6f, 0.3f, 0.8f, 1f) };
	public static Color[] ElementColor2 = { new Color(0.7f, 0.1f, 0f, 1f), new Color(0f, 0.25f, 0.7f, 1f), new Color(0.1f, 0.45f, 0.1f, 1f), new Color(0.8f, 0.6f, 0.1f, 1f), new Color(0.3f, 0.1f, 0.45f, 1f) };

	public static Color GetElementColor1(ElementEnum elem)
	{
		// An element value past the fifth entry throws IndexOutOfRangeException.
		return ElementColor1[(int)elem];
	}
}
