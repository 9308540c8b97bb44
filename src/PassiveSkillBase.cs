/// <summary>
/// Base of the passive skills: they hook into their unit's events at Init.
/// </summary>
public abstract class PassiveSkillBase : SkillBase
{
}
