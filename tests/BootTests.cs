/*
 * Boot scenarios drive PreLoadSceneManager against a GameServer that each instance starts on a
 * free port, with that server's accounts as the backend. The constructor and Reset set static
 * globals, the store kit and singletons back to a fresh app start. The device's files are kept in
 * a temp folder, which Dispose deletes. OnSceneLoaded rebuilds a scene's objects whenever the Host
 * loads PreLoadScene or CoreGameScene. Each scenario prepares accounts and local data, boots,
 * presses panel buttons with SimulateClick and steps frames through Until, then checks local data,
 * PlayerPrefs and the server's accounts.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GoPlaySDK;
using UnityEngine;
using Xunit;

public class BootTests : IDisposable
{
    /// <summary>
    /// A separate folder per instance becomes persistentDataPath in Reset, so local saves and the
    /// PlayerPrefs JSON never mix between scenarios; because the folder is kept across Resets, a
    /// Reset acts as a restart on the same device.
    /// </summary>
    readonly string _dir = Path.Combine(Path.GetTempPath(), "boot-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Set by Boot; each load of PreLoadScene makes a new manager and points _boot at it.
    /// </summary>
    PreLoadSceneManager _boot;

    public BootTests()
    {
        // These statics outlive the instance, and a scenario may have changed Region or
        // CNPlatform, so they are set back first.
        GameGlobals.Region = ReleaseRegion.World;
        GameGlobals.CNPlatform = CNPlatformTypes.None;
        GameServer.AccountsFile = null;
        GameServer.Start(GameServer.FreePort());
        GameGlobals.WebServerAddr = GameServer.Address;
        // This is the Facebook id that the sign-up and restore scenarios expect to find on
        // accounts.
        SolvaraFacebook.DeviceUserId = "100001";
        CoreGameTutorialManager.RunDemoGame = false;
        GoPlaySdk.Instance.LogOut();
        // Subscribed before Reset, so every scene load from here on builds its objects.
        Host.SceneLoaded += OnSceneLoaded;
        Reset();
    }

    public void Dispose()
    {
        // Unsubscribed so that later instances' scene loads don't reach this one; the two statics
        // are set back for the next scenario.
        Host.SceneLoaded -= OnSceneLoaded;
        CoreGameTutorialManager.RunDemoGame = false;
        CoreGameManager.IsLoadingSavedGame = false;
        GameServer.Stop();
        if (Directory.Exists(_dir))
            Directory.Delete(_dir, true);
    }

    // A new app start on the same device: the engine, the store kit and the store manager start over.
    void Reset()
    {
        Host.Reset();
        StoreKit.Install();
        // The store manager's private static fields and the GoPlay singleton are cleared through
        // reflection, so their next use sets them up again as on an app start.
        typeof(CNPlatformsManager).GetField("_init", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        typeof(CNPlatformsManager).GetField("_platform", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        typeof(Singleton<GoPlaySdk>).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        CNPlatformsManager.OnLoginComplete = null;
        CoreGameManager.IsLoadingSavedGame = false;
        // The network is reachable by default; the retry and back-key scenarios turn it off after
        // their Reset.
        Application.persistentDataPath = _dir;
        Application.isEditor = false;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    // Builds the scenes as their files have them: PreLoadScene the sign-up panel (hidden) and the scene
    // manager, CoreGameScene its manager.
    void OnSceneLoaded(string scene)
    {
        // Each load of PreLoadScene creates a new PreLoadSceneManager through Boot, and
        // CoreGameScene gets its manager the same way.
        if (scene == "PreLoadScene")
            Boot();
        if (scene == "CoreGameScene")
            new GameObject("CoreGameManager").AddComponent<CoreGameManager>();
    }

    void Boot()
    {
        LoginPanel.Instance.gameObject.SetActive(false);
        _boot = new GameObject("PreLoadSceneManager").AddComponent<PreLoadSceneManager>();
    }

    static void Until(Func<bool> condition)
    {
        // RunUntil's result is asserted, so a state that never comes fails the scenario at this
        // point rather than later.
        Assert.True(Host.RunUntil(condition));
    }

    static PersistentDataController Data
    {
        get { return PersistentDataController.Instance; }
    }

    static DialogPanel Dialog
    {
        get { return DialogPanel.Instance; }
    }

    static bool Scene(string name)
    {
        return Application.loadedLevelName == name;
    }

    /// <summary>
    /// Registers the account on the server under the MongoId "id-" plus the name, with English as
    /// its language.
    /// </summary>
    ServerAccount Account(string name)
    {
        var account = new ServerAccount();
        account.User.MongoId = "id-" + name;
        account.User.Name = name;
        account.User.PreferredLanguage = Language.English;
        GameServer.Accounts[account.User.MongoId] = account;
        return account;
    }

    // The device of a player who has played the demo; with an account when one is given.
    void Device(ServerAccount account = null, Language language = Language.English)
    {
        // Marking the demo as played lets the boot skip it, and with an account the copied MongoId
        // and name make the device count as signed up; the data is saved at once so the next boot
        // reads it from _dir.
        Data.User.PreferredLanguage = language;
        Data.UserPref.WentThroughDemoGame = true;
        if (account != null)
        {
            Data.User.MongoId = account.User.MongoId;
            Data.User.Name = account.User.Name;
        }
        Data.SaveLocalData();
    }

    static void China(CNPlatformTypes platform)
    {
        GameGlobals.Region = ReleaseRegion.China;
        GameGlobals.CNPlatform = platform;
    }

    static void GoPlayLogin(string name, string password)
    {
        GoPlayLoginPanel.Instance.UserNameInput.Text = name;
        GoPlayLoginPanel.Instance.PasswordInput.Text = password;
        GoPlayLoginPanel.Instance.LoginBtn.SimulateClick();
    }

    void BootToTheStartButton()
    {
        Boot();
        // The start button appearing marks the end of loading.
        Until(() => _boot.StartGameBtn.gameObject.activeSelf);
    }

    static void BackKey()
    {
        Host.PressKey(KeyCode.Escape);
        // One frame lets the key press be handled.
        Host.Frame();
    }

    void OpenLoginPanel()
    {
        Boot();
        // A device without an account reaches unit selection, and choosing the second unit opens
        // the login panel in the same frame, with no wait.
        Until(() => InitialUnitSelectionPanel.Instance.IsShowing);
        InitialUnitSelectionPanel.Instance.Unit2Btn.SimulateClick();
        Assert.True(LoginPanel.Instance.IsShowing);
    }

    [Fact]
    public void ReturningPlayerBootsToMainMenuAndBacksUpTheMongoId()
    {
        var account = Account("ret");
        // The server holds one unclaimed gems_60 package for this returning player.
        account.UnclaimedPackages.Add("gems_60");
        Device(account);
        Boot();
        var messages = new System.Collections.Generic.List<string>();
        // The private _loadingMessage field is read every frame, and a text is kept only when it
        // differs from the last one kept, which gives the sequence of loading steps.
        var message = typeof(PreLoadSceneManager).GetField("_loadingMessage", BindingFlags.NonPublic | BindingFlags.Instance);
        Until(() =>
        {
            // _boot goes through the Unity bool conversion, so no text is read once the manager is
            // no longer alive after the scene changes.
            string text = _boot ? (string)message.GetValue(_boot) : null;
            if (text != null && (messages.Count == 0 || messages.Last() != text))
                messages.Add(text);
            return Scene("MainMenuScene");
        });
        int sync = messages.IndexOf("Syncing Time"), units = messages.IndexOf("Unit Sprites 1/2 (100.00%)"), sounds = messages.IndexOf("Sounds 2/2 (100.00%)");
        // Syncing Time must follow at least one earlier text (index above 0) and come before the
        // unit sprites, which come before the sounds; the full list is the failure message.
        Assert.True(0 < sync && sync < units && units < sounds, string.Join(", ", messages));
        Assert.Equal("Loading Main Menu", messages.Last());
        // Two asset bundles and two chapter images end up loaded.
        Assert.Equal(2, DynamicAssetsManager.Instance.Bundles.Count);
        Assert.Equal(2, WorldDataService.Instance.ChapterImages.Count);
        // The MongoId backup in PlayerPrefs is encrypted with SolvaraAES and decrypts to the
        // account's id.
        Assert.Equal("id-ret", SolvaraAES.Instance.Decrypt(PlayerPrefs.GetString("MongoId")));
        // Boot moved the unclaimed package into the account's mailbox.
        Assert.Equal(new[] { "gems_60" }, account.Mailbox);
    }

    [Theory]
    [InlineData(ReleaseRegion.EU, "VietnameseBtn", Language.Vietnamese)]
    [InlineData(ReleaseRegion.MiddleEast, "ArabicBtn", Language.Arabic)]
    [InlineData(ReleaseRegion.China, null, Language.ChineseSimplified)]
    public void FirstRunPicksTheLanguageAndPullsItsPack(ReleaseRegion region, string button, Language language)
    {
        // No device data is written, so this boots as a first run. EU and the Middle East each
        // show their own language panel, while China picks Simplified Chinese with no panel.
        GameGlobals.Region = region;
        Boot();
        if (button != null)
        {
            // The button is fetched from the panel by its field name through reflection.
            SolvaraPanel panel = region == ReleaseRegion.EU ? (SolvaraPanel)LanguagePanel.Instance : LanguagePanelMENA.Instance;
            Until(() => panel.IsShowing);
            ((tk2dUIItem)panel.GetType().GetField(button).GetValue(panel)).SimulateClick();
            Assert.False(panel.IsShowing);
        }
        // The Middle East panel is not waited on: the boot screen may come up before the pack.
        Until(() => _boot.StartGameBtn.gameObject.activeSelf && DynamicAssetsManager.Instance.IsLanguageLoadingComplete);
        Assert.Equal(language, Data.User.PreferredLanguage);
        Assert.Equal(language, Data.LanguagePack.CurrentLanguage);
        // A translation that differs from the English text shows that the language pack arrived.
        Assert.NotEqual("Pouch of Gems", Data.LanguagePack.Translate("Pouch of Gems"));
    }

    [Fact]
    public void NewPlayerStartsTheDemoThenSignsUpAsGuest()
    {
        BootToTheStartButton();
        // A first run shows the restore group next to Start.
        Assert.True(_boot.RestoreGroupGO.activeSelf);
        _boot.StartGameBtn.SimulateClick();
        Until(() => Scene("CoreGameScene"));

        // The demo battle: its turn change writes the save, its end clears it and boot goes on.
        var slime = CoreGameManager.Instance.Creeps[0];
        // Creeps[0] is the demo creep that is hit twice below.
        Arena.Flick();
        Arena.Touch(slime);
        Arena.Rest();
        // The first turn change wrote the save with these three unit hit points.
        Assert.Equal(new[] { 1000, 1200, 200 }, Data.SaveGame.UnitHp);
        Arena.Flick();
        Arena.Touch(slime);
        // The second hit ends the demo, and boot carries on at unit selection.
        Until(() => InitialUnitSelectionPanel.Instance.IsShowing);
        Assert.True(Data.UserPref.WentThroughDemoGame);
        Assert.False(CoreGameTutorialManager.RunDemoGame);
        Assert.Null(Data.SaveGame);
        InitialUnitSelectionPanel.Instance.Unit2Btn.SimulateClick();
        // The default name offered by the panel becomes the account name.
        string name = LoginPanel.Instance.NameInput.Text;
        LoginPanel.Instance.GuestLoginBtn.SimulateClick();
        Until(() => Scene("MainMenuScene"));
        var account = GameServer.Accounts[Data.User.MongoId];
        Assert.Equal(name, account.User.Name);
        // After the second unit was picked, UnitsOwnBefore[0] on the server holds 2.
        Assert.Equal(2, account.User.Records.ServerUpdated.UnitsOwnBefore[0]);
    }

    [Theory]
    [InlineData("Facebook")]
    [InlineData("GoPlay")]
    [InlineData("Lenovo")]
    [InlineData("Baidu")]
    public void SignUpWithFacebookGoPlayOrTheStorePlatform(string method)
    {
        // Lenovo and Baidu are China-region store platforms; Facebook and GoPlay run in the World
        // region set by the constructor.
        if (method == "Lenovo" || method == "Baidu")
            China(Enum.Parse<CNPlatformTypes>(method));
        Device();
        OpenLoginPanel();
        var login = LoginPanel.Instance;
        // Closed and opened again, the panel still hears the store's login.
        login.AnimateOut(true);
        login.AnimateIn(0);
        if (method == "Facebook")
            login.FacebookLoginBtn.SimulateClick();
        else
        {
            // The platform button opens the GoPlay panel only in the GoPlay case; the store
            // platforms log in without it.
            login.PlatformLoginBtn.SimulateClick();
            if (method == "GoPlay")
            {
                Assert.True(GoPlayLoginPanel.Instance.IsShowing);
                GoPlayLogin("gp-signup", "secret");
            }
        }
        Until(() => Scene("MainMenuScene"));
        var account = GameServer.Accounts[Data.User.MongoId];
        if (method == "Facebook")
            Assert.Equal("100001", account.User.FacebookId);
        else if (method == "GoPlay")
            Assert.Equal(GoPlaySdk.Instance.UserSession.CurrentUser.Id, account.GoPlayId);
        else
            Assert.Equal(StoreKit.UserId, account.PlatformUserId);
    }

    [Fact]
    public void BaishanLogsInRegistersAndResetsThePassword()
    {
        China(CNPlatformTypes.baishan);
        // An existing Baishan account with a password and an e-mail; the device itself has no
        // account and is set to Simplified Chinese.
        var existing = Account("bsold");
        existing.Password = "oldpass";
        existing.Email = "old@mail.cn";
        Device(null, Language.ChineseSimplified);
        OpenLoginPanel();
        var login = LoginPanel.Instance;

        // Forgotten password: the reset returns to the start view.
        login.NameInput.Text = "bsold";
        login.BSForgetPasswordBtn.SimulateClick();
        // The forgotten-password view hides the password field.
        Assert.False(login.PasswordInputField.gameObject.activeSelf);
        login.EmailInputField.Text = "old@mail.cn";
        login.BSResetPasswordBtn.SimulateClick();
        Until(() => Dialog.IsShowing);
        Assert.Equal("A new password has been sent to old@mail.cn.", Dialog.Message);
        // After the reset the log-in button is back, as in the start view.
        Assert.True(login.BSLoginBtn.gameObject.activeSelf);
        Dialog.OkBtn.SimulateClick();

        // Register takes two presses: the first shows the e-mail field; the back key hides it again.
        login.BSRegisterBtn.SimulateClick();
        Assert.True(login.EmailInputField.gameObject.activeSelf);
        BackKey();
        Assert.False(login.EmailInputField.gameObject.activeSelf);
        login.BSRegisterBtn.SimulateClick();
        login.NameInput.Text = "bsnew";
        login.PasswordInputField.Text = "newpass";
        login.EmailInputField.Text = "new@mail.cn";
        login.BSRegisterBtn.SimulateClick();
        // The panel closes once the server has created the account.
        Until(() => !login.IsShowing);
        Assert.Equal("new@mail.cn", GameServer.Accounts[Data.User.MongoId].Email);

        // Log in with name and password on a new device.
        Reset();
        // Deleting the folder after Reset wipes the files kept in _dir, so the device starts as
        // new, and Device then writes fresh local data.
        Directory.Delete(_dir, true);
        Device(null, Language.ChineseSimplified);
        OpenLoginPanel();
        login = LoginPanel.Instance;
        login.NameInput.Text = "bsold";
        login.PasswordInputField.Text = "wrongpass";
        login.BSLoginBtn.SimulateClick();
        Until(() => Dialog.IsShowing);
        Assert.Equal("Wrong username or password.", Dialog.Message);
        Dialog.OkBtn.SimulateClick();
        login.PasswordInputField.Text = "oldpass";
        login.BSLoginBtn.SimulateClick();
        Until(() => Scene("MainMenuScene"));
        Assert.Equal("id-bsold", Data.User.MongoId);

        // The next start on that device boots straight through.
        Reset();
        // The MongoId saved by that log-in lets the next boot go straight to the main menu.
        Boot();
        Until(() => Scene("MainMenuScene"));
    }

    [Theory]
    [InlineData("Facebook", true)]
    [InlineData("Facebook", false)]
    [InlineData("Lenovo", true)]
    [InlineData("GoPlay", true)]
    [InlineData("GoPlay", false)]
    public void RestoreFromTheBootScreen(string method, bool known)
    {
        // known decides whether the device's login matches this account.
        var account = Account("restored");
        if (method == "Facebook")
        {
            GameGlobals.Region = ReleaseRegion.EU;
            // Only 100001 matches the device's Facebook id.
            account.User.FacebookId = known ? "100001" : "other";
        }
        if (method == "Lenovo")
            China(CNPlatformTypes.Lenovo);
        if (method == "GoPlay")
        {
            // A login through the SDK yields the GoPlay user id to store on the account, and Reset
            // then drops the SDK singleton so the boot starts logged out.
            GoPlaySdk.Instance.Login("gp-restore", "pw", r => { });
            account.GoPlayId = GoPlaySdk.Instance.UserSession.CurrentUser.Id;
            Reset();
        }
        // No device data is saved, so the boot treats this as a new player and stops at the start
        // button.
        Data.User.PreferredLanguage = Language.English;
        Boot();
        // Lenovo's early login counts once the kit has answered it.
        Until(() => method != "Lenovo" || StoreKit.CallsOf("doLogin").Count > 0);
        // Even after the early login the manager does not count as logged in.
        Assert.False(CNPlatformsManager.IsLoggedIn());
        Until(() => _boot.StartGameBtn.gameObject.activeSelf);
        if (method == "GoPlay")
        {
            _boot.GoPlayRestoreBtn.SimulateClick();
            GoPlayLogin(known ? "gp-restore" : "gp-other", "pw");
        }
        else
        {
            // Lenovo logs in early at boot: the account is bound to that store user.
            account.Platform = "Lenovo";
            account.PlatformUserId = StoreKit.UserId;
            // Facebook and Lenovo both restore through FBRestoreBtn.
            _boot.FBRestoreBtn.SimulateClick();
        }
        if (known)
        {
            Until(() => Scene("MainMenuScene"));
            Assert.Equal("id-restored", Data.User.MongoId);
        }
        else
        {
            Until(() => Dialog.IsShowing);
            // The message names the method in use.
            Assert.Equal("No player is linked to this " + method + " account.", Dialog.Message);
            Assert.Null(Data.User.MongoId);
        }
    }

    [Fact]
    public void ResumeDialogYesResumesTheSavedBattleNoReportsTheEarnings()
    {
        // Both answers run in one scenario, each after a Reset so it boots as a fresh app start on
        // the same device.
        foreach (bool resume in new[] { true, false })
        {
            Reset();
            // Assigning under the same id replaces the previous round's account.
            var account = Account("fighter");
            Device(account);
            // A demo battle saved at turn 2 with the second unit active. Team1CurHp 2200 is the
            // 1000 + 1200 of the two player units, and the third UnitHp entry, 200, belongs to the
            // creep, which is one turn from attacking.
            Data.SaveGame = new SaveGameData { Setup = CoreGameTutorialManager.LoadDemoGameSetup(), Earnings = 70, Team1CurHp = 2200, UnitHp = new[] { 1000, 1200, 200 }, SSTurnsToReady = new[] { 2, 0 }, CreepTurnsToAttack = new[] { 1 }, TurnNumber = 2, CurActivePlayerUnitIdx = 1 };
            Data.SaveLocalData();
            Boot();
            Until(() => Dialog.IsShowing && Dialog.Title == "Resume");
            (resume ? Dialog.OkBtn : Dialog.CancelBtn).SimulateClick();
            Until(() => Scene(resume ? "CoreGameScene" : "MainMenuScene"));
            if (resume)
            {
                var game = CoreGameManager.Instance;
                // Turn, creep hit points and countdown come back from the save; index 1 makes
                // Bramble active, and SSTurnsToReady[0] goes to the first unit.
                Assert.Equal(new[] { 2, 200, 1 }, new[] { game.TurnNumber, game.Creeps[0].CurHp, game.Creeps[0].TurnsToAttack });
                Assert.Equal("Bramble", game.CurActivePlayerUnit.name);
                Assert.Equal(2, game.PlayerUnits[0].SSSkill.TurnsToReady);
                // Resuming is counted once in the save.
                Assert.Equal(1, Data.SaveGame.ResumeCount);
                Arena.Flick();
                // One hit kills the 200-hp creep, which ends the battle and clears the save.
                Arena.Touch(game.Creeps[0]);
                Until(() => Scene("MainMenuScene"));
                Assert.Null(Data.SaveGame);
            }
            else
            {
                // Declining reports the 70 earnings to the server and drops the save.
                Until(() => account.IncompleteGameEarnings.Count > 0);
                Assert.Equal(70, account.IncompleteGameEarnings[0]);
                Assert.Null(Data.SaveGame);
            }
        }
    }

    [Fact]
    public void RetryDialogStaysUntilTheNetworkIsBack()
    {
        Application.internetReachability = NetworkReachability.NotReachable;
        Boot();
        Until(() => Dialog.IsShowing);
        Assert.Equal("No network access detected", Dialog.Message);
        Dialog.OkBtn.SimulateClick();
        // Two hundred frames after OK, with the network still down, the dialog is showing.
        Host.Frames(200);
        Assert.True(Dialog.IsShowing);
        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        // Once the network is back, boot finishes and the dialog closes.
        Until(() => _boot.StartGameBtn.gameObject.activeSelf);
        Assert.False(Dialog.IsShowing);
    }

    [Fact]
    public void BackKeyAsksToQuitOrHandsOverToTheStoresQuit()
    {
        // Over a dialog the back key does nothing.
        Application.internetReachability = NetworkReachability.NotReachable;
        Boot();
        Until(() => Dialog.IsShowing);
        BackKey();
        // The message is unchanged, so no quit dialog replaced the network one.
        Assert.Equal("No network access detected", Dialog.Message);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Until(() => _boot.StartGameBtn.gameObject.activeSelf);
        BackKey();
        Assert.Equal("Quit?", Dialog.Title);
        Dialog.CancelBtn.SimulateClick();
        Assert.False(Dialog.IsShowing);
        Assert.False(Host.QuitRequested);
        BackKey();
        Dialog.OkBtn.SimulateClick();
        // OK on the quit dialog asks the host to quit.
        Assert.True(Host.QuitRequested);
        Reset();
        China(CNPlatformTypes.Lenovo);
        BootToTheStartButton();
        // With Lenovo, Escape hands over to the store's quit exactly once, without the quit
        // dialog; no frame is stepped here because Until runs them.
        Host.PressKey(KeyCode.Escape);
        Until(() => Host.QuitRequested);
        Assert.False(Dialog.IsShowing);
        Assert.Single(StoreKit.CallsOf("doQuit"));
    }

    // The rules the sign-up and log-in buttons check first.

    const string CharacterSet = "Your username can contain only alphanumeric and the following special characters [-/./_].";
    const string World4To16 = "Your username should have 4 to 16 characters.";
    const string China2To16 = "Your username should have 2 to 16 characters.";

    /// <summary>
    /// In the World region Arabic allows only letters and digits, while English also allows - . and
    /// _. An empty name gets the character message in the World region but its own message in EU.
    /// The World region wants 4 to 16 characters and China 2 to 16, while EU accepts a single
    /// character but rejects a trailing space.
    /// </summary>
    [Theory]
    [InlineData(ReleaseRegion.World, Language.Arabic, "ab!cd", "Your username should contain only alphanumeric characters.")]
    [InlineData(ReleaseRegion.World, Language.English, "", CharacterSet)]
    [InlineData(ReleaseRegion.EU, Language.English, "", "Username cannot be empty.")]
    [InlineData(ReleaseRegion.World, Language.English, "abc", World4To16)]
    [InlineData(ReleaseRegion.World, Language.English, "abcdefghijklmnopq", World4To16)]
    [InlineData(ReleaseRegion.China, Language.ChineseSimplified, "王", China2To16)]
    [InlineData(ReleaseRegion.China, Language.ChineseSimplified, "王王王王王王王王王王王王王王王王王", China2To16)]
    [InlineData(ReleaseRegion.EU, Language.English, "abcd ", "Your username should not contain spaces at the end.")]
    [InlineData(ReleaseRegion.World, Language.English, "a.b-c_d", null)]
    [InlineData(ReleaseRegion.EU, Language.English, "x", null)]
    [InlineData(ReleaseRegion.China, Language.ChineseSimplified, "王王", null)]
    public void NameRulesPerRegionWithTheirMessages(ReleaseRegion region, Language language, string name, string message)
    {
        // These run without a boot: the panel is shown directly, and the region and language
        // choose the rule.
        GameGlobals.Region = region;
        Data.User.PreferredLanguage = language;
        var login = LoginPanel.Instance;
        login.AnimateIn();
        string defaultName = login.NameInput.Text;
        login.NameInput.Text = name;
        (region == ReleaseRegion.China ? login.PlatformLoginBtn : login.GuestLoginBtn).SimulateClick();
        // China checks through the platform button and the other regions through the guest button;
        // a rejected name puts the panel's default back, and an accepted one stays.
        if (message != null)
        {
            Assert.Equal("Invalid Username", Dialog.Title);
            Assert.Equal(message, Dialog.Message);
            Assert.Equal(defaultName, login.NameInput.Text);
        }
        else
        {
            Assert.False(Dialog.IsShowing);
            Assert.Equal(name, login.NameInput.Text);
        }
    }

    /// <summary>
    /// Passwords of 3 and 17 characters fail and 4 passes; an e-mail without an @, or one as short
    /// as abc@de, fails, and abc@def passes.
    /// </summary>
    [Theory]
    [InlineData("abc", null, "Invalid Password")]
    [InlineData("abcdefghijklmnopq", null, "Invalid Password")]
    [InlineData("pass", "a@b", "Invalid Email")]
    [InlineData("pass", "abcde", "Invalid Email")]
    [InlineData("pass", "abc@de", "Invalid Email")]
    [InlineData("pass", "abc@def", null)]
    public void PasswordAndEmailRulesOfBaishanRegister(string password, string email, string title)
    {
        China(CNPlatformTypes.baishan);
        var login = LoginPanel.Instance;
        login.AnimateIn();
        login.NameInput.Text = "player";
        login.PasswordInputField.Text = password;
        // The first press only shows the e-mail field, and the second submits.
        login.BSRegisterBtn.SimulateClick();
        // When no e-mail is given a valid one is used, so only the password is judged.
        login.EmailInputField.Text = email ?? "me@mail.cn";
        login.BSRegisterBtn.SimulateClick();
        if (title != null)
        {
            Assert.Equal(title, Dialog.Title);
            Assert.Equal(title == "Invalid Email" ? "Invalid email." : "Your password should have 4 to 16 characters.", Dialog.Message);
        }
        else
            Until(() => GameServer.Accounts.Values.Any(a => a.Email == email));
    }

    /// <summary>
    /// At boot a save is dropped for a BattleTower game, for no hit points left, or when it was
    /// already resumed once; no earnings are reported in any of these cases.
    /// </summary>
    [Theory]
    [InlineData(WorldTypeEnum.BattleTower, 10, 0)]
    [InlineData(WorldTypeEnum.Adventure, 0, 0)]
    [InlineData(WorldTypeEnum.Adventure, 10, 1)]
    public void SaveThatBreaksAResumeRuleIsDropped(WorldTypeEnum world, int hp, int resumeCount)
    {
        var account = Account("saver");
        Device(account);
        Data.SaveGame = new SaveGameData { Setup = new GameSetup { WorldType = world }, Team1CurHp = hp, ResumeCount = resumeCount };
        Data.SaveLocalData();
        Boot();
        Until(() => Scene("MainMenuScene"));
        Assert.Null(Data.SaveGame);
        Assert.Empty(account.IncompleteGameEarnings);
    }

    [Fact]
    public void LostMongoIdIsRecoveredFromPlayerPrefsExceptInTheEditor()
    {
        Device(Account("backup"));
        // The local MongoId is lost while the encrypted backup in PlayerPrefs stays.
        Data.User.MongoId = null;
        Data.SaveLocalData();
        PlayerPrefs.SetString("MongoId", SolvaraAES.Instance.Encrypt("id-backup"));
        PlayerPrefs.Save();
        // In the editor the backup is not read, and the boot goes to unit selection as it would
        // for a new player.
        Application.isEditor = true;
        Boot();
        Until(() => InitialUnitSelectionPanel.Instance.IsShowing);
        Assert.Null(Data.User.MongoId);
        // Reset sets isEditor back to false, so the next boot restores the id.
        Reset();
        Boot();
        Until(() => Scene("MainMenuScene"));
        Assert.Equal("id-backup", Data.User.MongoId);
    }

    [Fact]
    public void FailedSignUpShowsTheErrorAndRenewsOnlyTheDefaultName()
    {
        var login = LoginPanel.Instance;
        login.AnimateIn();
        string defaultName = login.NameInput.Text;
        // Both the panel's default name and "taken" are already in use on the server.
        Account(defaultName);
        Account("taken");
        login.GuestLoginBtn.SimulateClick();
        Until(() => Dialog.IsShowing);
        Assert.Equal("This username is already taken.", Dialog.Message);
        // After failing with the default name, the panel offers a new name starting with "user".
        Assert.StartsWith("user", login.NameInput.Text);
        Assert.NotEqual(defaultName, login.NameInput.Text);
        Dialog.OkBtn.SimulateClick();
        login.NameInput.Text = "taken";
        login.GuestLoginBtn.SimulateClick();
        Until(() => Dialog.IsShowing);
        // A name the player typed is kept after the error, and the panel stays open.
        Assert.Equal("taken", login.NameInput.Text);
        Assert.True(login.IsShowing);
    }
}
