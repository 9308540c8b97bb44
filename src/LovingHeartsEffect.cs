/// <summary>
/// The hearts shown around a unit while Loving Hearts is cast.
/// </summary>
public class LovingHeartsEffect : PooledAnimationEffect
{
	public void Play()
	{
		Activate();
	}
}
