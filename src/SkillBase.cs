using UnityEngine;

// A skill is an asset (a data file) loaded by DynamicAssetsManager.LoadSkill, bound to its unit by Init.
public abstract class SkillBase : ScriptableObject
{
	protected UnitEntity _unitEntity;
	protected int _skillLvl;

	public int SkillLvl
	{
		get { return _skillLvl; }
	}

	public abstract string GetDescription(int skillLvl, bool creepVersion = false);

	public virtual void Init(UnitEntity unitEntity, int skillLvl)
	{
		_unitEntity = unitEntity;
		_skillLvl = skillLvl;
	}

	public virtual bool IsActive
	{
		get { return false; }
	}
}

public enum SkillType
{
	ps,
	ss,
	fs,
}
