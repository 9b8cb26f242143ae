// The host's part of the Unity player: loads the first scene and runs frames until Application.Quit.
// It has no window: a person taps, holds and types through the console instead, one line at a time,
// handed to the main thread between frames (see Do), and reads the screen with "show PATH".
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static class Program
{
    static readonly ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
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
        while (lines.TryDequeue(out line))
        {
            Do(line);
        }
        return false;
    }

    // One line of the console: click PATH, hold PATH X Y, release PATH, tap X Y, type PATH TEXT or
    // show [PATH]. A PATH names shown objects only, "\/" standing for a "/" inside a name.
    public static void Do(string line)
    {
        string[] words = line.Trim().Split(new char[] { ' ' }, 2);
        string rest = words.Length > 1 ? words[1] : string.Empty;
        string[] parts = rest.Split(' ');
        int n = parts.Length;
        float x = 0f, y = 0f;
        bool point = n >= 2 && float.TryParse(parts[n - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
            && float.TryParse(parts[n - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
        if (words[0] == "tap" && point && n == 2)
        {
            GuiClicks.Queue(new Vector2(x, y));
            return;
        }
        string path = words[0] == "type" ? parts[0] : words[0] == "hold" && point ? string.Join(" ", parts, 0, n - 2) : rest;
        GameObject go = Find(path);
        PointerEventData ped = new PointerEventData(null) { position = new Vector2(x, y) };
        if (words[0] == "show" && (go != null || path.Length == 0))
        {
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
            {
                if (go != null ? t.gameObject == go : t.parent == null)
                {
                    Show(t.gameObject);
                }
            }
        }
        else if (go == null)
        {
            Console.WriteLine("usage: click PATH | hold PATH X Y | release PATH | tap X Y | type PATH TEXT | show [PATH] (PATH of a shown object)");
        }
        else if (words[0] == "click")
        {
            Pointer<IPointerDownHandler>(go, h => h.OnPointerDown(ped));
            Pointer<IPointerUpHandler>(go, h => h.OnPointerUp(ped));
            Pointer<Button>(go, b => b.onClick.Invoke());
        }
        else if (words[0] == "hold" && point)
        {
            Pointer<IPointerDownHandler>(go, h => h.OnPointerDown(ped));
            Pointer<IDragHandler>(go, h => h.OnDrag(ped));
        }
        else if (words[0] == "release")
        {
            Pointer<IPointerUpHandler>(go, h => h.OnPointerUp(ped));
        }
        else if (words[0] == "type" && go.GetComponent<InputField>() != null)
        {
            go.GetComponent<InputField>().text = n > 1 ? rest.Substring(path.Length + 1) : string.Empty;
        }
    }

    static void Pointer<T>(GameObject go, Action<T> send)
    {
        foreach (T handler in go.GetComponentsInChildren<T>())
        {
            if (((Component)(object)handler).gameObject == go)
            {
                send(handler);
            }
        }
    }

    static void Show(GameObject go)
    {
        foreach (Component c in go.GetComponentsInChildren<Component>())
        {
            Text text = c as Text;
            InputField field = c as InputField;
            string shown = text != null && text.enabled ? text.text : field != null ? field.text : string.Empty;
            if (shown.Trim().Length > 0)
            {
                Console.WriteLine(PathOf(c.transform) + ": " + shown.Replace("\n", " "));
            }
        }
    }

    static string PathOf(Transform t)
    {
        string name = t.name.Replace("/", "\\/");
        return t.parent == null ? name : PathOf(t.parent) + "/" + name;
    }

    static GameObject Find(string path)
    {
        string[] names = Regex.Split(path, @"(?<!\\)/");
        GameObject go = path.Length > 0 ? GameObject.Find(names[0].Replace("\\/", "/")) : null;
        for (int i = 1; i < names.Length && go != null; i++)
        {
            GameObject next = null;
            foreach (Transform child in go.transform)
            {
                if (next == null && child.name == names[i].Replace("\\/", "/") && child.gameObject.activeInHierarchy)
                {
                    next = child.gameObject;
                }
            }
            go = next;
        }
        return go;
    }
}
