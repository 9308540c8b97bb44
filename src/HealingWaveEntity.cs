/// <summary>
/// Plays at the unit's position for AnimationDuration seconds, one value shared by every instance.
/// </summary>
public class HealingWaveEntity : PooledAnimationEffect
{
	public static float AnimationDuration = 1f;

	public void Init(UnitEntity unit)
	{
		transform.position = unit.transform.position;
		Duration = AnimationDuration;
		Activate();
	}
}
