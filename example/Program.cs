/*
 * Drives the engine from standard input so a game can be played and checked as text. Main
 * registers the scenes, opens the first one, then turns each line either into a look at one object
 * or into a run of frames with a fixed set of held keys. Report runs once after the first load and
 * again after every stepped line. The two static collections carry state between calls: loads
 * fills from the Loaded event and Report empties it, and shown remembers each Text's last printed
 * string so that only changes are printed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part. It opens scene "Start" (build index 0) or the scene named
/// on the command line, then reads standard input one step a line: "[N] [KEY ...]" plays N frames
/// of 1/60 s with those keys held, "? NAME" prints that object. After each step it prints a status
/// line, the texts that changed and the scenes that loaded.
/// </summary>
public static class Program
{
    /// <summary>
    /// The last string printed for each Text. A Text not seen before counts as empty, so the first
    /// report prints every non-empty text and later reports print only changes.
    /// </summary>
    static readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();
    static readonly List<string> loads = new List<string>();

    public static void Main(string[] args)
    {
        // Every number printed or parsed uses a dot as the decimal separator, whatever the
        // machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        // This is subscribed before the first Open so that the starting scene appears as "loaded"
        // in the first report.
        Engine.Loaded += loads.Add;
        Engine.Open(args.Length > 0 ? args[0] : "Start");
        Report();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces give no empty words, so a blank line becomes one frame with no keys.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0 && words[0] == "?")
            {
                Show(string.Join(" ", words.Skip(1)));
                continue;
            }
            int frames = 1;
            // A number is only taken from the first word. TryParse leaves frames at 0 when it
            // fails, which is why the else sets it back to 1. For example, "30 RightArrow Space"
            // runs 30 frames holding both keys, "Space" runs one frame, and "0" steps nothing and
            // only reports.
            if (words.Length > 0 && int.TryParse(words[0], out frames))
            {
                words = words.Skip(1).ToArray();
            }
            else
            {
                frames = 1;
            }
            List<KeyCode> keys = new List<KeyCode>();
            foreach (string word in words)
            {
                // The match ignores case, so "space" finds KeyCode.Space. An unknown word is
                // reported and the rest of the line still runs.
                if (Enum.TryParse(word, true, out KeyCode key))
                {
                    keys.Add(key);
                }
                else
                {
                    Console.WriteLine("no key " + word);
                }
            }
            for (int i = 0; i < frames; i++)
            {
                // Every frame of the line holds the same keys. At 1/60 s a frame, 60 frames
                // advance Clock by one second.
                Engine.Step(1f / 60, keys.ToArray());
            }
            Report();
        }
    }

    static void Report()
    {
        // paused shows whether timeScale is 0. Clock still advances while paused.
        List<string> status = new List<string> { $"t={Engine.Clock:0.00}", "scene=" + Engine.Scene, "paused=" + (Time.timeScale == 0 ? "yes" : "no") };
        GameObject found = GameObject.FindWithTag("Player");
        if (found != null)
        {
            Player player = found.GetComponent<Player>();
            Vector3 at = player.transform.position;
            status.Add($"player=({at.x:0.00}, {at.y:0.00}) hp={player._Hp} item={Name(player._Item)} reach={Name(player._LoadItem)} target={Name(player.T_Target)} sleep={player.sleep}");
        }
        GameObject camera = GameObject.Find("Main Camera");
        if (camera != null)
        {
            status.Add($"camera=({camera.transform.position.x:0.00}, {camera.transform.position.y:0.00})");
        }
        Console.WriteLine(string.Join(" ", status));
        // Engine.Objects includes inactive objects, so text set on hidden UI is reported too.
        foreach (Text text in Engine.Objects.Select(o => o.GetComponent<Text>()).Where(t => t != null))
        {
            shown.TryGetValue(text, out string before);
            if ((before ?? "") != text.text)
            {
                Console.WriteLine("text " + text.name + ": " + text.text.Replace("\n", "\\n"));
            }
            shown[text] = text.text;
        }
        foreach (string scene in loads)
        {
            Console.WriteLine("loaded " + scene);
        }
        // Clearing the list here means each load is printed exactly once.
        loads.Clear();
    }

    /// <summary>
    /// This gives "-" for destroyed objects as well as null, because a destroyed Unity object
    /// compares equal to null.
    /// </summary>
    static string Name(GameObject obj) => obj == null ? "-" : obj.name;

    /// <summary>The object: active or not, its position, and each component's public fields.</summary>
    static void Show(string name)
    {
        // The name must match exactly, including case. Inactive objects can match, and the first
        // match in world order wins.
        GameObject obj = Engine.Objects.FirstOrDefault(o => o.name == name);
        if (obj == null)
        {
            Console.WriteLine("no object " + name);
            return;
        }
        Console.WriteLine(name + ": " + (obj.activeSelf ? "active" : "inactive") + " at " + obj.transform.position);
        // Children are searched, inactive ones included, and the results are then filtered back to
        // obj's own components, Transform excepted.
        foreach (Component component in obj.GetComponentsInChildren<Component>(true).Where(c => c.gameObject == obj && !(c is Transform)))
        {
            // Properties declared on Component and Object are left out so that name, tag and
            // transform are not repeated for every component. Indexers are skipped because they
            // cannot be read without arguments.
            IEnumerable<string> fields = component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
                .Select(f => f.Name + "=" + Format(f.GetValue(component)))
                .Concat(component.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
                    .Where(p => p.DeclaringType != typeof(Component) && p.DeclaringType != typeof(UnityEngine.Object) && p.GetIndexParameters().Length == 0)
                    .Select(p => p.Name + "=" + Format(p.GetValue(component))));
            Console.WriteLine("  " + component.GetType().Name + ": " + string.Join(", ", fields));
        }
    }

    static string Format(object value)
    {
        if (value is UnityEngine.Object obj)
        {
            return obj == null ? "-" : obj.name;
        }
        // Dictionaries are checked before other enumerables, because a dictionary would otherwise
        // enumerate as entry pairs. Keys are printed as they are and values go through Format, so
        // a map from "a" to 1 prints {a: 1}.
        if (value is IDictionary map)
        {
            return "{" + string.Join(", ", map.Keys.Cast<object>().Select(k => k + ": " + Format(map[k]))) + "}";
        }
        // Strings are left out of this branch, since a string would otherwise print as a list of
        // its characters.
        if (value is IEnumerable list && !(value is string))
        {
            return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
        }
        return value == null ? "-" : value is string text ? "\"" + text.Replace("\n", "\\n") + "\"" : Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
