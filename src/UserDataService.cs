/*
 * Makes the account calls to the server. Calls that return a user go through PostForUser, which
 * replaces the stored UserData with the reply, saves it and sets IsUserDataPulled before reporting
 * success. Server errors are reported with their prefix stripped. Signup and Facebook restore
 * report through events and the rest through callbacks; ForgetPassword and IncompleteGame leave
 * stored data alone. The object persists across scenes but, unlike SolvaraService, stays enabled.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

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
        // Json.NET names the fields after the members; language comes from the user already
        // stored, so PersistentDataController must hold one.
        var data = new { name, unitNum, facebookId, goPlayId, email, password, language = PersistentDataController.Instance.User.PreferredLanguage };
        PostForUser("signup.php", data, (success, msg) => { if (OnSignupComplete != null) OnSignupComplete(success, msg); });
    }

    public void SignupCN(string name, int unitNum, CNPlatformTypes platform, string platformUserId, string platformUsername, string platformSessionKey)
    {
        var data = new { name, unitNum, platform = platform.ToString(), platformUserId, platformUsername, platformSessionKey, language = PersistentDataController.Instance.User.PreferredLanguage };
        PostForUser("signupCN.php", data, (success, msg) => { if (OnSignupComplete != null) OnSignupComplete(success, msg); });
    }

    public void RestoreUsingPassword(string name, string password, Action<bool, string> callback)
    {
        PostForUser("restorePassword.php", new { name, password }, callback);
    }

    public void ForgetPassword(string name, string email, Action<bool, string> callback)
    {
        WWWUtility.PostToServer("forgetPassword.php", new { name, email }, (error, json) =>
        {
            // Any reply without the error prefix counts as success, and the message is then the
            // reply read as a JSON string.
            callback(error == null, error != null ? ErrorMessage(error) : JsonConvert.DeserializeObject<string>(json));
        });
    }

    public void RestoreUsingFacebook(string facebookId, string facebookName)
    {
        PostForUser("restoreFacebook.php", new { facebookId, facebookName }, (success, msg) => { if (OnRestoreUsingFacebookComplete != null) OnRestoreUsingFacebookComplete(success, msg); });
    }

    public void RestoreCNPlatform(string platformUserId, string platformSessionKey, Action<bool, string> callback)
    {
        // The platform comes from GameGlobals, not from the caller.
        PostForUser("restoreCNPlatform.php", new { platform = GameGlobals.CNPlatform.ToString(), platformUserId, platformSessionKey }, callback);
    }

    public void RestoreUsingGoPlay(int goPlayId, Action<bool, string> callback)
    {
        PostForUser("restoreGoPlay.php", new { goPlayId }, callback);
    }

    public void PullDataFromServer()
    {
        PostForUser("userData.php", new { user = PersistentDataController.Instance.User.MongoId }, (success, msg) =>
        {
            // Only failure is handled here; on success the new user has already been stored.
            if (!success)
                Debug.LogError("userData.php: " + msg);
        });
    }

    public void IncompleteGame(GameSetup setup, int earnings)
    {
        var data = new { user = PersistentDataController.Instance.User.MongoId, setup, earnings };
        // A failure is only logged, and the reply is ignored.
        WWWUtility.FetchFromServer("incompleteGame.php", data, json => { });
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
            // The user is stored, saved and flagged before the callback, so callers read the new
            // data. A transport failure never reaches here, because it is retried.
            PersistentDataController.Instance.User = JsonConvert.DeserializeObject<UserData>(json);
            PersistentDataController.Instance.SaveLocalData();
            IsUserDataPulled = true;
            callback(true, null);
        });
    }

    static string ErrorMessage(string error)
    {
        // Strips the leading 'error:', so 'error:Name taken' gives 'Name taken'.
        return error.Substring("error:".Length);
    }
}
