/*
 * Poisons enemies struck by the active player unit, for a limited number of strikes. Activate
 * moves the aura to the active unit if needed, computes the hit budget from the skill level, and
 * subscribes HandleStrikeHit to that unit's AfterStrikeHit and Deactivate to the end of the player
 * turn. The skill ends when the budget is spent or the turn ends, and Deactivate removes both
 * subscriptions.
 */
using UnityEngine;

public class EnvenomSS : SpecialSkillBase
{
    public int BasePoisonHits = 1;
    public float GainPerLvl = 0.5f;

    private int _totalPoisonHits;
    /// <summary>
    /// The unit whose strike event is subscribed, kept so Deactivate unsubscribes from that same
    /// unit even if the active unit changes.
    /// </summary>
    private WanJiaQiu _skillActiveOnUnit;

    public override string GetDescription(int skillLvl, bool creepVersion = false)
    {
        return "Active unit's first " + (BasePoisonHits + Utility.FloatToInt((skillLvl % 2 == 1 ? (skillLvl - 1) * GainPerLvl : skillLvl * GainPerLvl))) + " attacks will cause enemies to become poisoned (5% of Max. HP per turn) for 3 turns."; 
    }

    public override void Activate()
    {
        if (_unitEntity != CoreGameManager.Instance.CurActivePlayerUnit)
        {
            CoreGameInputController.Instance.EnableUserInput = false;
            _auraEffect.TransferToUnitTween(CoreGameManager.Instance.CurActivePlayerUnit);
            CoreGameFixedUpdateController.Instance.AddFixedEnumerator(Utility.WaitForSecondsCallBackCoroutine(UnitEntitySSAuraAnimationEffect.TransferTweenDuration * 1.5f, delegate
            {
                CoreGameInputController.Instance.EnableUserInput = true;
            }));
        }

        // Odd levels use level minus one and even levels use the level itself, so with GainPerLvl
        // 0.5 the bonus is a whole number: level 3 gives 1 + 1 = 2 hits, and level 4 gives 1 + 2 =
        // 3.
        _totalPoisonHits = BasePoisonHits + Utility.FloatToInt((_skillLvl % 2 == 1 ? (_skillLvl - 1) * GainPerLvl : _skillLvl * GainPerLvl));

        _skillActiveOnUnit = CoreGameManager.Instance.CurActivePlayerUnit;
        _skillActiveOnUnit.AfterStrikeHit += HandleStrikeHit;

        CoreGameManager.Instance.OnPlayerTurnEnd += Deactivate;
    }

    public override void Deactivate()
    {
        _skillActiveOnUnit.AfterStrikeHit -= HandleStrikeHit;
        CoreGameManager.Instance.OnPlayerTurnEnd -= Deactivate;
        base.Deactivate();
    }

    private void HandleStrikeHit(DamageObject dmgObj)
    {
        // Strikes with no target neither use a hit nor end the skill, as in Fester.
        if (dmgObj.Target == null) return;

        if (_totalPoisonHits > 0)
        {
            // Only a poison from this skill and caster is reused; an existing one has its duration
            // and remaining turns reset to 3 instead of a second status being added.
            var poisonStatus = dmgObj.Target.StatusControl.Find<PoisonStatus>(name, _unitEntity);
            if (poisonStatus == null)
            {
                poisonStatus = new PoisonStatus();
                poisonStatus.Name = name;
                poisonStatus.Duration = 3;
                poisonStatus.OriginatorElem = dmgObj.Target.AssignedUnitData.Elem;
                dmgObj.Target.StatusControl.Add(poisonStatus, _unitEntity);
            }
            else
            {
                poisonStatus.Name = name;
                poisonStatus.Duration = 3;
                poisonStatus.Remaining = 3;
            }
            _totalPoisonHits--;
        }

        // Checked outside the block so the strike that spends the last hit ends the skill at once.
        if (_totalPoisonHits <= 0)
        {
            Deactivate();
        }
    }
}
