// Stands in for the Android main looper that delivers the Java plug-ins' callbacks to Unity: an
// action queued now runs on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LaterFrame : MonoBehaviour
{
    static LaterFrame _runner;
    static List<KeyValuePair<float, Action>> _queue = new List<KeyValuePair<float, Action>>();

    public static void Run(Action action)
    {
        if (_runner == null)
        {
            // A new runner means the world was reset: what the old one held is dropped.
            _queue.Clear();
            _runner = new GameObject("LaterFrame", typeof(LaterFrame)).GetComponent<LaterFrame>();
            DontDestroyOnLoad(_runner.gameObject);
        }
        _queue.Add(new KeyValuePair<float, Action>(Time.time, action));
    }

    public static void Clear()
    {
        _queue.Clear();
    }

    void Update()
    {
        var due = _queue.FindAll(item => item.Key < Time.time);
        _queue.RemoveAll(item => item.Key < Time.time);
        foreach (var item in due)
            item.Value();
    }
}
