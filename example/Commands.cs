/*
 * Turns one text command at a time into game input or a printed report. Run strips the comment,
 * splits the verb from its argument and dispatches. Each verb has a guard, so a missing or
 * malformed argument falls through to the usage line. Clicks and taps set Host's mouse state and
 * call Host.Frame. Before that, click resolves its name through Find, which walks the active
 * hierarchy via Active and AddActive. The show and prefs reports and the error messages go out
 * through Out.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The user's commands, passed to the game the way the engine would.</summary>
public static class Commands
{
    const string Usage = "commands: click NAME | tap X Y | key K | wait S | pause | resume | show [NAME] | prefs | quit   (# comment)";

    public static string Strip(string line)
    {
        // Everything from the first # onward is dropped, so names containing # cannot be given.
        int hash = line.IndexOf('#');
        return (hash >= 0 ? line.Substring(0, hash) : line).Trim();
    }

    public static void Run(string line)
    {
        string command = Strip(line);
        if (command.Length == 0) return;
        // A null separator splits on whitespace into at most two parts: "tap 10 20" gives "tap"
        // and "10 20".
        string[] words = command.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        // Each case's when guard checks its argument. A missing or bad one, such as "wait abc" or
        // "tap 10", reaches default and prints the usage.
        switch (words[0])
        {
            case "click" when arg != "": Click(arg); break;
            case "tap" when TryPoint(arg, out Vector3 p): Tap(p); break;
            // Key names match regardless of case, so "key escape" gives KeyCode.Escape.
            case "key" when Enum.TryParse(arg, true, out KeyCode key):
                Host.keyDown = key;
                Host.Frame();
                break;
            case "wait" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float s): Host.Wait(s); break;
            case "pause" when arg == "":
                // The paused flag is sent before the focus flag, then one frame runs.
                Host.SendToAll("OnApplicationPause", true);
                Host.SendToAll("OnApplicationFocus", false);
                Host.Frame();
                break;
            case "resume" when arg == "":
                Host.SendToAll("OnApplicationPause", false);
                Host.SendToAll("OnApplicationFocus", true);
                Host.Frame();
                break;
            case "show": Show(arg); break;
            case "prefs" when arg == "": Prefs(); break;
            case "quit" when arg == "":
                Host.SendToAll("OnApplicationQuit");
                // Saving comes after the quit message, so anything its handlers store is written
                // too.
                PlayerPrefs.Save();
                break;
            default: Out(Usage); break;
        }
    }

    static void Click(string name)
    {
        GameObject go = Find(name);
        if (go == null)
        {
            Out("no active object named " + name);
            return;
        }
        Vector3 p = go.transform.position;
        Button button = go.GetComponent<Button>();
        bool pressed = button != null && button.enabled;
        // With a main camera, the object's world position is converted to screen coordinates;
        // without one, it is tapped as it is.
        Tap(Camera.main != null ? Camera.main.WorldToScreenPoint(p) : p);
        // As in Unity, the button clicks on release, after the frame of the press, when enabled for both.
        if (pressed && button.enabled)
        {
            Host.Try(button.onClick.Invoke, "click " + name);
        }
    }

    static void Tap(Vector3 screen)
    {
        Host.mouseDown = true;
        Host.mousePosition = screen;
        Host.Frame();
    }

    static bool TryPoint(string arg, out Vector3 p)
    {
        string[] xy = arg.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        p = Vector3.zero;
        // Requires exactly two numbers in invariant culture: "1.5 2" parses, while "1,5 2" fails.
        if (xy.Length != 2 || !float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            || !float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)) return false;
        p = new Vector3(x, y, 0);
        return true;
    }

    /// <summary>The first active object (hierarchy order) named NAME, else the first whose path ends with NAME
    /// (e.g. "FireBall/SelectBall").</summary>
    public static GameObject Find(string name)
    {
        // The leading slash anchors the suffix at whole names: "FireBall/SelectBall" matches
        // ".../FireBall/SelectBall", but "Ball/SelectBall" does not. An exact name match anywhere
        // wins over a path match.
        return Active().FirstOrDefault(go => go.name == name)
            ?? Active().FirstOrDefault(go => ("/" + Path(go)).EndsWith("/" + name, StringComparison.Ordinal));
    }

    /// <summary>Active objects, in hierarchy order (roots in creation order, children depth first).</summary>
    static IEnumerable<GameObject> Active()
    {
        // Rebuilt on every call, so each lookup sees the current hierarchy.
        var list = new List<GameObject>();
        foreach (GameObject root in Host.Objects.Where(go => go.transform.parent == null))
            AddActive(root.transform, list);
        return list;
    }

    static void AddActive(Transform t, List<GameObject> list)
    {
        // An inactive object ends the walk, so its children are skipped even if they are active
        // themselves.
        if (!t.gameObject.activeSelf) return;
        list.Add(t.gameObject);
        for (int i = 0; i < t.childCount; i++)
            AddActive(t.GetChild(i), list);
    }

    public static string Path(GameObject go)
    {
        string path = go.name;
        // Built from the leaf upward, giving for example "Canvas/HUD/Coin".
        for (Transform t = go.transform.parent; t != null; t = t.parent)
            path = t.name + "/" + path;
        return path;
    }

    static void Show(string name)
    {
        IEnumerable<GameObject> all = Active();
        if (name != "")
        {
            GameObject root = Find(name);
            if (root == null)
            {
                Out("no active object named " + name);
                return;
            }
            // Keeps the root and its descendants, in the order Active produced.
            all = all.Where(go => go == root || IsUnder(go.transform, root.transform));
        }
        foreach (GameObject go in all)
            Out(Describe(go));
    }

    static bool IsUnder(Transform t, Transform root)
    {
        for (t = t.parent; t != null; t = t.parent)
            if (t == root) return true;
        return false;
    }

    public static string Describe(GameObject go)
    {
        string line = Path(go);
        Text text = go.GetComponent<Text>();
        if (text != null) line += "  text=\"" + text.text + "\"";
        Image image = go.GetComponent<Image>();
        // Fill appears only for an enabled image that is not full, rounded to two places: 0.333
        // prints as 0.33 and 0 as 0.
        if (image != null && image.enabled && image.fillAmount < 1) line += "  fill=" + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture);
        Button button = go.GetComponent<Button>();
        if (button != null) line += "  button=" + (button.enabled ? "on" : "off");
        return line;
    }

    static void Prefs()
    {
        foreach (KeyValuePair<string, object> kv in PlayerPrefs.Entries)
            Out(kv.Key + " = " + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// When no Output handler is set, the line is dropped.
    /// </summary>
    static void Out(string line) => Host.Output?.Invoke(line);
}
