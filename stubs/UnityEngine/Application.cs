// Stand-in for UnityEngine.Application, Time, Input, Caching and their enums (simulated time, host-fed input).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public sealed class Application
    {
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-persistent");
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool isEditor { get; set; }
        public static int targetFrameRate { get; set; }
        public static string loadedLevelName { get; set; } = "";
        public static string OpenedURL { get; internal set; }

        /// <summary>
        /// Unlike Unity, which closes the player, this only sets QuitRequested and sends
        /// OnApplicationQuit at once; the run goes on.
        /// </summary>
        public static void Quit() { Host.QuitRequested = true; Host.Broadcast("OnApplicationQuit", null); }

        public static void OpenURL(string url) { OpenedURL = url; }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            AsyncOperation op = new AsyncOperation(levelName);
            Host.pendingLevel = op;
            return op;
        }
    }

    public sealed class Caching
    {
        /// <summary>
        /// Clears nothing and returns true, unlike Unity, which empties the cache.
        /// </summary>
        public static bool CleanCache() { return true; }
    }

    public class Time
    {
        internal static double timeD, realD;
        internal static int frameCount;

        public static float time { get { return (float)timeD; } }
        /// <summary>
        /// This follows simulated time, not the wall clock as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)realD; } }
        public static float deltaTime { get; set; }
        public static float fixedDeltaTime { get; set; }

        static Time() { Reset(); }

        internal static void Reset()
        {
            timeD = realD = 0;
            deltaTime = fixedDeltaTime = 0.02f;
            frameCount = 0;
        }

        internal static void Advance()
        {
            timeD += deltaTime;
            realD += deltaTime;
            frameCount++;
        }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public sealed class Input
    {
        internal static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pending);
            pending.Clear();
        }

        internal static void Reset()
        {
            pending.Clear();
            down.Clear();
        }
    }
}
