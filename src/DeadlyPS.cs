/*
 * Gives each of the owner's hits a seeded random chance to deal extra damage. Init creates the
 * generator. The BeforeDamageTarget handler then rolls for each hit and, on success, adds
 * AdditionalDamagePercent of the hit's original damage to AdditionalDmg and shows a toast.
 */
using System;
using UnityEngine;

public class DeadlyPS : PassiveSkillBase
{
	public float PercentChance = 20;
	public float ChanceGain = 3;
	public float AdditionalDamagePercent = 0.2f;
	private UnityRandom _random;

	#region implemented abstract members of PassiveSkillBase

	public override string GetDescription (int skillLvl, bool creepVersion = false)
	{
		return (this.PercentChance + this.ChanceGain * (skillLvl - 1)).ToString("#0.#%") + " chance for unit to deal " + this.AdditionalDamagePercent.ToString("#0.#%") + " more damage when attacking.";
	}

	public override void Init (UnitEntity unitEntity, int skillLvl)
	{
		base.Init (unitEntity, skillLvl);
		this._random = new UnityRandom(unitEntity.UnitIdx + CoreGameManager.Setup.RandomSeed);

		unitEntity.BeforeDamageTarget += (DamageObject obj) => {
			if(this._random.Range(0f, 1f) < this.PercentChance + this.ChanceGain * (skillLvl - 1)) {
				// The extra damage is based on OriginalDmg, so other bonuses are not compounded:
				// 0.2 on a 500 hit adds 100.
				obj.AdditionalDmg += Utility.FloatToInt(this.AdditionalDamagePercent * obj.OriginalDmg);
				UIToastController.Instance.CreateTextToast(this._unitEntity.transform.position, "DEADLY", SolvaraColor.ElementColor1[(int)this._unitEntity.AssignedUnitData.Elem],
					SolvaraColor.ElementColor2[(int)this._unitEntity.AssignedUnitData.Elem], 0.7f);
			}
		};
	}

	#endregion
}
