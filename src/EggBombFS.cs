/// <summary>
/// Throws one explosion at the unit's position whose damage is the unit's ATK times
/// PercentageOfUnitAttack, plus PercentGainPerLvl for each level above 1; at level 3 with the
/// defaults that is 1 + 0.1 × 2 = 1.2, shown as "120%". Init readies a pool of one explosion, and
/// each later Init for the same prefab calls AddPool on that pool.
/// </summary>
public class EggBombFS : FriendshipSkillBase
{
	public ExplosionEntity ExplosionPrefab;
	public float PercentageOfUnitAttack = 1f;
	public float PercentGainPerLvl = 0.1f;
	public int NumberOfHits = 1;
	public float DelayBetweenHits = 0.1f;
	public float Radius = 250f;

	public override string GetDescription(int skillLvl, bool creepVersion = false)
	{
		return "Throws an Egg Bomb that deals " + (PercentageOfUnitAttack + PercentGainPerLvl * (skillLvl - 1)).ToString("#0.#%") + " of its ATK to enemies in its explosion radius.";
	}

	public override void Init(UnitEntity unitEntity, int skillLvl)
	{
		base.Init(unitEntity, skillLvl);
		ObjectPoolManager.CreatePool(ExplosionPrefab.gameObject, 1);
	}

	public override void Activate()
	{
		FireExplosion(ExplosionPrefab, _unitEntity.transform.position, PercentageOfUnitAttack + PercentGainPerLvl * (_skillLvl - 1), NumberOfHits, DelayBetweenHits, Radius);
	}
}
