// Stand-in for the Unity engine (UnityEngine): Time, Application, Screen, SystemInfo, Handheld, Input, Debug and their enums.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time;
        internal static double s_unscaledTime;
        internal static double s_fixedTime;
        internal static float s_deltaTime;
        internal static float s_unscaledDeltaTime;
        internal static bool s_inFixedStep;
        static float s_timeScale = 1f;

        public static float time { get { return (float)(s_inFixedStep ? s_fixedTime : s_time); } }
        public static float deltaTime { get { return s_inFixedStep ? fixedDeltaTime : s_deltaTime; } }
        public static float unscaledTime { get { return (float)s_unscaledTime; } }
        public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            s_unscaledDeltaTime = dt;
            s_unscaledTime += dt;
            s_deltaTime = dt * s_timeScale;
            s_time += s_deltaTime;
        }

        internal static void Reset()
        {
            s_time = s_unscaledTime = s_fixedTime = 0.0;
            s_deltaTime = s_unscaledDeltaTime = 0f;
            s_inFixedStep = false;
            s_timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }

    public enum SystemLanguage
    {
        Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Spanish = 34
    }

    public static class Application
    {
        internal static string s_pendingLevel;
        internal static AsyncOperation s_pendingOp;
        static readonly List<string> s_levels = new List<string>();

        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get; internal set; } = -1;

        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "ko": return SystemLanguage.Korean;
                    case "ja": return SystemLanguage.Japanese;
                    case "zh": return SystemLanguage.Chinese;
                    case "fr": return SystemLanguage.French;
                    case "es": return SystemLanguage.Spanish;
                    case "de": return SystemLanguage.German;
                    // Any other UI language gives English in this stub, while Unity reports that
                    // language as its own value or as Unknown.
                    default: return SystemLanguage.English;
                }
            }
        }

        // The load happens at the end of the frame (see EngineHost.Frame).
        public static void LoadLevel(string name)
        {
            s_pendingLevel = name;
            s_pendingOp = null;
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            LoadLevel(name);
            s_pendingOp = new AsyncOperation();
            return s_pendingOp;
        }

        // Index of a level name: the order in which names were first loaded.
        internal static int LevelIndex(string name)
        {
            int i = s_levels.IndexOf(name);
            if (i < 0)
            {
                s_levels.Add(name);
                i = s_levels.Count - 1;
            }
            return i;
        }

        internal static void Reset()
        {
            s_pendingLevel = null;
            s_pendingOp = null;
            s_levels.Clear();
            loadedLevelName = "";
            loadedLevel = -1;
        }

        /// <summary>
        /// Quit and OpenURL only log a line here. A Unity player closes the application or opens
        /// the address in the system's handler.
        /// </summary>
        public static void Quit() { Debug.Log("quit"); }

        public static void OpenURL(string url) { Debug.Log("open url: " + url); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// A fixed name in this stub, unlike Unity, which reports the model of the device it runs
        /// on.
        /// </summary>
        public static string deviceModel { get { return "Stand-in Device"; } }

    }

    public static class Handheld
    {
        /// <summary>
        /// Only logs "vibrate"; on a Unity handheld the device vibrates.
        /// </summary>
        public static void Vibrate() { Debug.Log("vibrate"); }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        static readonly HashSet<int> s_mouseNext = new HashSet<int>();
        static readonly HashSet<int> s_mouse = new HashSet<int>();
        static readonly HashSet<KeyCode> s_keysNext = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();

        // Host side: the button or key is down during the next frame only.
        public static void PressMouseButton(int button) { s_mouseNext.Add(button); }
        public static void PressKey(KeyCode key) { s_keysNext.Add(key); }

        public static bool GetMouseButtonDown(int button) { return s_mouse.Contains(button); }
        public static bool GetKeyDown(KeyCode key) { return s_keys.Contains(key); }

        internal static void BeginFrame()
        {
            s_mouse.UnionWith(s_mouseNext);
            s_keys.UnionWith(s_keysNext);
            s_mouseNext.Clear();
            s_keysNext.Clear();
        }

        internal static void EndFrame()
        {
            s_mouse.Clear();
            s_keys.Clear();
        }

        internal static void Reset()
        {
            s_mouseNext.Clear();
            s_keysNext.Clear();
            EndFrame();
        }
    }

    public static class Debug
    {
        // Host side: every line logged (nothing is written to the console).
        public static event Action<string> LogWritten;

        static void Write(string prefix, object message)
        {
            string text = prefix + (message == null ? "Null" : message.ToString());
            Action<string> handler = LogWritten;
            if (handler != null)
            {
                handler(text);
            }
        }

        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("warning: ", message); }
        public static void LogError(object message) { Write("error: ", message); }
    }

    public enum TextAnchor
    {
        LowerCenter = 7
    }
}
