using UnityEngine;

// The glow on a unit that a special skill powers up; no renderer, so the colour goes unused.
public class PowerBoostEffect : PooledAnimationEffect
{
	public void Play(UnitEntity unit, Color color)
	{
		transform.position = unit.transform.position;
		Activate();
	}
}
