// The host's part of the Unity player: loads the first scene and runs frames until Application.Quit.
// It has no window: a person clicks and types through the console instead ("click PATH",
// "type PATH TEXT"), one line at a time, handed to the main thread between frames.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;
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
            string[] words = line.Trim().Split(new char[] { ' ' }, 3);
            GameObject go = words.Length > 1 ? Find(words[1]) : null;
            if (go == null)
            {
                Console.WriteLine("usage: click PATH | type PATH TEXT (PATH of an object in the scene)");
            }
            else if (words[0] == "click" && go.GetComponent<Button>() != null)
            {
                go.GetComponent<Button>().onClick.Invoke();
            }
            else if (words[0] == "type" && go.GetComponent<InputField>() != null)
            {
                go.GetComponent<InputField>().text = words.Length > 2 ? words[2] : string.Empty;
            }
        }
        return false;
    }

    static GameObject Find(string path)
    {
        string[] parts = path.Split(new char[] { '/' }, 2);
        GameObject root = GameObject.Find(parts[0]);
        if (root == null || parts.Length == 1)
        {
            return root;
        }
        Transform child = root.transform.Find(parts[1]);
        return child != null ? child.gameObject : null;
    }
}
