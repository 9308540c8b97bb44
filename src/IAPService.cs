using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// The in-app purchase items and the packages the server holds for the player. Pulled from the
/// server once enabled; packages paid through a store are claimed into the player's mailbox.
/// </summary>
public class IAPService : SolvaraMonoSingleton<IAPService>
{
    public bool IsIAPDataPulled;
    public bool UnclaimedPackagesPending;
    public List<PurchasableItem> Items = new List<PurchasableItem>();

    class IAPDataReply
    {
        public List<PurchasableItem> Items;
        public List<string> UnclaimedPackages;
    }

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
        enabled = false;
    }

    void Start()
    {
        PullIAPData();
    }

    public PurchasableItem GetIAPItem(string productId)
    {
        return Items.Find(item => item.Id == productId);
    }

    /// <summary>
    /// A store reported a payment: its package reaches the server through the store's own
    /// callback, so the pending packages are pulled again and claimed.
    /// </summary>
    public void CNInformClientOfPotentialSuccessPurchase(string productId)
    {
        Debug.Log("Potential purchase: " + productId);
        PullIAPData();
    }

    void PullIAPData()
    {
        UnclaimedPackagesPending = true;
        var data = new Dictionary<string, string>();
        data["user"] = PersistentDataController.Instance.User.MongoId;
        WWWUtility.PostToServer("iapData.php", data, (error, json) =>
        {
            if (error != null)
            {
                Debug.LogError("iapData.php: " + error);
                return;
            }
            var reply = JsonConvert.DeserializeObject<IAPDataReply>(json);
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
        var data = new Dictionary<string, object>();
        data["user"] = PersistentDataController.Instance.User.MongoId;
        data["packages"] = packages;
        WWWUtility.PostToServer("claimIAPPackages.php", data, (error, json) =>
        {
            if (error != null)
                Debug.LogError("claimIAPPackages.php: " + error);
            UnclaimedPackagesPending = false;
        });
    }
}
