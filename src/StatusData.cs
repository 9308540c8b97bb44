/// <summary>
/// A status on a unit. It lasts Duration turns (-1: never ends); Remaining counts what is left and
/// follows a change of Duration.
/// </summary>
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

	public int Remaining
	{
		get { return Duration - _turnsPassed; }
		set { _turnsPassed = Duration - value; }
	}

	/// <summary>
	/// What the status does to its unit at a turn change.
	/// </summary>
	public virtual void OnTurnTick(UnitEntity unit)
	{
	}

	/// <summary>
	/// Counts a turn; true when the status has run out.
	/// </summary>
	public bool CountTurn()
	{
		if (Duration == -1) return false;
		_turnsPassed++;
		return Remaining <= 0;
	}
}

/// <summary>
/// Moves one of ATK, DEF, REC, SPD by Percent (negative lowers it).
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

/// <summary>
/// Takes a share of max HP each turn.
/// </summary>
public class HealthLossStatus : StatusData
{
	public float HpPercentPerTurn = 0.05f;

	public HealthLossStatus() { BuffType = BuffTypeEnum.Negative; }

	public override void OnTurnTick(UnitEntity unit)
	{
		unit.LoseHealth(Utility.FloatToInt(unit.TotMing * HpPercentPerTurn));
	}
}

public class PoisonStatus : HealthLossStatus
{
	public ElementEnum OriginatorElem;

	public PoisonStatus() { ShortForm = "PSN"; }
}

public class BleedStatus : HealthLossStatus
{
	public BleedStatus() { ShortForm = "BLD"; }
}

/// <summary>
/// Blocks healing while it lasts (StatusParameters.FesterStack).
/// </summary>
public class FesterStatus : StatusData
{
	public FesterStatus() { BuffType = BuffTypeEnum.Negative; ShortForm = "FST"; }
}

/// <summary>
/// Keeps negative statuses off while it lasts.
/// </summary>
public class ImmunityStatus : StatusData
{
	public ImmunityStatus() { BuffType = BuffTypeEnum.Positive; ShortForm = "IMM"; }
}

/// <summary>
/// Heals RejuvenationPercent of the chosen stat each turn, the originator's with useOriginatorStats.
/// </summary>
public class RejuvenationStatus : StatusData
{
	public float RejuvenationPercent;
	public ModifierTypeEnum StatModifier = ModifierTypeEnum.REC;
	public bool useOriginatorStats;

	public RejuvenationStatus() { BuffType = BuffTypeEnum.Positive; ShortForm = "RGN"; }

	public override void OnTurnTick(UnitEntity unit)
	{
		var source = useOriginatorStats && Originator != null ? Originator : unit;
		unit.RecoverHealth(source, null, ModifierTypeHelper.CalculateDamageBasedOnModifier(StatModifier, RejuvenationPercent, source));
	}
}
