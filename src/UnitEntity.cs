/*
 * A unit in play: base stats, current HP and statuses, with fighting stats derived from modifier
 * statuses. Contacts of the active player unit drive strikes. An enemy hit builds a damage object
 * that may crit, passes it through the attacker's and target's events, then reduces it by defense
 * and damage reduction. Reaching zero HP raises OnDeath and removes the unit once.
 */
using System;
using UnityEngine;

// U* are the unit's own stats (see UnitData), Tot* add its modifier statuses.
public class UnitEntity : MonoBehaviour
{
	public int UnitIdx;
	public int TeamIndex;
	public int Level;
	public int CurHp;
	public int UMing;
	public int UGongJi;
	public int UFangYu;
	public int UHuiFu;
	public int USuDu;
	public UnitData AssignedUnitData;
	public StatusControl StatusControl;
	public PassiveSkillBase[] Passives = new PassiveSkillBase[0];
	public bool IsRemoved;

	private UnityRandom _critRand;

	public event Action<DamageObject> BeforeDamageTarget;
	public event Action<DamageObject> AfterStrikeHit;
	public event Action<DamageObject> BeforeTakingDamage;
	public event Action<UnitEntity> AfterTurnEnds;
	public event Action AfterUpdateNewTurn;
	public event Action<UnitEntity> OnDeath;
	public event Action<UnitEntity> OnRemoveFromGame;
	public event Action<Vector2> CollidedWithWall;

	public int TotMing { get { return UMing; } }
	public int TotGongJi { get { return ModifiedStat(UGongJi, ModifierTypeEnum.ATK); } }
	public int TotFangYu { get { return ModifiedStat(UFangYu, ModifierTypeEnum.DEF); } }
	public int TotHuiFu { get { return ModifiedStat(UHuiFu, ModifierTypeEnum.REC); } }
	public int TotSuDu { get { return ModifiedStat(USuDu, ModifierTypeEnum.SPD); } }

	private int ModifiedStat(int value, ModifierTypeEnum modifier)
	{
		// UGongJi 200 with +0.25 and -0.1 gives 200 × 1.15 = 230; a total below -1 makes the
		// result negative, which is clamped to 0.
		return Mathf.Max(0, Utility.FloatToInt(value * (1f + StatusControl.ModifierPercent(modifier))));
	}

	public Rigidbody2D Body
	{
		get { return GetComponent<Rigidbody2D>(); }
	}

	public DamageObject CreateDamageObj(UnitEntity target, Vector3 worldPos, float multiplier, DamageType type)
	{
		var dmgObj = new DamageObject { Target = target, WorldPos = worldPos, Type = type };
		float dmg = TotGongJi * multiplier;
		if (_critRand == null) _critRand = new UnityRandom(UnitIdx + CoreGameManager.Setup.RandomSeed);
		// The crit RNG is seeded from UnitIdx plus the run's RandomSeed. A crit multiplies by 1.5
		// before rounding, so ATK 300 at 0.6 gives 180, or 270 on a crit.
		if (_critRand.Range(0f, 1f) < StatusControl.Parameters.CriticalPctChance)
			dmg *= 1.5f;
		dmgObj.OriginalDmg = Utility.FloatToInt(dmg);
		if (BeforeDamageTarget != null) BeforeDamageTarget(dmgObj);
		return dmgObj;
	}

	public void TakeDamage(DamageObject dmgObj)
	{
		if (IsRemoved) return;
		if (BeforeTakingDamage != null) BeforeTakingDamage(dmgObj);
		// Defense is a flat cut and reduction a share: 270 + 0 - 100 = 170, which becomes 136 with
		// 0.2 reduction; a reduction of 1 or more gives 0.
		int dmg = Mathf.Max(0, dmgObj.OriginalDmg + dmgObj.AdditionalDmg - TotFangYu);
		dmg = Utility.FloatToInt(dmg * Mathf.Max(0f, 1f - StatusControl.DamageReduction));
		UIToastController.Instance.HitCount++;
		LoseHealth(dmg);
	}

	public void LoseHealth(int amount)
	{
		if (IsRemoved) return;
		CurHp = Mathf.Max(0, CurHp - amount);
		// Health is clamped at zero, so any hit that reaches it kills, and the removed guard keeps
		// later calls from firing OnDeath again.
		if (CurHp == 0)
		{
			if (OnDeath != null) OnDeath(this);
			RemoveFromGame();
		}
	}

	public void RecoverHealth(UnitEntity healer, SkillBase source, int amount)
	{
		// Any fester status blocks healing outright; otherwise HP is capped at TotMing.
		if (IsRemoved || StatusControl.Parameters.FesterStack > 0) return;
		CurHp = Mathf.Min(TotMing, CurHp + amount);
	}

	protected void RemoveFromGame()
	{
		if (IsRemoved) return;
		// Set before the event, so re-entrant calls from handlers return at the guard.
		IsRemoved = true;
		if (OnRemoveFromGame != null) OnRemoveFromGame(this);
		CoreGameManager.Instance.RemoveUnit(this);
		Destroy(gameObject);
	}

	public void RaiseAfterTurnEnds(UnitEntity unit)
	{
		if (AfterTurnEnds != null) AfterTurnEnds(unit);
	}

	public void RaiseAfterUpdateNewTurn()
	{
		if (AfterUpdateNewTurn != null) AfterUpdateNewTurn();
	}

	// No physics: the host reports the launched unit's contacts.
	void OnCollisionEnter2D(Collision2D collision)
	{
		// Only the active player unit handles contacts, so a collision between two units is
		// resolved once, from the launched side.
		if (IsRemoved || this != CoreGameManager.Instance.CurActivePlayerUnit) return;
		Vector2 point = collision.contacts[0].point;
		var other = collision.gameObject.GetComponent<UnitEntity>();
		if (other == null)
		{
			if (CollidedWithWall != null) CollidedWithWall(point);
		}
		else if (other.TeamIndex != TeamIndex)
		{
			var dmgObj = CreateDamageObj(other, point, 1f, DamageType.Strike);
			other.TakeDamage(dmgObj);
			if (AfterStrikeHit != null) AfterStrikeHit(dmgObj);
		}
		else
		{
			BumpedTeammate(other, point);
		}
	}

	protected virtual void BumpedTeammate(UnitEntity teammate, Vector2 point)
	{
	}
}
