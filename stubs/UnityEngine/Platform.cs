// Stand-in for the engine's platform services: Time, Input, Screen, Application, PlayerPrefs,
// Resources, Debug, WWW and AsyncOperation. Paths and the network are settings (environment
// variables, see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float timeSinceLevelLoad { get; private set; }

        internal static void Reset()
        {
            time = deltaTime = timeSinceLevelLoad = 0;
            timeScale = 1f;
        }

        internal static void Advance(float unscaled)
        {
            deltaTime = unscaled * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }

        internal static void LevelLoaded() { timeSinceLevelLoad = 0; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { None = 0, Escape = 27, Alpha1 = 49, Alpha2 = 50 }

    public static class Input
    {
        static readonly List<Touch> touchList = new List<Touch>();
        static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        public static int touchCount { get { return touchList.Count; } }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

        /// <summary>The host: a key released during the next frame.</summary>
        public static void KeyUp(KeyCode key) { keysUp.Add(key); }

        /// <summary>The host: a finger on the screen for the next frame.</summary>
        public static void AddTouch(TouchPhase phase, float x, float y)
        {
            // fingerId is the touch's place in this frame's list. In Unity it stays with the same
            // finger across frames.
            touchList.Add(new Touch { fingerId = touchList.Count, phase = phase, position = new Vector2(x, y) });
        }

        internal static void Clear()
        {
            touchList.Clear();
            keysUp.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 unless the host sets them. Unity's Screen.width and height are
        /// read-only and report the real window size.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        internal static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        public static string dataPath { get { return Setting("UNITY_DATA_PATH", Path.Combine(AppContext.BaseDirectory, "Data")); } }
        public static string persistentDataPath { get { return Setting("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Directory.GetCurrentDirectory(), "PersistentData")); } }
        public static string streamingAssetsPath { get { return Setting("UNITY_STREAMING_ASSETS_PATH", dataPath + "/StreamingAssets"); } }
        public static NetworkReachability internetReachability
        {
            // Comes from UNITY_INTERNET_REACHABILITY, and Enum.Parse throws on a name outside the
            // three values. Unity reports the device's actual connection.
            get { return (NetworkReachability)Enum.Parse(typeof(NetworkReachability), Setting("UNITY_INTERNET_REACHABILITY", "ReachableViaLocalAreaNetwork")); }
        }

        public static string loadedLevelName { get; internal set; } = "";

        /// <summary>
        /// Only writes the address to the log, whereas Unity's OpenURL hands it to the system to
        /// open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void Quit() { EngineHost.Quit(); }
        public static void LoadLevel(int index) { EngineHost.LoadLevel(index); }
        public static void LoadLevel(string name) { EngineHost.LoadLevel(name); }
        public static AsyncOperation LoadLevelAsync(string name) { return EngineHost.LoadLevelAsync(name); }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    /// <summary>Kept in a file in Application.persistentDataPath: read at start, written on Save and when the application quits.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length != 3) continue;
                        string key = Uri.UnescapeDataString(parts[0]), text = Uri.UnescapeDataString(parts[2]);
                        values[key] = parts[1] == "int" ? int.Parse(text, CultureInfo.InvariantCulture)
                            : parts[1] == "float" ? float.Parse(text, CultureInfo.InvariantCulture) : (object)text;
                    }
                return values;
            }
        }

        internal static void Reload() { values = null; }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t"
                + (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t"
                + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }

        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>A TextAsset from the Resources folder shipped with the game's scripts; null where there is none.</summary>
        public static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            if (!Directory.Exists(folder)) return null;
            // Only text assets are found, from plain files matched by name without extension.
            // Unity's Resources.Load also returns textures, prefabs and other asset types.
            string file = Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
            return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard error, while Unity writes to its console and player log.
        /// </summary>
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    /// <summary>A real request (http, https, file). The setting WWW_URL_MAP ("prefix=replacement;...") maps an address prefix to another;
    /// with none, the more-games address is served from the file beside the program (stubs/MoreGames.xml).</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<string> request;

        public WWW(string url)
        {
            this.url = Map(url);
            request = Fetch(this.url);
        }

        public string url { get; private set; }
        public bool isDone { get { return request.IsCompleted; } }
        public string error { get { return request.IsCompleted ? request.Exception?.GetBaseException().Message : null; } }
        public string text { get { return request.IsCompletedSuccessfully ? request.Result : ""; } }
        public string data { get { return text; } }

        static string Map(string url)
        {
            foreach (string rule in Application.Setting("WWW_URL_MAP", "https://moregames.example/=file://" + AppContext.BaseDirectory).Split(';'))
            {
                int eq = rule.IndexOf('=');
                if (eq > 0 && url.StartsWith(rule.Substring(0, eq))) return rule.Substring(eq + 1) + url.Substring(eq);
            }
            return url;
        }

        static Task<string> Fetch(string url)
        {
            var uri = new Uri(url);
            if (uri.IsFile)
            {
                try { return Task.FromResult(File.ReadAllText(uri.LocalPath)); }
                catch (Exception e) { return Task.FromException<string>(e); }
            }
            return client.GetStringAsync(uri);
        }
    }
}
