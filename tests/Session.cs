using System;
using System.IO;
using System.Linq;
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
            Host.Start();
        }

        /// <summary>A restart: the app starts again on the prefs it kept.</summary>
        public void Restart()
        {
            if (!EngineHost.HasQuit) Application.Quit();
            Host.Start();
        }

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

        public void Dispose()
        {
            Console.SetError(oldError);
            if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        }
    }
}
