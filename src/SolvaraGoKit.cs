/*
 * Fades the alpha of every tk2dSprite and TextMeshPro under a root over a set time while keeping
 * their colours. The fade runs as a coroutine on a hidden host object made on first use, and that
 * object is not kept across scene loads.
 */
using System.Collections;
using UnityEngine;

public static class SolvaraGoKit
{
    class Tween : MonoBehaviour
    {
    }

    // Runs the tweens, so a tween does not depend on its target being active.
    static Tween _runner;

    public static void TweenTk2dTextMeshProInstancesAlphaRecursively(GameObject root, float duration, float from, float to)
    {
        // Unity's null test also treats a destroyed host as missing, so the host is rebuilt.
        if (!_runner)
            _runner = new GameObject("SolvaraGoKit").AddComponent<Tween>();
        _runner.StartCoroutine(TweenAlpha(root, duration, from, to));
    }

    static IEnumerator TweenAlpha(GameObject root, float duration, float from, float to)
    {
        for (float t = 0; ; t += Time.deltaTime)
        {
            float alpha = Mathf.Lerp(from, to, t / duration);
            foreach (var sprite in root.GetComponentsInChildren<tk2dSprite>())
                sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
            foreach (var text in root.GetComponentsInChildren<TMPro.TextMeshPro>())
                text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
            // The check comes after the write, and Lerp clamps past the end, so the last frame
            // sets alpha to exactly to.
            if (t >= duration)
                yield break;
            yield return null;
        }
    }
}
