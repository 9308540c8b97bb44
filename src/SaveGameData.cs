/// <summary>
/// The interrupted battle kept on the device. Partial: the battle adds the state it saves.
/// </summary>
public partial class SaveGameData
{
    public GameSetup Setup;
    public int? Earnings;
    public int Team1CurHp;
    public int ResumeCount;
}
