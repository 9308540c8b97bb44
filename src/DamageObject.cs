using UnityEngine;

/// <summary>
/// One hit from an attacker to a target. Handlers of the damage events may change its parts
/// before the target takes it.
/// </summary>
public class DamageObject
{
	public UnitEntity Attacker;
	public UnitEntity Target;
	public Vector3 WorldPos;
	public DamageType Type;
	public int OriginalDmg;
	public int AdditionalDmg;
	public bool IsCritical;
}

public enum DamageType
{
	Strike,
	FS,
}
