/*
 * A support skill that fires NumberOfShots explosions from the unit's current position, spaced by
 * fixed steps. Each explosion deals a share of attack that grows by PercentGainPerLvl for each
 * level above 1.
 */
using UnityEngine;

// FullBloomSS reuses these settings for its bursts.
public class SporeBurstFS : FriendshipSkillBase
{
	public ExplosionEntity ExplosionPrefab;
	public int NumberOfShots = 1;
	public float DelayBetweenShots = 0.2f;
	public AudioClip ActivateSkillSfx;
	public float PercentageOfUnitAttack = 0.5f;
	public float PercentGainPerLvl = 0.05f;
	public int NumberOfHitsPerShot = 2;
	public float DelayBetweenHits = 0.1f;
	public float Radius = 200f;
	public float VisualIntensity = 1f;

	public override string GetDescription(int skillLvl, bool creepVersion = false)
	{
		// At level 3 with the defaults, 0.5 + 0.05 × 2 = 0.6, which shows as 60%; the format keeps
		// one decimal, so 0.525 shows as 52.5%.
		return "Releases " + NumberOfShots + " Spore Burst" + (NumberOfShots > 1 ? "s" : "") + ", each hitting enemies around it " + NumberOfHitsPerShot + " times for " + (PercentageOfUnitAttack + PercentGainPerLvl * (skillLvl - 1)).ToString("#0.#%") + " of its ATK.";
	}

	public override void Init(UnitEntity unitEntity, int skillLvl)
	{
		base.Init(unitEntity, skillLvl);
		ObjectPoolManager.CreatePool(ExplosionPrefab.gameObject, NumberOfShots);
	}

	public override void Activate()
	{
		CoreGameFixedUpdateController.Instance.AddFixedEnumerator(ShotsEnumerator());
	}

	private System.Collections.IEnumerator ShotsEnumerator()
	{
		for (int i = 0; i < NumberOfShots; i++)
		{
			if (i > 0)
			{
				var t = 0f;
				// Waits until the summed fixed steps exceed DelayBetweenShots; the first shot has
				// no wait.
				while (t <= DelayBetweenShots) { yield return null; t += Time.fixedDeltaTime; }
			}
			// This is checked after the wait, so a unit destroyed between shots stops the
			// remaining shots.
			if (_unitEntity == null) yield break;
			if (ActivateSkillSfx != null) tk2dUIAudioManager.Instance.Play(ActivateSkillSfx);
			FireExplosion(ExplosionPrefab, _unitEntity.transform.position, PercentageOfUnitAttack + PercentGainPerLvl * (_skillLvl - 1), NumberOfHitsPerShot, DelayBetweenHits, Radius);
		}
	}
}
