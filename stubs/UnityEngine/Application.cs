// Stand-in for UnityEngine.Application, Time, Input, Caching and their enums (simulated time, host-fed input).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }


    public sealed class Application
    {
        public static string persistentDataPath { get; set; }
        public static NetworkReachability internetReachability { get; set; }
        public static bool isEditor { get; set; }
        public static int targetFrameRate { get; set; }
        public static string loadedLevelName { get; set; }

        /// <summary>The last url given to OpenURL.</summary>
        public static string OpenedURL { get; internal set; }

        static Application()
        {
            persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-persistent");
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            loadedLevelName = "";
        }

        public static void Quit() { Host.QuitRequested = true; }

        public static void OpenURL(string url) { OpenedURL = url; }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            AsyncOperation op = new AsyncOperation(levelName);
            Host.LoadLevel(op);
            return op;
        }

        public static void LoadLevel(string levelName) { Host.LoadLevel(new AsyncOperation(levelName)); }
    }

    public sealed class Caching
    {
        public static bool CleanCache() { return true; }
    }

    public class Time
    {
        internal static double timeD, realD;

        public static float time { get { return (float)timeD; } set { timeD = value; } }
        public static float realtimeSinceStartup { get { return (float)realD; } set { realD = value; } }
        public static float deltaTime { get; set; }
        public static float fixedDeltaTime { get; set; }
        public static int frameCount { get; set; }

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

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319 }

    public sealed class Input
    {
        internal static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static readonly HashSet<int> pendingMouse = new HashSet<int>(), mouse = new HashSet<int>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKey(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetMouseButtonDown(int button) { return mouse.Contains(button); }
        public static bool GetMouseButton(int button) { return mouse.Contains(button); }

        internal static void BeginFrame()
        {
            down.Clear(); down.UnionWith(pending); pending.Clear();
            mouse.Clear(); mouse.UnionWith(pendingMouse); pendingMouse.Clear();
        }

        internal static void Reset()
        {
            pending.Clear(); down.Clear(); pendingMouse.Clear(); mouse.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
