namespace SolvaraGames.Nimbus.Service
{
    /// <summary>
    /// The server's maintenance notice. Turned on at boot; no boot step reads it.
    /// </summary>
    public class MaintenanceService : SolvaraMonoSingleton<MaintenanceService>
    {
    }
}
