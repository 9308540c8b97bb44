// Stands in for the game server's account, unit, world and asset endpoints: accounts by name and
// password, Facebook id, store platform id and GoPlay id; unit, world and bundle lists from data files.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public partial class ServerAccount
{
    public string Password;
    public string Email;
    public int GoPlayId;
    public string Platform;
    public string PlatformUserId;
    public List<int> IncompleteGameEarnings = new List<int>();
}

public static partial class GameServer
{
    // When set, the accounts are kept in this file, so a later run of the server knows them.
    public static string AccountsFile;

    static partial void RegisterUserEndpoints()
    {
        if (AccountsFile != null && File.Exists(AccountsFile))
            Accounts = JsonConvert.DeserializeObject<Dictionary<string, ServerAccount>>(File.ReadAllText(AccountsFile));

        Register("signup.php", request =>
        {
            string facebookId = (string)request["facebookId"];
            int goPlayId = (int)request["goPlayId"];
            if (facebookId != "0" && Find(a => a.User.FacebookId == facebookId) != null)
                return "error:This Facebook account already has a player.";
            if (goPlayId != 0 && Find(a => a.GoPlayId == goPlayId) != null)
                return "error:This GoPlay account already has a player.";
            var account = CreateAccount(request);
            if (account == null)
                return "error:This username is already taken.";
            account.User.FacebookId = facebookId;
            account.GoPlayId = goPlayId;
            account.Email = (string)request["email"];
            account.Password = (string)request["password"];
            return SaveAccounts(account.User);
        });

        Register("signupCN.php", request =>
        {
            string platform = (string)request["platform"], platformUserId = (string)request["platformUserId"];
            if (Find(a => a.Platform == platform && a.PlatformUserId == platformUserId) != null)
                return "error:This " + platform + " account already has a player.";
            var account = CreateAccount(request);
            if (account == null)
                return "error:This username is already taken.";
            account.Platform = platform;
            account.PlatformUserId = platformUserId;
            return SaveAccounts(account.User);
        });

        Register("restorePassword.php", request =>
        {
            var account = Find(a => a.User.Name == (string)request["name"] && a.Password != null && a.Password == (string)request["password"]);
            return account != null ? (object)account.User : "error:Wrong username or password.";
        });

        Register("forgetPassword.php", request =>
        {
            var account = Find(a => a.User.Name == (string)request["name"] && a.Email != null && a.Email == (string)request["email"]);
            return account != null ? "A new password has been sent to " + account.Email + "." : "error:No account has this username and e-mail.";
        });

        Register("restoreFacebook.php", request =>
        {
            var account = Find(a => a.User.FacebookId == (string)request["facebookId"]);
            return account != null ? (object)account.User : "error:No player is linked to this Facebook account.";
        });

        Register("restoreCNPlatform.php", request =>
        {
            var account = Find(a => a.Platform == (string)request["platform"] && a.PlatformUserId == (string)request["platformUserId"]);
            return account != null ? (object)account.User : "error:No player is linked to this " + request["platform"] + " account.";
        });

        Register("restoreGoPlay.php", request =>
        {
            var account = Find(a => a.GoPlayId == (int)request["goPlayId"]);
            return account != null ? (object)account.User : "error:No player is linked to this GoPlay account.";
        });

        Register("userData.php", request =>
        {
            var account = FindAccount(request);
            return account != null ? (object)account.User : "error: unknown user";
        });

        Register("incompleteGame.php", request =>
        {
            var account = FindAccount(request);
            if (account == null)
                return "error: unknown user";
            account.IncompleteGameEarnings.Add((int)request["earnings"]);
            return SaveAccounts(new { Earnings = account.IncompleteGameEarnings });
        });

        Register("unitData.php", request => JToken.Parse(ReadDataFile("UnitData.json")));
        Register("worldData.php", request => JToken.Parse(ReadDataFile("WorldData.json")));
        Register("assetBundles.php", request => JToken.Parse(ReadDataFile("AssetBundles.json")));
    }

    static ServerAccount Find(Func<ServerAccount, bool> match)
    {
        foreach (var account in Accounts.Values)
            if (match(account))
                return account;
        return null;
    }

    // Null when the name is taken.
    static ServerAccount CreateAccount(JObject request)
    {
        string name = (string)request["name"];
        if (Find(a => a.User.Name == name) != null)
            return null;
        var account = new ServerAccount();
        account.User.MongoId = Guid.NewGuid().ToString("N").Substring(0, 24);
        account.User.Name = name;
        account.User.CreationTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        account.User.PreferredLanguage = request["language"].ToObject<Language>();
        var records = account.User.Records.ServerUpdated;
        foreach (int unit in new[] { (int)request["unitNum"], TutorialUnits.FUSION_UNIT, TutorialUnits.EVOLVE_UNIT, TutorialUnits.EVOLVE_MAT_1 })
            records.AddUnitsOwnBeforeIfNotExist(unit);
        records.TotalUnitsEverOwned = 4;
        Accounts[account.User.MongoId] = account;
        return account;
    }

    static object SaveAccounts(object reply)
    {
        if (AccountsFile != null)
            File.WriteAllText(AccountsFile, JsonConvert.SerializeObject(Accounts));
        return reply;
    }
}
