/*
 * Keeps the user, preferences, language pack and save game in one JSON file under the persistent
 * data path. Awake loads it once, and every save rewrites the whole file from the current fields.
 */
using System.IO;
using UnityEngine;
using Newtonsoft.Json;

public class PersistentDataController : SolvaraMonoSingleton<PersistentDataController>
{
    const string FILE_NAME = "PersistentData.json";

    public bool IsInitialised;

    public UserData User = new UserData();
    public UserPrefData UserPref = new UserPrefData();
    public TranslationData LanguagePack = new TranslationData();
    public SaveGameData SaveGame;

    class LocalData
    {
        public UserData User;
        public UserPrefData UserPref;
        public TranslationData LanguagePack;
        public SaveGameData SaveGame;
    }

    static string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
    }

    protected override void Awake()
    {
        base.Awake();
        // Kept across scene loads so the loaded data stays in memory.
        DontDestroyOnLoad(gameObject);
        LoadLocalData();
    }

    void LoadLocalData()
    {
        // With no file the defaults stay, and IsInitialised is set either way.
        if (File.Exists(FilePath))
        {
            var data = JsonConvert.DeserializeObject<LocalData>(File.ReadAllText(FilePath));
            // Parts missing from the file keep their defaults, but SaveGame takes the file's value
            // and so is null when absent.
            if (data.User != null) User = data.User;
            if (data.UserPref != null) UserPref = data.UserPref;
            if (data.LanguagePack != null) LanguagePack = data.LanguagePack;
            SaveGame = data.SaveGame;
        }
        IsInitialised = true;
    }

    public void SaveLocalData()
    {
        // Does nothing when the directory exists.
        Directory.CreateDirectory(Application.persistentDataPath);
        var data = new LocalData { User = User, UserPref = UserPref, LanguagePack = LanguagePack, SaveGame = SaveGame };
        File.WriteAllText(FilePath, JsonConvert.SerializeObject(data, Formatting.Indented));
    }

    // The data is written when the game goes to the background or closes, so that what was set
    // since the last save (the push token) outlives the run.
    void OnApplicationPause(bool paused)
    {
        if (paused)
            SaveLocalData();
    }

    void OnApplicationQuit()
    {
        SaveLocalData();
    }

    /// <summary>
    /// Preferences and the language pack survive; only the user and the save game are reset.
    /// </summary>
    public void ClearUserData()
    {
        User = new UserData();
        SaveGame = null;
        SaveLocalData();
    }
}

public class UserPrefData
{
    /// <summary>
    /// Notifications start on; every other preference starts false or null.
    /// </summary>
    public bool NotificationOn = true;
    public string DeviceToken;
    public bool WentThroughDemoGame;
    public bool FirstLoad;
    public bool FirstUnitSelection;
    public bool FirstUsernameSelection;
}
