/// <summary>
/// One store item as the iapData reply lists it; GetIAPItem matches on Id.
/// </summary>
public class PurchasableItem
{
    public string Id;
    public string name;
    public string description;
    public decimal priceInLocalCurrency;
    public int M4399Id;
    public string LenovoWareId;
    public string CoolpadWareId;
}
