/*
 * Keeps a unit's status list and answers queries over it: lookups by type, summed stat modifiers
 * and damage reduction. Each turn it ticks every status and drops the expired ones. Every add and
 * remove recounts fester statuses into Parameters.
 */
using System.Collections.Generic;

public class StatusControl
{
	public StatusParameters Parameters = new StatusParameters();
	public List<StatusData> Statuses = new List<StatusData>();
	private UnitEntity _unit;

	public StatusControl(UnitEntity unit)
	{
		_unit = unit;
	}

	public void Add(StatusData status, UnitEntity originator)
	{
		// Duplicates are allowed; Remaining is reset so the status runs its full Duration.
		if (IsImmuneTo(status.BuffType)) return;
		status.Originator = originator;
		status.Remaining = status.Duration;
		Statuses.Add(status);
		Refresh();
	}

	public bool IsImmuneTo(StatusData.BuffTypeEnum buffType)
	{
		// Only negative statuses are blocked, and any ImmunityStatus present blocks them.
		return buffType == StatusData.BuffTypeEnum.Negative && Find<ImmunityStatus>() != null;
	}

	public void Remove(StatusData status)
	{
		Statuses.Remove(status);
		Refresh();
	}

	public T Find<T>(string name = null, UnitEntity originator = null) where T : StatusData
	{
		for (int i = 0; i < Statuses.Count; i++)
		{
			var status = Statuses[i] as T;
			// A null name or originator matches any; the first match in list order wins.
			if (status != null && (name == null || status.Name == name) && (originator == null || status.Originator == originator))
				return status;
		}
		return null;
	}

	public float ModifierPercent(ModifierTypeEnum modifier)
	{
		float percent = 0f;
		for (int i = 0; i < Statuses.Count; i++)
		{
			var status = Statuses[i] as ModifierStatus;
			// Percents add up: +0.2 and -0.1 give 0.1.
			if (status != null && status.Modifier == modifier) percent += status.Percent;
		}
		return percent;
	}

	public float DamageReduction
	{
		get
		{
			float reduction = 0f;
			for (int i = 0; i < Statuses.Count; i++)
			{
				var status = Statuses[i] as DefenseBoostStatus;
				if (status != null) reduction += status.AddedDmgReductionMult;
			}
			return reduction;
		}
	}

	public void Tick()
	{
		// Iterates a copy because ticking can remove statuses or the unit itself. The checks below
		// skip statuses already removed this tick and stop once the unit is gone.
		var statuses = Statuses.ToArray();
		for (int i = 0; i < statuses.Length; i++)
		{
			if (_unit.IsRemoved) return;
			if (!Statuses.Contains(statuses[i])) continue;
			statuses[i].OnTurnTick(_unit);
			if (statuses[i].CountTurn()) Remove(statuses[i]);
		}
	}

	private void Refresh()
	{
		int festerStack = 0;
		for (int i = 0; i < Statuses.Count; i++)
		{
			if (Statuses[i] is FesterStatus) festerStack++;
		}
		Parameters.FesterStack = festerStack;
	}
}

public class StatusParameters
{
	public float CriticalPctChance;
	public int FesterStack;
}
