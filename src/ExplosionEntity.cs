/// <summary>
/// Starts the damage routine on the fixed-update controller using Damage, NumberOfHits and
/// DelayBetwHits, so those must be set before Init, as FireExplosion does.
/// </summary>
public class ExplosionEntity : FriendshipSkillEntity
{
	public int Damage;
	public int NumberOfHits = 1;
	public float DelayBetwHits;
	public bool ActivateOthersFS;
	public float VisualIntensity = 1f;

	public void Init(UnitEntity unitEntity, float radius)
	{
		CoreGameFixedUpdateController.Instance.AddFixedEnumerator(HitUnitsInRadius(unitEntity, radius, Damage, NumberOfHits, DelayBetwHits));
	}
}
