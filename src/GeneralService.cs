using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;

/// <summary>
/// The server clock. Fetched from the server once enabled; TryGetServerTime runs it on with the
/// time since, or the device clock before it is loaded.
/// </summary>
public class GeneralService : SolvaraMonoSingleton<GeneralService>
{
    public bool IsServerClockLoaded;

    long _serverTime;
    float _loadedAt;

    public long TryGetServerTime
    {
        get
        {
            if (!IsServerClockLoaded)
                return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            return _serverTime + (long)(Time.realtimeSinceStartup - _loadedAt);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
        enabled = false;
    }

    void Start()
    {
        WWWUtility.PostToServer("serverTime.php", new Dictionary<string, string>(), (error, json) =>
        {
            if (error != null)
            {
                Debug.LogError("serverTime.php: " + error);
                return;
            }
            _serverTime = JObject.Parse(json)["Time"].Value<long>();
            _loadedAt = Time.realtimeSinceStartup;
            IsServerClockLoaded = true;
        });
    }
}
