/*
 * Moves the aura from where it stands to a target unit over TransferTweenDuration seconds,
 * tracking the unit's current position, then parents it to that unit.
 */
using UnityEngine;

public class UnitEntitySSAuraAnimationEffect : MonoBehaviour
{
	public static float TransferTweenDuration = 0.5f;
	private UnitEntity _target;
	private Vector3 _from;
	private float _elapsed;

	public void TransferToUnitTween(UnitEntity unit)
	{
		_target = unit;
		_from = transform.position;
		_elapsed = 0;
	}

	void Update()
	{
		if (_target == null) return;
		_elapsed += Time.deltaTime;
		transform.position = _from + (_target.transform.position - _from) * Mathf.Clamp01(_elapsed / TransferTweenDuration);
		if (_elapsed >= TransferTweenDuration)
		{
			transform.parent = _target.transform;
			_target = null;
		}
	}
}
