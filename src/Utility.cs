/*
 * Small shared helpers for rounding, fixed-step waiting and Unix time conversion.
 */
using System;
using System.Collections;
using UnityEngine;

public static class Utility
{
    public static int FloatToInt(float value)
    {
        // Mathf.RoundToInt sends halves to the even integer: 2.5 gives 2, and 3.5 gives 4.
        return Mathf.RoundToInt(value);
    }

    // Meant to be stepped as a fixed-update enumerator.
    public static IEnumerator WaitForSecondsCallBackCoroutine(float seconds, Action callback)
    {
        float elapsed = 0;
        // Zero or negative seconds call back at once, without a step.
        while (elapsed < seconds)
        {
            elapsed += Time.fixedDeltaTime;
            yield return null;
        }
        callback();
    }

    public static DateTime UnixTimestampToDateTime(long timestamp)
    {
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(timestamp);
    }
}
