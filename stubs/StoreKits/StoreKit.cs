// Stands in for the Chinese app stores' Java kits (sign-in and billing) that the store bridges
// reach through AndroidJavaClass. One plain kit answers for every class: it signs a stand-in
// account in, and answers back on a later frame by SendMessage to the object named after the
// class's last segment plus "Bridge". Payments answer unpaid unless a test calls PayNext().
using System.Collections.Generic;
using UnityEngine;

public class StoreKitCall
{
    public string Method;
    public object[] Args;
}

public static class StoreKit
{
    public static readonly string[] ClassNames =
    {
        "com.brarolin.battlespheres.mi.Xiaomi", "com.battlespheres.wdj.WDJ", "com.battlespheres.nearme.gamecenter.Oppo",
        "com.battlespheres.uc.UC", "com.battlespheres.mz.Mz", "com.battlespheres.baidu.Baidu",
        "com.brarolin.battlespheres.cn86.qihoo.CN360", "com.battlespheres.coolpad.Coolpad", "com.battlespheres.huawei.Huawei",
        "com.battlespheres.kuwo.Kuwo", "com.battlespheres.lenovo.Lenovo", "com.battlespheres.m4399.M4399",
    };

    /// <summary>Every call a bridge made, with its arguments.</summary>
    public static List<StoreKitCall> Calls = new List<StoreKitCall>();

    public static bool LoggedIn;
    public static string UserId;
    public static string Username;
    public static string SessionKey;

    static int _accounts;
    static bool _payNextPaid;
    static string _lastClass;

    public static void Install()
    {
        Calls.Clear();
        LoggedIn = false;
        UserId = Username = SessionKey = string.Empty;
        _accounts = 0;
        _payNextPaid = false;
        LaterFrame.Clear();
        foreach (var className in ClassNames)
        {
            var name = className;
            AndroidJavaClass.Register(name, (method, args) => Call(name, method, args));
        }
    }

    /// <summary>A test's own call: the next doPay is paid.</summary>
    public static void PayNext()
    {
        _payNextPaid = true;
    }

    /// <summary>The player switches to another account in the store's own UI.</summary>
    public static void SwitchAccount()
    {
        SignIn(true);
        Answer(_lastClass, "SwitchAccountCallback", "{\"uid\":\"" + UserId + "\"}");
    }

    public static List<StoreKitCall> CallsOf(string method)
    {
        return Calls.FindAll(call => call.Method == method);
    }

    static object Call(string className, string method, object[] args)
    {
        Calls.Add(new StoreKitCall { Method = method, Args = args });
        _lastClass = className;
        switch (method)
        {
            case "doLogin":
                SignIn(false);
                Answer(className, "LoginCallback", "{\"uid\":\"" + UserId + "\",\"session\":\"" + SessionKey + "\"}");
                break;
            case "doGetUserInfo":
                Answer(className, "GotUserInfoCallback", LoggedIn ? "{\"id\":\"" + UserId + "\",\"name\":\"" + Username + "\"}" : string.Empty);
                break;
            case "doLogout":
                LoggedIn = false;
                Answer(className, "LogoutCallback", "{\"uid\":\"" + UserId + "\"}");
                break;
            case "doQuit":
                // 4399's kit closes the app by its own exit; the other kits answer QuitCallback.
                if (className.EndsWith(".M4399"))
                    LaterFrame.Run(Application.Quit);
                else
                    Answer(className, "QuitCallback", "quit");
                break;
            case "doPay":
                Answer(className, "PayCallback", _payNextPaid ? "{\"order\":\"" + Calls.Count + "\"}" : string.Empty);
                _payNextPaid = false;
                break;
            case "isLoggedIn":
                return LoggedIn;
            case "getPlatformUserId":
                return LoggedIn ? UserId : string.Empty;
            case "getPlatformUsername":
                return LoggedIn ? Username : string.Empty;
            case "getPlatformSessionKey":
                return LoggedIn ? SessionKey : string.Empty;
        }
        return null;
    }

    // The device's store account signs back in; only a switch moves to another account. The kit
    // counts as logged in when it answers with the account.
    static void SignIn(bool otherAccount)
    {
        if (otherAccount || string.IsNullOrEmpty(UserId))
        {
            _accounts++;
            UserId = "store-user-" + _accounts;
            Username = "StorePlayer" + _accounts;
        }
        LaterFrame.Run(() => LoggedIn = true);
        SessionKey = "session-" + System.Guid.NewGuid().ToString("N");
    }

    static void Answer(string className, string callback, string data)
    {
        string objectName = className.Substring(className.LastIndexOf('.') + 1) + "Bridge";
        LaterFrame.Run(() =>
        {
            var bridge = GameObject.Find(objectName);
            if (bridge != null)
                bridge.SendMessage(callback, data);
        });
    }
}
