using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MuPlayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class WorldTests
    {
        // From the launcher into the world with the named character of the account, its avatar made.
        public static void EnterWorld(string account = "test", string password = "test123", string name = "Knight")
        {
            LoginTests.ToCharacterSelect(account, password);
            Click("chonnhanvat/nhanvat" + Array.FindIndex(Config.dSelect, s => s.active && s.name == name));
            Click("chonnhanvat/vaogame");
            Until(() => Application.loadedLevelName == "MuWorld" && Config.dangLoadMap && Config.loadInfoDone && Me() != null);
        }

        public static Character Me()
        {
            return World.arr == null || Config._aIndex < 0 ? null : World.arr[Config._aIndex].obj;
        }

        [Fact]
        public void TheJoystickWalks()
        {
            EnterWorld();
            joystick stick = Find("newUIByVelvevel/otherUI/joystick").GetComponent<joystick>();
            var ped = new UnityEngine.EventSystems.PointerEventData(null) { position = new Vector2(100, 50) };
            stick.OnPointerDown(ped);
            stick.OnDrag(ped);
            for (int i = 0; i < 120; i++) { Frames(1); if (i % 10 == 0) Console.WriteLine("WALK " + Me().Coord.x + "," + Me().Coord.y + " " + Me().transform.position); }
            stick.OnPointerUp(ped);
            Frames(60);
            Console.WriteLine("WALK " + Me().Coord.x + "," + Me().Coord.y + " " + Me().transform.position);
        }

        [Fact]
        public void PlayersOnOneMapSeeEachOther()
        {
            EnterWorld();
            using (RawClient wizard = new RawClient("test2", "test456", "Wizard"))
            {
                wizard.Until("p=\"7\" dt=\"Knight;");
                Until(() => Array.Exists(World.arr, a => a.obj != null && a.obj.tennv == "Wizard"));
                Character other = Array.Find(World.arr, a => a.obj != null && a.obj.tennv == "Wizard").obj;
                Console.WriteLine("OTHER " + other.Coord.x + "," + other.Coord.y);
                wizard.Send(194, 0, 130, 0, 120);
                Until(() => other.Coord.x == 130 && other.Coord.y == 120);
                joystick stick = Find("newUIByVelvevel/otherUI/joystick").GetComponent<joystick>();
                var ped = new UnityEngine.EventSystems.PointerEventData(null) { position = new Vector2(100, 50) };
                stick.OnPointerDown(ped);
                stick.OnDrag(ped);
                wizard.Until("p=\"8\" to=\"" + Config._aIndex + ";");
                stick.OnPointerUp(ped);
            }
            Until(() => !Array.Exists(World.arr, a => a.obj != null && a.obj.tennv == "Wizard"));
            using (RawClient wizard = new RawClient("test2", "test456", "Wizard"))
            {
                wizard.Until("p=\"7\" dt=\"Knight;");
                Click("newUIByVelvevel/otherUI/esc");
                Click("newUIByVelvevel/config/mainmenu/doinv");
                wizard.Until("p=\"9\" aIndex=\"" + Config._aIndex + "\"");
            }
        }

        [Fact]
        public void TheMapWindowTravelsWhereLevelAndMoneyAllow()
        {
            lock (Server.State)
            {
                Server.State.FindCharacter("Knight").Map = 2;
                Server.State.FindCharacter("Knight").Money = 1000;
            }
            EnterWorld();
            Assert.Equal(2, Config.myMapId);
            Click("newUIByVelvevel/otherUI/mapbutton");
            Console.WriteLine("MAPUI " + Find("newUIByVelvevel/mapUI").GetComponent<RectTransform>().anchoredPosition3D);
            Click("newUIByVelvevel/mapUI/panel/Dungeon");
            Frames(30);
            Console.WriteLine("MAP " + Config.myMapId + " " + Find("newUIByVelvevel/mapUI/panel/Dungeon/maumau").GetComponent<Image>().color);
            Click("newUIByVelvevel/otherUI/mapbutton");
            Click("newUIByVelvevel/mapUI/panel/Lorencia");
            Until(() => Config.myMapId == 0 && Config.dangLoadMap);
            Frames(90);
            Console.WriteLine("MAP " + Config.myMapId + " " + Me().Coord.x + "," + Me().Coord.y + " " + Me().transform.position + " logo " + Shown("newUIByVelvevel/logomap") + " " + Text("newUIByVelvevel/minimap/infomap"));
        }

        // A second player on its own connection, speaking the protocol: packets as
        // protocols.newsenddata writes them, replies kept as the decoded text.
        public class RawClient : IDisposable
        {
            private readonly TcpClient tcp = new TcpClient();
            private readonly StringBuilder seen = new StringBuilder();

            public RawClient(string account, string password, string name)
            {
                tcp.Connect("127.0.0.1", Server.GamePort);
                new Thread(Receive) { IsBackground = true }.Start();
                Until("lol");
                byte[] login = new byte[46];
                Encoding.UTF8.GetBytes(account, 0, account.Length, login, 2);
                Encoding.UTF8.GetBytes(password, 0, password.Length, login, 24);
                Send(1, login);
                Until("gt=\"1\"");
                byte[] enter = new byte[22];
                Encoding.UTF8.GetBytes(name, 0, name.Length, enter, 2);
                Send(3, enter);
                Until("gt=\"3\"");
                Send(4);
                Send(226);
            }

            public void Send(byte type, params byte[] fields)
            {
                byte[] p = new byte[fields.Length + 10];
                p[0] = 209;
                p[1] = (byte)(p.Length >> 8);
                p[2] = (byte)p.Length;
                p[3] = type;
                Buffer.BlockCopy(fields, 0, p, 4, fields.Length);
                for (int i = 0; i < p.Length; i++)
                {
                    p[i] = (byte)(255 - p[i]);
                }
                tcp.GetStream().Write(p, 0, p.Length);
            }

            public void Until(string text)
            {
                Harness.Until(() => { lock (seen) return seen.ToString().Contains(text); });
            }

            private void Receive()
            {
                byte[] b = new byte[4096];
                int n;
                try
                {
                    while ((n = tcp.GetStream().Read(b, 0, b.Length)) > 0)
                    {
                        string text = Encoding.UTF8.GetString(b, 0, n);
                        if (text != "lol")
                        {
                            for (int i = 0; i < n; i++) b[i] = (byte)(255 - b[i]);
                            text = Encoding.UTF8.GetString(b, 0, n);
                        }
                        lock (seen) seen.Append(text);
                    }
                }
                catch (Exception)
                {
                }
            }

            public void Dispose()
            {
                tcp.Close();
            }
        }

        [Fact]
        public void EnterTheWorld()
        {
            lock (Server.State)
            {
                Server.State.FindCharacter("Knight").Money = 1234567;
                Server.State.FindCharacter("Knight").Exp = 40200;
            }
            EnterWorld();
            Frames(10);
            Console.WriteLine("POS " + Me().Coord.x + "," + Me().Coord.y + " " + Me().transform.position + " cam " + Camera.main.transform.position);
            foreach (string p in new[] { "newUIByVelvevel/otherUI/maumana/textname", "newUIByVelvevel/otherUI/newmaumana/textmau", "newUIByVelvevel/otherUI/newmaumana/textmana", "newUIByVelvevel/otherUI/newmaumana/textsd", "newUIByVelvevel/inventory/money", "newUIByVelvevel/minimap/infomap" })
            {
                GameObject go = GameObject.Find("newUIByVelvevel").transform.Find(p.Substring(16)).gameObject;
                Console.WriteLine("HUD " + p + " = " + go.GetComponent<Text>().text + " shown " + go.activeInHierarchy);
            }
            Console.WriteLine("EXP " + GameObject.Find("newUIByVelvevel/otherUI/exp/bgexp00").GetComponent<RectTransform>().sizeDelta);
            Console.WriteLine("LOGO " + Shown("newUIByVelvevel/logomap") + " music " + soundmusic.musicmap.isPlaying + " " + (soundmusic.musicmap.clip == null ? "" : soundmusic.musicmap.clip.name) + " sound " + soundmusic.soundMap.isPlaying);
        }
    }
}
