/*
 * Once enabled, fetches world data at Start, then downloads each listed chapter image in turn and
 * keeps the bytes by file name. The two flags mark each stage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class WorldDataService : SolvaraService<WorldDataService>
{
    public bool IsWorldDataPulled;
    public bool IsChapterImagesLoaded;
    public Dictionary<string, byte[]> ChapterImages = new Dictionary<string, byte[]>();

    class WorldDataReply
    {
        public List<string> ChapterImages;
    }

    void Start()
    {
        WWWUtility.FetchFromServer("worldData.php", new Dictionary<string, string>(), json =>
        {
            var reply = JsonConvert.DeserializeObject<WorldDataReply>(json);
            IsWorldDataPulled = true;
            StartCoroutine(LoadChapterImages(reply.ChapterImages));
        });
    }

    IEnumerator LoadChapterImages(List<string> images)
    {
        foreach (string image in images)
        {
            WWW www = null;
            // Unity runs the nested enumerator to its end, so www holds the last, error-free
            // request.
            yield return WWWUtility.GetFromServer(image, request => www = request);
            ChapterImages[image] = www.bytes;
        }
        IsChapterImagesLoaded = true;
    }
}
