/// <summary>
/// Keeps a level-scaled stat bonus on its owner while the owner's HP ratio stays above a
/// level-scaled threshold. The status is applied right away at Init. After each new turn, the
/// handler compares CurHp / TotMing with the threshold and either reapplies the status or removes
/// it by the same name.
/// </summary>
public class BuffOnHighHpOnTurnStartPS : PassiveSkillBase
{
	public float PercentHpToActivate;
	public float PercentToActivateGain;
	public float BasePercentBonus;
	public float PercentGainPerLvl;
	[BitMask(typeof(ModifierTypeEnum))]	public ModifierTypeEnum Modifiers;

	#region implemented abstract members of PassiveSkillBase

	public override string GetDescription (int skillLvl, bool creepVersion = false)
	{
		return ModifierTypeHelper.ToString(this.Modifiers) + " is increased by " + (this.BasePercentBonus + this.PercentGainPerLvl * (skillLvl - 1)).ToString("#0.#%")
			+ " while its HP is above " + (this.PercentHpToActivate + this.PercentToActivateGain * (skillLvl - 1)).ToString("#0.#%") + ".";
	}

	public override void Init (UnitEntity unitEntity, int skillLvl)
	{
		base.Init (unitEntity, skillLvl);
		ModifierTypeHelper.SetStatusOnTarget(unitEntity, this.Modifiers, unitEntity, this.name, this.BasePercentBonus + this.PercentGainPerLvl * (this._skillLvl - 1), -1);

		unitEntity.AfterUpdateNewTurn += () =>
		{
			if(unitEntity == null) {
				return;
			}
			// The comparison is strict: with a threshold of 0.5, a unit at exactly half HP loses
			// the bonus.
			if(((float)unitEntity.CurHp / (float)unitEntity.TotMing) > this.PercentHpToActivate + this.PercentToActivateGain * (skillLvl - 1))
			{
				ModifierTypeHelper.SetStatusOnTarget(unitEntity, this.Modifiers, unitEntity, this.name, this.BasePercentBonus + this.PercentGainPerLvl * (this._skillLvl - 1), -1);
			} else {
				ModifierTypeHelper.RemoveStatusOnTarget(unitEntity, this.Modifiers, unitEntity, this.name);
			}
		};
	}

	#endregion
}
