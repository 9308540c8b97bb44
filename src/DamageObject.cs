using UnityEngine;

// Handlers of the damage events may change a hit before the target takes it.
public class DamageObject
{
	public UnitEntity Target;
	public Vector3 WorldPos;
	public DamageType Type;
	public int OriginalDmg;
	public int AdditionalDmg;
}

public enum DamageType
{
	Strike,
	FS,
}
