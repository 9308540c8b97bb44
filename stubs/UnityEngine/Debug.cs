// Stand-in for UnityEngine.Debug: one line to stdout per message, kept in Debug.Logged.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Debug
    {
        public static readonly List<string> Logged = new List<string>();

        public static bool isDebugBuild { get; set; }

        static void Write(string line)
        {
            lock (Logged) Logged.Add(line);
            Console.WriteLine(line);
        }

        public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// A text prefix marks the level here; Unity keeps a log type for each message instead.
        /// </summary>
        public static void LogWarning(object message) { Write("Warning: " + message); }
        public static void LogError(object message) { Write("Error: " + message); }
    }
}
