/*
 * Gives each strike hit a seeded chance to be followed by one more strike on the same target. The
 * AfterStrikeHit handler rolls, builds a new strike damage object at the same position with
 * multiplier 1, applies it to the target and shows a toast.
 */
using System;
using UnityEngine;

public class DoubleStrikePS : PassiveSkillBase
{
	public float PercentChance = 20;
	public float ChanceGain = 3;
	private UnityRandom _random;

	#region implemented abstract members of PassiveSkillBase

	public override string GetDescription (int skillLvl, bool creepVersion = false)
	{
		return (this.PercentChance + this.ChanceGain * (skillLvl - 1)).ToString("#0.#%") + " chance of landing a successive hit when striking an enemy.";
	}

	public override void Init (UnitEntity unitEntity, int skillLvl)
	{
		base.Init (unitEntity, skillLvl);
		this._random = new UnityRandom(unitEntity.UnitIdx + CoreGameManager.Setup.RandomSeed);
		unitEntity.AfterStrikeHit += (DamageObject obj) => {
			if(this._random.Range(0f, 1f) < this.PercentChance + this.ChanceGain * (skillLvl - 1)) {
				var dmgObj = unitEntity.CreateDamageObj(obj.Target, obj.WorldPos, 1f, DamageType.Strike);
				obj.Target.TakeDamage(dmgObj);
				UIToastController.Instance.CreateTextToast(obj.WorldPos, "DOUBLE STRIKE", SolvaraColor.Red, SolvaraColor.Red, 0.75f);
			}
		};
	}

	#endregion
}
