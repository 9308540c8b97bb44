/*
 * Copies IAPService's current items into a new list, so items pulled later appear only after the
 * next RefreshGemShop.
 */
using System.Collections.Generic;

public class ShopPanel : SolvaraMonoSingletonPanel<ShopPanel>
{
    public List<PurchasableItem> GemItems = new List<PurchasableItem>();

    public void RefreshGemShop()
    {
        GemItems = new List<PurchasableItem>(IAPService.Instance.Items);
    }
}
