/*
 * PostToServer encrypts the JSON of its data with a fresh IV and posts it with the build number.
 * It repeats the request every RetryDelay seconds until the server answers, then gives the caller
 * either the error text or the decrypted JSON. FetchFromServer narrows that to logging errors.
 * GetFromServer is an enumerator the caller runs itself, repeating a plain request until it
 * succeeds.
 */
using System;
using System.Collections;
using UnityEngine;
using Newtonsoft.Json;

// Calls run on their own behaviour, so they outlive the caller and scene loads.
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
            // Unity's null test is also true for a destroyed host, which is then rebuilt.
            if (_runner == null)
            {
                _runner = new GameObject("WWWUtility", typeof(Runner)).GetComponent<Runner>();
                UnityEngine.Object.DontDestroyOnLoad(_runner.gameObject);
            }
            return _runner;
        }
    }

    public static void RepeatIfUnsucessfulJob(string url, WWWForm form, Func<WWW, bool> onResponse)
    {
        CoroutineHost.StartCoroutine(RepeatIfUnsucessful(url, form, onResponse));
    }

    static IEnumerator RepeatIfUnsucessful(string url, WWWForm form, Func<WWW, bool> onResponse)
    {
        // Each attempt sends a new request with the same form, and there is no attempt limit.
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

    // Posts build, iv and data = SolvaraAES(json, iv); a reply starting "error:" is the error, else the decrypted json.
    public static void PostToServer(string phpFile, object data, Action<string, string> callback)
    {
        var form = new WWWForm();
        form.AddField("build", GameGlobals.Build.ToString());
        // The reply handler captures the IV and decrypts with the same one.
        string iv = SolvaraAES.Instance.GenerateEncryptionVectorString();
        form.AddField("iv", iv);
        form.AddField("data", SolvaraAES.Instance.Encrypt(JsonConvert.SerializeObject(data), iv));

        RepeatIfUnsucessfulJob(GameGlobals.WebServerAddr + "/" + phpFile, form, www =>
        {
            if (www.error != null)
            {
                Debug.LogError("WWW call to [" + www.url + "] resulted in error [" + www.error + "]!");
                // Returning false triggers the retry after RetryDelay.
                return false;
            }
            // An 'error:' reply is passed on raw, prefix included, and is not retried.
            if (www.text.StartsWith("error:"))
                callback(www.text, null);
            else
                callback(null, SolvaraAES.Instance.Decrypt(www.text, iv));
            return true;
        });
    }

    // For the calls whose failure is only logged.
    public static void FetchFromServer(string phpFile, object data, Action<string> onJson)
    {
        PostToServer(phpFile, data, (error, json) =>
        {
            if (error != null)
                Debug.LogError(phpFile + ": " + error);
            else
                onJson(json);
        });
    }

    // Gets a server file, asking again until it arrives; onRequest sees each request.
    public static IEnumerator GetFromServer(string file, Action<WWW> onRequest)
    {
        WWW www;
        do
        {
            // Repeats at once, without RetryDelay, and stops with its caller's coroutine; the last
            // request handed to onRequest is the successful one.
            www = new WWW(GameGlobals.WebServerAddr + "/" + file);
            onRequest(www);
            while (!www.isDone)
                yield return null;
        } while (www.error != null);
    }
}
