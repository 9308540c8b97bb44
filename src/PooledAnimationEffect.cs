using UnityEngine;

// There is no renderer: the effect is its place and its time.
public class PooledAnimationEffect : MonoBehaviour
{
	public float Duration = 1f;
	private float _timeLeft;

	public void Activate()
	{
		_timeLeft = Duration;
	}

	void Update()
	{
		if (_timeLeft <= 0) return;
		_timeLeft -= Time.deltaTime;
		if (_timeLeft <= 0) ObjectPoolManager.Recycle(gameObject);
	}
}
