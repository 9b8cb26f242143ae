// Stand-in for the game server: one client connection. It decodes the packets that
// protocols.newsenddata writes and answers with the elements protocols.xulyDuLieu hands to the
// client's handlers (chonnhanvat, loginToGame, gamerClass), computed from the request and the State.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    public partial class GameSession
    {
        public Account Account;
        public Character Character;
        public int AIndex = -1;
        // The others on the character's map have been shown this player ("7").
        public bool Shown;
        private bool walking;
        private int walkX;
        private int walkY;
        private readonly GameTcp tcp;
        private readonly State state;
        private readonly TcpClient client;
        private readonly NetworkStream stream;
        private readonly object writeLock = new object();

        public GameSession(GameTcp tcp, TcpClient client)
        {
            this.tcp = tcp;
            state = tcp.State;
            this.client = client;
            stream = client.GetStream();
            combatTimer = Every(500, Tick);
            eventTimer = Every(250, EventTick);
        }

        // Runs tick every period ms under the state's lock while this session is open.
        private Timer Every(int period, Action tick)
        {
            Timer timer = null;
            timer = new Timer(x =>
            {
                lock (state)
                {
                    if (!tcp.Sessions.Contains(this))
                    {
                        timer.Dispose();
                        return;
                    }
                    tick();
                }
            }, null, period, period);
            return timer;
        }

        public void Run()
        {
            try
            {
                Write(Encoding.UTF8.GetBytes("lol"));
                while (true)
                {
                    byte[] p = GamePacket.Read(stream);
                    if (p == null)
                    {
                        break;
                    }
                    lock (state)
                    {
                        Handle(p);
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (InvalidDataException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            lock (state)
            {
                Leave();
                tcp.Sessions.Remove(this);
            }
            client.Close();
        }

        private void Handle(byte[] p)
        {
            switch (p[3])
            {
            case 1:
                Login(GamePacket.Text(p, 6, 20), GamePacket.Text(p, 28, 20));
                break;
            case 162:
                Create(GamePacket.Text(p, 8, 16), p[4]);
                break;
            case 161:
                Delete(GamePacket.Text(p, 6, 20));
                break;
            case 3:
                Enter(GamePacket.Text(p, 6, 20));
                break;
            case 170:
                CheckReset(p[4]);
                break;
            case 237:
                BackToSelect();
                break;
            case 4:
                if (Character != null)
                {
                    Send(MeElement(), LifeElement());
                }
                break;
            case 177:
                if (Character != null)
                {
                    Send(GamePacket.Element("lSkill", "dt", Character.Skills));
                }
                break;
            case 25:
                if (Character != null && p[4] == 10)
                {
                    SendItems();
                }
                break;
            case 226:
                if (Character != null && !Shown)
                {
                    Show();
                }
                break;
            case 163:
                Meet(GamePacket.Short(p, 4));
                break;
            case 194:
                Walk(GamePacket.Short(p, 4), GamePacket.Short(p, 6));
                break;
            case 193:
                Step(GamePacket.Short(p, 4), GamePacket.Short(p, 8));
                break;
            case 26:
                if (p[4] != 1)
                {
                    Step(p[8], p[9]);
                }
                break;
            case 36:
                Send(GamePacket.Element("ppii", "td", GamePacket.Short(p, 6)));
                break;
            case 5:
                MoveToGate(p[4], true);
                break;
            case 204:
                Chat(p);
                break;
            case 30:
                Script(GamePacket.Short(p, 4), GamePacket.Short(p, 8), p[10]);
                break;
            case 34:
                DoQuest(p[4]);
                break;
            case 183:
                GetGift(GamePacket.Short(p, 4), p[10]);
                break;
            case 48:
                FromWeb(p[4], p[5], GamePacket.Short(p, 7), p[6]);
                break;
            case 200:
                MixInfo(GamePacket.Short(p, 4));
                break;
            case 201:
                DoMix(GamePacket.Short(p, 4));
                break;
            case 225:
                if (!BoxMove(GamePacket.Short(p, 4), GamePacket.Short(p, 8)) && !TradeMove(GamePacket.Short(p, 4), GamePacket.Short(p, 8)) && !ShopMove(GamePacket.Short(p, 4), GamePacket.Short(p, 8)))
                    MoveItem(GamePacket.Short(p, 4), GamePacket.Short(p, 8));
                break;
            case 167:
                CheckWear(p[4], p[5]);
                break;
            case 207:
                TalkTo(GamePacket.Short(p, 4));
                OpenNpc();
                break;
            case 179:
                CloseWarehouse();
                break;
            case 252:
                Buy(GamePacket.Short(p, 4), p[10]);
                break;
            case 32:
                Sell(GamePacket.Short(p, 6), p[4]);
                break;
            case 24:
                Repair(p[4]);
                break;
            case 222:
                Jewel(GamePacket.Short(p, 4), GamePacket.Short(p, 6));
                break;
            case 236:
                PickUp(GamePacket.Short(p, 4), p[10]);
                break;
            case 250:
                UseItem(GamePacket.Short(p, 4), p[8]);
                break;
            case 220:
                DrinkPotion(p[4]);
                break;
            case 213:
                SpiritMode(p[4]);
                break;
            case 212:
                SpiritAttack(p);
                break;
            case 169:
                StartAttack(p);
                break;
            case 175:
                Attack(p);
                break;
            case 173:
                SkillHit(p);
                break;
            case 246:
                PutOnHotkey(GamePacket.Short(p, 4), GamePacket.Short(p, 8));
                break;
            case 6:
                Reconnect(GamePacket.Text(p, 6, 20), GamePacket.Text(p, 28, 20), GamePacket.Text(p, 52, 48));
                break;
            case 191:
                TogglePk();
                break;
            case 249:
                Command(p[4], GamePacket.Short(p, 6));
                break;
            case 18:
                CreateGuild(GamePacket.Text(p, 6, 12));
                break;
            case 164:
                GuildInfo(p[6]);
                break;
            case 19:
                AdmitToGuild(GamePacket.Short(p, 6));
                break;
            case 165:
                SetRank(p[4], p[6]);
                break;
            case 166:
                Kick(p[6]);
                break;
            case 224:
                AnswerGuild(p[4], GamePacket.Short(p, 5));
                break;
            case 208:
                EndGuildTie(p[4]);
                break;
            case 248:
                JoinParty(GamePacket.Short(p, 6));
                break;
            case 247:
                RemoveFromParty(GamePacket.Short(p, 6));
                break;
            case 202:
                AcceptDuel(GamePacket.Short(p, 6));
                break;
            case 221:
                DuelHit(GamePacket.Short(p, 4));
                WarHit(GamePacket.Short(p, 4));
                PlayerHit(p);
                break;
            case 192:
                AcceptWar(GamePacket.Short(p, 4));
                break;
            case 199:
                AcceptTrade(GamePacket.Short(p, 6));
                break;
            case 196:
                OfferZen(GamePacket.Short(p, 6) | (long)GamePacket.Short(p, 8) << 16);
                break;
            case 198:
                AcceptOffer();
                break;
            case 197:
                EndTrade();
                break;
            case 168:
                BankMove(p[4], p[5], GamePacket.Short(p, 6) | GamePacket.Short(p, 8) << 16);
                break;
            case 195:
                PutOnMarket(GamePacket.Short(p, 6) | GamePacket.Short(p, 8) << 16, GamePacket.Short(p, 10), p[12], p[14]);
                SetPrice(GamePacket.Short(p, 6) | GamePacket.Short(p, 8) << 16, GamePacket.Short(p, 10), p[12], p[14]);
                break;
            case 203:
                OpenShop(true, GamePacket.Text(p, 7, p.Length - 7));
                break;
            case 206:
                OpenShop(false, null);
                break;
            case 240:
                BuyFromShop(GamePacket.Short(p, 4), p[10]);
                break;
            case 180:
                BuyOffer(GamePacket.Short(p, 4) | GamePacket.Short(p, 6) << 16, p[10]);
                break;
            }
        }

        private void Login(string name, string password)
        {
            List<string> reply = new List<string>();
            if (state.LoginNotice != string.Empty)
            {
                reply.Add(GamePacket.Element("notilogin", "dt", state.LoginNotice));
            }
            Account a = state.FindAccount(name);
            if (a == null || a.Password != password)
            {
                reply.Add(GamePacket.Element("msg", "dt", "Wrong account or password"));
            }
            else
            {
                Account = a;
                reply.Add(GamePacket.Element("-1", "gt", 1, "mp", state.MaxPlayers + ";" + a.Id));
                foreach (Character c in a.Characters)
                {
                    reply.Add(SelectElement("3", c));
                }
            }
            Send(reply.ToArray());
        }

        private void Create(string name, int cls)
        {
            if (Account == null || Character != null)
            {
                return;
            }
            string why = state.CheckNewCharacter(Account, name, cls);
            if (why != null)
            {
                Send(GamePacket.Element("101noti", "dt", why));
                return;
            }
            Send(SelectElement("101", state.CreateCharacter(Account, name, cls)));
        }

        private void Delete(string name)
        {
            if (Account == null || Character != null)
            {
                return;
            }
            Character c = Account.Characters.Find(x => x.Name == name);
            if (c == null)
            {
                Send(GamePacket.Element("noticnv", "dt", "No character " + name));
                return;
            }
            Account.Characters.Remove(c);
            Send(GamePacket.Element("100", "dt", c.Name));
        }

        private void Enter(string name)
        {
            if (Account == null || Character != null)
            {
                return;
            }
            Character c = Account.Characters.Find(x => x.Name == name);
            string why = null;
            int ai = tcp.FreeIndex();
            if (c == null)
            {
                why = "No character " + name;
            }
            else if (tcp.Playing(c) != null)
            {
                why = name + " is already in the game";
            }
            else if (ai < 0)
            {
                why = "The world is full";
            }
            if (why != null)
            {
                Send(GamePacket.Element("noticnv", "dt", why));
                return;
            }
            // The event maps are not entered directly: one who left the game on one is at the start.
            if (state.CastleOf(c.Map) != null)
            {
                c.Map = state.Start.Map;
                c.X = state.Start.X;
                c.Y = state.Start.Y;
            }
            Character = c;
            AIndex = ai;
            Shown = false;
            walking = false;
            Send(GamePacket.Element("-1", "gt", 3, "map", c.Map));
        }

        // gigi 1 comes from character select, 0 from the game: the web's reset names the character,
        // checks the rule and answers the player. 3 asks for the reset info.
        private void CheckReset(int gigi)
        {
            if (Account == null)
            {
                return;
            }
            if (gigi == 3 && Character != null)
            {
                Send(GamePacket.Element("infors", "d", Character.Cid + ";" + Character.Level + ";" + Character.Reset));
                return;
            }
            Send(GamePacket.Element("okrs"));
        }

        private void BackToSelect()
        {
            if (Character == null)
            {
                return;
            }
            Leave();
            List<string> reply = new List<string>();
            foreach (Character c in Account.Characters)
            {
                reply.Add(SelectElement("3", c));
            }
            Send(reply.ToArray());
        }

        // The others on the map see this player, and this player sees them.
        private void Show()
        {
            List<string> others = new List<string>();
            foreach (GameSession s in tcp.OnMap(Character.Map, this))
            {
                others.Add(s.OtherElement());
                s.Send(OtherElement());
            }
            Shown = true;
            if (others.Count > 0)
            {
                Send(others.ToArray());
            }
        }

        private void Hide()
        {
            Apart();
            ToOthers(GamePacket.Element("9", "aIndex", AIndex));
            Shown = false;
        }

        private void Leave()
        {
            if (Character == null)
            {
                return;
            }
            Hide();
            LeaveParty();
            Character.ShopOpen = false;
            Character = null;
            AIndex = -1;
        }

        private void Meet(int ai)
        {
            if (!Shown)
            {
                return;
            }
            GameSession s = tcp.InWorld(ai);
            if (s != null && s != this && s.Shown && s.Character.Map == Character.Map)
            {
                Send(s.OtherElement());
            }
        }

        private void Walk(int x, int y)
        {
            if (!Shown)
            {
                return;
            }
            string to = AIndex + ";" + Character.X + ";" + Character.Y + ";" + x + ";" + y;
            ToOthers(GamePacket.Element("8", "to", to));
            walking = x != Character.X || y != Character.Y;
            walkX = x;
            walkY = y;
        }

        // Steps on a walk the others were told of only move the stored position; a position
        // reached otherwise (a push back) is sent to them.
        private void Step(int x, int y)
        {
            if (Character == null)
            {
                return;
            }
            int fromX = Character.X;
            int fromY = Character.Y;
            Character.X = x;
            Character.Y = y;
            if (walking)
            {
                walking = x != walkX || y != walkY;
                return;
            }
            if (x != fromX || y != fromY)
            {
                ToOthers(GamePacket.Element("nMove", "ai", AIndex, "data", fromX + "," + fromY + "," + x + "," + y));
            }
        }

        // The map window's trip (paid) costs data/move.xml's fee for the gate; an NPC's takes its own.
        private void MoveToGate(int gate, bool paid = false)
        {
            Gate g = state.FindGate(gate);
            if (Character == null || g == null || paid && Character.Money < g.Fee)
            {
                return;
            }
            Hide();
            walking = false;
            Character.Map = g.Map;
            Character.X = g.X;
            Character.Y = g.Y;
            Character.Money -= paid ? g.Fee : 0;
            Send(GamePacket.Element("5", "dt", g.Map + " " + g.X + " " + g.Y), MoneyElement());
        }

        // chonnhanvat.addPlayer: dt is slot;name;level;class;pk;cid;guild level;guild, it the items.
        private static string SelectElement(string p, Character c)
        {
            string dt = c.Slot + ";" + c.Name + ";" + c.Level + ";" + c.Class + ";" + c.Pk + ";" + c.Cid + ";" + c.GuildLevel + ";" + c.Guild;
            return GamePacket.Element(p, "dt", dt, "it", c.WornView);
        }

        // gamerClass.getUpPlayer: dt has 29 ';' fields, op[6] is the character id, me="1" marks
        // the local player, dh the partner's name.
        private string MeElement()
        {
            Character c = Character;
            string dt = string.Join(";", new object[] {
                c.Name, c.Guild, c.Level, c.Class, c.Pk, c.Map, c.X, c.Y, 0, c.X, c.Y, AIndex,
                c.Str, c.Agi, c.Vit, c.Ene, c.Cmd, c.Points, c.Money, c.Gold, c.Dcoins, c.Exp, state.NextExp(c),
                c.Life, c.Mana, c.Life, c.Mana, c.GuildLevel, GuildId(c) });
            return GamePacket.Element("4", "dt", dt, "op", "0,0,0,0,0,0," + c.Cid, "me", 1, "dh", string.Empty);
        }

        // gamerClass.showMauMana: dt is life, life left, mana, mana left; sd is shield left;shield.
        private string LifeElement()
        {
            Character c = Character;
            return GamePacket.Element("61", "dt", c.Life + " " + (c.Life - c.Hurt) + " " + c.Mana + " " + (c.Mana - c.Spent), "sd", c.Shield + ";" + c.Shield);
        }

        // gamerClass.meetPlayer: dt is name;guild;level;class;pk;map;x;y;z;pX;pY;index;die;(unread);
        // guild rank;guild id, love the partner's name, shop open||its name.
        private string OtherElement()
        {
            Character c = Character;
            string dt = string.Join(";", new object[] {
                c.Name, c.Guild, c.Level, c.Class, c.Pk, c.Map, c.X, c.Y, 0, c.X, c.Y, AIndex, 0, string.Empty, c.GuildLevel, GuildId(c) });
            return GamePacket.Element("7", "dt", dt, "op", string.Empty, "love", string.Empty, "shop", (c.ShopOpen ? 1 : 0) + "||" + c.ShopName);
        }

        public void Send(params string[] elements)
        {
            Write(GamePacket.Encode(elements));
        }

        private void Write(byte[] bytes)
        {
            try
            {
                lock (writeLock)
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            catch (IOException)
            {
                client.Close();
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}
