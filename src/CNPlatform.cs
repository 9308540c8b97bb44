/*
 * Defines the base contract for storefront bridges and a generic singleton layer that gives each
 * bridge one persistent scene object. Base methods are inert: void calls do nothing, queries
 * return false or an empty string, and Pay only stores the product id for the purchase dialog to
 * log later. Results come back through the four completion actions as a success flag plus a
 * message. The singleton layer finds or creates the component on first access and offers two
 * dialogs that derived bridges call from their result handlers.
 */
using UnityEngine;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

public class CNPlatform : SolvaraMonoBehaviour
{
    [System.NonSerialized]
    public System.Action<bool, string> OnLoginComplete;
    [System.NonSerialized]
    public System.Action<bool, string> OnLogoutComplete;
    [System.NonSerialized]
    public System.Action<bool, string> OnSwitchAccountComplete;
    [System.NonSerialized]
    public System.Action<bool, string> OnPayComplete;    

    /// <summary>
    /// Pay sets this and ShowPurchaseCompleteDialog reads it back. It holds only the latest
    /// product, so a second Pay before the first result arrives replaces it.
    /// </summary>
    protected SecuredString _lastPayingProductId;
    public string LastPayingProductId => _lastPayingProductId.Value;

    public virtual void Init()
    {
    }

    public virtual void EarlyLogin()
    {
    }

    public virtual void Login()
    {
    }

    public virtual void Logout()
    {
    }

    /// <summary>
    /// Returns false here. Bridges that override it ask their plugin to quit and return true.
    /// </summary>
    public virtual bool Quit()
    {
        return false;
    }

    public virtual void Pay(string productId, string packageId)
    {
        _lastPayingProductId.Value = productId;
    }

    public virtual bool IsLoggedIn()
    {
        return false;
    }

    public virtual string GetPlatformUserId()
    {
        return string.Empty;
    }

    public virtual string GetPlatformUsername()
    {
        return string.Empty;
    }

    public virtual string GetPlatformSessionKey()
    {
        return string.Empty;
    }

    public virtual void SetDebugMode()
    {
    }
}

// T is type of class to derived from
public abstract class CNPlatformSingleton<T> : CNPlatform where T : CNPlatformSingleton<T>
{
    // static instance
    protected static T _instance;

    protected CNPlatformSingleton()
    {
    }

    // static instance
    public static T Instance
    {
        get
        {
            // instance required for the first time, search for it
            if (!_instance)
            {
                // An existing active instance, such as one placed in a scene, is preferred over
                // building a new object.
                _instance = FindObjectOfType(typeof(T)) as T;

                // not found?, maybe called after the class was destroyed then
                // so make a new object
                if (!_instance)
                {
                    // need a reference to attach 'this' type to OnGameObject
                    _instance = new GameObject(typeof(T).ToString(), typeof(T)).GetComponent<T>();
                    // Adding T through the GameObject constructor runs its Awake at once, which
                    // may set _instance before this assignment does.
                    if (!_instance && Application.isEditor)
                        Debug.LogError("Problem during the creation of " + typeof(T));
                }

                // InstanceContructor runs only on this lazy path. An instance that registered
                // itself in Awake before any Instance access never receives the call.
                if (_instance)
                    _instance.InstanceContructor();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Returns the current instance or null, without searching or creating, so callers can check
    /// for a bridge without bringing one into being.
    /// </summary>
    public static T Reference
    {
        get { return _instance; }
    }

    protected virtual void Awake()
    {
        if (!_instance)
            _instance = this as T;

        DontDestroyOnLoad(gameObject);
    }

    protected virtual void OnDestroy()
    {
        // Only the live instance clears the static; destroying a duplicate leaves it in place.
        if (_instance == this)
            _instance = null;
    }

    protected virtual void InstanceContructor()
    {
    }

    protected void ShowPurchaseCompleteDialog()
    {
        // Display dialog
        DialogPanel.Instance.AnimateIn();
        DialogPanel.Instance.UpdatePanel("Shop", "Your purchase is complete. It will be sent your mailbox once it has been processed.", "Ok", null, true);

        // The record uses the id stored by Pay, so each Pay override must call base.Pay before its
        // plugin call.
        PersistentDataController.Instance.User.IAPRecords.IAPPurchased.Add(new IAPPurchaseRecord() { Id = _instance.LastPayingProductId, Timestamp = GeneralService.Instance.TryGetServerTime });

        if (ShopPanel.Reference != null && ShopPanel.Reference.IsShowing) ShopPanel.Reference.RefreshGemShop();
        IAPService.Instance.CNInformClientOfPotentialSuccessPurchase(LastPayingProductId);
    }

    protected void ShowAccountSwitchCompleteDialog()
    {
        // Display dialog
        DialogPanel.Instance.AnimateIn();
        DialogPanel.Instance.UpdatePanel("Account", "Account switch detected. Please restart the game.", "Ok", null, true);
        // The Ok handler wipes saved user data and all PlayerPrefs, then quits, so the next launch
        // starts with no stored account.
        DialogPanel.Instance.OkBtn.OnClick += () => 
        {
            PersistentDataController.Instance.ClearUserData();
            PlayerPrefs.DeleteAll();
            Application.Quit();
        };
    }
}
