/*
 * Cures negative statuses on the caster's team and rewards each cure with stat buffs. Activate
 * plays a healing wave on every team member and schedules input to return after the wave
 * animation. In the same call it removes each negative status and, for each removal, grants one of
 * ATK or DEF and one of SPD or REC. It then deactivates.
 */
using UnityEngine;
using System.Collections.Generic;

public class JoyfulHymnSS : SpecialSkillBase
{
    public float BasePercentBoost;
    public float PercentGainPerLvl = 10f;
    public int Duration;
    public HealingWaveEntity HealingWavePrefab;

    /// <summary>
    /// Seeded from the unit index plus the setup's random seed, so buff choices follow from the
    /// setup; the toast offsets use UnityEngine.Random instead.
    /// </summary>
    private UnityRandom _random;

    public override string GetDescription(int skillLvl, bool creepVersion = false)
    {
        return "Teammates are cured of all negative status ailments. If an ailment is removed from a teammate, its ATK|DEF and SPD|REC are boosted by " + (BasePercentBoost + (PercentGainPerLvl * (skillLvl - 1))).ToString("#0.#%") + " for " + Duration + " " + (Duration > 1 ? "turns" : "turn") + ".";
    }

    public override void Init(UnitEntity unitEntity, int skillLvl)
    {
        base.Init(unitEntity, skillLvl);
        ObjectPoolManager.CreatePool(HealingWavePrefab.gameObject, 5);
        _random = new UnityRandom(_unitEntity.UnitIdx + CoreGameManager.Setup.RandomSeed);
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
                GameObject go = ObjectPoolManager.InstantiateGO(HealingWavePrefab.gameObject, units[j].transform.position, Quaternion.identity);
                go.transform.parent = units[j].transform;
                HealingWaveEntity hw = go.GetComponent<HealingWaveEntity>();
                hw.Init(units[j]);
            }
        }

        // Only input depends on this delay; the cures and buffs below run immediately.
        CoreGameFixedUpdateController.Instance.AddFixedEnumerator(Utility.WaitForSecondsCallBackCoroutine(HealingWaveEntity.AnimationDuration, delegate
        {
            CoreGameInputController.Instance.EnableUserInput = true;
        }));

        for (int j = 0; j < units.Length; j++)
        {
            if (units[j] != null)
            {
                // Walks backwards because Remove shrinks the list; the later indices are already
                // visited, so none is skipped.
                for (int i = units[j].StatusControl.Statuses.Count - 1; i >= 0; i--)
                {
                    if (units[j].StatusControl.Statuses[i] == null) continue;
                    if (units[j].StatusControl.Statuses[i].Name == null) continue;
                    // Cure all neg status
                    if (units[j].StatusControl.Statuses[i].BuffType == StatusData.BuffTypeEnum.Negative)
                    {
                        Vector3 worldPos = units[j].transform.position;
                        worldPos.x += UnityEngine.Random.Range(-60f, 60f);
                        worldPos.y += UnityEngine.Random.Range(-60f, 60f);
                        // Each toast shows the removed status's short form, placed at a random
                        // offset of up to 60 units per axis around the unit.
                        UIToastController.Instance.CreateTextToast(worldPos, "-" + units[j].StatusControl.Statuses[i].ShortForm, SolvaraColor.Green, SolvaraColor.Green, 0.8f);                        
                        units[j].StatusControl.Remove(units[j].StatusControl.Statuses[i]);
                        // Apply buff when status is removed (Random between ATK | DEF)
                        var modTypePicker = _random.Range(0, 2);
                        if (modTypePicker == 0)
                        {
                            // The boost grows linearly: a base of 0.1 with 0.05 per level gives
                            // 0.2 at level 3, lasting Duration turns.
                            ModifierTypeHelper.SetStatusOnTarget(units[j], ModifierTypeEnum.ATK, _unitEntity, name, BasePercentBoost + (PercentGainPerLvl * (_skillLvl - 1)), Duration);
                        }
                        else
                        {
                            ModifierTypeHelper.SetStatusOnTarget(units[j], ModifierTypeEnum.DEF, _unitEntity, name, BasePercentBoost + (PercentGainPerLvl * (_skillLvl - 1)), Duration);
                        }
                        // Apply buff when status is removed (Random between SPD | REC)
                        modTypePicker = _random.Range(0, 2);
                        if (modTypePicker == 0)
                        {
							ModifierTypeHelper.SetStatusOnTarget(units[j], ModifierTypeEnum.SPD, _unitEntity, name, BasePercentBoost + (PercentGainPerLvl * (_skillLvl - 1)), Duration);
                        }
                        else
                        {
							ModifierTypeHelper.SetStatusOnTarget(units[j], ModifierTypeEnum.REC, _unitEntity, name, BasePercentBoost + (PercentGainPerLvl * (_skillLvl - 1)), Duration);
                        }
                    }
                }
            }
        }

        // Runs right away, before the delayed callback restores input.
        Deactivate();
    }
}
