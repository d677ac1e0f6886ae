// Stands in for Unity's runtime services (UnityEngine: Time, Input, KeyCode, Application, Screen, Debug, PlayerPrefs, AndroidJavaClass, AndroidJNI).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static float s_DeltaTime, s_Time;
        internal static int s_FrameCount;
        internal static bool s_InFixed;
        public static float deltaTime => s_InFixed ? fixedDeltaTime : s_DeltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time => s_Time;
    }

    public enum KeyCode
    {
        /// <summary>
        /// Members are numbered from 0 in order, unlike Unity's KeyCode values (Backspace is 8
        /// there), so casts to and from int differ from Unity.
        /// </summary>
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl,
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.s_Keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Engine.s_Keys.Contains(key) && !Engine.s_PrevKeys.Contains(key);
        /// <summary>
        /// Only button 0 is tracked; any other button reads as not pressed, where Unity reports
        /// right and middle buttons too.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && Engine.s_Mouse;
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.s_Mouse && !Engine.s_PrevMouse;
        public static bool GetMouseButtonUp(int button) => button == 0 && !Engine.s_Mouse && Engine.s_PrevMouse;
        public static Vector3 mousePosition => Engine.s_MousePosition;
    }

    public enum RuntimePlatform { IPhonePlayer, Android }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
    }

    public static class Application
    {
        const string Languages = "af Afrikaans ar Arabic eu Basque be Belarusian bg Bulgarian ca Catalan cs Czech da Danish nl Dutch en English " +
            "et Estonian fo Faroese fi Finnish fr French de German el Greek he Hebrew hu Hungarian is Icelandic id Indonesian it Italian ja Japanese " +
            "ko Korean lv Latvian lt Lithuanian nb Norwegian no Norwegian pl Polish pt Portuguese ro Romanian ru Russian sh SerboCroatian sr SerboCroatian " +
            "hr SerboCroatian sk Slovak sl Slovenian es Spanish sv Swedish th Thai tr Turkish uk Ukrainian vi Vietnamese";

        /// <summary>
        /// Always Android whatever machine runs it; Unity reports the real platform.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string persistentDataPath => Engine.DataPath;

        // The machine's locale: LC_ALL, LC_MESSAGES or LANG, else the current UI culture; C/POSIX counts as English.
        public static SystemLanguage systemLanguage
        {
            get
            {
                string loc = new[] { "LC_ALL", "LC_MESSAGES", "LANG" }.Select(Environment.GetEnvironmentVariable).FirstOrDefault(v => !string.IsNullOrEmpty(v))
                    ?? System.Globalization.CultureInfo.CurrentUICulture.Name;
                loc = loc.Split('.')[0].Replace('-', '_');
                string lang = loc.Split('_')[0].ToLowerInvariant();
                if (lang == "zh")
                    return loc.Contains("TW") || loc.Contains("HK") || loc.Contains("MO") || loc.Contains("Hant") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                if (lang == "" || lang == "c" || lang == "posix") return SystemLanguage.English;
                string[] words = Languages.Split(' ');
                for (int i = 0; i < words.Length; i += 2)
                    if (words[i] == lang) return Enum.Parse<SystemLanguage>(words[i + 1]);
                return SystemLanguage.Unknown;
            }
        }

    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1080 by 1920 screen, where Unity gives the current resolution.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Logs.Add(message?.ToString() ?? "Null");
        public static void LogError(object message) => Engine.Logs.Add("error: " + message);
    }

    // Kept as a JSON file PlayerPrefs.json in Application.persistentDataPath, written on every change.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static string s_Path;

        static Dictionary<string, object> Values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_Values == null || s_Path != path)
                {
                    s_Path = path;
                    s_Values = File.Exists(path) ? Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)) : new Dictionary<string, object>();
                }
                return s_Values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        static void Save()
        {
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(Values);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(s_Path)));
            File.WriteAllText(s_Path, json);
        }

        public static void SetInt(string key, int value) => Set(key, (long)value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is long l ? (int)l : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    // The Java side of the device: calls are logged; isHaveMicrophone answers whether a microphone is present, the rest give defaults.
    public class AndroidJavaClass : IDisposable
    {
        readonly string m_Name;
        public AndroidJavaClass(string className) { m_Name = className; }

        public void CallStatic(string methodName, params object[] args) => Log(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args)
        {
            Log(methodName, args);
            if (methodName == "isHaveMicrophone") return (T)(object)(Microphone.devices.Length > 0 ? 1 : 0);
            return default;
        }

        void Log(string method, object[] args) =>
            Debug.Log("android: " + m_Name.Split('.').Last() + "." + method + "(" + string.Join(", ", args.Select(a => a is Delegate ? "callback" : a)) + ")");

        public void Dispose() { }
    }

    public static class AndroidJNI
    {
        public static int AttachCurrentThread() => 0;
    }
}
