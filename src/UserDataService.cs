using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// The player's account on the server: sign-up, the restores and the data pull. Each answer that
/// carries the account fills PersistentDataController's User and saves it on the device.
/// </summary>
public class UserDataService : SolvaraMonoSingleton<UserDataService>
{
    public bool IsUserDataPulled;

    public event Action<bool, string> OnSignupComplete;
    public event Action<bool, string> OnRestoreUsingFacebookComplete;

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
    }

    public void Signup(string name, int unitNum, string facebookId, int goPlayId = 0, string email = null, string password = null)
    {
        var data = new Dictionary<string, object>();
        data["name"] = name;
        data["unitNum"] = unitNum;
        data["facebookId"] = facebookId;
        data["goPlayId"] = goPlayId;
        data["email"] = email;
        data["password"] = password;
        data["language"] = PersistentDataController.Instance.User.PreferredLanguage;
        PostForUser("signup.php", data, (success, msg) => { if (OnSignupComplete != null) OnSignupComplete(success, msg); });
    }

    public void SignupCN(string name, int unitNum, CNPlatformTypes platform, string platformUserId, string platformUsername, string platformSessionKey)
    {
        var data = new Dictionary<string, object>();
        data["name"] = name;
        data["unitNum"] = unitNum;
        data["platform"] = platform.ToString();
        data["platformUserId"] = platformUserId;
        data["platformUsername"] = platformUsername;
        data["platformSessionKey"] = platformSessionKey;
        data["language"] = PersistentDataController.Instance.User.PreferredLanguage;
        PostForUser("signupCN.php", data, (success, msg) => { if (OnSignupComplete != null) OnSignupComplete(success, msg); });
    }

    public void RestoreUsingPassword(string name, string password, Action<bool, string> callback)
    {
        var data = new Dictionary<string, object>();
        data["name"] = name;
        data["password"] = password;
        PostForUser("restorePassword.php", data, callback);
    }

    public void ForgetPassword(string name, string email, Action<bool, string> callback)
    {
        var data = new Dictionary<string, object>();
        data["name"] = name;
        data["email"] = email;
        WWWUtility.PostToServer("forgetPassword.php", data, (error, json) =>
        {
            callback(error == null, error != null ? ErrorMessage(error) : JsonConvert.DeserializeObject<string>(json));
        });
    }

    public void RestoreUsingFacebook(string facebookId, string facebookName)
    {
        var data = new Dictionary<string, object>();
        data["facebookId"] = facebookId;
        data["facebookName"] = facebookName;
        PostForUser("restoreFacebook.php", data, (success, msg) => { if (OnRestoreUsingFacebookComplete != null) OnRestoreUsingFacebookComplete(success, msg); });
    }

    public void RestoreCNPlatform(string platformUserId, string platformSessionKey, Action<bool, string> callback)
    {
        var data = new Dictionary<string, object>();
        data["platform"] = GameGlobals.CNPlatform.ToString();
        data["platformUserId"] = platformUserId;
        data["platformSessionKey"] = platformSessionKey;
        PostForUser("restoreCNPlatform.php", data, callback);
    }

    public void RestoreUsingGoPlay(int goPlayId, Action<bool, string> callback)
    {
        var data = new Dictionary<string, object>();
        data["goPlayId"] = goPlayId;
        PostForUser("restoreGoPlay.php", data, callback);
    }

    public void PullDataFromServer()
    {
        var data = new Dictionary<string, object>();
        data["user"] = PersistentDataController.Instance.User.MongoId;
        PostForUser("userData.php", data, (success, msg) =>
        {
            if (!success)
                Debug.LogError("userData.php: " + msg);
        });
    }

    /// <summary>
    /// Reports a battle the player left and did not resume, with what it had earned.
    /// </summary>
    public void IncompleteGame(GameSetup setup, int earnings)
    {
        var data = new Dictionary<string, object>();
        data["user"] = PersistentDataController.Instance.User.MongoId;
        data["setup"] = setup;
        data["earnings"] = earnings;
        WWWUtility.PostToServer("incompleteGame.php", data, (error, json) =>
        {
            if (error != null)
                Debug.LogError("incompleteGame.php: " + error);
        });
    }

    void PostForUser(string phpFile, object data, Action<bool, string> callback)
    {
        WWWUtility.PostToServer(phpFile, data, (error, json) =>
        {
            if (error != null)
            {
                callback(false, ErrorMessage(error));
                return;
            }
            PersistentDataController.Instance.User = JsonConvert.DeserializeObject<UserData>(json);
            PersistentDataController.Instance.SaveLocalData();
            IsUserDataPulled = true;
            callback(true, null);
        });
    }

    static string ErrorMessage(string error)
    {
        return error.Substring("error:".Length);
    }
}
