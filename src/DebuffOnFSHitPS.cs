/*
 * Gives each support-skill projectile spawned by the owner a seeded chance, on its last hit, to
 * put a negative stat modifier on the target for NumTurns turns. Init hooks projectile creation on
 * the WanJiaQiu's single skill, or on every skill of a creep. Each new projectile is tracked in
 * _curEntities and gets the roll handler plus a cleanup handler that removes both subscriptions.
 * IsActive reports whether any tracked projectile is still active.
 */
using System;
using System.Collections.Generic;

public class DebuffOnFSHitPS : PassiveSkillBase
{
	public float PercentChance = 10f;
	public float PercentGainPerLvl = 1f;
	[BitMask(typeof(ModifierTypeEnum))]	public ModifierTypeEnum Modifiers;
	public bool IsDragonFS = false;
	public float ModifierPercent = 0.1f;
	public int NumTurns = 2;
	/// <summary>
	/// Holds the projectiles created since IsActive last found none active; only IsActive clears
	/// it.
	/// </summary>
	private List<FriendshipSkillEntity> _curEntities = new List<FriendshipSkillEntity>();

	private UnityRandom _random;
	private Job _removeDelegates;

	public override string GetDescription (int skillLvl, bool creepVersion = false)
	{
		if(IsDragonFS)
		{
			return "Breath attacks have a " + (this.PercentChance + this.PercentGainPerLvl * (skillLvl - 1)).ToString("#0.#%") + " chance to reduce enemies' " + 
				ModifierTypeHelper.ToString(this.Modifiers) + " by " + ModifierPercent.ToString("0.0#%") + " for " + NumTurns + (NumTurns > 1 ? " turns." : " turn.");
		}
		return "Support skill attacks have a " + (this.PercentChance + this.PercentGainPerLvl * (skillLvl - 1)).ToString("#0.#%") + " chance to reduce enemies' " + 
			ModifierTypeHelper.ToString(this.Modifiers) + " by " + ModifierPercent.ToString("0.0#%") + " for " + NumTurns + (NumTurns > 1 ? " turns." : " turn.");
	}

	public override bool IsActive
	{
		get {
			for(int i = 0; i < this._curEntities.Count; ++i)
			{
				if(this._curEntities[i].gameObject.activeSelf)
				{
					return true;
				}
			}
			// Reached only when no tracked projectile is active, so the list empties once all of
			// them have finished.
			this._curEntities.Clear();
			return false;
		}
	}

	public override void Init (UnitEntity unitEntity, int skillLvl)
	{
		base.Init (unitEntity, skillLvl);
		this._random = new UnityRandom(unitEntity.UnitIdx + CoreGameManager.Setup.RandomSeed);

		var userUnit = unitEntity as WanJiaQiu;
		if(userUnit != null)
		{
			userUnit.FSSkill.OnInitialiseFSProjectile += (FriendshipSkillEntity obj) => {
				this._curEntities.Add(obj);
				obj.AfterFSDamageTarget += ChanceToWeakenAtk;
				obj.OnCleanUp += EntityCleanUp;
			};
		} else {
			var creep = unitEntity as CreepUnit;
			// Any owner that is not a WanJiaQiu is cast to CreepUnit, and its FSSkills are read
			// directly.
			for(int i = 0; i < creep.FSSkills.Length; ++i)
			{
				creep.FSSkills[i].OnInitialiseFSProjectile += (FriendshipSkillEntity obj) => {
					this._curEntities.Add(obj);
					obj.AfterFSDamageTarget += ChanceToWeakenAtk;
					obj.OnCleanUp += EntityCleanUp;
				};
			}
		}
	}

	private void ChanceToWeakenAtk(FriendshipSkillEntity fsEntity, DamageObject dmgObj, bool lastHit)
	{
		// Only the final hit rolls; calls with lastHit false are ignored.
		if(!lastHit) {
			return;
		}

		if(dmgObj.Target == null) {
			return;
		}

		// Returns when the chance is below the roll: with a chance of 0.12, a roll of 0.3 skips
		// and a roll of 0.05 applies the debuff.
		if(this.PercentChance + this.PercentGainPerLvl * (this._skillLvl - 1) < this._random.Range(0f, 1f))	{
			return;
		}

		// The value is negated so the modifier lowers the stat: a ModifierPercent of 0.1 becomes
		// -0.1.
		ModifierTypeHelper.SetStatusOnTarget(dmgObj.Target, this.Modifiers, this._unitEntity, this.name, -this.ModifierPercent, this.NumTurns);
		if(IsDragonFS)
		{
			UIToastController.Instance.CreateTextToast(dmgObj.WorldPos, "SMOG", SolvaraColor.ElementColor1[(int)this._unitEntity.AssignedUnitData.Elem], SolvaraColor.ElementColor2[(int)this._unitEntity.AssignedUnitData.Elem], 0.7f);
		}
	}

	private void EntityCleanUp(FriendshipSkillEntity fsEntity)
	{
		fsEntity.AfterFSDamageTarget -= ChanceToWeakenAtk;
		fsEntity.OnCleanUp -= EntityCleanUp;
	}
}
