/// <summary>
/// An enemy unit: counts down its turns and fires its support skills when the count runs out.
/// </summary>
public class CreepUnit : UnitEntity
{
	public float Radius;
	public float HalfHeight;
	public bool IsBoss;
	public int Countdown = 1;
	public int TurnsToAttack;
	public FriendshipSkillBase[] FSSkills = new FriendshipSkillBase[0];

	public void Escape()
	{
		RemoveFromGame();
	}

	/// <summary>
	/// The creep's part of the creeps' turn.
	/// </summary>
	public void CountDownAndAttack()
	{
		if (--TurnsToAttack > 0) return;
		TurnsToAttack = Countdown;
		for (int i = 0; i < FSSkills.Length; i++)
		{
			FSSkills[i].Activate();
		}
	}
}
