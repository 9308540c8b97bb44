// A status lasts Duration turns (-1: never ends); Remaining follows a change of Duration.
public class StatusData
{
	public enum BuffTypeEnum
	{
		Positive,
		Negative,
	}

	public string Name;
	public int Duration;
	public BuffTypeEnum BuffType;
	public string ShortForm;
	public UnitEntity Originator;
	private int _turnsPassed;

	/// <summary>
	/// Derived from _turnsPassed: with Duration 3, setting Remaining to 3 zeroes the count, and
	/// each CountTurn lowers Remaining by one.
	/// </summary>
	public int Remaining
	{
		get { return Duration - _turnsPassed; }
		set { _turnsPassed = Duration - value; }
	}

	public virtual void OnTurnTick(UnitEntity unit)
	{
	}

	/// <summary>
	/// Returns true on the turn Remaining reaches zero, so a 3-turn status acts three times and is
	/// reported expired on the third.
	/// </summary>
	public bool CountTurn()
	{
		if (Duration == -1) return false;
		_turnsPassed++;
		return Remaining <= 0;
	}
}

/// <summary>
/// Has no constructor, so BuffType stays Positive, the enum's default, unless set; immunity then
/// never blocks it.
/// </summary>
public class ModifierStatus : StatusData
{
	public ModifierTypeEnum Modifier;
	public float Percent;
}

public class DefenseBoostStatus : StatusData
{
	public float AddedDmgReductionMult;

	public DefenseBoostStatus() { BuffType = BuffTypeEnum.Positive; ShortForm = "GUARD"; }
}

public class HealthLossStatus : StatusData
{
	public float HpPercentPerTurn = 0.05f;

	public HealthLossStatus() { BuffType = BuffTypeEnum.Negative; }

	public override void OnTurnTick(UnitEntity unit)
	{
		// With 1000 max HP and the default 0.05, the unit loses 50 each turn, and this loss can
		// kill it.
		unit.LoseHealth(Utility.FloatToInt(unit.TotMing * HpPercentPerTurn));
	}
}

public class PoisonStatus : HealthLossStatus
{
	/// <summary>
	/// StatusTypeHelper sets this from the originator's element.
	/// </summary>
	public ElementEnum OriginatorElem;

	public PoisonStatus() { ShortForm = "PSN"; }
}

public class BleedStatus : HealthLossStatus
{
	public BleedStatus() { ShortForm = "BLD"; }
}

// Blocks healing while it lasts (StatusParameters.FesterStack).
public class FesterStatus : StatusData
{
	public FesterStatus() { BuffType = BuffTypeEnum.Negative; ShortForm = "FST"; }
}

public class ImmunityStatus : StatusData
{
	public ImmunityStatus() { BuffType = BuffTypeEnum.Positive; ShortForm = "IMM"; }
}

public class RejuvenationStatus : StatusData
{
	public float RejuvenationPercent;
	public ModifierTypeEnum StatModifier = ModifierTypeEnum.REC;
	public bool useOriginatorStats;

	public RejuvenationStatus() { BuffType = BuffTypeEnum.Positive; ShortForm = "RGN"; }

	public override void OnTurnTick(UnitEntity unit)
	{
		// Heals with the originator's stats when asked and the originator is set, else with the
		// unit's own; a fester status on the unit blocks the heal.
		var source = useOriginatorStats && Originator != null ? Originator : unit;
		unit.RecoverHealth(source, null, ModifierTypeHelper.CalculateDamageBasedOnModifier(StatModifier, RejuvenationPercent, source));
	}
}
