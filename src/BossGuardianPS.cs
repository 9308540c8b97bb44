/// <summary>
/// Adds a defense status to its owner once, at Init, with a damage-reduction multiplier that grows
/// linearly with skill level and a duration of -1; no event handlers are attached.
/// </summary>
public class BossGuardianPS : PassiveSkillBase
{
	public float BasePercentBonus = 10f;
	public float PercentGainPerLvl = 1f;
	
	#region implemented abstract members of PassiveSkillBase
	public override string GetDescription (int skillLvl, bool creepVersion = false)
	{
		return "Creates a status on self that reduces " + (this.BasePercentBonus + this.PercentGainPerLvl * (skillLvl - 1)).ToString("#0.#%") + " of damage taken.";
	}
	public override void Init (UnitEntity unitEntity, int skillLvl)
	{
		base.Init (unitEntity, skillLvl);

		var defUpStatus = new DefenseBoostStatus();
		defUpStatus.Name = this.name;
		// With the defaults, level 1 gives 10 and each further level adds 1, so level 5 gives 14.
		defUpStatus.AddedDmgReductionMult = this.BasePercentBonus + this.PercentGainPerLvl * (skillLvl - 1);
		defUpStatus.Duration = -1;
		unitEntity.StatusControl.Add(defUpStatus, this._unitEntity);
	}
	#endregion
}
