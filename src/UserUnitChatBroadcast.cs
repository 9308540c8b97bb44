/*
 * Plain data holder that pairs a user name with one unit's data and a broadcast type.
 */
using SolvaraPublicShopMartSystem;

public class UserUnitChatBroadcast
{
    public string UserName;
    public UserUnitData UserUnit;
    public UserUnitChatBroadcastType Type;
}
