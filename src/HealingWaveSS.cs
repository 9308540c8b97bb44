using UnityEngine;

/// <summary>
/// Heals every unit on the caster's team by the same share of the caster's REC and plays a healing
/// wave on each. Input stays blocked until the wave animation has run, and then the skill
/// deactivates.
/// </summary>
public class HealingWaveSS : SpecialSkillBase
{
    public float BasePercentage;
    public float PercentGainPerLvl = 10f;
    public HealingWaveEntity HealingWavePrefab;

    public override string GetDescription(int skillLvl, bool creepVersion = false)
    {
        return "Heal each teammate for " + (BasePercentage + (PercentGainPerLvl * (skillLvl - 1))).ToString("#0.#%") + " of this unit's REC.";
    }

    public override void Activate()
    {
        base.Activate();
        CoreGameInputController.Instance.EnableUserInput = false;

        UnitEntity[] units = CoreGameManager.Instance.GetUnitsFromTeam(_unitEntity.TeamIndex);
        for (int j = 0; j < units.Length; j++)
        {
            if (units[j] != null)
            {
                // The wave is parented to its unit so it follows that unit while it plays.
                GameObject go = ObjectPoolManager.InstantiateGO(HealingWavePrefab.gameObject, units[j].transform.position, Quaternion.identity);
                go.transform.parent = units[j].transform;
                HealingWaveEntity hw = go.GetComponent<HealingWaveEntity>();

                // The same value for every unit: TotHuiFu 500 at 0.2 gives 100 each.
                int healAmt = Utility.FloatToInt(_unitEntity.TotHuiFu * (BasePercentage + (PercentGainPerLvl * (_skillLvl - 1))));
                units[j].RecoverHealth(_unitEntity, this, healAmt);
                hw.Init(units[j]);
            }
        }

        // Deactivation waits for the animation instead of happening right after the heals.
        CoreGameFixedUpdateController.Instance.AddFixedEnumerator(Utility.WaitForSecondsCallBackCoroutine(HealingWaveEntity.AnimationDuration, delegate
        {
            CoreGameInputController.Instance.EnableUserInput = true;
            Deactivate();
        }));
    }
}
