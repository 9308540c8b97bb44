// Stands in for the game's Facebook sign-in seam over the Facebook SDK: the Facebook account on this
// device is the one the host or a test names below; no network call is made.
using System;

public class SolvaraFacebook : SolvaraMonoSingleton<SolvaraFacebook>
{
    // The Facebook account signed in on the device; a null id means the player cancels the log-in.
    public static string DeviceUserId = "100001";
    public static string DeviceUserName = "Facebook Player";

    public bool IsLoggedIn;

    public void InitAndLogin(Action<bool> callback)
    {
        IsLoggedIn = DeviceUserId != null;
        callback(IsLoggedIn);
    }

    public void GetMe(Action<string, FacebookMe> callback, bool useCache = true)
    {
        if (!IsLoggedIn)
            callback("Not logged in to Facebook", null);
        else
            callback(null, new FacebookMe { id = DeviceUserId, name = DeviceUserName });
    }
}

public class FacebookMe
{
    public string id;
    public string name;
}
