/*
 * Gives the owner's support skill a level-scaled chance to fire again after each strike hit. Init
 * seeds a per-unit random generator, then, for WanJiaQiu owners only, hooks AfterStrikeHit. That
 * handler rolls, clears IsFriendshipSkillActivated, activates the skill and shows a toast.
 */
using System;
using UnityEngine;

public class CriticalMassPS : PassiveSkillBase
{
	public float PercentageChance;
	public float ChanceGain;
	private UnityRandom _random;

	#region implemented abstract members of PassiveSkillBase

	public override string GetDescription (int skillLvl, bool creepVersion = false)
	{
		return "This unit's support skill has a " + (this.PercentageChance + this.ChanceGain * (skillLvl - 1)).ToString("#0.#%") + " chance of activating after a strike attack.";
	}

	public override void Init (UnitEntity unitEntity, int skillLvl)
	{
		base.Init (unitEntity, skillLvl);

		// Seeding from the unit index plus the setup seed gives each unit its own repeatable
		// sequence of rolls.
		this._random = new UnityRandom(unitEntity.UnitIdx + CoreGameManager.Setup.RandomSeed);

		var userUnit = unitEntity as WanJiaQiu;
		if(userUnit == null) {
			return;
		}
		userUnit.AfterStrikeHit += (DamageObject a) => {
			if(this._random.Range(0f, 1f) < this.PercentageChance + this.ChanceGain * (skillLvl - 1))
			{
				userUnit.IsFriendshipSkillActivated =false;
				userUnit.ActivateFriendSkill(this._unitEntity);

				UIToastController.Instance.CreateTextToast(unitEntity.transform.position, "CRITICAL MASS", SolvaraColor.ElementColor1[(int)unitEntity.AssignedUnitData.Elem], SolvaraColor.ElementColor2[(int)unitEntity.AssignedUnitData.Elem], 0.7f);
			}

		};
	}

	#endregion
}
