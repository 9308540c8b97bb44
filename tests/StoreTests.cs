/*
 * These tests cover the China-region store layer. They drive CNPlatformsManager against a local
 * GameServer and a StoreKit object that records each bridge call. The constructor resets shared
 * state before every test: it sends saved data to a new temp folder, starts the server on a free
 * port and clears CNPlatformsManager's static fields and callbacks. StartStore then picks the
 * platform, enables the services and pumps Host frames until the store data is ready, and only
 * then calls Init. Each test then checks the recorded calls, dialogs, saved files and
 * Host.QuitRequested, and Dispose stops the server.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit builds a new instance for every test case, so the constructor runs before each test and
/// Dispose runs after it.
/// </summary>
public class StoreTests : IDisposable
{
    public StoreTests()
    {
        Host.Reset();
        // A new GUID folder per test means one test's PersistentData.json can never be read by
        // another test; the account-switch test reads this file.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "store-tests-" + Guid.NewGuid().ToString("N"));
        // Invariant culture keeps the formatting of prices in the expected pay arguments the same
        // on every machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        GameServer.Start(GameServer.FreePort());
        GameGlobals.WebServerAddr = GameServer.Address;
        // Live connection makes the pay callback use the servercn host (see the Baidu failure
        // test). The pay-argument theory sets Local instead, which gives the staging hosts.
        GameGlobals.Region = ReleaseRegion.China;
        GameGlobals.ConnectionType = ConnectionType.Live;
        StoreKit.Install();
        // CNPlatformsManager picks its platform once a run; each test is a fresh run.
        typeof(CNPlatformsManager).GetField("_init", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        typeof(CNPlatformsManager).GetField("_platform", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // Clearing these keeps a delegate left over from a previous test from firing in this one.
        CNPlatformsManager.OnLoginComplete = CNPlatformsManager.OnLogoutComplete = CNPlatformsManager.OnPayComplete = null;
        var data = PersistentDataController.Instance;
        data.User.MongoId = "user-1";
        data.User.Name = "Tester";
        // The bridges send translated item names and descriptions, so the expected pay arguments
        // contain these translations rather than the English keys.
        data.LanguagePack.Dictionary = new Dictionary<string, string> { { "Chest of Gems", "宝箱" }, { "1500 gems", "1500宝石" } };
        // The server account is keyed by the MongoId set just above.
        GameServer.Accounts["user-1"] = new ServerAccount();
    }

    public void Dispose()
    {
        GameServer.Stop();
    }

    /// <summary>
    /// The platform must be chosen before the services are enabled. Init comes last, after the IAP
    /// data and server clock have loaded, because it builds the bridge for GameGlobals.CNPlatform.
    /// </summary>
    static void StartStore(CNPlatformTypes platform)
    {
        GameGlobals.CNPlatform = platform;
        GeneralService.Instance.enabled = true;
        IAPService.Instance.enabled = true;
        Assert.True(Host.RunUntil(() => IAPService.Instance.IsIAPDataPulled && !IAPService.Instance.UnclaimedPackagesPending && GeneralService.Instance.IsServerClockLoaded));
        CNPlatformsManager.Init();
    }

    [Fact]
    public void Cn360LoginGoesThroughUserInfoWithSpinnerAndIsRelayed()
    {
        StartStore(CNPlatformTypes.CN360);
        bool? loggedIn = null;
        CNPlatformsManager.OnLoginComplete = (success, msg) => loggedIn = success;
        CNPlatformsManager.Login();
        // The spinner is already showing when Login returns, before any frame has run. It must be
        // gone once the callback arrives.
        Assert.True(LoadSpinnerDialogPanel.Instance.IsShowing);
        Assert.True(Host.RunUntil(() => loggedIn != null));
        Assert.True(loggedIn);
        Assert.False(LoadSpinnerDialogPanel.Instance.IsShowing);
        // Exactly two store calls, in this order: a login is always followed by a user-info
        // request.
        Assert.Equal(new[] { "doLogin", "doGetUserInfo" }, StoreKit.Calls.Select(c => c.Method));
        Assert.True(CNPlatformsManager.IsLoggedIn());
        Assert.Equal(StoreKit.UserId, CNPlatformsManager.GetPlatformUserId());
        Assert.Equal(StoreKit.SessionKey, CNPlatformsManager.GetPlatformSessionKey());
    }

    [Fact]
    public void UnpaidPaymentReportsFailureWithoutRecord()
    {
        StartStore(CNPlatformTypes.Baidu);
        bool? paid = null;
        CNPlatformsManager.OnPayComplete = (success, msg) => paid = success;
        // StoreKit.PayNext is not called here, so the store reports this payment as unpaid.
        CNPlatformsManager.Pay("gems_60", "pkg");
        Assert.True(Host.RunUntil(() => paid != null));
        Assert.False(paid);
        Assert.Equal("https://servercn.game-backend.example/iapServerCallback_Baidu.php", StoreKit.CallsOf("doPay").Single().Args[2]);
        // A failed payment must add no purchase record and show no dialog.
        Assert.Empty(PersistentDataController.Instance.User.IAPRecords.IAPPurchased);
        Assert.False(DialogPanel.Instance.IsShowing);
    }

    [Theory]
    [InlineData(CNPlatformTypes.M4399)]
    [InlineData(CNPlatformTypes.Baidu)]
    public void AccountSwitchDialogOkClearsUserAndPrefsAndQuits(CNPlatformTypes platform)
    {
        StartStore(platform);
        PlayerPrefs.SetString("MongoId", "backup");
        // Saving here writes "user-1" into PersistentData.json, which lets the check below show
        // that the OK click rewrote the file.
        PersistentDataController.Instance.SaveLocalData();
        StoreKit.SwitchAccount();
        Assert.True(Host.RunUntil(() => DialogPanel.Instance.IsShowing));
        Assert.Equal("Account switch detected. Please restart the game.", DialogPanel.Instance.Message);
        // The app must not quit before the player confirms the dialog.
        Assert.False(Host.QuitRequested);
        DialogPanel.Instance.OkBtn.SimulateClick();
        Assert.Null(PersistentDataController.Instance.User.MongoId);
        Assert.Equal("", PlayerPrefs.GetString("MongoId"));
        Assert.DoesNotContain("user-1", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PersistentData.json")));
        Assert.True(Host.QuitRequested);
    }

    // 4399's store closes the app by its own exit, on a later frame; Oppo's answers QuitCallback.
    [Theory]
    [InlineData(CNPlatformTypes.Oppo)]
    [InlineData(CNPlatformTypes.M4399)]
    public void StoreQuitFlowClosesTheAppOnItsCallback(CNPlatformTypes platform)
    {
        StartStore(platform);
        // Quit returns true at once, but the quit itself waits for the store's callback on a later
        // frame.
        Assert.True(CNPlatformsManager.Quit());
        Assert.False(Host.QuitRequested);
        Assert.True(Host.RunUntil(() => Host.QuitRequested));
    }

    /// <summary>
    /// Wraps the arguments as one element, so the theory gets them as a single object[] expected.
    /// </summary>
    static object[] Case(CNPlatformTypes platform, params object[] doPayArguments)
    {
        return new object[] { platform, doPayArguments };
    }

    /// <summary>
    /// Assert.Equal compares each element's type as well as its value, so 128 (int), 127L, 128f,
    /// 128.0 and "12750" are separate expectations. CN360 sends the price in hundredths as a
    /// string: 127.5 × 100 = 12750. Coolpad and Kuwo expect the same arguments.
    /// </summary>
    public static IEnumerable<object[]> PayArguments()
    {
        const string staging = "https://staging.game-backend.example/";
        const string stagingGame = "https://staging.game.example/";
        yield return Case(CNPlatformTypes.Xiaomi, "user-1", "gems_1500", "pkg", 128);
        yield return Case(CNPlatformTypes.WDJ, "宝箱", "gems_1500,pkg", 127L);
        yield return Case(CNPlatformTypes.Oppo, "宝箱", "1500宝石", stagingGame + "iapServerCallback_Oppo.php", "user-1", "gems_1500", "pkg", 128);
        yield return Case(CNPlatformTypes.UC, "user-1", "Tester", "gems_1500", "pkg", 128f, stagingGame + "iapServerCallback_UC.php");
        yield return Case(CNPlatformTypes.Mz, "宝箱", "1500宝石", "user-1", "gems_1500", "pkg", 128, stagingGame + "iapOrderCreate_Mz.php");
        yield return Case(CNPlatformTypes.Baidu, "宝箱", "1500宝石", staging + "iapServerCallback_Baidu.php", "user-1", "gems_1500", "pkg", 128);
        yield return Case(CNPlatformTypes.CN360, "BattleSpheres", "user-1", "宝箱", "gems_1500", staging + "iapServerCallback_CN360.php", "pkg", "", "12750");
        yield return Case(CNPlatformTypes.Coolpad, "CW103", "user-1", "gems_1500", "pkg", 128.0, staging + "iapServerCallback_Coolpad.php", staging + "iapOrderCreate_Coolpad.php");
        yield return Case(CNPlatformTypes.Huawei, "宝箱", "1500宝石", "user-1", "gems_1500", "pkg", 128, staging + "iapOrderCreate_Huawei.php");
        yield return Case(CNPlatformTypes.Kuwo, "CW103", "user-1", "gems_1500", "pkg", 128.0, staging + "iapServerCallback_Coolpad.php", staging + "iapOrderCreate_Coolpad.php");
        yield return Case(CNPlatformTypes.Lenovo, "LW103", "user-1", "gems_1500", "pkg", 128);
        yield return Case(CNPlatformTypes.M4399, "103", "pkg", "宝箱", 127);
    }

    // The item costs 127.5: rounded to even (128) where the bridge rounds, cut to 127 where it does not.
    [Theory]
    [MemberData(nameof(PayArguments))]
    public void EachBridgeSendsItsOwnPayArgumentsOnStaging(CNPlatformTypes platform, object[] expected)
    {
        // Set before StartStore so that Init and Pay build the staging callback URLs.
        GameGlobals.ConnectionType = ConnectionType.Local;
        StartStore(platform);
        CNPlatformsManager.Pay("gems_1500", "pkg");
        Assert.Equal(expected, StoreKit.CallsOf("doPay").Single().Args);
    }

    [Theory]
    [InlineData(CNPlatformTypes.Xiaomi)]
    [InlineData(CNPlatformTypes.WDJ)]
    [InlineData(CNPlatformTypes.Oppo)]
    [InlineData(CNPlatformTypes.UC)]
    [InlineData(CNPlatformTypes.Mz)]
    [InlineData(CNPlatformTypes.Baidu)]
    [InlineData(CNPlatformTypes.CN360)]
    [InlineData(CNPlatformTypes.Coolpad)]
    [InlineData(CNPlatformTypes.Huawei)]
    [InlineData(CNPlatformTypes.Kuwo)]
    [InlineData(CNPlatformTypes.Lenovo)]
    [InlineData(CNPlatformTypes.M4399)]
    public void LogoutAndSwitchAccountCallbacksRaiseTheirOwnEvents(CNPlatformTypes platform)
    {
        StartStore(platform);
        // Each bridge is a GameObject named after its platform, such as "XiaomiBridge".
        var bridge = GameObject.Find(platform + "Bridge").GetComponent<CNPlatform>();
        var raised = new List<string>();
        bridge.OnSwitchAccountComplete += (success, msg) => raised.Add("switch");
        CNPlatformsManager.OnLogoutComplete = (success, msg) => raised.Add("logout");
        CNPlatformsManager.Logout();
        // Logout must raise only the manager's logout callback. The later account switch must
        // raise only the bridge's own event.
        Assert.True(Host.RunUntil(() => raised.Count == 1));
        Assert.Equal("logout", raised[0]);
        StoreKit.SwitchAccount();
        Assert.True(Host.RunUntil(() => raised.Count == 2));
        Assert.Equal("switch", raised[1]);
    }

    [Fact]
    public void PaidPaymentShowsDialogRecordsWithServerTimeRefreshesShopAndInformsIAPService()
    {
        StartStore(CNPlatformTypes.Xiaomi);
        ShopPanel.Instance.AnimateIn();
        bool? paid = null;
        CNPlatformsManager.OnPayComplete = (success, msg) => paid = success;
        // Counts earlier pulls so the test can require exactly one new iapData.php request after
        // the purchase.
        int pullsBefore = GameServer.Requests.Count(r => r.Php == "iapData.php");
        // This makes the next doPay succeed.
        StoreKit.PayNext();
        CNPlatformsManager.Pay("gems_330", "pkg");
        Assert.True(Host.RunUntil(() => paid != null));
        Assert.True(paid);
        Assert.True(DialogPanel.Instance.IsShowing);
        Assert.Equal("Shop", DialogPanel.Instance.Title);
        var record = PersistentDataController.Instance.User.IAPRecords.IAPPurchased.Single();
        Assert.Equal("gems_330", record.Id);
        long serverTime = GeneralService.Instance.TryGetServerTime;
        // The server time is read after the record was made, so the timestamp may be one unit
        // behind it but never ahead.
        Assert.InRange(record.Timestamp, serverTime - 1, serverTime);
        // The open shop reloads its gem list after the purchase.
        Assert.Equal(3, ShopPanel.Instance.GemItems.Count);
        // Right after payment the service marks packages as unclaimed. The flag clears once the
        // next pull completes.
        Assert.True(IAPService.Instance.UnclaimedPackagesPending);
        Assert.True(Host.RunUntil(() => !IAPService.Instance.UnclaimedPackagesPending));
        Assert.Equal(pullsBefore + 1, GameServer.Requests.Count(r => r.Php == "iapData.php"));
    }
}
