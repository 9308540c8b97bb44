using UnityEngine;

/// <summary>
/// The glow shown on a unit that a special skill powers up, in the caster's element colour.
/// </summary>
public class PowerBoostEffect : PooledAnimationEffect
{
	public Color EffectColor;

	public void Play(UnitEntity unit, Color color)
	{
		transform.position = unit.transform.position;
		EffectColor = color;
		Activate();
	}
}
