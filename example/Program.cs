using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The start: does the host's part of the engine. It starts the game at the Menu scene, then reads one
    /// command a line: click PATH, touch X Y, release, wait SECONDS. After each it prints the active texts
    /// and the log lines written since the last command.
    /// </summary>
    public static class Program
    {
        static int logShown;

        public static void Main()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Scenes.Start();
            Console.Write(Report());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0) continue;
                Console.WriteLine("> " + line.Trim());
                Console.Write(Run(line));
            }
        }

        /// <summary>Runs one command line and returns what it printed.</summary>
        public static string Run(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            float x, y, seconds;
            if (words.Length == 2 && words[0] == "click")
            {
                Button button = FindButton(words[1]);
                if (button == null) return "no active button at " + words[1] + "\n";
                if (button.interactable) Host.Guard(button.onClick.Invoke);
                Host.Frame();
            }
            else if (words.Length == 3 && words[0] == "touch" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
            {
                Input.mousePosition = new Vector3(x, y, 0f);
                Input.SetMouseButton(0, true);
                Host.Frame();
            }
            else if (words.Length == 1 && words[0] == "release")
            {
                Input.SetMouseButton(0, false);
                Host.Frame();
            }
            else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            {
                Host.Run(seconds);
            }
            else return "commands: click PATH | touch X Y | release | wait SECONDS\n";
            return Report();
        }

        /// <summary>The first active button whose object has that name, under parents named as the path before it.</summary>
        public static Button FindButton(string path)
        {
            string[] names = path.Trim('/').Split('/');
            foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
            {
                if (button.name != names[names.Length - 1]) continue;
                int i = names.Length - 2;
                for (Transform t = button.transform.parent; t != null && i >= 0; t = t.parent)
                    if (t.name == names[i]) i--;
                if (i < 0) return button;
            }
            return null;
        }

        /// <summary>The active texts, as parent/name: text, then the log lines since the last report.</summary>
        public static string Report()
        {
            List<string> lines = new List<string>();
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
                if (text.text.Length > 0) lines.Add("  " + text.transform.parent.name + "/" + text.name + ": " + text.text);
            if (logShown > Host.Log.Count) logShown = 0;
            for (; logShown < Host.Log.Count; logShown++) lines.Add("  log: " + Host.Log[logShown]);
            return lines.Count == 0 ? "" : string.Join("\n", lines) + "\n";
        }
    }
}
