namespace SolvaraGames.Nimbus.Service
{
    /// <summary>
    /// The in-game shop. Turned on at boot; no boot step reads it.
    /// </summary>
    public class ShopService : SolvaraMonoSingleton<ShopService>
    {
    }
}
