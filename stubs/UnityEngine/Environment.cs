// Stands in for Unity's engine: Time, Application, Screen, Debug, Input, PlayerPrefs and device settings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly a sixtieth of a second here, so deltaTime and
        /// unscaledDeltaTime never follow real elapsed time as they do in Unity.
        /// </summary>
        const float Step = 1f / 60;
        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get; private set; } = Step;
        public static float unscaledDeltaTime => Step;
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            deltaTime = Step * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1;
            deltaTime = Step;
            time = 0;
            frameCount = 0;
        }
    }

    public enum SystemLanguage { English = 10, Japanese = 22 }
    public enum RuntimePlatform { Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = AppContext.BaseDirectory;
        public static string dataPath { get; set; } = AppContext.BaseDirectory;
        public static string version { get; set; } = "1.0";
        public static SystemLanguage systemLanguage { get; set; } =
            (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; } = -1;
        public static string LastURL;

        public static void OpenURL(string url)
        {
            LastURL = url;
            // The address is only recorded and logged, whereas Unity opens it in the system
            // browser.
            Debug.Log("OpenURL: " + url);
        }

        /// <summary>
        /// Only a flag is set for the host to read, whereas Unity ends the player.
        /// </summary>
        public static void Quit() => Player.QuitRequested = true;
    }

    public static class Screen
    {
        public static int width { get; set; } = 640;
        public static int height { get; set; } = 1136;
    }

    public static class SystemInfo
    {
        public static string deviceModel => "Linux PC";
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32, Mouse0 = 323 }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        public static void SetKey(KeyCode key, bool isDown)
        {
            if (isDown ? held.Add(key) : held.Remove(key)) (isDown ? down : up).Add(key);
        }

        public static void SetMouse(bool isDown, Vector3 position)
        {
            mousePosition = position;
            SetKey(KeyCode.Mouse0, isDown);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        /// <summary>
        /// Names are parsed as KeyCode member names, ignoring case, so "space" works but Unity's
        /// spaced names such as "mouse 0" fail here.
        /// </summary>
        public static bool GetKeyDown(string name) => GetKeyDown(Enum.Parse<KeyCode>(name, true));
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }
    }

    public static class PlayerPrefs
    {
        internal static string path;
        static Dictionary<string, object> data;

        static Dictionary<string, object> Data
        {
            get
            {
                string p = Path.Combine(Application.persistentDataPath, "prefs.txt");
                if (p == path) return data;
                path = p;
                data = new Dictionary<string, object>();
                if (File.Exists(p))
                    foreach (var line in File.ReadAllLines(p))
                    {
                        string[] f = line.Split('\t');
                        if (f.Length < 3) continue;
                        string key = Regex.Unescape(f[1]), v = Regex.Unescape(f[2]);
                        data[key] = f[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : f[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return data;
            }
        }

        static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static void Set(string key, object value)
        {
            Data[key] = value;
            // Every change is written to disk at once here, whereas Unity keeps changes in memory
            // until Save or quitting.
            Save();
        }

        public static void Save()
        {
            var d = Data;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, d.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Esc(kv.Key) + "\t"
                + Esc(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Data.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static bool HasKey(string key) => Data.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            Data.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Data.Clear();
            Save();
        }
    }

    public class WWW
    {
        public static string EscapeURL(string s) => System.Web.HttpUtility.UrlEncode(s);
    }
}
