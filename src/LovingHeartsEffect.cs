/// <summary>
/// Restarts the effect in place; it recycles itself after Duration seconds.
/// </summary>
public class LovingHeartsEffect : PooledAnimationEffect
{
	public void Play()
	{
		Activate();
	}
}
