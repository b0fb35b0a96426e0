// The host's part of the game (what Unity would do): one object with the start component Main, the frame
// loop, and the player's input as commands on standard input: wait S, click PATH, drag PATH DX DY, hit PATH, show.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // The start component is added and one frame is stepped before any input is read, so the
        // first command meets a game that has already been through that frame.
        new GameObject("Main").AddComponent<global::Main>();
        Engine.Frame();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splitting on spaces with empty entries dropped makes runs of spaces harmless, but a
            // path that itself holds a space cannot be given.
            string[] args = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (args.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            // Each command needs a minimum number of words: drag four, show one, every other
            // command two. Too few turns the command into help, so "drag Dart 3" prints the usage
            // line.
            if (args.Length < (args[0] == "drag" ? 4 : args[0] == "show" ? 1 : 2)) args[0] = "help";
            // Every command but wait treats its second word as an object path and stops if no
            // active object has it; wait uses that word as a number instead.
            GameObject target = args.Length > 1 ? GameObject.Find(args[1]) : null;
            if (args.Length > 1 && args[0] != "wait" && target == null)
            {
                Console.WriteLine("no active object at " + args[1]);
                continue;
            }
            float seconds, dx, dy;
            switch (args[0])
            {
                // The when guards send an unparsable number to the default case, which prints the
                // usage line.
                case "wait" when number(args[1], out seconds):
                    Engine.Run(seconds);
                    break;
                case "click":
                    Engine.Click(target);
                    break;
                case "drag" when number(args[2], out dx) && number(args[3], out dy):
                    Engine.Drag(target, new Vector2(dx, dy));
                    break;
                case "hit":
                    // hit goes ahead only with a dart in play and a Collider on the target; it
                    // then makes the dart touch the target.
                    IDart dart = global::Manager.Get<Game>().dart;
                    if (dart == null) Console.WriteLine("no dart in play");
                    else if (target.GetComponent<Collider>() == null) Console.WriteLine("no collider on " + args[1]);
                    else Engine.Touch(dart.gameObject, target);
                    break;
                case "show":
                    show(GameObject.Find("GameRoot").transform, "GameRoot");
                    break;
                default:
                    Console.WriteLine("commands: wait S | click PATH | drag PATH DX DY | hit PATH | show");
                    break;
            }
        }
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same whatever the machine's decimal separator.
    /// </summary>
    private static bool number(string text, out float value)
    {
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    private static void show(Transform t, string path)
    {
        // An inactive object is skipped together with its whole subtree. Each printed line is the
        // path built from names, plus the tag unless it is Untagged, plus any non-empty Text in
        // quotes.
        if (!t.gameObject.activeSelf) return;
        string line = path;
        if (t.gameObject.tag != "Untagged") line += " #" + t.gameObject.tag;
        Text text = t.GetComponent<Text>();
        if (text != null && text.text != "") line += " \"" + text.text + "\"";
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++) show(t.GetChild(i), path + "/" + t.GetChild(i).name);
    }
}
