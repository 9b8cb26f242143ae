// Stands in for the Loom threading helper (outside code): work on a worker thread, actions queued back to the main thread.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public class Loom : MonoBehaviour
{
    static readonly List<Action> queued = new List<Action>();
    static Loom current;

    static void Initialize()
    {
        if (current != null)
        {
            return;
        }
        GameObject go = new GameObject("Loom");
        DontDestroyOnLoad(go);
        current = go.AddComponent<Loom>();
    }

    public static void RunAsync(Action action)
    {
        Initialize();
        ThreadPool.QueueUserWorkItem(delegate
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        });
    }

    /// <summary>
    /// Unlike Loom, this does not create the Loom object: queued actions wait until RunAsync has
    /// made it.
    /// </summary>
    public static void QueueOnMainThread(Action action)
    {
        lock (queued)
        {
            queued.Add(action);
        }
    }

    void Update()
    {
        Action[] actions;
        lock (queued)
        {
            actions = queued.ToArray();
            queued.Clear();
        }
        foreach (Action action in actions)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
