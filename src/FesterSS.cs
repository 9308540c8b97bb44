/*
 * Stops enemies from healing by putting a fester status on them during the active player unit's
 * next strikes. The hit budget comes from the skill level plus a bonus from one of the caster's
 * stats and its level. HandleCollisionWithEnemyUnit then counts that budget down on each strike
 * that has a target. Deactivate runs when the budget reaches zero or the player turn ends, and it
 * undoes both subscriptions.
 */
using UnityEngine;

public class FesterSS : SpecialSkillBase
{
    public int BaseFesterHits = 1;
    public float GainPerLvl = 0.5f;
    public int StatusNumTurns = 3;
    public AttributeEnum AttributeType;

    private int _hitsLeft;
    private WanJiaQiu _skillActiveOnUnit;

    public override string GetDescription(int skillLvl, bool creepVersion = false)
    {
        return "Active unit's first " + (BaseFesterHits + Utility.FloatToInt((skillLvl % 2 == 1 ? (skillLvl - 1) * GainPerLvl : skillLvl * GainPerLvl))) + " attacks will prevent enemy from healing. No. of effective strikes increase with " + AttributeType.ToString().ToUpper() + " and unit level."; 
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

        // Odd levels use level minus one: with BaseFesterHits 1 and GainPerLvl 0.5, level 5 gives
        // 1 + 2 = 3 hits before the stat bonus.
        _hitsLeft = BaseFesterHits + Utility.FloatToInt((_skillLvl % 2 == 1 ? (_skillLvl - 1) * GainPerLvl : _skillLvl * GainPerLvl));

        _hitsLeft += CalculateAdditionalHits();

        _skillActiveOnUnit = CoreGameManager.Instance.CurActivePlayerUnit;
        _skillActiveOnUnit.AfterStrikeHit += HandleCollisionWithEnemyUnit;

        CoreGameManager.Instance.OnPlayerTurnEnd += Deactivate;
    }

    public override void Deactivate()
    {
        _skillActiveOnUnit.AfterStrikeHit -= HandleCollisionWithEnemyUnit;
        CoreGameManager.Instance.OnPlayerTurnEnd -= Deactivate;
        base.Deactivate();
    }

    private void HandleCollisionWithEnemyUnit(DamageObject dmgObj)
    {
        if (dmgObj.Target == null) return;

        // Each strike with a target spends a hit, even when an existing fester is left unchanged.
        if (_hitsLeft > 0)
        {
            _hitsLeft--;

            // Finds any fester on the target, whichever skill or caster added it.
            var festerStatus = dmgObj.Target.StatusControl.Find<FesterStatus>();
            if (festerStatus == null)
            {
                festerStatus = new FesterStatus();
                festerStatus.Name = name;
                festerStatus.Duration = StatusNumTurns;
                dmgObj.Target.StatusControl.Add(festerStatus, _unitEntity);
            }
            else
            {
                // An existing fester is refreshed only when at most one turn is left, so strikes
                // do not keep extending one that still has time to run.
                if (festerStatus.Remaining <= 1)
                {
                    festerStatus.Remaining = StatusNumTurns;
                    festerStatus.Duration = StatusNumTurns;
                    festerStatus.Name = name;
                }
            }
            UIToastController.Instance.CreateTextToast(dmgObj.WorldPos, "FESTER", SolvaraColor.ElementColor1[(int)_unitEntity.AssignedUnitData.Elem], SolvaraColor.ElementColor2[(int)_unitEntity.AssignedUnitData.Elem], 0.7f);
        }

        if (_hitsLeft <= 0)
        {
            Deactivate();
        }
    }

    /// <summary>
    /// Bonus hits come from the stat chosen by AttributeType plus level/30. For example, ATK 300 at
    /// level 30 gives 300/150 + 1 = 3 extra hits. An unlisted attribute gives none.
    /// </summary>
    private int CalculateAdditionalHits()
    {
        switch (AttributeType)
        {
        case AttributeEnum.ATK:
            return Utility.FloatToInt((_unitEntity.UGongJi / 150f) + (_unitEntity.Level / 30f));
        case AttributeEnum.HP:
            return Utility.FloatToInt((_unitEntity.UMing / 700f) + (_unitEntity.Level / 30f));
        case AttributeEnum.REC:
            return Utility.FloatToInt((_unitEntity.UHuiFu / 200f) + (_unitEntity.Level / 30f));
        case AttributeEnum.SPD:
            return Utility.FloatToInt((_unitEntity.USuDu / 370f) + (_unitEntity.Level / 30f));
        default:
            return 0;
        }
    }
}
