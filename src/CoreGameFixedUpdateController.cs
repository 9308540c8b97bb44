/*
 * Steps each queued enumerator once per physics tick and drops it when it finishes; the controller
 * counts as idle only once every queued enumerator has run out.
 */
using System.Collections;
using System.Collections.Generic;

public class CoreGameFixedUpdateController : SolvaraMonoSingleton<CoreGameFixedUpdateController>
{
	private List<IEnumerator> _enumerators = new List<IEnumerator>();

	public bool IsIdle
	{
		get { return _enumerators.Count == 0; }
	}

	public void AddFixedEnumerator(IEnumerator enumerator)
	{
		_enumerators.Add(enumerator);
	}

	void FixedUpdate()
	{
		for (int i = 0; i < _enumerators.Count; )
		{
			if (_enumerators[i].MoveNext()) i++;
			else _enumerators.RemoveAt(i);
		}
	}
}
