/*
 * Base for friendship skills, which the unit fires with Activate; FireExplosion spawns a pooled
 * explosion and arms it with this skill's unit.
 */
using System;
using UnityEngine;

public abstract class FriendshipSkillBase : SkillBase
{
	[Newtonsoft.Json.JsonIgnore]
	public Action<FriendshipSkillEntity> OnInitialiseFSProjectile;

	public virtual void Activate()
	{
	}

	/// <summary>
	/// The hook sees the explosion before its damage is set, and Init comes last because it starts
	/// the hits with the fields set above.
	/// </summary>
	protected void FireExplosion(ExplosionEntity prefab, Vector3 position, float percentOfAtk, int numberOfHits, float delayBetwHits, float radius)
	{
		var explosion = ObjectPoolManager.InstantiateGO(prefab.gameObject, position, Quaternion.identity).GetComponent<ExplosionEntity>();
		if (OnInitialiseFSProjectile != null) OnInitialiseFSProjectile(explosion);

		explosion.Damage = ModifierTypeHelper.CalculateDamageBasedOnModifier(ModifierTypeEnum.ATK, percentOfAtk, _unitEntity);
		explosion.NumberOfHits = numberOfHits;
		explosion.DelayBetwHits = delayBetwHits;
		explosion.Init(_unitEntity, radius);
	}
}
