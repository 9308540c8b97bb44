using UnityEngine;

/// <summary>
/// Special skill that extends every ally's positive buffs and heals the caster from the whole
/// team's REC.
/// </summary>
public class EnergyManipulationSS : SpecialSkillBase
{
    public float BasePercentage = 0.1f;
    public float PercentGainPerLvl = 0.01f;
    public int IncreasedDuration = 1;

    /// <summary>
    /// The percentage is formatted with "%" which multiplies by 100, so values here are fractions;
    /// e.g. 0.1 at level 1 shows as "10%".
    /// </summary>
    public override string GetDescription(int skillLvl, bool creepVersion = false)
    {
        return (BasePercentage + (PercentGainPerLvl * (skillLvl - 1))).ToString("#0.#%") + " of the team's REC will be restored as Health and the duration of positive buffs on all allies will be increased by " + IncreasedDuration + (IncreasedDuration > 1 ? " turns." : " turn."); 
    }

    public override void Activate()
    {
        base.Activate();

        //1st build the heal amt from all allies
        int finalHealAmt = 0;

        // One pass over the team does both jobs: buff extension on every unit and summing REC from
        // units without fester stacks.
        UnitEntity[] units = CoreGameManager.Instance.GetUnitsFromTeam(_unitEntity.TeamIndex);
        for (int j = 0; j < units.Length; j++)
        {
            if (units[j] != null)
            {
                //apply the duration increase on each status
                for (int i = 0; i < units[j].StatusControl.Statuses.Count; i++)
                {
                    if (units[j].StatusControl.Statuses[i] == null) continue;
                    if (units[j].StatusControl.Statuses[i].Name == null) continue;
                    //do not apply to negative status (do not apply to awakening because its -1, but it wont work anyway on units in combat)
                    if (units[j].StatusControl.Statuses[i].BuffType != StatusData.BuffTypeEnum.Positive) continue;
                    // A duration of -1 marks a status with no end, so adding turns to it would
                    // turn it into a finite one.
                    if (units[j].StatusControl.Statuses[i].Duration == -1) continue;

                    units[j].StatusControl.Statuses[i].Duration += IncreasedDuration;
                }

                //and healing on regular units only
                if(units[j].StatusControl.Parameters.FesterStack <= 0) { finalHealAmt += units[j].TotHuiFu; }
            }
        }

        //2nd buff the absorbed heal amount by the percentage
        finalHealAmt = Utility.FloatToInt(finalHealAmt * (BasePercentage + (PercentGainPerLvl * (_skillLvl - 1))));

        //3rd apply the heal to the active unit
        _unitEntity.RecoverHealth(_unitEntity, this, finalHealAmt);

        // Activate finishes synchronously, so the skill deactivates in the same call.
        Deactivate();
    }
}
