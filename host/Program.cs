// The host's part of the Unity player: loads the first scene and runs frames until Application.Quit.
// It has no window: a person taps, holds and types through the console instead, one line at a time,
// handed to the main thread between frames (see Do), and reads the screen with "show PATH".
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// Console lines are read on a background thread into a queue, and the player loop calls Input on
/// the main thread, which reports scene changes and drains that queue through Do. Do splits a
/// command into its word, a path and trailing numbers, resolves the path with Find, and then queues
/// GUI clicks, sets touches, sends pointer events to the object's own handlers, or prints text.
/// PathOf writes paths in the form Find reads, so a path printed by show can be typed back.
/// </summary>
public static class Program
{
    /// <summary>
    /// The only handoff between the reader thread and the main thread, which is why it is a
    /// concurrent queue.
    /// </summary>
    static readonly ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
    /// <summary>
    /// Starts null, so the first frame always prints the loaded scene.
    /// </summary>
    static string scene;

    public static void Main()
    {
        Thread reader = new Thread(delegate()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Enqueue(line);
            }
        });
        // Console.ReadLine gives null at end of input, which ends this thread; being a background
        // thread, it does not keep the process alive.
        reader.IsBackground = true;
        reader.Start();
        PlayerLoop.LoadFirstScene("laucher");
        PlayerLoop.RunUntil(Input, double.MaxValue);
    }

    static bool Input()
    {
        if (scene != Application.loadedLevelName)
        {
            scene = Application.loadedLevelName;
            Console.WriteLine("scene: " + scene);
        }
        string line;
        // Every line queued since the last frame runs now, in the order typed.
        while (lines.TryDequeue(out line))
        {
            Do(line);
        }
        return false;
    }

    // One line of the console: click PATH [X Y], hold PATH X Y, release PATH, tap X Y, touch X1 Y1 X2 Y2,
    // lift, type PATH TEXT or show [PATH]. A PATH names shown objects only, "\/" standing for a "/"
    // inside a name and NAME#N for the N-th shown one of that name. False when nothing was found.
    public static bool Do(string line)
    {
        // Splits at the first space only, so rest keeps its inner spaces.
        string[] words = line.Trim().Split(new char[] { ' ' }, 2);
        string rest = words.Length > 1 ? words[1] : string.Empty;
        string[] parts = rest.Split(' ');
        int n = parts.Length;
        float[] v = new float[n];
        int numbers = 0;
        // Counts numbers from the end, e.g. "click Panel/OK 10 20" gives numbers 2, x 10 and y 20;
        // an empty rest is one empty part and gives 0.
        while (numbers < n && float.TryParse(parts[n - 1 - numbers], NumberStyles.Float, CultureInfo.InvariantCulture, out v[n - 1 - numbers]))
        {
            numbers++;
        }
        bool point = numbers >= 2;
        float x = point ? v[n - 2] : 0f, y = point ? v[n - 1] : 0f;
        // Only "tap X Y" with exactly two numbers qualifies.
        if (words[0] == "tap" && point && n == 2)
        {
            GuiClicks.Queue(new Vector2(x, y));
            return true;
        }
        if (words[0] == "touch" && numbers == 4 && n == 4)
        {
            InputState.SetTouches(new Touch { fingerId = 0, position = new Vector2(v[0], v[1]) }, new Touch { fingerId = 1, position = new Vector2(v[2], v[3]) });
            return true;
        }
        if (words[0] == "lift")
        {
            InputState.SetTouches();
            return true;
        }
        // For "hold Panel 3 4" the path is "Panel"; release and show keep all of rest as the path,
        // numbers included.
        string path = words[0] == "type" ? parts[0] : (words[0] == "hold" || words[0] == "click") && point ? string.Join(" ", parts, 0, n - 2) : rest;
        GameObject go = Find(path);
        // Position is 0,0 when no point was given.
        PointerEventData ped = new PointerEventData(null) { position = new Vector2(x, y) };
        // An empty path lists every root object and the drawn OnGUI areas; an unknown path falls
        // through to the usage line.
        if (words[0] == "show" && (go != null || path.Length == 0))
        {
            foreach (Transform t in go != null ? new Transform[] { go.transform } : Children(null))
            {
                Show(t.gameObject);
            }
            foreach (KeyValuePair<Rect, string> drawn in go != null ? new KeyValuePair<Rect, string>[0] : GuiClicks.Drawn)
            {
                Rect r = drawn.Key;
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "OnGUI {0:0} {1:0} {2:0} {3:0}: {4}", r.x, r.y, r.width, r.height, drawn.Value.Replace("\n", " ")));
            }
        }
        else if (go == null)
        {
            // Reached whenever the path resolves to nothing, including an empty path for any
            // command but show.
            Console.WriteLine("usage: click PATH [X Y] | hold PATH X Y | release PATH | tap X Y | touch X1 Y1 X2 Y2 | lift | type PATH TEXT | show [PATH] (PATH of a shown object)");
            return false;
        }
        else if (words[0] == "click")
        {
            if (point)
            {
                InputState.MousePosition = new Vector3(x, y, 0f);
            }
            // Down, up, then onClick invoked directly on any Button of the object itself.
            Pointer<IPointerDownHandler>(go, h => h.OnPointerDown(ped));
            Pointer<IPointerUpHandler>(go, h => h.OnPointerUp(ped));
            Pointer<Button>(go, b => b.onClick.Invoke());
        }
        else if (words[0] == "hold" && point)
        {
            // Release later sends the matching up event.
            Pointer<IPointerDownHandler>(go, h => h.OnPointerDown(ped));
            Pointer<IDragHandler>(go, h => h.OnDrag(ped));
        }
        else if (words[0] == "release")
        {
            Pointer<IPointerUpHandler>(go, h => h.OnPointerUp(ped));
        }
        else if (words[0] == "type" && go.GetComponent<InputField>() != null)
        {
            // "type Name hello world" sets "hello world"; "type Name" alone empties the field.
            go.GetComponent<InputField>().text = n > 1 ? rest.Substring(path.Length + 1) : string.Empty;
        }
        // True whenever the object was found, even if no branch matched the command word.
        return true;
    }

    static void Pointer<T>(GameObject go, Action<T> send)
    {
        foreach (T handler in go.GetComponentsInChildren<T>())
        {
            // GetComponentsInChildren also returns descendants; only the object's own components
            // receive the event.
            if (((Component)(object)handler).gameObject == go)
            {
                try
                {
                    // An exception is logged so the remaining handlers still run.
                    send(handler);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    static void Show(GameObject go)
    {
        foreach (Component c in go.GetComponentsInChildren<Component>())
        {
            Text text = c as Text;
            InputField field = c as InputField;
            // Enabled Text shows its text and InputField its text; blank results are not printed.
            string shown = text != null && text.enabled ? text.text : field != null ? field.text : string.Empty;
            if (shown.Trim().Length > 0)
            {
                Console.WriteLine(PathOf(c.transform) + ": " + shown.Replace("\n", " "));
            }
        }
    }

    public static string PathOf(Transform t)
    {
        // Escaped like this so Find does not split at it.
        string name = t.name.Replace("/", "\\/");
        // Only active siblings of the same name are numbered, matching Find, e.g. the third active
        // "Item" becomes "Item#3"; a lone one has no suffix.
        Transform[] same = Array.FindAll(Children(t.parent), s => s.name == t.name && s.gameObject.activeInHierarchy);
        if (same.Length > 1)
        {
            name += "#" + (Array.IndexOf(same, t) + 1);
        }
        return t.parent == null ? name : PathOf(t.parent) + "/" + name;
    }

    static Transform[] Children(Transform parent)
    {
        List<Transform> children = new List<Transform>();
        // With no parent, every found Transform is scanned and only roots are kept.
        foreach (Transform t in parent != null ? (IEnumerable)parent : UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
        {
            if (parent != null || t.parent == null)
            {
                children.Add(t);
            }
        }
        return children.ToArray();
    }

    // Each name is looked for among the shown children, and where the parent has none of that name,
    // found as the game's own Transform.Find finds it (an authored parent holds it from the start).
    static GameObject Find(string path)
    {
        Transform at = null;
        // Splits at "/" unless a backslash precedes it.
        foreach (string step in Regex.Split(path, @"(?<!\\)/"))
        {
            // "Item#2" gives name Item and 2; "Item" gives no number, hence nth 1.
            Match m = Regex.Match(step, @"^(.*?)(?:#(\d+))?$");
            string name = m.Groups[1].Value.Replace("\\/", "/");
            int nth = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 1;
            Transform[] same = Array.FindAll(Children(at), t => t.name == name);
            Transform[] shown = Array.FindAll(same, t => t.gameObject.activeInHierarchy);
            // An nth beyond the active matches yields null.
            Transform next = nth >= 1 && nth <= shown.Length ? shown[nth - 1] : null;
            // Falls back only when no child of that name exists at all and no #N was written.
            if (same.Length == 0 && at != null && !m.Groups[2].Success)
            {
                next = at.Find(name);
            }
            // A fallback result must still be active.
            if (path.Length == 0 || next == null || !next.gameObject.activeInHierarchy)
            {
                return null;
            }
            at = next;
        }
        return at.gameObject;
    }
}
