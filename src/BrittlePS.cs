/*
 * Makes the owner explode when it dies. HandleOnDeath, subscribed to OnDeath in Init, spawns a
 * pooled explosion at the owner's position that hits once for a level-scaled share of the owner's
 * ATK. IsActive reports true from the death until the explosion's game object deactivates, which a
 * coroutine run by the fixed-update controller tracks.
 */
using UnityEngine;

public class BrittlePS : PassiveSkillBase
{
	public float Radius = 150f;
	public float PercentageOfUnitAttack;
	public float PercentGainPerLvl;
	public ExplosionEntity ExplosionEntityPrefab;
	public ExplosionEntity ExplosionEntityLargePrefab;
	private bool _isActive;

	public override string GetDescription (int skillLvl, bool creepVersion = false)
	{
		return "When unit is knocked out, it shatters and deals " + (this.PercentageOfUnitAttack + this.PercentGainPerLvl * (skillLvl - 1)).ToString("#0.#%") + " of its ATK in damage to all enemies around it.";
	}

	public override bool IsActive
	{
		get { return this._isActive; }
	}

	public override void Init (UnitEntity unitEntity, int skillLvl)
	{
		base.Init (unitEntity, skillLvl);
		unitEntity.OnDeath += this.HandleOnDeath;
	}

	private void HandleOnDeath (UnitEntity unit)
	{
		this._isActive = true;
		var radius = this.Radius;
		var creep = this._unitEntity as CreepUnit;
		if(creep != null)
		{
			// Creeps add their bounding size to the radius, taken as the hypotenuse of Radius and
			// HalfHeight; for example, Radius 30 and HalfHeight 40 add 50, so the base 150 becomes
			// 200.
			radius += Mathf.Sqrt(creep.Radius * creep.Radius + creep.HalfHeight * creep.HalfHeight);
		}

		GameObject explosionGO = null;
		// Radii above 180 use the large prefab, so with the default base of 150 a non-creep gets
		// the small one.
		if(radius > 180f)
		{
			explosionGO = ObjectPoolManager.InstantiateGO(this.ExplosionEntityLargePrefab.gameObject, this._unitEntity.transform.position, Quaternion.identity);
		} else {
			explosionGO = ObjectPoolManager.InstantiateGO(this.ExplosionEntityPrefab.gameObject, this._unitEntity.transform.position, Quaternion.identity);
		}
		var explosionEntity = explosionGO.GetComponent<ExplosionEntity>();
		explosionEntity.Damage = ModifierTypeHelper.CalculateDamageBasedOnModifier(ModifierTypeEnum.ATK, this.PercentageOfUnitAttack + this.PercentGainPerLvl * (this._skillLvl - 1), this._unitEntity);
		explosionEntity.NumberOfHits = 1;
		explosionEntity.DelayBetwHits = 0;
		explosionEntity.ActivateOthersFS = false;
		explosionEntity.Init(this._unitEntity, radius);

		CoreGameFixedUpdateController.Instance.AddFixedEnumerator(this.WaitForExplosionCompleteFixCoroutine(explosionEntity));
	}

	private System.Collections.IEnumerator WaitForExplosionCompleteFixCoroutine(ExplosionEntity entity)
	{
		// Polls once per fixed step, so IsActive stays true until the pooled explosion object is
		// deactivated.
		while(entity.gameObject.activeSelf)
		{
			yield return null;
		}
		this._isActive = false;
	}
}
