/// <summary>
/// Base type for passive skills; it adds nothing to SkillBase.
/// </summary>
public abstract class PassiveSkillBase : SkillBase
{
}
