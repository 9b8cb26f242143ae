// Stand-in for the game server's scripts and rewards: what the talking NPCs offer (`option NPC KIND
// LEVEL RESETS ZEN ARG TITLE|TEXT`, KIND text, gate ARG, quest paying ARG zen, web sending TEXT to the
// site), the events and rewards of the site's panel (`event TYPE LABEL|TITLE|TEXT`, `reward ID TYPE
// LEVEL GR ID ITEMLEVEL TITLE|NOTE`), the gift codes of the site's commands (`code CODE GR ID LEVEL`)
// and the Chaos Goblin's mixes (`mix ID RATE FEE GR ID LEVEL`: the result of data/mixItem.xml's recipe ID).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace GameServer
{
    public partial class Character
    {
        // 0 no quest, 1 taken, 2 done.
        public int Quest;
    }

    public class NpcOption
    {
        public int Npc;
        public string Kind;
        public int Level;
        public int Resets;
        public long Zen;
        public int Arg;
        public string Title;
        public string Text;
    }

    public class WebEvent
    {
        public int Type;
        public string Label;
        public string Title;
        public string Text;
    }

    public class Reward
    {
        public int Id;
        public int Type;
        public int Level;
        public Item Item;
        public string Title;
        public string Note;
        public HashSet<int> Claimed = new HashSet<int>();
    }

    // An item the site promised a character; the game server hands it over (48).
    public class Grant
    {
        public int Id;
        public int Cid;
        public string Code;
        public Item Item;
    }

    public class Mix
    {
        public int Id;
        public int Rate;
        public long Fee;
        public Item Result;
        // One list a "||" line of the recipe, its alternatives in it.
        public List<List<Item>> Lines = new List<List<Item>>();
    }

    public partial class State
    {
        public List<NpcOption> Options = new List<NpcOption>();
        public List<WebEvent> WebEvents = new List<WebEvent>();
        public List<Reward> Rewards = new List<Reward>();
        public Dictionary<string, Item> Codes = new Dictionary<string, Item>();
        public HashSet<string> UsedCodes = new HashSet<string>();
        public List<Grant> Grants = new List<Grant>();
        public List<Mix> Mixes = new List<Mix>();
        private int nextGrant = 1;

        private void AddNpcSetting(string[] w, string line)
        {
            string[] rest = line.Trim().Split(new char[] { ' ', '\t' }, w[0] == "event" ? 3 : 8, StringSplitOptions.RemoveEmptyEntries);
            string[] parts = rest[rest.Length - 1].Trim().Split('|');
            switch (w[0])
            {
            case "option":
                Options.Add(new NpcOption { Npc = int.Parse(w[1]), Kind = w[2], Level = int.Parse(w[3]), Resets = int.Parse(w[4]), Zen = long.Parse(w[5]), Arg = int.Parse(w[6]), Title = parts[0], Text = parts.Length > 1 ? parts[1] : string.Empty });
                break;
            case "event":
                WebEvents.Add(new WebEvent { Type = int.Parse(w[1]), Label = parts[0], Title = parts.Length > 1 ? parts[1] : string.Empty, Text = parts.Length > 2 ? parts[2] : string.Empty });
                break;
            case "reward":
                Rewards.Add(new Reward { Id = int.Parse(w[1]), Type = int.Parse(w[2]), Level = int.Parse(w[3]), Item = new Item { Gr = int.Parse(w[4]), Id = int.Parse(w[5]), Level = int.Parse(w[6]) }, Title = parts[0], Note = parts.Length > 1 ? parts[1] : string.Empty });
                break;
            case "code":
                Codes[w[1]] = new Item { Gr = int.Parse(w[2]), Id = int.Parse(w[3]), Level = int.Parse(w[4]) };
                break;
            case "mix":
                Mix m = new Mix { Id = int.Parse(w[1]), Rate = int.Parse(w[2]), Fee = long.Parse(w[3]), Result = new Item { Gr = int.Parse(w[4]), Id = int.Parse(w[5]), Level = int.Parse(w[6]) } };
                m.Lines = Recipe(m.Id);
                Mixes.Add(m);
                break;
            }
        }

        // chaosGolbin.loadMix: ingredients split on "||", alternatives on ' ', each gr,id[,level].
        private static List<List<Item>> Recipe(int id)
        {
            List<List<Item>> lines = new List<List<Item>>();
            string file = Path.Combine(AppContext.BaseDirectory, "data", "mixItem.xml");
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            foreach (XmlElement e in doc.DocumentElement.GetElementsByTagName("mix"))
            {
                if (e.GetAttribute("id") != id.ToString())
                {
                    continue;
                }
                foreach (string l in e.GetAttribute("nguyenlieu").Split(new string[] { "||" }, StringSplitOptions.None))
                {
                    List<Item> alternatives = new List<Item>();
                    foreach (string a in l.Split(' '))
                    {
                        string[] f = a.Split(',');
                        alternatives.Add(new Item { Gr = int.Parse(f[0]), Id = int.Parse(f[1]), Level = f.Length > 2 ? int.Parse(f[2]) : 0 });
                    }
                    lines.Add(alternatives);
                }
            }
            return lines;
        }

        // As chaosGolbin.checkitemmix: -1,-1 any weapon or armour, -9,-9 a chaos item, -2,-2 wings
        // 12:1-3; the level at least the recipe's, for jewels and the like (group above 12) exactly it.
        public static bool Matches(Item want, Item it)
        {
            bool kind;
            if (want.Gr == -1 && want.Id == -1)
            {
                kind = it.Gr < 12;
            }
            else if (want.Gr == -9 && want.Id == -9)
            {
                kind = (it.Gr == 2 && it.Id == 7) || (it.Gr == 4 && it.Id == 7) || (it.Gr == 5 && it.Id == 8);
            }
            else if (want.Gr == -2 && want.Id == -2)
            {
                kind = it.Gr == 12 && it.Id >= 1 && it.Id <= 3;
            }
            else
            {
                return want.Gr == it.Gr && want.Id == it.Id && (it.Gr > 12 ? it.Level == want.Level : it.Level >= want.Level);
            }
            return kind && it.Level >= want.Level;
        }

        // Whether the items make the recipe: each line taken by an item of its own, none left over.
        public static bool Makes(Mix m, List<Item> box)
        {
            if (box.Count != m.Lines.Count || box.Count == 0)
            {
                return false;
            }
            return Assign(m.Lines, 0, box, new bool[box.Count]);
        }

        private static bool Assign(List<List<Item>> lines, int line, List<Item> box, bool[] used)
        {
            if (line == lines.Count)
            {
                return true;
            }
            for (int i = 0; i < box.Count; i++)
            {
                if (!used[i] && lines[line].Exists(want => Matches(want, box[i])))
                {
                    used[i] = true;
                    if (Assign(lines, line + 1, box, used))
                    {
                        return true;
                    }
                    used[i] = false;
                }
            }
            return false;
        }

        // Why the character may not take the option, or null.
        public static string Refusal(Character c, NpcOption o)
        {
            if (c.Level < o.Level)
            {
                return "You need level " + o.Level + ".";
            }
            if (c.Reset < o.Resets)
            {
                return "You need " + o.Resets + " resets.";
            }
            if (c.Money < o.Zen)
            {
                return "You need " + o.Zen + " zen.";
            }
            return null;
        }

        public List<NpcOption> OptionsOf(int npc)
        {
            return Options.FindAll(o => o.Npc == npc);
        }

        // Why the character may not take the reward now, or null.
        public static string RewardRefusal(Character c, Reward r)
        {
            if (r.Claimed.Contains(c.Cid))
            {
                return "You have taken this reward.";
            }
            return c.Level < r.Level ? "You need level " + r.Level + "." : null;
        }

        // The site's promise of a code's item to the character: the one still open, or a new one;
        // null with the reason when the code is unknown or used.
        public Grant GrantCode(Character c, string code, out string why)
        {
            Item it;
            why = null;
            if (!Codes.TryGetValue(code, out it))
            {
                why = "No such code: " + code;
                return null;
            }
            if (UsedCodes.Contains(c.Cid + ":" + code))
            {
                why = "You have used the code " + code + ".";
                return null;
            }
            Grant g = Grants.Find(x => x.Cid == c.Cid && x.Code == code);
            if (g == null)
            {
                g = new Grant { Id = nextGrant++, Cid = c.Cid, Code = code, Item = it };
                Grants.Add(g);
            }
            return g;
        }
    }
}
