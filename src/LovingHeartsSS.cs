/*
 * Gives the caster a chance, on each wall rebound, to drop a Heal deposit at the point of impact,
 * capped per activation. Activate resets the count and the random generator, subscribes to wall
 * collisions and plays a hearts effect. Deactivate unsubscribes.
 */
using UnityEngine;

public class LovingHeartsSS : SpecialSkillBase
{
    public float BasePercentBonus;
    public float PercentGainPerLvl = 10f;
    public int MaxHeartsSpawnable = 5;
    public LovingHeartsEffect LovingHeartsPrefab;
    
    private int _count;
    private UnityRandom _random;

    public override string GetDescription(int skillLvl, bool creepVersion = false)
    {
        return (BasePercentBonus + (PercentGainPerLvl * (skillLvl - 1))).ToString("#0.#%") + " chance of creating a 'Heal' item when rebounding off a wall.";
    }

    public override void Activate()
    {
        base.Activate();
        _count = 0;
        // Reseeded with the same value on every activation.
        _random = new UnityRandom(_unitEntity.UnitIdx + CoreGameManager.Setup.RandomSeed);
        _unitEntity.CollidedWithWall += HandleCollisionWithWall;
        GameObject go = ObjectPoolManager.InstantiateGO(LovingHeartsPrefab.gameObject, _unitEntity.transform.position, Quaternion.identity);
        go.transform.parent = _unitEntity.transform;
        LovingHeartsEffect lhe = go.GetComponent<LovingHeartsEffect>();
        lhe.Play();
    }

    public override void Deactivate()
    {
        _unitEntity.CollidedWithWall -= HandleCollisionWithWall;
        base.Deactivate();
    }

    private void HandleCollisionWithWall(Vector2 collisionPos)
    {
        // The cap is checked first, so no random number is drawn once MaxHeartsSpawnable deposits
        // exist; with a 0.3 chance, a roll of 0.25 spawns one.
        if (_count < MaxHeartsSpawnable && _random.Range(0f,1f) < (BasePercentBonus + (PercentGainPerLvl * (_skillLvl - 1))))
        {
            _count++;
            CoreGameManager.Instance.CreateDeposit("Heal", collisionPos);
        }
    }
}
