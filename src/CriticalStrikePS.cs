/// <summary>
/// Raises the owner's critical-hit chance once, at Init, by adding the level-scaled chance to the
/// status parameters; because it adds, it stacks with other sources. For example, 0.1 base and 0.02
/// gain at level 3 add 0.14.
/// </summary>
public class CriticalStrikePS : PassiveSkillBase
{
	public float PercentageChance;
	public float ChanceGain;

	#region implemented abstract members of PassiveSkillBase

	public override string GetDescription (int skillLvl, bool creepVersion = false)
	{
		return "This unit's attacks have a " + (this.PercentageChance + this.ChanceGain * (skillLvl - 1)).ToString("#0.#%") + " chance to deal a critical hit, increasing that attack's damage by 50%.";
	}

	public override void Init (UnitEntity unitEntity, int skillLvl)
	{
		base.Init (unitEntity, skillLvl);
		unitEntity.StatusControl.Parameters.CriticalPctChance += this.PercentageChance + this.ChanceGain * (skillLvl - 1);
	}

	#endregion
}
