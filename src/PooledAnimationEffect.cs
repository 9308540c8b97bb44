using UnityEngine;

/// <summary>
/// A pooled effect that plays for its duration, then goes back to its pool. There is no renderer:
/// the effect is its place and its time.
/// </summary>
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
