using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The demo game a new player plays before signing up: a small battle from a data file, after
/// which the boot scene goes on to unit selection and sign-up.
/// </summary>
public class CoreGameTutorialManager
{
    /// <summary>
    /// Set by the boot scene: CoreGameScene plays the demo game instead of CoreGameManager.Setup.
    /// </summary>
    public static bool RunDemoGame;

    public static string DemoGamePath = Path.Combine(AppContext.BaseDirectory, "Data", "DemoGame.json");

    public static GameSetup LoadDemoGameSetup()
    {
        return JsonConvert.DeserializeObject<GameSetup>(File.ReadAllText(DemoGamePath));
    }

    /// <summary>
    /// The demo is over: it is not shown again, and boot takes over.
    /// </summary>
    public static void EndDemoGame()
    {
        RunDemoGame = false;
        PersistentDataController.Instance.UserPref.WentThroughDemoGame = true;
        PersistentDataController.Instance.SaveLocalData();
        Application.LoadLevelAsync("PreLoadScene");
    }
}
