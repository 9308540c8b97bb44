/*
 * Keeps the store's item list and claims packages the server holds unclaimed for the user. Each
 * pull replaces Items and, if packages wait, posts them for claiming. UnclaimedPackagesPending is
 * raised at each pull and lowered once that pull's reply shows nothing to claim, or once its claim
 * post returns.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class IAPService : SolvaraService<IAPService>
{
    public bool IsIAPDataPulled;
    public bool UnclaimedPackagesPending;
    public List<PurchasableItem> Items = new List<PurchasableItem>();

    class IAPDataReply
    {
        public List<PurchasableItem> Items;
        public List<string> UnclaimedPackages;
    }

    void Start()
    {
        PullIAPData();
    }

    public PurchasableItem GetIAPItem(string productId)
    {
        // Null when no item has that Id.
        return Items.Find(item => item.Id == productId);
    }

    // The package reaches the server through the store's own callback, so the pending packages are pulled again.
    public void CNInformClientOfPotentialSuccessPurchase(string productId)
    {
        Debug.Log("Potential purchase: " + productId);
        PullIAPData();
    }

    void PullIAPData()
    {
        // Set before the request, so it reads true until this pull's reply is handled.
        UnclaimedPackagesPending = true;
        WWWUtility.FetchFromServer("iapData.php", new { user = PersistentDataController.Instance.User.MongoId }, json =>
        {
            var reply = JsonConvert.DeserializeObject<IAPDataReply>(json);
            // Replaced wholesale; ShopPanel copies from this list.
            Items = reply.Items;
            IsIAPDataPulled = true;
            if (reply.UnclaimedPackages.Count > 0)
                ClaimPackages(reply.UnclaimedPackages);
            else
                UnclaimedPackagesPending = false;
        });
    }

    void ClaimPackages(List<string> packages)
    {
        var data = new { user = PersistentDataController.Instance.User.MongoId, packages };
        WWWUtility.PostToServer("claimIAPPackages.php", data, (error, json) =>
        {
            if (error != null)
                Debug.LogError("claimIAPPackages.php: " + error);
            // Cleared even when the claim failed; the error is only logged.
            UnclaimedPackagesPending = false;
        });
    }
}
