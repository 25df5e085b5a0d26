// The host's part: registers the scenes in build order, loads scene 0 and runs the frame loop on
// the typed commands of the start (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Host
    {
        /// <summary>A fresh start of the program: the scenes in build order, then scene 0.</summary>
        public static void Start()
        {
            // Registration order is the scene order: StartGame comes first and is what
            // LoadScene(0) builds, and Leaderboard keeps its place with an empty builder.
            EngineHost.Reset();
            EngineHost.RegisterScene("StartGame", Scenes.Splash);
            EngineHost.RegisterScene("Main", Scenes.Menus);
            EngineHost.RegisterScene("GamePlay", Scenes.GamePlay);
            EngineHost.RegisterScene("Leaderboard", () => { });
            EngineHost.LoadScene(0);
        }

        /// <summary>
        /// Splits on whitespace outside double quotes and drops the quotes: send "Play Button"
        /// click gives send, Play Button and click, and a""b gives ab. The any flag lets a bare ""
        /// become an empty word, and an unclosed quote runs to the end of the line.
        /// </summary>
        static List<string> Words(string line)
        {
            var words = new List<string>();
            var word = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char c in line)
            {
                if (c == '"') { quoted = !quoted; any = true; }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (any) words.Add(word.ToString());
                    word.Clear();
                    any = false;
                }
                else { word.Append(c); any = true; }
            }
            if (any) words.Add(word.ToString());
            return words;
        }

        /// <summary>
        /// The invariant culture makes "0.5" read the same under every system locale; bad text
        /// throws FormatException.
        /// </summary>
        static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

        /// <summary>Runs one command line; what `show` prints goes to output.</summary>
        public static void Run(string line, TextWriter output)
        {
            List<string> w = Words(line);
            // A first word starting with # marks a comment line, even if it was quoted.
            if (w.Count == 0 || w[0].StartsWith("#")) return;
            switch (w[0])
            {
                case "send":
                    // Missing arguments throw ArgumentOutOfRangeException from the list indexer,
                    // here and in the other commands; only the fourth word of send is optional.
                    EngineHost.Send(w[1], w[2], w.Count > 3 ? w[3] : null);
                    break;
                case "frames":
                    // The loop stops early once the program has quit, so "frames 100" after a quit
                    // runs no frames.
                    for (int i = 0; i < int.Parse(w[1]) && !EngineHost.HasQuit; i++) EngineHost.Frame();
                    break;
                case "wait":
                    EngineHost.Wait(Number(w[1]));
                    break;
                case "key":
                    // Key and touch each run exactly one frame after queuing their input, while
                    // send and collide run none; Enum.Parse is case-sensitive and throws
                    // ArgumentException on unknown names.
                    Input.KeyUp((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
                    EngineHost.Frame();
                    break;
                case "touch":
                    Input.AddTouch((TouchPhase)Enum.Parse(typeof(TouchPhase), w[1]), Number(w[2]), Number(w[3]));
                    EngineHost.Frame();
                    break;
                case "collide":
                    // GameObject.Find returns null for a name it does not find, and that null goes
                    // to Collide as is.
                    EngineHost.Collide(GameObject.Find(w[1]), GameObject.Find(w[2]));
                    break;
                case "pause":
                    EngineHost.Pause(true);
                    break;
                case "resume":
                    EngineHost.Pause(false);
                    break;
                case "show":
                    output.Write(Show());
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    Debug.LogError("Unknown command: " + line);
                    break;
            }
        }

        static bool Visible(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                // A CanvasGroup alpha of 0 or below on the object or on any ancestor hides it; the
                // group's other settings are not read.
                if (group != null && group.alpha <= 0f) return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the path recursively, for example "Canvas/Header/Level".
        /// </summary>
        static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

        static bool OnScreen(Component c) { return c.gameObject.activeInHierarchy && Visible(c.transform); }

        /// <summary>The screen: every visible Text, then every visible Image (sprite and fill), then every playing AudioSource, each with its object's path.</summary>
        public static string Show()
        {
            // The first line names the loaded scene. Each entry after it fits on one line, because
            // newlines in texts become " / " and fills print with two decimals, 0.5 as "0.50".
            // AudioSources need only be playing on an active object; CanvasGroup alpha does not
            // hide them.
            var screen = new StringBuilder("--- " + Application.loadedLevelName + "\n");
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(OnScreen))
                screen.Append(PathOf(text.transform)).Append(": ").Append(text.text.Replace("\n", " / ")).Append('\n');
            foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>().Where(OnScreen))
                screen.Append(PathOf(image.transform)).Append(": image ").Append(image.sprite == null ? "none" : image.sprite.name)
                    .Append(' ').Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture)).Append('\n');
            foreach (AudioSource audio in UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying && a.gameObject.activeInHierarchy))
                screen.Append(PathOf(audio.transform)).Append(": playing ").Append(audio.clip == null ? "none" : audio.clip.name).Append('\n');
            return screen.ToString();
        }

        public static void Main()
        {
            Start();
            string line;
            while (!EngineHost.HasQuit && (line = Console.ReadLine()) != null) Run(line, Console.Out);
            if (!EngineHost.HasQuit) Application.Quit();
        }
    }
}
