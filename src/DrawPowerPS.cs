/*
 * Refreshes an ATK status on the owner at every turn change, sized by how many units on the
 * owner's team share its race. Init subscribes to the game's turn-change event. For creeps, it
 * also subscribes to removal so that the turn subscription is dropped when the creep leaves; a
 * non-creep owner stays subscribed.
 */
using System;
using UnityEngine;

public class DrawPowerPS : PassiveSkillBase
{
	public float BaseBonus = 5f;
	public float GainPerLvl = 1f;

	#region implemented abstract members of PassiveSkillBase

	public override string GetDescription (int skillLvl, bool creepVersion = false)
	{
		return "Draws power from friendly Dewdrops at the start of each turn, gaining " + (this.BaseBonus + this.GainPerLvl * (skillLvl - 1)).ToString("#0.#%") + " of its ATK per Dewdrop on the field (including itself).";
	}

	public override void Init (UnitEntity unitEntity, int skillLvl)
	{
		base.Init (unitEntity, skillLvl);

		CoreGameManager.Instance.OnTurnChanged += this.HandleOnTurnChange;
		var creep = unitEntity as CreepUnit;
		if(creep != null)
		{
			creep.OnRemoveFromGame += this.HandleOnDeath;
		}
	}

	private void HandleOnDeath (UnitEntity unit)
	{
		CoreGameManager.Instance.OnTurnChanged -= this.HandleOnTurnChange;
		unit.OnRemoveFromGame -= this.HandleOnDeath;
	}

	private void HandleOnTurnChange ()
	{
		var units = CoreGameManager.Instance.GetUnitsFromTeam(this._unitEntity.TeamIndex);
		var percentToAdd = this.BaseBonus + this.GainPerLvl * (this._skillLvl - 1);
		var race = this._unitEntity.AssignedUnitData.Race;
		// The total starts from zero each turn, so teammates that are gone drop out of it; with
		// BaseBonus 5 and GainPerLvl 1 at level 2, three matching units set 18.
		float percentToSet = 0f;
		for(int i = 0; i < units.Length; ++i)
		{
			if(units[i] == null)
			{
				continue;
			}

			// The owner counts too whenever it appears in the team list, since its own race always
			// matches.
			if(units[i].AssignedUnitData.Race.Equals(race))
			{
				percentToSet += percentToAdd;
			}
		}

		ModifierTypeHelper.SetStatusOnTarget(this._unitEntity, ModifierTypeEnum.ATK, this._unitEntity, this.name, percentToSet, 1);
	}

	#endregion
}
