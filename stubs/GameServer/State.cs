// Stand-in for the game server's database: accounts, characters and the rest, kept in memory.
// Whoever reads or changes it from another thread locks the State object first.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace GameServer
{
    public partial class Character
    {
        public int Cid;
        public int Slot;
        public string Name;
        public int Class;
        public int Level = 1;
        public int Reset;
        public int Relife;
        public int Map;
        public int X;
        public int Y;
        public int Pk;
        public string Guild = string.Empty;
        public int GuildLevel = -1;
        public int Str = 20;
        public int Agi = 20;
        public int Vit = 20;
        public int Ene = 20;
        public int Cmd;
        public int Points;
        public long Money;
        public long Exp;
        public int Life = 100;
        public int Mana = 50;
        public int Shield = 20;
        public string Skills = string.Empty;
    }

    public class Account
    {
        public int Id;
        public string Name;
        public string Password;
        public List<Character> Characters = new List<Character>();
    }

    public class Gate
    {
        public int Id;
        public int Map;
        public int X;
        public int Y;
        // data/move.xml's money for the gate: the map window's price.
        public long Fee;
    }

    public class ResetTier
    {
        public int From;
        public int To;
        public int Level;
        public long Zen;
        public int Points;
    }

    public partial class State
    {
        public static readonly int[] Classes = { 0, 16, 32, 48, 64, 80, 96 };

        public int MaxConnections = 100;
        public int MaxPlayers = 400;
        public int MaxCharacters = 6;
        public int MinNameLength = 4;
        public int MaxNameLength = 10;
        public string LoginNotice = string.Empty;
        public Gate Start = new Gate { Map = 0, X = 134, Y = 127 };
        public List<Account> Accounts = new List<Account>();
        public List<Gate> Gates = new List<Gate>();
        public List<ResetTier> ResetTiers = new List<ResetTier>();
        // The web site's lines (site, zone, game), which WebSite.Start reads.
        public List<string> SiteLines = new List<string>();
        // data/move.xml, read once for the gates' fees.
        private XmlDocument moves;
        private int nextCid = 1;

        public State()
        {
            string file = Path.Combine(AppContext.BaseDirectory, "gamesettings.txt");
            if (File.Exists(file))
            {
                Load(File.ReadAllLines(file));
            }
        }

        // One setting a line: max-connections N, max-players N, max-characters N, name-length MIN MAX,
        // notice TEXT, start MAP X Y, gate ID MAP X Y, reset FROM TO LEVEL ZEN POINTS,
        // monster ID MAP X Y LEVEL, account NAME PASSWORD, character ACCOUNT NAME CLASS LEVEL [RESETS].
        public void Load(string[] lines)
        {
            foreach (string line in lines)
            {
                string[] w = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0 || w[0].StartsWith("#"))
                {
                    continue;
                }
                switch (w[0])
                {
                case "max-connections":
                    MaxConnections = int.Parse(w[1]);
                    break;
                case "max-players":
                    MaxPlayers = int.Parse(w[1]);
                    break;
                case "max-characters":
                    MaxCharacters = int.Parse(w[1]);
                    break;
                case "name-length":
                    MinNameLength = int.Parse(w[1]);
                    MaxNameLength = int.Parse(w[2]);
                    break;
                case "notice":
                    LoginNotice = line.Trim().Substring(w[0].Length).Trim();
                    break;
                case "start":
                    Start = new Gate { Map = int.Parse(w[1]), X = int.Parse(w[2]), Y = int.Parse(w[3]) };
                    break;
                case "gate":
                    Gates.Add(new Gate { Id = int.Parse(w[1]), Map = int.Parse(w[2]), X = int.Parse(w[3]), Y = int.Parse(w[4]), Fee = MoveFee(int.Parse(w[1])) });
                    break;
                case "reset":
                    ResetTiers.Add(new ResetTier { From = int.Parse(w[1]), To = int.Parse(w[2]), Level = int.Parse(w[3]), Zen = long.Parse(w[4]), Points = int.Parse(w[5]) });
                    break;
                case "monster":
                    AddMonster(w);
                    break;
                case "castle":
                    AddCastle(w);
                    break;
                case "npc":
                    AddNpc(w);
                    break;
                case "item":
                    AddItemLine(w);
                    break;
                case "option": case "event": case "reward": case "code": case "mix":
                    AddNpcSetting(w, line);
                    break;
                case "offer":
                    AddOfferLine(w);
                    break;
                case "site": case "zone": case "game":
                    SiteLines.Add(line.Trim());
                    break;
                case "account":
                    AddAccount(w[1], w[2]);
                    break;
                case "character":
                    Character c = CreateCharacter(FindAccount(w[1]), w[2], int.Parse(w[3]));
                    c.Level = int.Parse(w[4]);
                    if (w.Length > 5)
                    {
                        c.Reset = int.Parse(w[5]);
                    }
                    break;
                }
            }
        }

        public Account AddAccount(string name, string password)
        {
            Account a = new Account { Id = Accounts.Count + 1, Name = name, Password = password };
            Accounts.Add(a);
            return a;
        }

        public Account FindAccount(string name)
        {
            return Accounts.Find(a => a.Name == name);
        }

        public Account FindAccount(int id)
        {
            return Accounts.Find(a => a.Id == id);
        }

        public IEnumerable<Character> AllCharacters
        {
            get { return Accounts.SelectMany(a => a.Characters); }
        }

        public Character FindCharacter(string name)
        {
            return AllCharacters.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public Character FindCharacter(int cid)
        {
            return AllCharacters.FirstOrDefault(x => x.Cid == cid);
        }

        // The character with that id, if it belongs to the account a.
        public Character FindCharacter(Account a, int cid)
        {
            Character c = FindCharacter(cid);
            return a != null && c != null && a.Characters.Contains(c) ? c : null;
        }

        public Account OwnerOf(Character c)
        {
            return Accounts.Find(a => a.Characters.Contains(c));
        }

        // A character's or a guild's name: min to max letters or digits.
        public static bool NameOk(string name, int min, int max)
        {
            return name.Length >= min && name.Length <= max && Array.TrueForAll(name.ToCharArray(), char.IsLetterOrDigit);
        }

        // Null when the name and class are fine; otherwise the reason, for the player to read.
        public string CheckNewCharacter(Account a, string name, int cls)
        {
            if (a.Characters.Count >= MaxCharacters)
            {
                return "No free character slot";
            }
            if (Array.IndexOf(Classes, cls) < 0)
            {
                return "Unknown class";
            }
            if (!NameOk(name, MinNameLength, MaxNameLength))
            {
                return "The name must have " + MinNameLength + " to " + MaxNameLength + " letters or digits";
            }
            if (FindCharacter(name) != null)
            {
                return "The name " + name + " is taken";
            }
            return null;
        }

        public Character CreateCharacter(Account a, string name, int cls)
        {
            int slot = 0;
            while (a.Characters.Exists(x => x.Slot == slot))
            {
                slot++;
            }
            Character c = new Character { Cid = nextCid++, Slot = slot, Name = name, Class = cls, Map = Start.Map, X = Start.X, Y = Start.Y };
            a.Characters.Add(c);
            return c;
        }

        private long MoveFee(int gate)
        {
            if (moves == null)
            {
                moves = new XmlDocument();
                moves.Load(Path.Combine(AppContext.BaseDirectory, "data", "move.xml"));
            }
            XmlElement e = (XmlElement)moves.SelectSingleNode("//move[@gate='" + gate + "']");
            return e == null ? 0 : long.Parse(e.GetAttribute("money"));
        }

        public Gate FindGate(int id)
        {
            return Gates.Find(g => g.Id == id);
        }

        // Experience that ends the character's level.
        public long NextExp(Character c)
        {
            return 100L * (c.Level + 1) * (c.Level + 1);
        }

        public ResetTier TierFor(Character c)
        {
            return ResetTiers.Find(t => c.Reset >= t.From && c.Reset < t.To);
        }

        public void DoReset(Character c, ResetTier t)
        {
            c.Money -= t.Zen;
            c.Points += t.Points;
            c.Reset++;
            c.Level = 1;
            c.Exp = 0;
        }
    }
}
