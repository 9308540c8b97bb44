/*
 * Five Android bridges wrap static calls on a Java plugin class and turn its string results back
 * into the base class completion actions. Each bridge creates its plugin handle in Init, so Init
 * must run before any other member. Calls go out through CallStatic, and results come back through
 * the private callback methods. In those callbacks a non-empty string counts as success and a null
 * or empty one as failure, always with a null message. Pay stores the product id through the base
 * class, looks up the item, and sends its price and name with the user's id in the argument order
 * that its own plugin takes. A successful pay result shows the shared purchase dialog before
 * raising OnPayComplete.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// This bridge's Init both creates the plugin handle and calls doInit. Pay sends the user id,
/// product id, package id and the rounded int price.
/// </summary>
public class XiaomiBridge : CNPlatformSingleton<XiaomiBridge>
{
    /// <summary>
    /// Created in Init and used by every other override, so calling any of them before Init throws
    /// a null reference.
    /// </summary>
    AndroidJavaClass _pluginClass;

    // Use this for initialization
    public override void Init()
    {
        _pluginClass = new AndroidJavaClass("com.brarolin.battlespheres.mi.Xiaomi");
        _pluginClass.CallStatic("doInit");
    }

    public override void Login()
    {
        _pluginClass.CallStatic("doLogin");
        // The spinner shown here is hidden again in LoginCallback, whatever the result.
        LoadSpinnerDialogPanel.Instance.AnimateIn();
    }

    public override void Logout()
    {
        _pluginClass.CallStatic("doLogout");
    }

    /// <summary>
    /// base.Pay must come first so LastPayingProductId is set before the plugin can report a
    /// result.
    /// </summary>
    public override void Pay(string productId, string packageId)
    {
        base.Pay(productId, packageId);
        
        // productId must match an IAP item, since iap is read without a check.
        var iap = IAPService.Instance.GetIAPItem(productId);        
        // decimal.Round rounds halves to even before the conversion, so 6.5 becomes 6, 7.5 becomes
        // 8 and 6.49 becomes 6.
        _pluginClass.CallStatic("doPay", PersistentDataController.Instance.User.MongoId, productId, packageId, decimal.ToInt32(decimal.Round(iap.priceInLocalCurrency)));
    }

    public override bool IsLoggedIn()
    {
        // Asks the plugin on every call; nothing is cached on the C# side.
        return _pluginClass.CallStatic<bool>("isLoggedIn");
    }

    public override string GetPlatformUserId()
    {
        return _pluginClass.CallStatic<string>("getPlatformUserId");
    }

    public override string GetPlatformUsername()
    {
        return _pluginClass.CallStatic<string>("getPlatformUsername");
    }

    public override string GetPlatformSessionKey()
    {
        return _pluginClass.CallStatic<string>("getPlatformSessionKey");
    }

    public override void SetDebugMode()
    {
        _pluginClass.CallStatic("setDebugMode");
    }

    private void LoginCallback(string data)
    {
        Debug.Log("LoginCallback: " + data);

        // Hidden before the result is checked, so a failed login does not leave the spinner up.
        LoadSpinnerDialogPanel.Instance.AnimateOut();
        // Any non-empty payload means success. Its content is only logged and is not passed on.
        if (!string.IsNullOrEmpty(data))
        {
            if (OnLoginComplete != null)
                OnLoginComplete(true, null);
        }
        else
        {
            if (OnLoginComplete != null)
                OnLoginComplete(false, null);
        }
    }

    /// <summary>
    /// A logout result raises OnLogoutComplete.
    /// </summary>
    private void LogoutCallback(string data)
    {
        Debug.Log("LogoutCallback: " + data);

        // Null and empty data both take the failure branch.
        if (!string.IsNullOrEmpty(data))
        {
            if (OnLogoutComplete != null)
                OnLogoutComplete(true, null);
        }
        else
        {
            if (OnLogoutComplete != null)
                OnLogoutComplete(false, null);
        }
    }

    /// <summary>
    /// A switch-account result raises OnSwitchAccountComplete.
    /// </summary>
    private void SwitchAccountCallback(string data)
    {
        Debug.Log("SwitchAccountCallback: " + data);

        // Only the bridge event is raised here. CNPlatformsManager does not relay switch-account
        // results, so listeners must subscribe on the bridge itself.
        if (!string.IsNullOrEmpty(data))
        {
            if (OnSwitchAccountComplete != null)
                OnSwitchAccountComplete(true, null);
        }
        else
        {
            if (OnSwitchAccountComplete != null)
                OnSwitchAccountComplete(false, null);
        }
    }

    private void PayCallback(string data)
    {
        Debug.Log("PayCallback: " + data);


        if (!string.IsNullOrEmpty(data))
        {
            // The dialog runs before OnPayComplete, so the purchase record already exists when
            // listeners run.
            ShowPurchaseCompleteDialog();

            if (OnPayComplete != null)
                OnPayComplete(true, null);
        }
        else
        {
            // A failed pay shows no dialog and adds no purchase record.
            if (OnPayComplete != null)
                OnPayComplete(false, null);
        }
    }
}

/// <summary>
/// This bridge never sends doInit and passes the price truncated to a long.
/// </summary>
public class WDJBridge : CNPlatformSingleton<WDJBridge>
{
    AndroidJavaClass _pluginClass;

    // Use this for initialization
    public override void Init()
    {
        // Only the handle is created here; no init call is sent to this plugin.
        _pluginClass = new AndroidJavaClass("com.battlespheres.wdj.WDJ");
    }

    public override void Login()
    {
        _pluginClass.CallStatic("doLogin");
        LoadSpinnerDialogPanel.Instance.AnimateIn();
    }

    public override void Logout()
    {
        _pluginClass.CallStatic("doLogout");
    }

    public override void Pay(string productId, string packageId)
    {
        base.Pay(productId, packageId);
        
        var iap = IAPService.Instance.GetIAPItem(productId);        
        // Sends the translated item name and packs both ids into one comma-joined string: p1 and
        // k2 give "p1,k2", and a null packageId, which is the manager's default, gives "p1,".
        // decimal.ToInt64 drops the fraction without rounding, so 6.99 becomes 6.
        _pluginClass.CallStatic("doPay", PersistentDataController.Instance.LanguagePack.Translate(iap.name), productId + "," + packageId, decimal.ToInt64(iap.priceInLocalCurrency));
    }

    public override bool IsLoggedIn()
    {
        return _pluginClass.CallStatic<bool>("isLoggedIn");
    }

    public override string GetPlatformUserId()
    {
        return _pluginClass.CallStatic<string>("getPlatformUserId");
    }

    public override string GetPlatformUsername()
    {
        return _pluginClass.CallStatic<string>("getPlatformUsername");
    }

    public override string GetPlatformSessionKey()
    {
        return _pluginClass.CallStatic<string>("getPlatformSessionKey");
    }

    public override void SetDebugMode()
    {
        _pluginClass.CallStatic("setDebugMode");
    }

    private void LoginCallback(string data)
    {
        Debug.Log("LoginCallback: " + data);

        LoadSpinnerDialogPanel.Instance.AnimateOut();
        if (!string.IsNullOrEmpty(data))
        {
            if (OnLoginComplete != null)
                OnLoginComplete(true, null);
        }
        else
        {
            if (OnLoginComplete != null)
                OnLoginComplete(false, null);
        }
    }

    /// <summary>
    /// As in the other bridges, logout reports through OnLogoutComplete.
    /// </summary>
    private void LogoutCallback(string data)
    {
        Debug.Log("LogoutCallback: " + data);

        if (!string.IsNullOrEmpty(data))
        {
            if (OnLogoutComplete != null)
                OnLogoutComplete(true, null);
        }
        else
        {
            if (OnLogoutComplete != null)
                OnLogoutComplete(false, null);
        }
    }

    /// <summary>
    /// Switch-account reports through OnSwitchAccountComplete.
    /// </summary>
    private void SwitchAccountCallback(string data)
    {
        Debug.Log("SwitchAccountCallback: " + data);

        if (!string.IsNullOrEmpty(data))
        {
            if (OnSwitchAccountComplete != null)
                OnSwitchAccountComplete(true, null);
        }
        else
        {
            if (OnSwitchAccountComplete != null)
                OnSwitchAccountComplete(false, null);
        }
    }

    private void PayCallback(string data)
    {
        Debug.Log("PayCallback: " + data);

        if (!string.IsNullOrEmpty(data))
        {
            // ShowPurchaseCompleteDialog reads LastPayingProductId, so a result that arrives after
            // a second Pay records the newer product id.
            ShowPurchaseCompleteDialog();

            if (OnPayComplete != null)
                OnPayComplete(true, null);
        }
        else
        {
            if (OnPayComplete != null)
                OnPayComplete(false, null);
        }
    }
}

/// <summary>
/// This bridge sends a server notify address in Pay and hands quitting to its plugin.
/// </summary>
public class OppoBridge : CNPlatformSingleton<OppoBridge>
{
    AndroidJavaClass _pluginClass;

    // Use this for initialization
    public override void Init()
    {
        _pluginClass = new AndroidJavaClass("com.battlespheres.nearme.gamecenter.Oppo");
        _pluginClass.CallStatic("doInit");
    }

    public override void Login()
    {
        _pluginClass.CallStatic("doLogin");
        LoadSpinnerDialogPanel.Instance.AnimateIn();
    }

    public override void Logout()
    {
        _pluginClass.CallStatic("doLogout");
    }

    public override void Pay(string productId, string packageId)
    {
        base.Pay(productId, packageId);

        // This is the server address the plugin receives. The Local connection type swaps it for
        // the staging host.
        var notifyUrl = "https://servercn.game.example/iapServerCallback_Oppo.php";
        if (GameGlobals.ConnectionType == ConnectionType.Local) notifyUrl = "https://staging.game.example/iapServerCallback_Oppo.php";

        var iap = IAPService.Instance.GetIAPItem(productId);        
        // Argument order is translated name, translated description, notify address, user id,
        // product id, package id, then the price rounded half-to-even to an int.
        _pluginClass.CallStatic("doPay", PersistentDataController.Instance.LanguagePack.Translate(iap.name), PersistentDataController.Instance.LanguagePack.Translate(iap.description), notifyUrl, PersistentDataController.Instance.User.MongoId, productId, packageId, decimal.ToInt32(decimal.Round(iap.priceInLocalCurrency)));
    }

    /// <summary>
    /// Hands quitting to the plugin and returns true. The application itself closes later in
    /// QuitCallback.
    /// </summary>
    public override bool Quit()
    {
        _pluginClass.CallStatic("doQuit");
        return true;
    }

    public override bool IsLoggedIn()
    {
        return _pluginClass.CallStatic<bool>("isLoggedIn");
    }

    public override string GetPlatformUserId()
    {
        return _pluginClass.CallStatic<string>("getPlatformUserId");
    }

    public override string GetPlatformUsername()
    {
        return _pluginClass.CallStatic<string>("getPlatformUsername");
    }

    public override string GetPlatformSessionKey()
    {
        return _pluginClass.CallStatic<string>("getPlatformSessionKey");
    }

    public override void SetDebugMode()
    {
        _pluginClass.CallStatic("setDebugMode");
    }

    private void LoginCallback(string data)
    {
        Debug.Log("LoginCallback: " + data);

        LoadSpinnerDialogPanel.Instance.AnimateOut();
        if (!string.IsNullOrEmpty(data))
        {
            if (OnLoginComplete != null)
                OnLoginComplete(true, null);
        }
        else
        {
            if (OnLoginComplete != null)
                OnLoginComplete(false, null);
        }
    }

    private void LogoutCallback(string data)
    {
        Debug.Log("LogoutCallback: " + data);

        // Logout neither shows nor hides a spinner.
        if (!string.IsNullOrEmpty(data))
        {
            if (OnLogoutComplete != null)
                OnLogoutComplete(true, null);
        }
        else
        {
            if (OnLogoutComplete != null)
                OnLogoutComplete(false, null);
        }
    }

    private void SwitchAccountCallback(string data)
    {
        Debug.Log("SwitchAccountCallback: " + data);

        if (!string.IsNullOrEmpty(data))
        {
            if (OnSwitchAccountComplete != null)
                OnSwitchAccountComplete(true, null);
        }
        else
        {
            if (OnSwitchAccountComplete != null)
                OnSwitchAccountComplete(false, null);
        }
    }

    private void PayCallback(string data)
    {
        Debug.Log("PayCallback: " + data);

        if (!string.IsNullOrEmpty(data))
        {
            ShowPurchaseCompleteDialog();

            if (OnPayComplete != null)
                OnPayComplete(true, null);
        }
        else
        {
            // The stored product id stays set after a failure until the next Pay replaces it.
            if (OnPayComplete != null)
                OnPayComplete(false, null);
        }
    }

    /// <summary>
    /// Ignores the data argument; any call ends the application.
    /// </summary>
    private void QuitCallback(string data)
    {
        Application.Quit();
    }
}

/// <summary>
/// This bridge sends the price as a float and also passes quitting to its plugin.
/// </summary>
public class UCBridge : CNPlatformSingleton<UCBridge>
{
    AndroidJavaClass _pluginClass;

    // Use this for initialization
    public override void Init()
    {
        _pluginClass = new AndroidJavaClass("com.battlespheres.uc.UC");
        _pluginClass.CallStatic("doInit");
    }

    public override void Login()
    {
        _pluginClass.CallStatic("doLogin");
        LoadSpinnerDialogPanel.Instance.AnimateIn();
    }

    public override void Logout()
    {
        _pluginClass.CallStatic("doLogout");
    }

    public override void Pay(string productId, string packageId)
    {
        base.Pay(productId, packageId);
        
        var notifyUrl = "https://servercn.game.example/iapServerCallback_UC.php";
        if (GameGlobals.ConnectionType == ConnectionType.Local) notifyUrl = "https://staging.game.example/iapServerCallback_UC.php";

        var iap = IAPService.Instance.GetIAPItem(productId);        

        // Passes the user's name as well as the id, sends the rounded price as a float with the
        // notify address last, and turns 7.5 into 8f.
        _pluginClass.CallStatic("doPay", PersistentDataController.Instance.User.MongoId, PersistentDataController.Instance.User.Name, productId, packageId, decimal.ToSingle(decimal.Round(iap.priceInLocalCurrency)), notifyUrl);
    }

    /// <summary>
    /// Returns true at once; Application.Quit waits for QuitCallback.
    /// </summary>
    public override bool Quit()
    {
        _pluginClass.CallStatic("doQuit");
        return true;
    }

    public override bool IsLoggedIn()
    {
        return _pluginClass.CallStatic<bool>("isLoggedIn");
    }

    public override string GetPlatformUserId()
    {
        return _pluginClass.CallStatic<string>("getPlatformUserId");
    }

    public override string GetPlatformUsername()
    {
        return _pluginClass.CallStatic<string>("getPlatformUsername");
    }

    public override string GetPlatformSessionKey()
    {
        return _pluginClass.CallStatic<string>("getPlatformSessionKey");
    }

    public override void SetDebugMode()
    {
        _pluginClass.CallStatic("setDebugMode");
    }

    private void LoginCallback(string data)
    {
        Debug.Log("LoginCallback: " + data);

        LoadSpinnerDialogPanel.Instance.AnimateOut();
        if (!string.IsNullOrEmpty(data))
        {
            if (OnLoginComplete != null)
                OnLoginComplete(true, null);
        }
        else
        {
            if (OnLoginComplete != null)
                OnLoginComplete(false, null);
        }
    }

    private void LogoutCallback(string data)
    {
        Debug.Log("LogoutCallback: " + data);

        if (!string.IsNullOrEmpty(data))
        {
            if (OnLogoutComplete != null)
                OnLogoutComplete(true, null);
        }
        else
        {
            if (OnLogoutComplete != null)
                OnLogoutComplete(false, null);
        }
    }

    private void SwitchAccountCallback(string data)
    {
        Debug.Log("SwitchAccountCallback: " + data);

        if (!string.IsNullOrEmpty(data))
        {
            if (OnSwitchAccountComplete != null)
                OnSwitchAccountComplete(true, null);
        }
        else
        {
            if (OnSwitchAccountComplete != null)
                OnSwitchAccountComplete(false, null);
        }
    }

    private void PayCallback(string data)
    {
        Debug.Log("PayCallback: " + data);

        if (!string.IsNullOrEmpty(data))
        {
            ShowPurchaseCompleteDialog();

            if (OnPayComplete != null)
                OnPayComplete(true, null);
        }
        else
        {
            if (OnPayComplete != null)
                OnPayComplete(false, null);
        }
    }

    /// <summary>
    /// Ignores the data argument, including null or empty, and quits on every call.
    /// </summary>
    private void QuitCallback(string data)
    {
        Application.Quit();
    }
}

/// <summary>
/// This bridge sends a server address as the last Pay argument and keeps the base Quit.
/// </summary>
public class MzBridge : CNPlatformSingleton<MzBridge>
{
    AndroidJavaClass _pluginClass;

    // Use this for initialization
    public override void Init()
    {
        _pluginClass = new AndroidJavaClass("com.battlespheres.mz.Mz");
        _pluginClass.CallStatic("doInit");
    }

    public override void Login()
    {
        _pluginClass.CallStatic("doLogin");
        LoadSpinnerDialogPanel.Instance.AnimateIn();
    }

    public override void Logout()
    {
        _pluginClass.CallStatic("doLogout");
    }

    public override void Pay(string productId, string packageId)
    {
        base.Pay(productId, packageId);

        var notifyUrl = "https://servercn.game.example/iapOrderCreate_Mz.php";
        if (GameGlobals.ConnectionType == ConnectionType.Local) notifyUrl = "https://staging.game.example/iapOrderCreate_Mz.php";
        
        var iap = IAPService.Instance.GetIAPItem(productId);
        // Sends the translated name and description, user id, both ids, the half-to-even rounded
        // int price, then the server address. 12.5 becomes 12.
        _pluginClass.CallStatic("doPay", PersistentDataController.Instance.LanguagePack.Translate(iap.name), PersistentDataController.Instance.LanguagePack.Translate(iap.description), PersistentDataController.Instance.User.MongoId, productId, packageId, decimal.ToInt32(decimal.Round(iap.priceInLocalCurrency)), notifyUrl);
    }

    /// <summary>
    /// No Quit override exists here, so CNPlatformsManager.Quit gets the base false for this
    /// bridge.
    /// </summary>
    public override bool IsLoggedIn()
    {
        return _pluginClass.CallStatic<bool>("isLoggedIn");
    }

    public override string GetPlatformUserId()
    {
        return _pluginClass.CallStatic<string>("getPlatformUserId");
    }

    public override string GetPlatformUsername()
    {
        return _pluginClass.CallStatic<string>("getPlatformUsername");
    }

    public override string GetPlatformSessionKey()
    {
        return _pluginClass.CallStatic<string>("getPlatformSessionKey");
    }

    public override void SetDebugMode()
    {
        _pluginClass.CallStatic("setDebugMode");
    }

    private void LoginCallback(string data)
    {
        Debug.Log("LoginCallback: " + data);

        // Hides the spinner shown by Login before reporting.
        LoadSpinnerDialogPanel.Instance.AnimateOut();
        if (!string.IsNullOrEmpty(data))
        {
            if (OnLoginComplete != null)
                OnLoginComplete(true, null);
        }
        else
        {
            if (OnLoginComplete != null)
                OnLoginComplete(false, null);
        }
    }

    private void LogoutCallback(string data)
    {
        Debug.Log("LogoutCallback: " + data);

        if (!string.IsNullOrEmpty(data))
        {
            if (OnLogoutComplete != null)
                OnLogoutComplete(true, null);
        }
        else
        {
            if (OnLogoutComplete != null)
                OnLogoutComplete(false, null);
        }
    }

    private void SwitchAccountCallback(string data)
    {
        Debug.Log("SwitchAccountCallback: " + data);

        if (!string.IsNullOrEmpty(data))
        {
            if (OnSwitchAccountComplete != null)
                OnSwitchAccountComplete(true, null);
        }
        else
        {
            if (OnSwitchAccountComplete != null)
                OnSwitchAccountComplete(false, null);
        }
    }

    private void PayCallback(string data)
    {
        Debug.Log("PayCallback: " + data);

        if (!string.IsNullOrEmpty(data))
        {
            ShowPurchaseCompleteDialog();

            if (OnPayComplete != null)
                OnPayComplete(true, null);
        }
        else
        {
            // No purchase record is written on this path.
            if (OnPayComplete != null)
                OnPayComplete(false, null);
        }
    }
}
