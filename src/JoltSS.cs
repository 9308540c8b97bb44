/*
 * Immediately triggers the active player unit's own support skill by calling its Activate.
 */
using UnityEngine;

public class JoltSS : SpecialSkillBase
{
    public override string GetDescription(int skillLvl, bool creepVersion = false)
    {
        return "Trigger active unit's support skill.";
    }

    public override void Activate()
    {
        CoreGameManager.Instance.CurActivePlayerUnit.FSSkill.Activate();
    }
}
