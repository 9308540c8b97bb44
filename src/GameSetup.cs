/// <summary>
/// What a battle is made of. CoreGameManager.Setup holds the battle being played.
/// </summary>
[System.Serializable]
public class GameSetup
{
    public int RandomSeed;
    public GameModeEnum GameMode;
    public WorldTypeEnum WorldType;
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
