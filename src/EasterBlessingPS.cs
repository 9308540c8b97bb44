/*
 * Adds a seeded chance to heal same-team units caught in an Egg Bomb projectile. Init hooks
 * projectile creation on the owner's EggBombFS skill, or on every EggBombFS among a creep's
 * skills. Each projectile then gets a handler for the units it finds, plus a cleanup handler that
 * removes both. Each unit found rolls separately and, if it is on the owner's team, recovers a
 * share of its own REC stat.
 */
using System;
using UnityEngine;

public class EasterBlessingPS : PassiveSkillBase
{
	public float ChanceGainPerLvl = 1f;
	public float PercentChance = 0f;
	public float PercentToHeal = 0.5f;
	private UnityRandom _random;
	#region implemented abstract members of PassiveSkillBase

	public override string GetDescription (int skillLvl, bool creepVersion = false)
	{
		return (this.PercentChance + this.ChanceGainPerLvl * (skillLvl - 1)).ToString("#0.#%") + " chance for teammates in the Egg Bomb's explosion radius to heal by " + this.PercentToHeal.ToString("#0.#%") + " of each unit's REC.";
	}

	public override void Init (UnitEntity unitEntity, int skillLvl)
	{
		base.Init (unitEntity, skillLvl);
		this._random = new UnityRandom(unitEntity.UnitIdx + CoreGameManager.Setup.RandomSeed);

		var userUnit = unitEntity as WanJiaQiu;
		if(userUnit != null)
		{
			if(userUnit.FSSkill as EggBombFS != null)
			{
				userUnit.FSSkill.OnInitialiseFSProjectile += this.HandleOnInitialiseProjectile;
			} else {
				// A WanJiaQiu whose skill is not an EggBombFS skips every subscription, including
				// the removal handler below.
				Debug.LogError("Assigning PS on non related FS");
				return;
			}
		} else {
			var creep = unitEntity as CreepUnit;
			for(int i = 0; i < creep.FSSkills.Length; ++i)
			{
				if(creep.FSSkills[i] as EggBombFS != null)
				{
					creep.FSSkills[i].OnInitialiseFSProjectile += this.HandleOnInitialiseProjectile;
				}
			}
		}
		unitEntity.OnRemoveFromGame += this.HandleOnDeath;
	}

	private void HandleOnDeath (UnitEntity unit)
	{
		// Unsubscribes only itself; the projectile hooks on the skills stay attached.
		this._unitEntity.OnRemoveFromGame -= this.HandleOnDeath;
	}

	#endregion

	private void HandleOnInitialiseProjectile (FriendshipSkillEntity obj)
	{
		obj.FindUnitsInFS += this.HandleFindTargetsInFSEntity;
		obj.OnCleanUp += HandleFSEntityCleanUp;
	}

	private void HandleFSEntityCleanUp(FriendshipSkillEntity obj)
	{
		obj.FindUnitsInFS -= this.HandleFindTargetsInFSEntity;
		obj.OnCleanUp -= HandleFSEntityCleanUp;
	}

	private void HandleFindTargetsInFSEntity (FriendshipSkillEntity fsEntity, UnitEntity unitEntity)
	{
		// The roll happens before the team check, so enemy units also use up random numbers.
		if(this.PercentChance + this.ChanceGainPerLvl * (this._skillLvl - 1) < this._random.Range(0f, 1f))
		{
			return;
		}

		if(unitEntity.TeamIndex == this._unitEntity.TeamIndex)
		{
			// Example: TotHuiFu 200 with PercentToHeal 0.5 heals 100, rounded to the nearest
			// integer.
			int hpToHeal = Mathf.RoundToInt(unitEntity.TotHuiFu * this.PercentToHeal);
			unitEntity.RecoverHealth(this._unitEntity, this, hpToHeal);
		}
	}
}
