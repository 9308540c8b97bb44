/// <summary>
/// Each CountDownAndAttack call lowers TurnsToAttack; on reaching zero or below, it resets to
/// Countdown and activates every FS skill in order.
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
