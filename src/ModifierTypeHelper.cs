/*
 * Applies, clears and reads stat modifiers given as flags. A status is kept per single stat and
 * found by stat, originator and name, so one call with ATK | DEF touches two statuses.
 * CalculateDamageBasedOnModifier turns a percent of one stat into damage.
 */
using System.Collections.Generic;

[System.Flags]
public enum ModifierTypeEnum
{
	ATK = 1,
	DEF = 2,
	REC = 4,
	SPD = 8,
}

public static class ModifierTypeHelper
{
	private static readonly ModifierTypeEnum[] _all = { ModifierTypeEnum.ATK, ModifierTypeEnum.DEF, ModifierTypeEnum.REC, ModifierTypeEnum.SPD };

	/// <summary>
	/// ATK | REC gives "ATK/REC"; no flags give an empty string.
	/// </summary>
	public static string ToString(ModifierTypeEnum modifiers)
	{
		var names = new List<string>();
		for (int i = 0; i < _all.Length; i++)
		{
			if ((modifiers & _all[i]) != 0) names.Add(_all[i].ToString());
		}
		return string.Join("/", names.ToArray());
	}

	// Sets, not adds: a second call replaces the percent and restarts the duration.
	public static void SetStatusOnTarget(UnitEntity target, ModifierTypeEnum modifiers, UnitEntity originator, string name, float percent, int duration)
	{
		for (int i = 0; i < _all.Length; i++)
		{
			if ((modifiers & _all[i]) == 0) continue;
			var status = Find(target, _all[i], originator, name);
			// The sign picks the kind: -0.2 is Negative, while 0 and 0.3 are Positive.
			var buffType = percent < 0 ? StatusData.BuffTypeEnum.Negative : StatusData.BuffTypeEnum.Positive;
			// A missing status is passed to StatusControl.Add; an existing one is refreshed only
			// when the target isn't immune to its new kind.
			if (status == null)
			{
				status = new ModifierStatus { Name = name, Modifier = _all[i], ShortForm = _all[i].ToString(), Percent = percent, BuffType = buffType, Duration = duration };
				target.StatusControl.Add(status, originator);
			}
			else if (!target.StatusControl.IsImmuneTo(buffType))
			{
				status.Percent = percent;
				status.BuffType = buffType;
				status.Duration = duration;
				status.Remaining = duration;
			}
		}
	}

	public static void RemoveStatusOnTarget(UnitEntity target, ModifierTypeEnum modifiers, UnitEntity originator, string name)
	{
		for (int i = 0; i < _all.Length; i++)
		{
			if ((modifiers & _all[i]) == 0) continue;
			var status = Find(target, _all[i], originator, name);
			if (status != null) target.StatusControl.Remove(status);
		}
	}

	public static int CalculateDamageBasedOnModifier(ModifierTypeEnum modifier, float percent, UnitEntity unit)
	{
		// Picks by exact value, so SPD, zero and any mix of flags all use TotSuDu. With TotGongJi
		// 250 and percent 1.2, Utility.FloatToInt is given about 300.
		int stat = modifier == ModifierTypeEnum.ATK ? unit.TotGongJi : modifier == ModifierTypeEnum.DEF ? unit.TotFangYu : modifier == ModifierTypeEnum.REC ? unit.TotHuiFu : unit.TotSuDu;
		return Utility.FloatToInt(stat * percent);
	}

	private static ModifierStatus Find(UnitEntity target, ModifierTypeEnum modifier, UnitEntity originator, string name)
	{
		var statuses = target.StatusControl.Statuses;
		for (int i = 0; i < statuses.Count; i++)
		{
			var status = statuses[i] as ModifierStatus;
			// The first match wins.
			if (status != null && status.Modifier == modifier && status.Originator == originator && status.Name == name) return status;
		}
		return null;
	}
}
