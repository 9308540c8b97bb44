using System.Collections.Generic;

/// <summary>
/// The shop; its gem tab lists the in-app purchase items.
/// </summary>
public class ShopPanel : SolvaraMonoSingletonPanel<ShopPanel>
{
    public List<PurchasableItem> GemItems = new List<PurchasableItem>();

    public void RefreshGemShop()
    {
        GemItems = new List<PurchasableItem>(IAPService.Instance.Items);
    }
}
