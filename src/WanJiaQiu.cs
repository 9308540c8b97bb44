/*
 * A player unit. Bumping into a teammate raises CollidedWithUserUnit, and for a player teammate it
 * fires that teammate's friendship skill once while IsFriendshipSkillActivated stays set.
 */
using System;
using UnityEngine;

// A player unit ("player ball").
public class WanJiaQiu : UnitEntity
{
	public FriendshipSkillBase FSSkill;
	public SpecialSkillBase SSSkill;
	public bool IsFriendshipSkillActivated;

	public event Action<UnitEntity, Vector2> CollidedWithUserUnit;

	public void ActivateFriendSkill(UnitEntity activator)
	{
		// Units without a support skill are left unflagged.
		if (IsFriendshipSkillActivated || FSSkill == null) return;
		IsFriendshipSkillActivated = true;
		FSSkill.Activate();
	}

	protected override void BumpedTeammate(UnitEntity teammate, Vector2 point)
	{
		if (CollidedWithUserUnit != null) CollidedWithUserUnit(teammate, point);
		var userUnit = teammate as WanJiaQiu;
		if (userUnit != null) userUnit.ActivateFriendSkill(this);
	}
}
