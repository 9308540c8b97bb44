// Stand-in for UnityEngine.MonoBehaviour and its coroutines (YieldInstruction, Coroutine, WaitForSeconds, AsyncOperation).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only StopAllCoroutines is offered here; Unity also has StopCoroutine for a single routine.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (go == null || !go.activeInHierarchy || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + (go == null ? "" : go.name) + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopAllCoroutines() { foreach (Coroutine co in coroutines.ToArray()) co.Stop(); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// This has no progress value, unlike Unity's AsyncOperation, which reports one.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal string levelName;
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; }

        internal AsyncOperation(string levelName) { this.levelName = levelName; allowSceneActivation = true; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object waitFor;
        int waitFrame;
        double waitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            stack.Clear();
            owner.coroutines.Remove(this);
        }

        bool Waiting()
        {
            if (Time.frameCount < waitFrame) return true;
            if (Time.timeD < waitUntil - 1e-6) return true;
            if (waitFor is Coroutine) return !((Coroutine)waitFor).done;
            if (waitFor is AsyncOperation) return !((AsyncOperation)waitFor).isDone;
            if (waitFor is WWW) return !((WWW)waitFor).isDone;
            return false;
        }

        // Runs the routine until it yields something that is not done yet.
        internal void Step()
        {
            while (!done && !Waiting())
            {
                waitFor = null;
                waitUntil = 0;
                waitFrame = 0;
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Host.LogException(e, owner.GetType().Name + " coroutine");
                    Stop();
                    return;
                }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) Stop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
                if (y is Coroutine || y is AsyncOperation || y is WWW) { waitFor = y; continue; }
                // Anything else waits at least for the next frame.
                waitFrame = Time.frameCount + (Host.inFrame ? 1 : 0);
                if (y is WaitForSeconds) waitUntil = Time.timeD + ((WaitForSeconds)y).seconds;
                return;
            }
        }
    }
}
