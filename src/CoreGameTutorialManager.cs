using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

// The demo game a new player plays before signing up, from a data file.
public class CoreGameTutorialManager
{
    // Set by the boot scene: CoreGameScene plays the demo instead of CoreGameManager.Setup.
    public static bool RunDemoGame;

    public static string DemoGamePath = Path.Combine(AppContext.BaseDirectory, "Data", "DemoGame.json");

    public static GameSetup LoadDemoGameSetup()
    {
        return JsonConvert.DeserializeObject<GameSetup>(File.ReadAllText(DemoGamePath));
    }

    public static void EndDemoGame()
    {
        RunDemoGame = false;
        PersistentDataController.Instance.UserPref.WentThroughDemoGame = true;
        PersistentDataController.Instance.SaveLocalData();
        Application.LoadLevelAsync("PreLoadScene");
    }
}
