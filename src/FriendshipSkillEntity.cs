/*
 * Deals area damage over time: HitUnitsInRadius picks its targets once, hits them a set number of
 * times with events around each hit, then returns its object to the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FriendshipSkillEntity : MonoBehaviour
{
	public event Action<FriendshipSkillEntity, UnitEntity> FindUnitsInFS;
	public event Action<FriendshipSkillEntity> OnCleanUp;
	public event Action<FriendshipSkillEntity, DamageObject, bool> BeforeFSDamageTarget;
	public event Action<FriendshipSkillEntity, DamageObject, bool> AfterFSDamageTarget;

	protected IEnumerator HitUnitsInRadius(UnitEntity owner, float radius, int damage, int numberOfHits, float delayBetwHits)
	{
		int team = owner.TeamIndex;
		var enemies = new List<UnitEntity>();
		var units = CoreGameManager.Instance.GetAllUnits();
		for (int i = 0; i < units.Length; i++)
		{
			// Distance is taken in x and y only; FindUnitsInFS then reports every unit in range,
			// allies included.
			if (units[i] == null || Vector2.Distance(units[i].transform.position, transform.position) > radius) continue;
			if (FindUnitsInFS != null) FindUnitsInFS(this, units[i]);
			if (units[i].TeamIndex != team) enemies.Add(units[i]);
		}

		for (int hit = 0; hit < numberOfHits; hit++)
		{
			if (hit > 0)
			{
				var t = 0f;
				// Each yield adds Time.fixedDeltaTime: a delay of 0.5 with a step of 0.25 waits
				// two yields. The first hit has no wait.
				while (t < delayBetwHits) { yield return null; t += Time.fixedDeltaTime; }
			}
			bool lastHit = hit == numberOfHits - 1;
			for (int i = 0; i < enemies.Count; i++)
			{
				// Targets were fixed at the start, so one removed since then is skipped.
				if (enemies[i] == null || enemies[i].IsRemoved) continue;
				var dmgObj = new DamageObject { Target = enemies[i], WorldPos = enemies[i].transform.position, Type = DamageType.FS, OriginalDmg = damage };
				if (BeforeFSDamageTarget != null) BeforeFSDamageTarget(this, dmgObj, lastHit);
				enemies[i].TakeDamage(dmgObj);
				if (AfterFSDamageTarget != null) AfterFSDamageTarget(this, dmgObj, lastHit);
			}
		}

		// Zero hits still reach this cleanup.
		if (OnCleanUp != null) OnCleanUp(this);
		gameObject.SetActive(false);
		ObjectPoolManager.Recycle(gameObject);
	}
}
