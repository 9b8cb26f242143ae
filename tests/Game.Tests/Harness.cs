using System;
using System.IO;
using GameServer;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Starts the server stand-in once for the test run and the game from its first scene, as the
    // README's start command does, with the client's web requests going through the stand-in proxy.
    public static class Harness
    {
        static Server server;

        public static Server Server
        {
            get
            {
                if (server == null)
                {
                    server = Server.Start(0, 0);
                    Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.WebPort);
                    PlayerLoop.Paced = true;
                }
                return server;
            }
        }

        public static void Start()
        {
            Server.ToString();
            string persistent = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
            if (Directory.Exists(persistent))
            {
                Directory.Delete(persistent, true);
            }
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", persistent);
            PlayerLoop.Reset();
            // A new start has no notices, no locked target and no item catalogue, whatever the game's statics kept.
            Array.Clear(chatclass.dNotice, 0, chatclass.dNotice.Length);
            Array.Clear(ItemsClass.itemAr, 0, ItemsClass.itemAr.Length);
            Config.lockPlayer = -1;
            Config.lockMonster = -1;
            PlayerLoop.LoadFirstScene("laucher");
        }

        public static void Until(Func<bool> done, double seconds = 20)
        {
            Assert.True(PlayerLoop.RunUntil(done, seconds), "timed out");
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                PlayerLoop.Frame();
            }
        }

        public static GameObject Find(string path)
        {
            GameObject go = GameObject.Find(path);
            Assert.True(go != null, path + " not found");
            return go;
        }

        // Taps the shown object through the host's input, as Click does but with no frame after it.
        public static void Press(string path)
        {
            Host("click " + path);
        }

        // Taps the object at the path that the host's "show" gives it.
        public static void Press(Component c)
        {
            Press(Program.PathOf(c.transform));
        }

        public static void Host(string line)
        {
            Assert.True(Program.Do(line), line + ": not found");
        }

        public static void Click(string path)
        {
            Press(path);
            Frames(2);
        }

        public static void Type(string path, string text)
        {
            Host("type " + path + " " + text);
        }

        // What the host's "show PATH" prints: the shown texts under the path, one a line.
        public static string Show(string path)
        {
            return Printed(() => Program.Do("show " + path));
        }

        // What the game and the host print to the console while the action runs.
        public static string Printed(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return printed.ToString();
        }

        public static string Text(string path)
        {
            return Find(path).GetComponent<Text>().text;
        }

        public static bool Shown(string path)
        {
            GameObject go = GameObject.Find(path);
            return go != null && go.activeInHierarchy;
        }

        // Waits for a shown notice that has this text in it.
        public static void Noticed(string text)
        {
            Until(() => Array.Exists(chatclass.dNotice, n => n.active && n.str.Contains(text)));
        }

        // The game has quit: not one more frame runs.
        public static void AssertQuit()
        {
            int frame = Time.frameCount;
            Assert.False(PlayerLoop.RunUntil(() => Time.frameCount > frame, 60));
            Assert.Equal(frame, Time.frameCount);
        }
    }
}
