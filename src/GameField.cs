/// <summary>
/// The battle field; its position is the field's corner.
/// </summary>
public class GameField : SolvaraMonoSingleton<GameField>
{
}
