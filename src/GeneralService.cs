/*
 * Offers the current Unix time in seconds, taken from the server once at start and then advanced
 * by the real time passed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;

// Before the server clock is loaded, the device clock answers.
public class GeneralService : SolvaraService<GeneralService>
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
            // Loaded as 1000 at 20.0 s and read at 25.7 s gives 1000 + (long)5.7 = 1005; the
            // fraction is cut off.
            return _serverTime + (long)(Time.realtimeSinceStartup - _loadedAt);
        }
    }

    void Start()
    {
        WWWUtility.FetchFromServer("serverTime.php", new Dictionary<string, string>(), json =>
        {
            _serverTime = JObject.Parse(json)["Time"].Value<long>();
            _loadedAt = Time.realtimeSinceStartup;
            IsServerClockLoaded = true;
        });
    }
}
