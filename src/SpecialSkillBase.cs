/*
 * Base for special skills: adds a cooldown count, an on/off flag flipped by Activate and
 * Deactivate, and an aura object made for the unit at Init.
 */
using UnityEngine;

public abstract class SpecialSkillBase : SkillBase
{
	public int Cooldown = 3;
	/// <summary>
	/// Unity does not serialize this field, so it starts at zero and is not copied from the prefab.
	/// </summary>
	[System.NonSerialized]
	public int TurnsToReady;

	protected UnitEntitySSAuraAnimationEffect _auraEffect;
	private bool _isActive;

	public override bool IsActive
	{
		get { return _isActive; }
	}

	public override void Init(UnitEntity unitEntity, int skillLvl)
	{
		base.Init(unitEntity, skillLvl);
		_auraEffect = new GameObject(name + "Aura").AddComponent<UnitEntitySSAuraAnimationEffect>();
		_auraEffect.transform.position = unitEntity.transform.position;
		_auraEffect.transform.parent = unitEntity.transform;
	}

	public virtual void Activate()
	{
		_isActive = true;
	}

	public virtual void Deactivate()
	{
		_isActive = false;
	}
}
