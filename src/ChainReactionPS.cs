/// <summary>
/// Boosts the owner's outgoing damage once the shared hit counter passes a threshold during the
/// owner's own active turn. The BeforeDamageTarget handler adds a level-scaled share of each hit's
/// original damage and shows a toast the first time this happens in a turn. The AfterTurnEnds
/// handler resets the toast flag so the toast can show again the next turn.
/// </summary>
public class ChainReactionPS : PassiveSkillBase
{
	public float BasePercentBonus = 0.3f;
	public float PercentGainPerLvl = 0.01f;
	public int HitCountNeededForActivation = 10;

	private bool _toastShown;

	#region implemented abstract members of PassiveSkillBase

	public override string GetDescription (int skillLvl, bool creepVersion = false)
	{
		return "When the combo counter reaches " + this.HitCountNeededForActivation + " during its turn, all damage from this unit is boosted by " + (this.BasePercentBonus + this.PercentGainPerLvl * (skillLvl - 1)).ToString("#0.#%") + " for the rest of the turn.";
	}

	public override void Init (UnitEntity unitEntity, int skillLvl)
	{
		base.Init (unitEntity, skillLvl);

		this._toastShown = false;

		unitEntity.BeforeDamageTarget += obj => {
			// The bonus needs HitCount strictly above HitCountNeededForActivation; with the
			// default 10, a count of exactly 10 does not trigger it.
			if(CoreGameManager.Instance.CurActivePlayerUnitIdx != unitEntity.UnitIdx || UIToastController.Instance.HitCount <= this.HitCountNeededForActivation) {
				return;
			}

			if(!this._toastShown)
			{
				UIToastController.Instance.CreateTextToast(obj.WorldPos, "CHAIN REACTION", SolvaraColor.ElementColor1[(int)unitEntity.AssignedUnitData.Elem],
					SolvaraColor.ElementColor2[(int)unitEntity.AssignedUnitData.Elem], 0.7f);
				this._toastShown = true;
			}
			// Extra damage comes from OriginalDmg, so other AdditionalDmg bonuses are not
			// compounded; 0.3 in this formula adds 30% of the damage.
			obj.AdditionalDmg += Utility.FloatToInt(obj.OriginalDmg * (this.BasePercentBonus + this.PercentGainPerLvl * (skillLvl - 1)));
		};

		unitEntity.AfterTurnEnds += (UnitEntity a) => {
			this._toastShown = false;
		};
	}

	#endregion
}
