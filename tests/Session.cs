using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>A start of the program as a new user makes it: its own data folder, the typed commands, the screen and the log.</summary>
    public sealed class Session : IDisposable
    {
        readonly StringWriter log = new StringWriter();
        readonly TextWriter oldError = Console.Error;
        public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        public Session(params string[] settings)
        {
            foreach (string name in new[] { "WWW_URL_MAP", "ANDROID_LAUNCH_NOTIFICATION_ID", "GOOGLE_PLAY_ACCOUNT", "UNITY_INTERNET_REACHABILITY", "UNITY_DATA_PATH", "UNITY_STREAMING_ASSETS_PATH" })
                Environment.SetEnvironmentVariable(name, null);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
            foreach (string setting in settings)
                Environment.SetEnvironmentVariable(setting.Split('=')[0], setting.Substring(setting.IndexOf('=') + 1));
            Console.SetError(log);
            UnityEngine.Random.InitState(7);
            Start();
        }

        /// <summary>As a new process: the game's static fields back to their defaults, then the host's start.</summary>
        static void Start()
        {
            foreach (Type type in typeof(GameController).Assembly.GetTypes())
                for (Type t = type; t != null && t.Assembly == type.Assembly; t = t.BaseType)
                    if (!t.ContainsGenericParameters)
                        foreach (FieldInfo field in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                            if (!field.IsLiteral && !field.IsInitOnly)
                                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            Host.Start();
        }

        /// <summary>A restart: the app starts again on the prefs it kept.</summary>
        public void Restart(Action whileClosed = null)
        {
            if (!EngineHost.HasQuit) Application.Quit();
            if (whileClosed != null)
            {
                whileClosed();
                PlayerPrefs.Save();
            }
            Start();
        }

        /// <summary>The DateTime.ToBinary text the game keeps for a time that many hours ago.</summary>
        public static string HoursAgo(double hours) { return DateTime.Now.AddHours(-hours).ToBinary().ToString(); }

        /// <summary>Runs the command lines; returns what `show` printed.</summary>
        public string Run(params string[] lines)
        {
            var screen = new StringWriter();
            foreach (string line in lines) Host.Run(line, screen);
            return screen.ToString();
        }

        public string Show() { return Host.Show(); }
        public string Log { get { return log.ToString(); } }

        /// <summary>The text at the path on the screen, or null where it is not shown.</summary>
        public string Text(string path)
        {
            string prefix = path + ": ";
            return Show().Split('\n').Where(l => l.StartsWith(prefix)).Select(l => l.Substring(prefix.Length)).FirstOrDefault();
        }

        public T Find<T>(string path) where T : Component { return GameObject.Find(path).GetComponent<T>(); }

        /// <summary>From the start to the level screen of a season and series.</summary>
        public string Levels(string season = "Spring", string series = "Sniper")
        {
            return Run("frames 5", "send Canvas/ButtonClickActions actionOfButton play_to_levels",
                "send Canvas/LevelSelection SelectSeason " + season, "send Canvas/LevelSelection Draw " + series, "show");
        }

        /// <summary>From the level screen into the round.</summary>
        public void Play()
        {
            Run("send Canvas/LevelSelection PlayGame", "wait 0.5");
            Assert.Equal("GamePlay", Application.loadedLevelName);
        }

        /// <summary>Kills every enemy as the player's bullets and rockets would, wave after wave, until the round is won and Main is back.</summary>
        public void Win()
        {
            for (int i = 0; i < 40 && Application.loadedLevelName == "GamePlay"; i++)
            {
                HumV_Gunner[] gunners = UnityEngine.Object.FindObjectsOfType<HumV_Gunner>();
                foreach (Enemy_Controller soldier in UnityEngine.Object.FindObjectsOfType<Enemy_Controller>())
                    if (!soldier.Dead) soldier.gameObject.SendMessage("Damage", 10);
                foreach (HumV_Gunner gunner in gunners)
                    if (!gunner.Die_Check) gunner.Die();
                Run("wait 1");
            }
            Run("frames 2");
            Assert.Equal("Main", Application.loadedLevelName);
        }

        /// <summary>The popup at the path: its title, message and action.</summary>
        public PopUp Popup(string path) { return GameObject.Find(path)?.GetComponent<PopUp>(); }

        /// <summary>Set where the first commit's code is known to throw on the path a test takes.</summary>
        public bool ExceptionsExpected;

        /// <summary>Whether the menu at Canvas/NAME is the one shown.</summary>
        public bool Shown(string menu) { return Find<CanvasGroup>("Canvas/" + menu).alpha == 1f; }

        /// <summary>A popup made by the game's own prefab, under the menus, with the given action.</summary>
        public PopUp NewPopup(string action)
        {
            GameObject popup = UnityEngine.Object.Instantiate(UnityEngine.Object.FindObjectOfType<GameController>().popup);
            popup.name = "Test";
            popup.transform.SetParent(GameObject.Find("Canvas").transform, false);
            popup.GetComponent<PopUp>().setPopUp("Test", "", "OK", action);
            return popup.GetComponent<PopUp>();
        }

        public void Dispose()
        {
            Console.SetError(oldError);
            if (!ExceptionsExpected) Assert.DoesNotContain("Exception", Log);
            if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        }
    }
}
