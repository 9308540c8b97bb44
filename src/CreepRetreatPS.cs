/*
 * Makes a creep escape instead of taking more damage once its HP ratio drops below a level-scaled
 * threshold. Init hooks BeforeTakingDamage only for creeps. The handler zeroes the incoming
 * damage, marks the skill active and calls Escape. The coroutine waits until every other skill in
 * FSSkills reports inactive before it calls Escape.
 */
using UnityEngine;
using System.Collections;

public class CreepRetreatPS : PassiveSkillBase
{
	private bool _active;

	#region implemented abstract members of PassiveSkillBase

	public override string GetDescription (int skillLvl, bool creepVersion = false)
	{
		return "Retreats when HP is low.";
	}

	public override bool IsActive
	{
		get
		{
			return this._active; 
		}
	}

	public override void Init (UnitEntity unitEntity, int skillLvl)
	{
		base.Init (unitEntity, skillLvl);
		if ((unitEntity as CreepUnit) == null) {
			return;
		}

		// The threshold starts at 0.5 and falls by 0.05 per level, so at level 3 the creep
		// retreats below 0.4.
		float percentToRetreat = 0.5f - (_skillLvl - 1) * 0.05f;
		unitEntity.BeforeTakingDamage += (DamageObject obj) => {
			if((float)unitEntity.CurHp / (float)unitEntity.TotMing < percentToRetreat) {
				obj.OriginalDmg = 0;
				obj.AdditionalDmg = 0;
				this._active = true;

				var creep = unitEntity as CreepUnit;
				if(creep) {
					creep.Escape();
				}
			}
		};
	}

	#endregion

	IEnumerator WaitForEscapeFixedCoroutine()
	{
		var creep = this._unitEntity as CreepUnit;
		bool isReady = false;

		while(!isReady)
		{
			yield return null;
			if(creep == null) {
				break;
			}

			for(int i = 0; i < creep.FSSkills.Length; ++i)
			{
				if(creep.FSSkills[i] == this)
				{
					continue;
				}
				if(creep.FSSkills[i].IsActive)
				{
					break;
				}

				if(i == creep.FSSkills.Length - 1)
				{
					isReady = true;
				}
			}
		}

		if(creep != null)
		{
			creep.Escape();
		}
        
	}
}
