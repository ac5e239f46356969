// Stand-in for the Unity engine: Application, PlayerPrefs (kept in a file), Resources (placeholders),
// Screen, QualitySettings, SystemInfo (values a host may set at start-up) and the Android bridge,
// which throws as it does off Android.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Receives every Debug.Log* message.</summary>
        public static event LogCallback logMessageReceived;

        /// <summary>Defaults to the language of the current UI culture.</summary>
        public static SystemLanguage systemLanguage { get; set; } =
            Enum.TryParse((CultureInfo.CurrentUICulture.IsNeutralCulture ? CultureInfo.CurrentUICulture : CultureInfo.CurrentUICulture.Parent).EnglishName, out SystemLanguage l) ? l : SystemLanguage.Unknown;

        /// <summary>Folder of the PlayerPrefs file.</summary>
        public static string persistentDataPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityStandIn");

        internal static bool RaiseLog(string condition, string stackTrace, LogType type)
        {
            var handler = logMessageReceived;
            handler?.Invoke(condition, stackTrace, type);
            return handler != null;
        }
    }

    /// <summary>Key/value store written through to persistentDataPath/PlayerPrefs.txt.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> _values;
        static string _file;

        static Dictionary<string, object> Values
        {
            get
            {
                var file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (_values != null && file == _file) return _values;
                _file = file;
                _values = new Dictionary<string, object>();
                if (File.Exists(file))
                    foreach (var line in File.ReadAllLines(file))
                    {
                        var p = line.Split('\t');
                        if (p.Length != 3) continue;
                        var value = Uri.UnescapeDataString(p[2]);
                        _values[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? (object)int.Parse(value, CultureInfo.InvariantCulture) : value;
                    }
                return _values;
            }
        }

        public static bool HasKey(string key) { lock (typeof(PlayerPrefs)) return Values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { lock (typeof(PlayerPrefs)) return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { lock (typeof(PlayerPrefs)) return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) => Change(key, value);
        public static void SetString(string key, string value) => Change(key, value);
        public static void DeleteKey(string key) => Change(key, null);

        /// <summary>
        /// Every Set or Delete rewrites the whole file at once. Unity keeps changes in memory and
        /// writes them on PlayerPrefs.Save or when the application quits.
        /// </summary>
        static void Change(string key, object value)
        {
            lock (typeof(PlayerPrefs))
            {
                if (value == null) Values.Remove(key); else Values[key] = value;
                var lines = new List<string>();
                foreach (var p in _values)
                    lines.Add((p.Value is int ? "i" : "s") + "\t" + Uri.EscapeDataString(p.Key) + "\t" +
                              Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
                Directory.CreateDirectory(Path.GetDirectoryName(_file));
                File.WriteAllLines(_file, lines);
            }
        }
    }

    /// <summary>There is no art: Load returns a blank placeholder of type T named after the path (the same one per path).</summary>
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> _loaded = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object
        {
            var type = typeof(T);
            if (_loaded.TryGetValue((path, type), out var o) && o != null) return (T)o;
            // Here only an abstract type gives null. Unity gives null whenever there is no asset
            // of type T at the path.
            if (type.IsAbstract) return null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(path, typeof(Transform), false);
                o = type == typeof(GameObject) ? go : typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponent(type);
            }
            else o = (Object)Activator.CreateInstance(type, true);
            o.name = path;
            return (T)(_loaded[(path, type)] = o);
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static Resolution currentResolution { get; set; } = new Resolution { width = 1920, height = 1080 };
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; }

        /// <summary>
        /// Width, height and fullScreen change at once in this stub. Unity applies a resolution
        /// switch only after the current frame is finished.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        static int _level;
        public static int GetQualityLevel() => _level;
        /// <summary>
        /// Only the index is stored, and applyExpensiveChanges is ignored. Unity switches every
        /// quality setting to those of that level.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => _level = index;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// These values can be set here, whereas they are read-only in Unity.
        /// </summary>
        public static string deviceUniqueIdentifier { get; set; } = Environment.MachineName;
        public static string deviceModel { get; set; } = "PC";
        public static string operatingSystem { get; set; } = Environment.OSVersion.ToString();
    }

    /// <summary>The Java bridge exists only on Android: constructing one throws here.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { throw NotAndroid(className); }
        public T Call<T>(string methodName, params object[] args) { throw NotAndroid(methodName); }
        public void Dispose() { }
        internal static Exception NotAndroid(string name) => new PlatformNotSupportedException("AndroidJavaObject is only available on Android (" + name + ")");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        public T CallStatic<T>(string methodName, params object[] args) { throw NotAndroid(methodName); }
    }
}
