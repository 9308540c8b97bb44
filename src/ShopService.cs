namespace SolvaraGames.Nimbus.Service
{
    // Turned on at boot; no boot step reads it.
    public class ShopService : SolvaraMonoSingleton<ShopService>
    {
    }
}
