/*
 * Gives the owner's support-skill projectiles a seeded chance to apply an element-based debuff to
 * each target before damage is dealt. Init hooks projectile creation on the WanJiaQiu's skill, or
 * on every creep skill, without checking the skill type. Each projectile is tracked in
 * _curEntities and gets the debuff handler plus a cleanup handler that removes both. IsActive
 * reports whether any tracked projectile is still active.
 */
using System;
using System.Collections.Generic;

public class EggCantripPS : PassiveSkillBase
{
	public float PercentChance = 10f;
	public float PercentGainPerLvl = 1f;
	public int NumTurns = 2;
	/// <summary>
	/// Grows with each new projectile; it is emptied only when IsActive finds none active.
	/// </summary>
	private List<FriendshipSkillEntity> _curEntities = new List<FriendshipSkillEntity>();

	private UnityRandom _random;
	private Job _removeDelegates;

	public override string GetDescription (int skillLvl, bool creepVersion = false)
	{
		return (this.PercentChance + this.PercentGainPerLvl * (skillLvl - 1)).ToString("#0.#%") + " chance to inflict a negative status on enemies in the Egg Bomb's explosion radius based on their element for "
			 + NumTurns + (NumTurns > 1 ? " turns." : " turn.");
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
				obj.BeforeFSDamageTarget += ChanceToInflictNegativeStatus;
				obj.OnCleanUp += EntityCleanUp;
			};
		} else {
			var creep = unitEntity as CreepUnit;
			for(int i = 0; i < creep.FSSkills.Length; ++i)
			{
				creep.FSSkills[i].OnInitialiseFSProjectile += (FriendshipSkillEntity obj) => {
					this._curEntities.Add(obj);
					obj.BeforeFSDamageTarget += ChanceToInflictNegativeStatus;
					obj.OnCleanUp += EntityCleanUp;
				};
			}
		}
	}

	/// <summary>
	/// Runs for every hit, and lastHit is ignored, so a multi-hit projectile rolls on each hit.
	/// </summary>
	private void ChanceToInflictNegativeStatus(FriendshipSkillEntity fsEntity, DamageObject dmgObj, bool lastHit)
	{
		if(dmgObj.Target == null) {
			return;
		}

		// Skips when the chance is below the roll; at level 1 the chance equals PercentChance.
		if(this.PercentChance + this.PercentGainPerLvl * (this._skillLvl - 1) < this._random.Range(0f, 1f))	{
			return;
		}

		// Each element gets its own penalty, and any element not listed falls through with no
		// status.
		switch(dmgObj.Target.AssignedUnitData.Elem)
		{
			case ElementEnum.Fire:
			ModifierTypeHelper.SetStatusOnTarget(dmgObj.Target, ModifierTypeEnum.DEF, this._unitEntity, this.name, -0.1f, this.NumTurns);
			break;
			case ElementEnum.Water:
			ModifierTypeHelper.SetStatusOnTarget(dmgObj.Target, ModifierTypeEnum.ATK, this._unitEntity, this.name, -0.1f, this.NumTurns);
			break;
			case ElementEnum.Nature:
			StatusTypeHelper.SetStatusOnTarget(dmgObj.Target, StatusTypeEnum.Poison, this._unitEntity, this.name, this.NumTurns);
			break;
			case ElementEnum.Light:
			// Light spreads its penalty over three stats, each at half the single-stat size used
			// for Fire and Water.
			ModifierTypeHelper.SetStatusOnTarget(dmgObj.Target, ModifierTypeEnum.ATK, this._unitEntity, this.name, -0.05f, this.NumTurns);
			ModifierTypeHelper.SetStatusOnTarget(dmgObj.Target, ModifierTypeEnum.DEF, this._unitEntity, this.name, -0.05f, this.NumTurns);
			ModifierTypeHelper.SetStatusOnTarget(dmgObj.Target, ModifierTypeEnum.REC, this._unitEntity, this.name, -0.05f, this.NumTurns);
			break;
			case ElementEnum.Dark:
			StatusTypeHelper.SetStatusOnTarget(dmgObj.Target, StatusTypeEnum.Bleed, this._unitEntity, this.name, this.NumTurns);
			break;
		}
	}

	private void EntityCleanUp(FriendshipSkillEntity fsEntity)
	{
		fsEntity.BeforeFSDamageTarget -= ChanceToInflictNegativeStatus;
		fsEntity.OnCleanUp -= EntityCleanUp;
	}
}
