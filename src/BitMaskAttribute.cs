using UnityEngine;

/// <summary>
/// Marks an enum field as a bit mask for the inspector.
/// </summary>
public class BitMaskAttribute : PropertyAttribute
{
	public System.Type propType;

	public BitMaskAttribute(System.Type aType)
	{
		propType = aType;
	}
}
