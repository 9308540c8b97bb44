/// <summary>
/// Applies poison or bleed. A status of that kind with the same name and originator gets its
/// duration set anew and its count restarted, unless the target is immune. Otherwise a new status
/// is added, and Add checks immunity.
/// </summary>
public enum StatusTypeEnum
{
	Poison,
	Bleed,
}

public static class StatusTypeHelper
{
	public static void SetStatusOnTarget(UnitEntity target, StatusTypeEnum status, UnitEntity originator, string name, int duration)
	{
		HealthLossStatus current = status == StatusTypeEnum.Poison ? (HealthLossStatus)target.StatusControl.Find<PoisonStatus>(name, originator) : target.StatusControl.Find<BleedStatus>(name, originator);
		if (current != null)
		{
			if (target.StatusControl.IsImmuneTo(current.BuffType)) return;
			current.Duration = duration;
			current.Remaining = duration;
			return;
		}
		current = status == StatusTypeEnum.Poison ? (HealthLossStatus)new PoisonStatus { OriginatorElem = originator.AssignedUnitData.Elem } : new BleedStatus();
		current.Name = name;
		current.Duration = duration;
		target.StatusControl.Add(current, originator);
	}
}
