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
    const string Usage = "commands: frames N | wait SECONDS | touch X Y | release | tap X Y | key NAME | click NAME | scroll P | pause | resume | quit | screen | # comment";

    static Vector3 mouse;

    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        Engine.LoadScene(args.Length > 0 ? args[0] : "Splash");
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
        string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (c[0])
        {
            case "frames": Engine.Frames(int.Parse(arg)); break;
            case "wait": Engine.Frames((int)Math.Round(float.Parse(arg) / 0.02f)); break;
            // A touch stays held until release; frames run only when asked.
            case "touch": Input.SetMouse(mouse = new Vector3(float.Parse(xy[0]), float.Parse(xy[1])), true); break;
            case "release": Input.SetMouse(mouse, false); break;
            case "tap":
                Input.SetMouse(mouse = new Vector3(float.Parse(xy[0]), float.Parse(xy[1])), true);
                Engine.Frame();
                Input.SetMouse(mouse, false);
                Engine.Frame();
                break;
            // The key is down in the first frame and up in the second; both are run.
            case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); Engine.Frames(2); break;
            // The handler runs at once, as a tap on it would; no frame is run.
            case "click":
                var target = Find(arg);
                if (target == null) Console.WriteLine("no active object named " + arg);
                else Engine.Click(target);
                break;
            case "scroll":
                var scroll = FindScroll();
                if (scroll == null) Console.WriteLine("no active scroll list");
                else scroll.horizontalNormalizedPosition = float.Parse(arg);
                break;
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

    /// <summary>An active object, its text, whether its button is off, where it is when it is in the world; then its children.</summary>
    static void Print(Transform t, int depth)
    {
        var go = t.gameObject;
        if (!go.activeSelf) return;
        var line = new string(' ', 2 * depth) + go.name;
        var text = go.GetComponent<Text>();
        if (text != null) line += ": \"" + text.text.Replace("\n", "\\n") + "\"" + (text.color.r == 1 && text.color.g == 1 && text.color.b == 1 ? "" : " (colour " + text.color.r + "," + text.color.g + "," + text.color.b + ")");
        var button = go.GetComponent<Button>();
        if (button != null && !button.interactable) line += " [not interactable]";
        if (go.GetComponent<Camera>() != null || go.GetComponent<Rigidbody2D>() != null || go.GetComponent<BaseEnemy>() != null || go.GetComponent<BasePlatform>() != null)
            line += " at (" + t.position.x.ToString("0.0") + ", " + t.position.y.ToString("0.0") + ")";
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), depth + 1);
    }
}
