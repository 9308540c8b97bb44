/*
 * Chooses one bridge singleton from GameGlobals.CNPlatform and gives the rest of the game static
 * calls that forward to it. Init runs once and relays the bridge's login, logout and pay results
 * into the static actions here, but not switch-account results. When no platform type matches,
 * every call is a no-op and the queries return false or an empty string.
 */
using UnityEngine;

public static class CNPlatformsManager
{
    public static System.Action<bool, string> OnLoginComplete = null;
    public static System.Action<bool, string> OnLogoutComplete;
    public static System.Action<bool, string> OnPayComplete;

    /// <summary>
    /// Set before the platform is chosen, so a later Init returns early even if no bridge matched.
    /// </summary>
    private static bool _init = false;
    private static CNPlatform _platform;

    public static void Init()
    {
        if (_init)
            return;

        _init = true;
        // Reading Instance finds or creates the bridge object; only the matched branch's bridge is
        // touched.
        if (GameGlobals.CNPlatform == CNPlatformTypes.CN360)
        {
            _platform = CN360Bridge.Instance;
        }
        else if (GameGlobals.CNPlatform == CNPlatformTypes.Xiaomi)
        {
            _platform = XiaomiBridge.Instance;
        }
        else if (GameGlobals.CNPlatform == CNPlatformTypes.M4399)
        {
            _platform = M4399Bridge.Instance;
        }
        else if (GameGlobals.CNPlatform == CNPlatformTypes.WDJ)
        {
            _platform = WDJBridge.Instance;
        }
        else if (GameGlobals.CNPlatform == CNPlatformTypes.Lenovo)
        {
            _platform = LenovoBridge.Instance;
        }
        else if (GameGlobals.CNPlatform == CNPlatformTypes.Oppo)
        {
            _platform = OppoBridge.Instance;
        }
        else if (GameGlobals.CNPlatform == CNPlatformTypes.Baidu)
        {
            _platform = BaiduBridge.Instance;
        }
        else if (GameGlobals.CNPlatform == CNPlatformTypes.Coolpad)
        {
            _platform = CoolpadBridge.Instance;
        }
        else if (GameGlobals.CNPlatform == CNPlatformTypes.UC)
        {
            _platform = UCBridge.Instance;
        }
        else if (GameGlobals.CNPlatform == CNPlatformTypes.Mz)
        {
            _platform = MzBridge.Instance;
        }
        else if (GameGlobals.CNPlatform == CNPlatformTypes.Kuwo)
        {
            _platform = KuwoBridge.Instance;
        }
        else if (GameGlobals.CNPlatform == CNPlatformTypes.Huawei)
        {
            _platform = HuaweiBridge.Instance;
        }            

        if (_platform != null)
        {
            // The relay lambdas read the static actions when they fire, so handlers added here
            // after Init still receive results.
            _platform.OnLoginComplete += (success, msg) => 
            {
                if (OnLoginComplete != null)
                    OnLoginComplete(success, msg);
            }; 

            _platform.OnLogoutComplete += (success, msg) =>
            {
                if (OnLogoutComplete != null)
                    OnLogoutComplete(success, msg);
            }; 

            _platform.OnPayComplete += (success, msg) =>
                {
                    if (OnPayComplete != null)
                        OnPayComplete(success, msg);
                }; 

            // The handlers are attached before Init, so they exist when the plugin starts.
            _platform.Init();
        }
    }

    public static void Login()
    {
        // Calls made before Init find _platform null and do nothing.
        if (_platform != null)
            _platform.Login();
    }

    public static void EarlyLogin()
    {
        if (_platform != null)
            _platform.EarlyLogin();
    }

    public static void Logout()
    {
        if (_platform != null)
            _platform.Logout();
    }

    /// <summary>
    /// packageId defaults to null, and one bridge turns that into a trailing comma in its combined
    /// id string.
    /// </summary>
    public static void Pay(string productId, string packageId = null)
    {
        if (_platform != null)
            _platform.Pay(productId, packageId);
    }

    /// <summary>
    /// Returns false when there is no platform, as the base does.
    /// </summary>
    public static bool Quit()
    {
        if (_platform != null)
            return _platform.Quit();

        return false;
    }

    public static bool IsLoggedIn()
    {
        if (_platform != null)
            return _platform.IsLoggedIn();

        return false;
    }

    public static string GetPlatformUserId()
    {
        if (_platform != null)
            return _platform.GetPlatformUserId();

        return string.Empty;
    }

    public static string GetPlatformUsername()
    {
        if (_platform != null)
            return _platform.GetPlatformUsername();

        return string.Empty;
    }

    public static string GetPlatformSessionKey()
    {
        if (_platform != null)
            return _platform.GetPlatformSessionKey();

        return string.Empty;
    }
}
