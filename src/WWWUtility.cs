using System;
using System.Collections;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Server calls that run on their own behaviour, so they outlive the caller and scene loads.
/// </summary>
public static class WWWUtility
{
    public static float RetryDelay = 1f;

    class Runner : MonoBehaviour
    {
    }

    static Runner _runner;

    static Runner CoroutineHost
    {
        get
        {
            if (_runner == null)
            {
                _runner = new GameObject("WWWUtility", typeof(Runner)).GetComponent<Runner>();
                UnityEngine.Object.DontDestroyOnLoad(_runner.gameObject);
            }
            return _runner;
        }
    }

    /// <summary>
    /// Posts the form; the callback returns true when done and false to post again after RetryDelay.
    /// </summary>
    public static void RepeatIfUnsucessfulJob(string url, WWWForm form, Func<WWW, bool> onResponse)
    {
        CoroutineHost.StartCoroutine(RepeatIfUnsucessful(url, form, onResponse));
    }

    static IEnumerator RepeatIfUnsucessful(string url, WWWForm form, Func<WWW, bool> onResponse)
    {
        while (true)
        {
            var www = new WWW(url, form);
            while (!www.isDone)
                yield return null;
            if (onResponse(www))
                yield break;
            yield return new WaitForSeconds(RetryDelay);
        }
    }

    /// <summary>
    /// The game server protocol: posts build, iv and data = SolvaraAES(json of data, iv) to
    /// GameGlobals.WebServerAddr + "/" + phpFile. A transport error posts again. The callback gets
    /// (error, null) for a reply starting "error:", else (null, decrypted json).
    /// </summary>
    public static void PostToServer(string phpFile, object data, Action<string, string> callback)
    {
        var form = new WWWForm();
        form.AddField("build", GameGlobals.Build.ToString());
        string iv = SolvaraAES.Instance.GenerateEncryptionVectorString();
        form.AddField("iv", iv);
        form.AddField("data", SolvaraAES.Instance.Encrypt(JsonConvert.SerializeObject(data), iv));

        RepeatIfUnsucessfulJob(GameGlobals.WebServerAddr + "/" + phpFile, form, www =>
        {
            if (www.error != null)
            {
                Debug.LogError("WWW call to [" + www.url + "] resulted in error [" + www.error + "]!");
                return false;
            }
            if (www.text.StartsWith("error:"))
                callback(www.text, null);
            else
                callback(null, SolvaraAES.Instance.Decrypt(www.text, iv));
            return true;
        });
    }
}
