// Stand-in for the Unity player loop: the registry of live objects, frames, scene changes and the host's controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> Scene = new List<GameObject>();
        internal static readonly List<Object> Assets = new List<Object>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static AsyncOperation pendingLevel;
        internal static bool inFrame;

        /// <summary>How deep blank placeholders go: 1 fills a new component's fields, not the placeholders' own.</summary>
        public static int PlaceholderDepth = 1;

        public static bool QuitRequested { get; set; }

        /// <summary>Raised after a scene change (the scene's name), so the host builds that scene.</summary>
        public static event Action<string> SceneLoaded;

        public static void Reset()
        {
            foreach (GameObject g in Scene.ToArray()) if (g.transform.parent == null) DestroyNow(g);
            foreach (Object o in Assets.ToArray()) DestroyNow(o);
            Scene.Clear();
            Assets.Clear();
            toDestroy.Clear();
            pendingLevel = null;
            Time.Reset();
            Input.Reset();
            Application.loadedLevelName = "";
            Application.OpenedURL = null;
            QuitRequested = false;
            PlayerPrefs.ClearCache();
            Debug.Logged.Clear();
        }

        public static void PressKey(KeyCode key) { Input.pending.Add(key); }

        /// <summary>The host ends a run: the app goes to the background, unless it has quit.</summary>
        public static void EndRun() { if (!QuitRequested) Broadcast("OnApplicationPause", true); }

        // A message to every live behaviour that defines it, as Unity sends OnApplicationPause and OnApplicationQuit.
        internal static void Broadcast(string methodName, object value)
        {
            foreach (MonoBehaviour mb in Live())
            {
                MethodInfo m = FindMethod(mb.GetType(), methodName, value);
                if (m != null) Invoke(mb, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
            }
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

        public static bool RunUntil(Func<bool> cond, int maxFrames = 20000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (cond()) return true;
                Frame();
            }
            return cond();
        }

        public static void Frame()
        {
            Input.BeginFrame();
            inFrame = true;
            WWW.Settle();
            // Unlike Unity, which loads a level over several frames in the background, the pending
            // level replaces the scene in one step at the start of the next frame, and isDone
            // turns true at once.
            if (pendingLevel != null && pendingLevel.allowSceneActivation) ChangeScene();

            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in Live())
                {
                    if (mb.started || !mb.enabled) continue;
                    mb.started = true;
                    any = true;
                    object r = Call(mb, "Start");
                    if (r is IEnumerator) mb.StartCoroutine((IEnumerator)r);
                }
                if (!any) break;
            }
            // FixedUpdate runs exactly once per frame here, whereas Unity runs it zero or more
            // times per frame to keep pace with fixedDeltaTime; no LateUpdate pass follows Update.
            foreach (MonoBehaviour mb in Live()) if (mb.started && mb.enabled && !mb.destroyed) Call(mb, "FixedUpdate");
            foreach (MonoBehaviour mb in Live()) if (mb.started && mb.enabled && !mb.destroyed) Call(mb, "Update");
            foreach (MonoBehaviour mb in Live())
                foreach (Coroutine co in mb.coroutines.ToArray()) if (mb.go.activeInHierarchy) co.Step();

            foreach (Object o in toDestroy.ToArray()) { toDestroy.Remove(o); DestroyNow(o); }

            // Time moves by the fixed deltaTime per frame, whatever the wall clock says, unlike
            // Unity's measured frame time.
            Time.Advance();
            inFrame = false;
        }

        // Behaviours of active scene objects, in creation order (a snapshot).
        static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject g in Scene.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour && !c.destroyed && c.awoken) list.Add((MonoBehaviour)c);
            }
            return list;
        }

        static void ChangeScene()
        {
            AsyncOperation op = pendingLevel;
            pendingLevel = null;
            foreach (GameObject g in Scene.ToArray())
                if (!g.destroyed && g.transform.parent == null && !g.keepOnLoad) DestroyNow(g);
            Application.loadedLevelName = op.levelName;
            op.isDone = true;
            // No scene data is loaded here: apart from objects kept on load, the new scene stays
            // empty until a SceneLoaded handler builds it.
            if (SceneLoaded != null) SceneLoaded(op.levelName);
        }

        internal static void QueueDestroy(Object o) { toDestroy.Add(o); }

        internal static void DestroyNow(Object o)
        {
            if (o == null || o.destroyed) return;
            GameObject g = o as GameObject;
            Component c = o as Component;
            if (g != null)
            {
                foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.go);
                bool active = g.activeInHierarchy && !g.isAsset;
                foreach (Component gc in g.components.ToArray()) DestroyComponent(gc, active);
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                g.destroyed = true;
                Scene.Remove(g);
                Assets.Remove(g);
            }
            else if (c != null && !(c is Transform))
            {
                DestroyComponent(c, c.go.activeInHierarchy && !c.go.isAsset);
                c.go.components.Remove(c);
            }
            else if (!(c is Transform))
            {
                Call(o, "OnDisable");
                Call(o, "OnDestroy");
                o.destroyed = true;
                Assets.Remove(o);
            }
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) mb.StopAllCoroutines();
            if (active && c.awoken && (!(c is Behaviour) || ((Behaviour)c).enabled)) Call(c, "OnDisable");
            if (c.awoken) Call(c, "OnDestroy");
            c.destroyed = true;
        }

        // Awake and OnEnable of a component whose object is active.
        internal static void Wake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            Call(c, "Awake");
            if (!c.destroyed && c is Behaviour && ((Behaviour)c).enabled && c.go.activeInHierarchy) Call(c, "OnEnable");
        }

        // g's activeInHierarchy changed: wake, enable or disable its subtree.
        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (c.destroyed) continue;
                if (nowActive && !c.awoken) { Wake(c); continue; }
                if (!c.awoken || (c is Behaviour && !((Behaviour)c).enabled)) continue;
                if (!nowActive && c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
                Call(c, nowActive ? "OnEnable" : "OnDisable");
            }
            foreach (Transform child in g.transform.children.ToArray())
                if (child.go.activeSelf) ActiveChanged(child.go, nowActive);
        }

        // Calls a message method (private too) with no arguments; an exception is logged, as Unity does.
        internal static object Call(object target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name, null);
            if (m == null || m.GetParameters().Length != 0) return null;
            return Invoke(target, m, null);
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e, target.GetType().Name + "." + m.Name);
                return null;
            }
        }

        internal static void LogException(Exception e, string where)
        {
            Debug.LogError("Exception in " + where + ": " + e.GetType().Name + ": " + e.Message);
            Console.Error.WriteLine(e);
        }

        // A method by name with no parameter or one parameter that takes arg, searched up the class chain.
        internal static MethodInfo FindMethod(Type type, string name, object arg)
        {
            string key = type.AssemblyQualifiedName + ":" + name + ":" + (arg == null ? "" : arg.GetType().FullName);
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] p = m.GetParameters();
                    if (p.Length == 0 && (found == null)) found = m;
                    if (p.Length == 1 && (arg == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(arg))) { found = m; break; }
                }
            methods[key] = found;
            return found;
        }
    }
}
