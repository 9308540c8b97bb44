/// <summary>
/// Describes a battle as data: a random seed, mode and world, and the unit setups for the player's
/// side and the creeps, which SaveGameData keeps as its Setup.
/// </summary>
[System.Serializable]
public class GameSetup
{
    public int RandomSeed;
    public GameModeEnum GameMode;
    public WorldTypeEnum WorldType;
    public UnitSetup[] UserUnits;
    public UnitSetup[] Creeps;
}

[System.Serializable]
public class UnitSetup
{
    public UnitData Unit;
    public int Level = 1;
    public float X;
    public float Y;
    public SkillSetup SS;
    public SkillSetup FS;
    /// <summary>
    /// These stay empty rather than null when not given.
    /// </summary>
    public SkillSetup[] Passives = new SkillSetup[0];
    public SkillSetup[] CreepFS = new SkillSetup[0];
    public bool IsBoss;
    public int Countdown = 1;
    public float Radius = 40f;
    public float HalfHeight = 40f;
}

[System.Serializable]
public class SkillSetup
{
    public string Name;
    public int Level = 1;
}

public enum GameModeEnum
{
    Normal,
}

public enum WorldTypeEnum
{
    Adventure,
    BattleTower,
}
