using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// The worlds and their chapters, pulled from the server once enabled, then the chapter images.
/// </summary>
public class WorldDataService : SolvaraMonoSingleton<WorldDataService>
{
    public bool IsWorldDataPulled;
    public bool IsChapterImagesLoaded;
    public List<WorldData> Worlds = new List<WorldData>();
    public Dictionary<string, byte[]> ChapterImages = new Dictionary<string, byte[]>();

    class WorldDataReply
    {
        public List<WorldData> Worlds;
        public List<string> ChapterImages;
    }

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
        enabled = false;
    }

    void Start()
    {
        WWWUtility.PostToServer("worldData.php", new Dictionary<string, string>(), (error, json) =>
        {
            if (error != null)
            {
                Debug.LogError("worldData.php: " + error);
                return;
            }
            var reply = JsonConvert.DeserializeObject<WorldDataReply>(json);
            Worlds = reply.Worlds;
            IsWorldDataPulled = true;
            StartCoroutine(LoadChapterImages(reply.ChapterImages));
        });
    }

    IEnumerator LoadChapterImages(List<string> images)
    {
        foreach (string image in images)
        {
            WWW www;
            do
            {
                www = new WWW(GameGlobals.WebServerAddr + "/" + image);
                while (!www.isDone)
                    yield return null;
            } while (www.error != null);
            ChapterImages[image] = www.bytes;
        }
        IsChapterImagesLoaded = true;
    }
}
