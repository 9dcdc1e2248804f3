// Stand-in for the Unity engine's Debug, Application and PlayerPrefs: the console, recorded URLs, prefs in memory.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    /// <summary>Writes to the console and raises Application.logMessageReceived.</summary>
    public static class Debug
    {
        public static void LogError(object message)
        {
            Write(LogType.Error, message);
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception);
        }

        private static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            if (type == LogType.Log)
            {
                Console.WriteLine(text);
            }
            else
            {
                Console.Error.WriteLine(type + ": " + text);
            }
            Application.RaiseLog(text, type);
        }
    }

    public static class Application
    {
        /// <summary>The addresses OpenURL was asked to open, oldest first.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        public static event Action<string, string, LogType> logMessageReceived;

        public static RuntimePlatform platform
        {
            // This is fixed at Android whatever the host runs on, and isEditor and version below
            // are fixed too, where Unity reports the real values.
            get { return RuntimePlatform.Android; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static string version
        {
            get { return "1.0"; }
        }

        public static void OpenURL(string url)
        {
            // The address is only recorded here, and nothing is opened.
            OpenedUrls.Add(url);
        }

        internal static void RaiseLog(string text, LogType type)
        {
            Action<string, string, LogType> handler = logMessageReceived;
            if (handler != null)
            {
                // The stack-trace argument is always empty here, where Unity passes the trace.
                handler(text, "", type);
            }
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are kept in memory only and vanish with the process, where Unity writes them to
        /// storage.
        /// </summary>
        private static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();
        public static void DeleteAll() { s_values.Clear(); }

        public static void SetInt(string key, int value) { s_values[key] = value; }
        public static void SetString(string key, string value) { s_values[key] = value; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return s_values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return s_values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }
    }
}
