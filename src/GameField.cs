// Its position is the field's corner.
public class GameField : SolvaraMonoSingleton<GameField>
{
}
