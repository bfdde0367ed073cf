using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the Unity player's part. Loads the scene named on the command line (Splash by
/// default), then runs typed commands from standard input, one a line, until its end.
/// </summary>
public static class Program
{
    const string Usage = "commands: frames N | wait SECONDS | touch X Y | release | tap X Y | key NAME | click NAME"
        + " | scroll P | pause | resume | quit | screen | seed N | # comment";

    static Vector3 mouse;

    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        Engine.LoadScene(args.Length > 0 ? args[0] : "Splash");
        // The player shows the scene's first frame before any input can come.
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try { Run(line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries)); }
            catch (Exception e) { Console.WriteLine(e); }
        }
    }

    static void Run(string[] c)
    {
        string arg = c.Length > 1 ? c[1].Trim() : "";
        var n = new List<float>();
        foreach (var word in arg.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float v)) n.Add(v);
        int needed = c[0] == "touch" || c[0] == "tap" ? 2 : c[0] == "frames" || c[0] == "wait" || c[0] == "scroll" || c[0] == "seed" ? 1 : 0;
        if (n.Count < needed) c[0] = "usage";
        switch (c[0])
        {
            case "frames": Engine.Frames((int)n[0]); break;
            case "wait": Engine.Frames((int)Math.Round(n[0] / Time.fixedDeltaTime)); break;
            // A touch stays held until release; frames run only when asked.
            case "touch": Input.SetMouse(mouse = new Vector3(n[0], n[1]), true); break;
            case "release": Input.SetMouse(mouse, false); break;
            case "tap":
                Input.SetMouse(mouse = new Vector3(n[0], n[1]), true);
                Engine.Frame();
                Input.SetMouse(mouse, false);
                Engine.Frame();
                break;
            // The key is down in the first frame and up in the second; both are run.
            case "key":
                if (arg.Length == 1 && char.IsDigit(arg[0])) arg = "Alpha" + arg;
                if (!Enum.TryParse(arg, true, out KeyCode key)) Console.WriteLine("no key named " + arg);
                else { Input.PressKey(key); Engine.Frames(2); }
                break;
            // The handler runs at once, as a tap on it would; no frame is run.
            case "click":
                var target = Find(arg);
                if (target == null) Console.WriteLine("no active object named " + arg);
                else Engine.Click(target);
                break;
            case "scroll":
                var scroll = FindScroll();
                if (scroll == null) Console.WriteLine("no active scroll list");
                else scroll.horizontalNormalizedPosition = n[0];
                break;
            // Makes the chunks and coins that follow the same on every start.
            case "seed": UnityEngine.Random.InitState((int)n[0]); break;
            case "pause": Engine.Broadcast("OnApplicationPause", true); break;
            case "resume": Engine.Broadcast("OnApplicationPause", false); break;
            case "quit": Engine.Broadcast("OnApplicationQuit"); break;
            case "screen":
                Console.WriteLine("scene " + Engine.CurrentScene + ", time " + Time.time.ToString("0.00"));
                foreach (var root in Engine.SceneRoots) Print(root.transform, 1);
                break;
            default: Console.WriteLine(Usage); break;
        }
    }

    static IEnumerable<GameObject> Active()
    {
        var stack = new Stack<Transform>();
        for (int i = Engine.SceneRoots.Count - 1; i >= 0; i--) stack.Push(Engine.SceneRoots[i].transform);
        while (stack.Count > 0)
        {
            var t = stack.Pop();
            if (!t.gameObject.activeSelf) continue;
            yield return t.gameObject;
            for (int i = t.childCount - 1; i >= 0; i--) stack.Push(t.GetChild(i));
        }
    }

    static GameObject Find(string name)
    {
        foreach (var go in Active()) if (go.name == name) return go;
        return null;
    }

    static ScrollRect FindScroll()
    {
        foreach (var go in Active()) if (go.GetComponent<ScrollRect>() != null) return go.GetComponent<ScrollRect>();
        return null;
    }

    /// <summary>
    /// An active object: its text and colour, whether its button is off, where a world object (or
    /// a root away from the origin) is and how it moves, its scale when not 1; then its children.
    /// </summary>
    static void Print(Transform t, int depth)
    {
        var go = t.gameObject;
        if (!go.activeSelf) return;
        var line = new string(' ', 2 * depth) + go.name;
        var text = go.GetComponent<Text>();
        if (text != null) line += ": \"" + text.text.Replace("\n", "\\n") + "\"";
        if (text != null && (text.color.r != 1 || text.color.g != 1 || text.color.b != 1))
            line += " (colour " + text.color.r + "," + text.color.g + "," + text.color.b + ")";
        var button = go.GetComponent<Button>();
        if (button != null && !button.interactable) line += " [not interactable]";
        var body = go.GetComponent<Rigidbody2D>();
        if (body != null || go.GetComponent<Camera>() != null || go.GetComponent<BaseEnemy>() != null || go.GetComponent<BasePlatform>() != null
            || (depth == 1 && (t.position.x != 0 || t.position.y != 0)))
            line += " at " + (Vector2)t.position + (body != null ? " moving " + body.velocity : "");
        if (t.localScale.x != 1 || t.localScale.y != 1) line += " scale " + t.localScale.x.ToString("0.00");
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), depth + 1);
    }
}
