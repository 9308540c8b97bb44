/*
 * Gives a creep a stacking stat bonus that grows each time a unit on its own team is removed from
 * the game. Init subscribes HandleOnDeath to the removal event of every current teammate, and to
 * the creep-spawn event so that creeps added later are also watched. HandleOnDeath counts each
 * removal, unsubscribes from the removed unit and reapplies the status scaled by the running
 * count. When the owner itself is removed, the spawn subscription is dropped and no bonus is
 * applied.
 */
using UnityEngine;

public class BoostPercentStatsOnTeammateKilledPS : PassiveSkillBase
{
	public float BasePercentBonus = 0.1f;
	public float PercentGainPerLvl = 0.1f;
	[BitMask(typeof(ModifierTypeEnum))]	public ModifierTypeEnum Modifiers;
	/// <summary>
	/// Number of team removals seen since Init; it is multiplied by the per-level bonus each time
	/// the status is reapplied.
	/// </summary>
	private int _numOfTeammatesKilled;

	#region implemented abstract members of PassiveSkillBase

	public override string GetDescription (int skillLvl, bool creepVersion = false)
	{
		return "Strengthen unit's " + ModifierTypeHelper.ToString(this.Modifiers) + " by " + (this.BasePercentBonus + this.PercentGainPerLvl * (skillLvl - 1)).ToString("#0.#%") + " for each teammate killed.";
	}

	public override void Init (UnitEntity unitEntity, int skillLvl)
	{
		base.Init (unitEntity, skillLvl);

		this._numOfTeammatesKilled = 0;
		var userUnit = unitEntity as WanJiaQiu;
		if(userUnit != null)
		{
			Debug.LogError("BoostPercentStatsOnTeammateKilledPS is creep only passive");
			return;
		}

		var units = CoreGameManager.Instance.GetUnitsFromTeam(unitEntity.TeamIndex);
		for(int i = 0; i < units.Length; ++i)
		{
			if(units[i] == null)
			{
				continue;
			}

			units[i].OnRemoveFromGame += HandleOnDeath;
		}

		CoreGameManager.Instance.InstantiateCreepWhileGameInProgress += HandleNewCreepsInstantiated;
	}

	#endregion

	void HandleNewCreepsInstantiated (CreepUnit[] creepUnits)
	{
		for(int i = 0; i < creepUnits.Length; ++i)
		{
			if(creepUnits[i] == null)
			{
				continue;
			}

			creepUnits[i].OnRemoveFromGame += HandleOnDeath;
		}
	}

	void HandleOnDeath (UnitEntity unit)
	{
		// The count rises before the owner check, so the owner's own removal also increments it.
		this._numOfTeammatesKilled++;

		unit.OnRemoveFromGame -= HandleOnDeath;

		if(unit == this._unitEntity)
		{
			CoreGameManager.Instance.InstantiateCreepWhileGameInProgress -= HandleNewCreepsInstantiated;
			return;
		}

		if(this._unitEntity != null)
		{
			// Example: with BasePercentBonus 0.1, PercentGainPerLvl 0.1 and skill level 3, each
			// removal is worth 0.3, so after two removals the status value is 0.6.
			ModifierTypeHelper.SetStatusOnTarget(this._unitEntity, this.Modifiers, this._unitEntity, this.name, this._numOfTeammatesKilled * (this.BasePercentBonus + this.PercentGainPerLvl * (this._skillLvl - 1)), -1);
			if(this._unitEntity.transform != null)
			{
				UIToastController.Instance.CreateTextToast(this._unitEntity.transform.position, "VENGEFUL", SolvaraColor.ElementColor1[(int)this._unitEntity.AssignedUnitData.Elem],
					SolvaraColor.ElementColor2[(int)this._unitEntity.AssignedUnitData.Elem], 0.7f);
			}
		}
	}
}
