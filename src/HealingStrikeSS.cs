using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Makes the active player unit heal each ally it collides with, once per activation, by an amount
/// taken from the caster's REC. After the aura transfer delay, Activate plays a boost effect on the
/// active unit and subscribes to its ally-collision event and to the end of the player turn.
/// Deactivate drops both subscriptions and clears the list of healed allies.
/// </summary>
public class HealingStrikeSS : SpecialSkillBase
{
    public float BasePercentHeal;
    public float PercentGainPerLvl;
    public PowerBoostEffect PowerBoostPrefab;

    private WanJiaQiu _skillActiveOnUnit;
    /// <summary>
    /// Allies already healed in this activation; cleared in Deactivate so the next activation can
    /// heal them again.
    /// </summary>
    private List<UnitEntity> _uniqueUnitsBumped = new List<UnitEntity>();

    public override string GetDescription(int skillLvl, bool creepVersion = false)
    {
        return "Active unit's strikes heal allies by " + (BasePercentHeal + (PercentGainPerLvl * (skillLvl - 1))).ToString("#0.#%") + " of this unit's REC for every unique ally it bumps into for 1 turn.";
    }

    public override void Init(UnitEntity unitEntity, int skillLvl)
    {
        base.Init(unitEntity, skillLvl);

        var wanjia = unitEntity as WanJiaQiu;
        // Only logs for a non-player caster; initialisation still completes.
        if (wanjia == null) { Debug.LogError("HealingStrikeSS is User unit only skill"); return; }
    }

    public override void Activate()
    {
        CoreGameInputController.Instance.EnableUserInput = false;
        _auraEffect.TransferToUnitTween(CoreGameManager.Instance.CurActivePlayerUnit);
        CoreGameFixedUpdateController.Instance.AddFixedEnumerator(Utility.WaitForSecondsCallBackCoroutine(UnitEntitySSAuraAnimationEffect.TransferTweenDuration * 1.5f, delegate
        {
            GameObject go = ObjectPoolManager.InstantiateGO(PowerBoostPrefab.gameObject, CoreGameManager.Instance.CurActivePlayerUnit.transform.position, Quaternion.identity);
            PowerBoostEffect effect = go.GetComponent<PowerBoostEffect>();
            go.transform.parent = CoreGameManager.Instance.CurActivePlayerUnit.transform;
            effect.Play(CoreGameManager.Instance.CurActivePlayerUnit, SolvaraColor.ElementColor2[(int)_unitEntity.AssignedUnitData.Elem]);

            _skillActiveOnUnit = CoreGameManager.Instance.CurActivePlayerUnit;
            // Subscribed inside the delayed callback, so collisions during the aura tween do not
            // heal.
            _skillActiveOnUnit.CollidedWithUserUnit += HandleCollisionWithUserUnit;

            CoreGameManager.Instance.OnPlayerTurnEnd += Deactivate;

            CoreGameInputController.Instance.EnableUserInput = true;
        }));
    }

    public override void Deactivate()
    {
        _skillActiveOnUnit.CollidedWithUserUnit -= HandleCollisionWithUserUnit;
        CoreGameManager.Instance.OnPlayerTurnEnd -= Deactivate;
        _uniqueUnitsBumped.Clear();
        base.Deactivate();
    }

    private void HandleCollisionWithUserUnit(UnitEntity unit, Vector2 pos)
    {
        if (unit == null || _uniqueUnitsBumped.Contains(unit)) return;
        // Uses the caster's REC rather than the striking unit's, rounded down: 333 × 0.3 = 99.9
        // heals 99.
        int healAmount = Mathf.FloorToInt(_unitEntity.TotHuiFu * (BasePercentHeal + (PercentGainPerLvl * (_skillLvl - 1))));
        unit.RecoverHealth(_unitEntity, this, healAmount);
        _uniqueUnitsBumped.Add(unit);
    }
}
