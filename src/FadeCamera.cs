/*
 * Waits a given time on one shared object, made on first use, then calls back.
 */
using System;
using System.Collections;
using UnityEngine;

public class FadeCamera : SolvaraMonoBehaviour
{
    static FadeCamera _instance;

    public static void FadeOut(float duration, Action onComplete)
    {
        // Unity's null check also catches a destroyed instance, which is then rebuilt.
        if (!_instance)
            _instance = new GameObject("FadeCamera", typeof(FadeCamera)).GetComponent<FadeCamera>();
        _instance.StartCoroutine(_instance.Fade(duration, onComplete));
    }

    IEnumerator Fade(float duration, Action onComplete)
    {
        // A duration of zero or less calls onComplete at once, inside FadeOut; onComplete must not
        // be null.
        for (float t = 0; t < duration; t += Time.deltaTime)
            yield return null;
        onComplete();
    }
}
