/*
 * Helpers that carry the client from login into the world, find avatars and drive the on-screen
 * controls, with tests for entering, walking, seeing another player, travelling between maps, the
 * minimap and the ping. A typical test changes Server.State under lock, enters the world, acts
 * through Click, Stick or a RawClient, then waits with Until for the client or the server to
 * reflect it. RawClient opens its own connection and speaks the game's packet framing directly, so
 * a second player can act while the client under test is watched. Its constructor does the login
 * handshake, and its replies are collected on a background thread for Until to search.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MuPlayer;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class WorldTests
    {
        // From the launcher into the world with the account's named character, its avatar built.
        public static void EnterWorld(string account = "test", string password = "test123", string name = "Knight")
        {
            // Passing true to EnterGame makes entry also wait for the map to load.
            LoginTests.ToCharacterSelect(account, password);
            EnterGame(name, true);
        }

        // On character select, picks the named character and enters the game: until the world is
        // there with the avatar built (and the map loaded, when map is set).
        public static void EnterGame(string name, bool map = false)
        {
            // The slot button's name is nhanvat plus the index of the active select entry that has
            // this name; the second slot, for example, is nhanvat1.
            Click("chonnhanvat/nhanvat" + Array.FindIndex(Config.dSelect, s => s.active && s.name == name));
            Click("chonnhanvat/vaogame");
            // dangLoadMap is required only when map is set; the other three conditions are always
            // waited for.
            Until(() => Application.loadedLevelName == "MuWorld" && (!map || Config.dangLoadMap) && Config.loadInfoDone && Me() != null);
        }

        /// <summary>
        /// Password of every account that EnterNew creates.
        /// </summary>
        public const string NewPassword = "new123";

        // A new account (the name in lower case, NewPassword) whose one character of this class
        // stands at the start; set changes it further. Logs it into the world and returns it.
        public static GameServer.Character EnterNew(string name, int cls, Action<GameServer.Character> set = null)
        {
            GameServer.Character c;
            // The character is created and adjusted under lock before logging in, so the client
            // loads the changed values.
            lock (Server.State)
            {
                c = Server.State.CreateCharacter(Server.State.AddAccount(name.ToLower(), NewPassword), name, cls);
                if (set != null)
                {
                    set(c);
                }
            }
            // The account name is the character name in lower case, so Phoenix logs in as phoenix.
            EnterWorld(name.ToLower(), NewPassword, name);
            return c;
        }

        public static Character Me()
        {
            // Null until World.arr exists and the own index is non-negative; otherwise it is the
            // avatar in that slot.
            return World.arr == null || Config._aIndex < 0 ? null : World.arr[Config._aIndex].obj;
        }

        public static Character Avatar(string name)
        {
            return Array.Find(World.arr, a => a.obj != null && a.obj.tennv == name).obj;
        }

        // Wizard (test2) on a raw client beside me, its avatar shown; when told is given, after
        // Wizard is told of that player first.
        public static RawClient Wizard(string told = null)
        {
            RawClient wizard = new RawClient("test2", "test456", "Wizard");
            // If any wait fails, the connection is closed before the exception is rethrown, so no
            // connection is left open.
            try
            {
                if (told != null)
                {
                    // Waits until Wizard's received text holds a p="7" record whose dt starts with
                    // the told name.
                    wizard.Until("p=\"7\" dt=\"" + told + ";");
                }
                Until(() => Avatar("Wizard") != null);
            }
            catch
            {
                wizard.Dispose();
                throw;
            }
            return wizard;
        }

        // Locks on the player through its name tag, the button named after it over its avatar.
        public static void LockOn(string name)
        {
            Button tag = null;
            // The assignment inside the condition keeps the button found on the last poll for the
            // press that follows.
            Until(() => (tag = Config.PlayerUI.GetComponentsInChildren<Button>().FirstOrDefault(b => b.name == name)) != null);
            Press(tag);
        }

        // The raw client's player says hi, and I lock on it through the name tag over the speaker.
        public static void LockOnSpeaker(RawClient raw, Character other)
        {
            // Chat packet with channel 0 and the line at offset 3, the layout Say uses when there
            // is no whisper name: "hi" followed by two zero bytes.
            raw.Send(204, 0, 0, 0, (byte)'h', (byte)'i', 0, 0);
            // The name tag must be active before it can be pressed.
            Until(() => other.textnameGO != null && other.textnameGO.activeInHierarchy);
            Press(other.textnameGO.transform);
        }

        // Holds the on-screen stick right of its centre through the host's input, which walks one
        // tile up and right a step (the camera looks along the diagonal), or lets it go.
        public static void Stick(bool held)
        {
            Program.Do(held ? "hold newUIByVelvevel/otherUI/joystick 100 50" : "release newUIByVelvevel/otherUI/joystick");
        }

        [Fact]
        public void EnteringShowsTheCharacterOnItsMapWithItsHud()
        {
            int x, y, life, mana;
            long next;
            lock (Server.State)
            {
                GameServer.Character c = Server.State.FindCharacter("Knight");
                c.Money = 1234567;
                c.Exp = Server.State.NextExp(c) / 2;
                x = c.X;
                y = c.Y;
                // Shown life and mana are the maxima less what has been lost or spent.
                life = c.Life - c.Hurt;
                mana = c.Mana - c.Spent;
                next = Server.State.NextExp(c);
            }
            EnterWorld();
            Assert.True(Me().Coord.x == x && Me().Coord.y == y);
            Assert.True(Config.myWorld.map.terrain.GetHeight(Me().Coord) == Me().transform.position);
            Assert.Equal("Knight lv.400 rs.0 rl.0", Text("newUIByVelvevel/otherUI/maumana/textname"));
            Assert.Equal(life.ToString(), Text("newUIByVelvevel/otherUI/newmaumana/textmau"));
            Assert.Equal(mana.ToString(), Text("newUIByVelvevel/otherUI/newmaumana/textmana"));
            Assert.Equal("20", Text("newUIByVelvevel/otherUI/newmaumana/textsd"));
            // With half the experience the bar is expected to be 107 units wide, compared to one
            // decimal place.
            Assert.Equal(107f, Find("newUIByVelvevel/otherUI/exp/bgexp00").GetComponent<RectTransform>().sizeDelta.x, 1);
            // Commas are stripped before comparing; with next = 1000 the text must read 500 ~
            // 1000.
            Assert.Equal(next / 2 + " ~ " + next, Find("newUIByVelvevel").transform.Find("characterinfo/text/cexp").GetComponent<Text>().text.Replace(",", ""));
            Assert.Equal("1,234,567", Find("newUIByVelvevel").transform.Find("inventory/money").GetComponent<Text>().text);
            string map = Config.ducmapsettings[Config.myMapId].name;
            Assert.Equal(map + "(" + x + ":" + y + ")", Text("newUIByVelvevel/minimap/infomap"));
            Assert.True(Shown("newUIByVelvevel/logomap"));
            Assert.Same(Config.ducmapsettings[Config.myMapId].texturelogo, Find("newUIByVelvevel/logomap").GetComponent<RawImage>().texture);
            Assert.True(soundmusic.soundMap.isPlaying);
            Assert.Equal(soundmusic.getsound(Config.ducmapsettings[Config.myMapId].music), "sound/" + soundmusic.musicmap.clip.name);
        }

        [Fact]
        public void TheJoystickWalksUpToABlockedTile()
        {
            EnterWorld();
            int x = Me().Coord.x;
            int y = Me().Coord.y;
            // The client's zone cell two steps past where the walk should end is set to 4, and the
            // walk is expected to stop at (x + 2, y + 2), just before it.
            Config.myWorld.players.zones[x + 3, y + 3] = 4;
            Stick(true);
            Until(() => Me().Coord.x == x + 2 && Me().Coord.y == y + 2);
            // The stick stays held for 60 more frames to show the character does not pass the
            // cell.
            Frames(60);
            Stick(false);
            Assert.True(Me().Coord.x == x + 2 && Me().Coord.y == y + 2);
            Assert.Contains("newUIByVelvevel/minimap/infomap: Lorencia(" + (x + 2) + ":" + (y + 2) + ")", Show("newUIByVelvevel/minimap"));
            // The server learns the new position only after the client reports it, so this waits
            // for it.
            Until(() => { lock (Server.State) return Server.State.FindCharacter("Knight").X == x + 2 && Server.State.FindCharacter("Knight").Y == y + 2; });
        }

        [Fact]
        public void PlayersOnOneMapSeeEachOtherAppearWalkAndLeave()
        {
            EnterWorld();
            using (RawClient wizard = Wizard("Knight"))
            {
                Character other = Avatar("Wizard");
                // Move packet: the target coordinates follow as two-byte pairs, high byte first,
                // here 130 and 120.
                wizard.Send(194, 0, 130, 0, 120);
                Until(() => other.Coord.x == 130 && other.Coord.y == 120);
                Stick(true);
                // Walking my character makes Wizard receive a p="8" record naming my index.
                wizard.Until("p=\"8\" to=\"" + Config._aIndex + ";");
                Stick(false);
            }
            // Closing Wizard's connection must remove its avatar from my world.
            Until(() => Avatar("Wizard") == null);
            using (RawClient wizard = new RawClient("test2", "test456", "Wizard"))
            {
                wizard.Until("p=\"7\" dt=\"Knight;");
                Click("newUIByVelvevel/otherUI/esc");
                Click("newUIByVelvevel/config/mainmenu/doinv");
                // Leaving through the escape menu makes the newly connected Wizard receive a p="9"
                // record with my index.
                wizard.Until("p=\"9\" aIndex=\"" + Config._aIndex + "\"");
            }
        }

        [Fact]
        public void TheMapWindowTravelsOnlyWhereLevelAndMoneyAllow()
        {
            lock (Server.State)
            {
                Server.State.FindCharacter("Knight").Map = 2;
                Server.State.FindCharacter("Knight").X = 120;
                Server.State.FindCharacter("Knight").Money = 1000;
            }
            EnterWorld();
            Click("newUIByVelvevel/otherUI/mapbutton");
            Assert.True(Find("newUIByVelvevel/mapUI").GetComponent<RectTransform>().anchoredPosition3D == Vector3.zero);
            // The Dungeon entry's marker is red.
            Assert.Equal(Color.red.r, Find("newUIByVelvevel/mapUI/panel/Dungeon/maumau").GetComponent<Image>().color.r);
            Click("newUIByVelvevel/mapUI/panel/Dungeon");
            // After clicking Dungeon and 30 frames, the map id is still 2.
            Frames(30);
            Assert.Equal(2, Config.myMapId);

            Click("newUIByVelvevel/otherUI/mapbutton");
            Click("newUIByVelvevel/mapUI/panel/Lorencia");
            // Choosing Lorencia lands on map 0 at (134, 127) once the map is loaded, and the
            // server records the move.
            Until(() => Config.myMapId == 0 && Config.dangLoadMap && Me().Coord.x == 134 && Me().Coord.y == 127);
            Until(() => Text("newUIByVelvevel/minimap/infomap").StartsWith("Lorencia("));
            lock (Server.State) Assert.Equal(0, Server.State.FindCharacter("Knight").Map);
        }

        [Fact]
        public void TheMinimapHidesResizesAndFollowsTheCharacter()
        {
            EnterWorld();
            RectTransform img = Find("newUIByVelvevel/minimap/linhtinh/panel/img").GetComponent<RectTransform>();
            // Each click on linhtinh sets the next size in turn: 512, then 1024, then back to 256.
            foreach (float size in new float[] { 512, 1024, 256 })
            {
                Click("newUIByVelvevel/minimap/linhtinh");
                Assert.Equal(size, img.sizeDelta.x);
            }
            Click("newUIByVelvevel/minimap/clicktohide");
            Assert.False(Shown("newUIByVelvevel/minimap/linhtinh"));
            Click("newUIByVelvevel/minimap/clicktohide");
            Assert.True(Shown("newUIByVelvevel/minimap/linhtinh"));

            int x = Me().Coord.x;
            Stick(true);
            Until(() => Me().Coord.x == x + 2);
            Stick(false);
            Frames(30);
            MuCoord at = Me().Coord;
            Assert.Equal(Config.ducmapsettings[Config.myMapId].name + "(" + at.x + ":" + at.y + ")", Text("newUIByVelvevel/minimap/infomap"));
            // The map image shifts with the character; at (130, 120) it sits at (-130 + 64 - 2.5,
            // 256 - 120 - 64 - 2.5) = (-68.5, 69.5).
            Assert.True(img.anchoredPosition == new Vector2(-at.x + 64 - 2.5f, 256 - at.y - 64 - 2.5f));
        }

        [Fact]
        public void TheHudShowsThePing()
        {
            EnterWorld();
            Until(() => Text("newUIByVelvevel/otherUI/soping").StartsWith("Ping "), 25);
        }

        // A second player on its own connection, speaking the protocol: packets as
        // protocols.newsenddata writes them, the replies kept as decoded text.
        public class RawClient : IDisposable
        {
            private readonly TcpClient tcp = new TcpClient();
            /// <summary>
            /// Received text, written by the Receive thread and searched by Until, so both take its
            /// lock.
            /// </summary>
            private readonly StringBuilder seen = new StringBuilder();

            public RawClient(string account, string password, string name)
            {
                tcp.Connect("127.0.0.1", Server.GamePort);
                // The receiver starts before the first wait, since every wait depends on text it
                // has collected.
                new Thread(Receive) { IsBackground = true }.Start();
                // Each step waits for the server's answer before sending the next: the greeting
                // text, then login, then character entry.
                Until("lol");
                byte[] login = new byte[46];
                // Login body of 46 bytes: account at offset 2 and password at offset 24, with the
                // rest left zero.
                Encoding.UTF8.GetBytes(account, 0, account.Length, login, 2);
                Encoding.UTF8.GetBytes(password, 0, password.Length, login, 24);
                Send(1, login);
                Until("gt=\"1\"");
                byte[] enter = new byte[22];
                // Entry body of 22 bytes, with the character name at offset 2.
                Encoding.UTF8.GetBytes(name, 0, name.Length, enter, 2);
                Send(3, enter);
                Until("gt=\"3\"");
                // Packets 4 and 226 are sent with empty bodies once entry is confirmed.
                Send(4);
                Send(226);
            }

            // The chat packet (204): channel, then the line; a whisper has the name first.
            public void Say(int channel, string line, string to = "")
            {
                // Length is 3 plus the line's bytes, or 16 plus them for a whisper, with the name
                // at offset 3 and the line at 16; Say(0, "hi") sends 5 bytes.
                byte[] f = new byte[to == string.Empty ? 3 + Encoding.UTF8.GetByteCount(line) : 16 + Encoding.UTF8.GetByteCount(line)];
                f[0] = (byte)channel;
                Encoding.UTF8.GetBytes(to, 0, to.Length, f, 3);
                Encoding.UTF8.GetBytes(line, 0, line.Length, f, to == string.Empty ? 3 : 16);
                Send(204, f);
            }

            // A packet whose byte 4 is a kind and bytes 6-7 a player's index.
            public void ToPlayer(byte type, int kind, int ai)
            {
                // Send puts the fields from offset 4, so kind lands on byte 4 and ai on bytes 6
                // and 7, high byte first; ai = 300 gives bytes 1 and 44.
                Send(type, (byte)kind, 0, (byte)(ai >> 8), (byte)ai);
            }

            public void Send(byte type, params byte[] fields)
            {
                // Frame: 209, a two-byte total length (high byte first), the type, then the fields
                // from offset 4; the total is the fields plus 10, so Send(4) writes 10 bytes whose
                // length field reads 0, 10.
                byte[] p = new byte[fields.Length + 10];
                p[0] = 209;
                p[1] = (byte)(p.Length >> 8);
                p[2] = (byte)p.Length;
                p[3] = type;
                Buffer.BlockCopy(fields, 0, p, 4, fields.Length);
                // Every byte, header included, is sent as 255 minus its value, so 209 goes out as
                // 46.
                for (int i = 0; i < p.Length; i++)
                {
                    p[i] = (byte)(255 - p[i]);
                }
                tcp.GetStream().Write(p, 0, p.Length);
            }

            public void Until(string text)
            {
                // The search covers everything received since connecting, so text that arrived
                // before the call also matches.
                Harness.Until(() => { lock (seen) return seen.ToString().Contains(text); });
            }

            private void Receive()
            {
                byte[] b = new byte[4096];
                int n;
                try
                {
                    // Each chunk read is decoded on its own until the server closes the
                    // connection.
                    while ((n = tcp.GetStream().Read(b, 0, b.Length)) > 0)
                    {
                        string text = Encoding.UTF8.GetString(b, 0, n);
                        // A chunk that reads exactly lol is kept as it is; any other chunk is
                        // turned back by taking each byte from 255 before decoding it as UTF-8.
                        if (text != "lol")
                        {
                            for (int i = 0; i < n; i++)
                            {
                                b[i] = (byte)(255 - b[i]);
                            }
                            text = Encoding.UTF8.GetString(b, 0, n);
                        }
                        lock (seen)
                        {
                            seen.Append(text);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            public void Dispose()
            {
                // Closing the connection also ends Receive's read loop.
                tcp.Close();
            }
        }
    }
}
