/*
 * Gives one unit immunity to negative statuses and a healing-over-time status. A coroutine picks
 * the target: the active player unit for a player caster, or a boss or random ally for a creep
 * caster. It moves the aura to that target and waits, then spawns a grass hit effect. It adds or
 * refreshes both statuses before deactivating and restoring input.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class FungalArmorSS : SpecialSkillBase
{
    public float BasePercentageHeal;
    public float PercentGainPerLvl = 10f;
    public int TurnsOfImmunity = 2;
    public int TurnsOfHealing = 2;
    public PooledAnimationEffect GrassHitEffectPrefab;

    /// <summary>
    /// Seeded from the caster's ATK at Init; it is used only to pick a random ally for creep
    /// casters.
    /// </summary>
    private UnityRandom _rand;

    public override string GetDescription(int skillLvl, bool creepVersion = false)
    {
        if (creepVersion)
        {
            return "An ally gains Fungal Armor, becoming immune to all negative status effects for " + TurnsOfImmunity + " turns and healing for " + (BasePercentageHeal + (PercentGainPerLvl * (skillLvl - 1))).ToString("#0.#%") + " of this unit's REC each turn, for " + TurnsOfHealing + " turns.";
        }
        return "Active unit gains Fungal Armor, becoming immune to all negative status effects for " + TurnsOfImmunity + " turns and healing for " + (BasePercentageHeal + (PercentGainPerLvl * (skillLvl - 1))).ToString("#0.#%") + " of this unit's REC each turn, for " + TurnsOfHealing + " turns.";
    }

    public override void Init(UnitEntity unitEntity, int skillLvl)
    {
        base.Init(unitEntity, skillLvl);
        _rand = new UnityRandom(_unitEntity.UGongJi);
    }

    public override void Activate()
    {
        base.Activate();
        CoreGameFixedUpdateController.Instance.AddFixedEnumerator(ActivationCoroutine());
    }

    IEnumerator ActivationCoroutine()
    {
        CoreGameInputController.Instance.EnableUserInput = false;

        UnitEntity targetUnit = null;
        if (_unitEntity as WanJiaQiu != null)
        {
            targetUnit = CoreGameManager.Instance.CurActivePlayerUnit;
        }
        else if (_unitEntity as CreepUnit != null)
        {
            // For a creep caster, the first boss in the team is chosen; otherwise a random
            // non-null ally is taken below.
            UnitEntity[] targets = CoreGameManager.Instance.GetUnitsFromTeam(_unitEntity.TeamIndex);
            for (var i = 0; i < targets.Length; i++)
            {
                if (targets[i] == null) continue;
                if ((targets[i] as CreepUnit).IsBoss)
                {
                    targetUnit = targets[i];
                    break;
                }
            }

            // The search starts at a random slot and wraps around, so the first non-null slot from
            // there wins; with 5 slots and randomIdx 3, the order is 3, 4, 0, 1, 2.
            var randomIdx = _rand.Range(0, targets.Length);
            for (var i = 0; i < targets.Length; i++)
            {
                var idx = (i + randomIdx) % targets.Length;
                if (targetUnit == null && targets[idx] != null)
                {
                    targetUnit = targets[idx];
                    break;
                }
            }
        }
        if (targetUnit == null) yield break;

        _auraEffect.TransferToUnitTween(targetUnit);
        var t = 0f;
        // Waits 1.5 times the aura tween length in fixed steps, so the effect lands after the aura
        // arrives.
        while (t <= UnitEntitySSAuraAnimationEffect.TransferTweenDuration * 1.5f) { yield return null; t += Time.fixedDeltaTime; }

        // Checked again because the target may be destroyed during the aura transfer wait; the
        // skill still ends and the input comes back.
        if (targetUnit == null)
        {
            Deactivate();
            CoreGameInputController.Instance.EnableUserInput = true;
            yield break;
        }

        GameObject hitFxGO = ObjectPoolManager.InstantiateGO(GrassHitEffectPrefab.gameObject, targetUnit.transform.position, Quaternion.identity);
        PooledAnimationEffect hitFx = hitFxGO.GetComponent<PooledAnimationEffect>();
		hitFx.particleSystem.startColor = SolvaraColor.GetElementColor1(_unitEntity.AssignedUnitData.Elem);
        hitFx.Activate();

        // Both statuses are looked up by this skill's name and caster; a match gets its duration
        // and remaining turns reset instead of a second copy being added.
        var immuneStatus = targetUnit.StatusControl.Find<ImmunityStatus>(name, _unitEntity);
        if (immuneStatus == null)
        {
            immuneStatus = new ImmunityStatus();
            immuneStatus.Name = name;
            immuneStatus.Duration = TurnsOfImmunity;
            targetUnit.StatusControl.Add(immuneStatus, _unitEntity);
        }
        else
        {
            immuneStatus.Duration = TurnsOfImmunity;
            immuneStatus.Remaining = immuneStatus.Duration;
        }

        var status = targetUnit.StatusControl.Find<RejuvenationStatus>(name, _unitEntity);
        if (status == null)
        {
            status = new RejuvenationStatus();
            status.Name = name;
            // The percent grows linearly: a base of 0.2 with 0.05 per level gives 0.3 at level 3.
            status.RejuvenationPercent = BasePercentageHeal + (PercentGainPerLvl * (_skillLvl - 1));
            status.Duration = TurnsOfHealing;
            status.StatModifier = ModifierTypeEnum.REC;
			status.useOriginatorStats = true;
            targetUnit.StatusControl.Add(status, _unitEntity);
        }
        else
        {
            // On a refresh the percent is also recomputed, so the current skill level replaces the
            // old rate.
            status.RejuvenationPercent = BasePercentageHeal + (PercentGainPerLvl * (_skillLvl - 1));
            status.Duration = TurnsOfHealing;
            status.Remaining = status.Duration;
        }
        // Deactivate runs before input is enabled again.
        Deactivate();
        CoreGameInputController.Instance.EnableUserInput = true;
    }
}
