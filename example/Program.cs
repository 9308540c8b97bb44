// The host's part: does what Unity does for the game and prints what the player would see.
//
//   dotnet run --project example -- boot [options]      boots PreLoadScene
//   dotnet run --project example -- battle <file>       a battle from a file (BattleHost)
//
// boot options: --data DIR (persistentDataPath, default <temp>/game-device), --server FILE (the game server's
// accounts, default DIR.server.json), --region World|US|EU|MiddleEast|China (US also prints the push token), --platform None|Baidu|...
// (GameGlobals.CNPlatform), --connection Live|Beta|Local, --facebook ID|none (the device's Facebook
// account), --editor true, --net off.
// Player input, one action a line on standard input:
//   tap <Field>            taps the button in that field of the dialog, a shown panel or the scene manager
//   type <Field> <text>    types text into that input field (quotes keep spaces: type NameInput "bob ")
//   back                   the back key
//   net off | net on       the device loses or regains the network
//   frames N               lets N frames pass
// In CoreGameScene (the demo or a resumed battle) the lines are the battle's moves: see BattleHost.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    static PreLoadSceneManager _boot;
    static readonly Dictionary<string, string> _shown = new Dictionary<string, string>();
    static int _quietFrames;
    static bool _stop;
    static bool _battleBuilt;

    public static int Main(string[] args)
    {
        if (args.Length > 1 && args[0] == "battle")
            return BattleHost.Run(args.Skip(1).ToArray());
        if (args.Length == 0 || args[0] != "boot")
        {
            Console.WriteLine("usage: boot [options] | battle <file> (see the top of example/Program.cs)");
            return 1;
        }

        var options = new Dictionary<string, string>();
        for (int i = 1; i + 1 < args.Length; i += 2)
            options[args[i].TrimStart('-')] = args[i + 1];
        string data = Path.GetFullPath(Option(options, "data", Path.Combine(Path.GetTempPath(), "game-device")));

        Host.Reset();
        StoreKit.Install();
        Application.persistentDataPath = data;
        Application.isEditor = Option(options, "editor", "false") == "true";
        Network(Option(options, "net", "on"));
        GameGlobals.Region = Enum.Parse<ReleaseRegion>(Option(options, "region", "World"));
        GameGlobals.CNPlatform = Enum.Parse<CNPlatformTypes>(Option(options, "platform", "None"));
        GameGlobals.ConnectionType = Enum.Parse<ConnectionType>(Option(options, "connection", "Live"));
        string facebook = Option(options, "facebook", SolvaraFacebook.DeviceUserId);
        SolvaraFacebook.DeviceUserId = facebook == "none" ? null : facebook;

        GameServer.AccountsFile = Path.GetFullPath(Option(options, "server", data + ".server.json"));
        GameServer.Start(GameServer.FreePort());
        GameGlobals.WebServerAddr = GameServer.Address;

        Host.SceneLoaded += BuildScene;
        BuildScene("PreLoadScene");

        RunUntilQuiet();
        string line;
        while (!_stop && (line = NextLine()) != null)
        {
            if (Application.loadedLevelName == "CoreGameScene" && !line.StartsWith("net "))
                BattleHost.Act(line);
            else
                Act(line);
            RunUntilQuiet();
        }
        if (GameGlobals.Region == ReleaseRegion.US && Application.loadedLevelName == "MainMenuScene")
        {
            // Push registration ends after the boot: the token the device and the server keep.
            for (int i = 0; i < 3000 && PersistentDataController.Instance.UserPref.DeviceToken == null; i++)
                Step();
            ServerAccount account;
            GameServer.Accounts.TryGetValue(PersistentDataController.Instance.User.MongoId, out account);
            Console.WriteLine("[push] device token " + PersistentDataController.Instance.UserPref.DeviceToken + ", on the server " + (account != null ? account.DeviceToken : null));
        }
        Host.EndRun();
        GameServer.Stop();
        return 0;
    }

    // The next action from standard input (blank lines and # comments skipped), echoed; null at the end.
    internal static string NextLine()
    {
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length > 0 && !line.StartsWith("#"))
            {
                Console.WriteLine("> " + line);
                return line;
            }
        }
        return null;
    }

    static string Option(Dictionary<string, string> options, string name, string fallback)
    {
        string value;
        return options.TryGetValue(name, out value) ? value : fallback;
    }

    static void Network(string state)
    {
        Application.internetReachability = state == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    static void BuildScene(string scene)
    {
        Console.WriteLine("[scene] " + scene);
        _boot = null;
        if (scene == "PreLoadScene")
        {
            // The scene file's wiring: the restore buttons sit in their group, the sign-up buttons
            // and fields in their nodes, and the sign-up panel starts hidden.
            var login = LoginPanel.Instance;
            Parent(login.LoginMethodNode, login.PlatformLoginBtn, login.PlatformLoginSprite, login.PlatformLoginText, login.FacebookLoginBtn, login.GuestLoginBtn, login.BindYourAcountText, login.NoSocialBindingText);
            Parent(login.RegisterMethodNode, login.PasswordInputField, login.EmailInputField, login.BSRegisterBtn, login.BSLoginBtn, login.BSResetPasswordBtn, login.BSForgetPasswordBtn);
            login.gameObject.SetActive(false);
            _boot = new GameObject("PreLoadSceneManager").AddComponent<PreLoadSceneManager>();
            Parent(_boot.RestoreGroupGO, _boot.FBRestoreBtn, _boot.GoPlayRestoreBtn, _boot.PlatformRestoreBtnSprite);
        }
        else if (scene == "CoreGameScene")
        {
            BattleHost.BuildScene();
            _battleBuilt = true;
        }
        else if (scene == "MainMenuScene")
            _stop = true;
    }

    static void Parent(GameObject node, params Component[] children)
    {
        foreach (var child in children)
            child.transform.parent = node.transform;
    }

    static void Act(string line)
    {
        string[] words = line.Split(new[] { ' ' }, 3);
        switch (words[0])
        {
            case "tap":
                var item = Find<tk2dUIItem>(words[1]);
                if (item != null)
                    item.SimulateClick();
                break;
            case "type":
                var input = Find<TMPro.TextMeshProTextInput>(words[1]);
                if (input != null)
                    input.Text = words.Length > 2 ? words[2].Trim('"') : string.Empty;
                break;
            case "back":
                Host.PressKey(KeyCode.Escape);
                break;
            case "net":
                Network(words[1]);
                break;
            case "frames":
                for (int i = int.Parse(words[1]); i > 0 && !_stop; i--)
                    Step();
                break;
            default:
                Console.WriteLine("  (unknown action)");
                break;
        }
    }

    static IEnumerable<SolvaraPanel> ShownPanels()
    {
        foreach (Type type in typeof(SolvaraPanel).Assembly.GetTypes())
        {
            if (type.IsAbstract || !typeof(SolvaraPanel).IsAssignableFrom(type))
                continue;
            Type singleton = type;
            while (!singleton.IsGenericType || singleton.GetGenericTypeDefinition() != typeof(SolvaraMonoSingletonPanel<>))
                singleton = singleton.BaseType;
            var panel = singleton.GetProperty("Reference").GetValue(null) as SolvaraPanel;
            if (panel != null && panel.IsShowing)
                yield return panel;
        }
    }

    static IEnumerable<FieldInfo> Fields(Component screen)
    {
        return screen.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
    }

    // Looks on what the player can touch, topmost first: the dialog, the shown panels, the scene manager.
    static T Find<T>(string field) where T : Component
    {
        var screens = new List<Component>(ShownPanels().OrderBy(p => p is DialogPanel ? 0 : 1));
        if (_boot != null)
            screens.Add(_boot);
        foreach (var screen in screens)
            foreach (var f in Fields(screen))
                if (f.Name == field && f.GetValue(screen) is T && ((T)f.GetValue(screen)).gameObject.activeInHierarchy)
                    return (T)f.GetValue(screen);
        Console.WriteLine("  (no " + field + " on screen)");
        return null;
    }

    // The visible buttons and inputs of a screen, as the player sees them.
    static string Describe(Component screen)
    {
        var dialog = screen as DialogPanel;
        var parts = new List<string>();
        foreach (var f in Fields(screen))
        {
            var value = f.GetValue(screen) as Component;
            if (value == null || !value.gameObject.activeInHierarchy || (f.Name == "_backBtn" && screen != NonStackablePanelCurrentDisplay.CurrentDisplayedPanel))
                continue;
            if (value is tk2dUIItem)
                parts.Add("[" + f.Name + (dialog != null ? ": " + (f.Name == "OkBtn" ? dialog.OkText : dialog.CancelText) : "") + "]");
            else if (value is TMPro.TextMeshProTextInput)
                parts.Add(f.Name + "='" + ((TMPro.TextMeshProTextInput)value).Text + "'");
        }
        if (dialog != null)
            return dialog.Title + ": " + dialog.Message + "  " + string.Join(" ", parts);
        return string.Join(" ", parts);
    }

    static void Show(string key, string text)
    {
        string old;
        if (_shown.TryGetValue(key, out old) && old == text)
            return;
        _shown[key] = text;
        _quietFrames = 0;
        if (text != null)
            Console.WriteLine("[" + key + "] " + text);
        else if (old != null)
            Console.WriteLine("[" + key + "] closed");
    }

    static void Print()
    {
        var shown = new HashSet<string>();
        foreach (var panel in ShownPanels())
        {
            string key = panel is DialogPanel ? "dialog" : panel.GetType().Name;
            shown.Add(key);
            string text = Describe(panel);
            Show(key, text.Length > 0 ? text : "shown");
        }
        foreach (var key in _shown.Keys.ToList())
            if (key != "loading" && key != "screen" && !shown.Contains(key))
                Show(key, null);

        if (_boot != null)
        {
            string loading = _boot.LoadingText.gameObject.activeInHierarchy ? _boot.LoadingText.text.TrimEnd('.') : "";
            if (loading.Length > 0)
                Show("loading", loading);
            string buttons = Describe(_boot);
            Show("screen", buttons.Length > 0 ? buttons : null);
        }
    }

    // Runs frames until nothing new has been shown for a while.
    static void RunUntilQuiet()
    {
        _quietFrames = 0;
        for (int i = 0; i < 20000 && _quietFrames < 300 && !_stop; i++)
            Step();
    }

    static void Step()
    {
        Host.Frame();
        _quietFrames++;
        if (_battleBuilt)
            BattleHost.Act("");
        _battleBuilt = false;
        Print();
        if (Host.QuitRequested)
        {
            Console.WriteLine("[quit] the game closed itself");
            _stop = true;
        }
    }
}
