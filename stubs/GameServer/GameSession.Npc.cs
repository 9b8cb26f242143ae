// Stand-in for the game server: the talking NPCs and the Chaos Goblin. A talking NPC answers with its
// options (`sMu`, smenu.buildSmenu); an option (30) needing level, resets or zen is asked first
// (`xacnhan`) and done on the ok (30 with 1): a text (`50` type 5), a gate (`5`), a quest (`sendT`,
// then 34 takes or ends it) or a command for the site (`rqweb`). A reward of the site's panel is
// claimed here (183: `nthuong`) and so is an item the site's command promised (48). The Chaos
// Goblin (`chaosGolbin`) keeps the items put in its box (slots 116-147, 225: `golbinCheck`), tells
// the rate and fee of the mix they make (200: `iChaos`) and mixes (201).
using System.Collections.Generic;

namespace GameServer
{
    public partial class GameSession
    {
        private NpcOption quest;

        // After TalkTo: the talking NPC's menu or the Chaos Goblin's box.
        private void OpenNpc()
        {
            if (talkingTo == null)
            {
                return;
            }
            if (talkingTo.Kind == "talk")
            {
                List<string> titles = state.OptionsOf(talkingTo.Id).ConvertAll(o => o.Title);
                Send(GamePacket.Element("sMu", "i", talkingTo.Id, "d", string.Join(";", titles)));
            }
            else if (talkingTo.Kind == "golbin")
            {
                Send(GamePacket.Element("chaosGolbin"));
            }
        }

        private void Say(string text)
        {
            Send(GamePacket.Element("50", "type", 5, "str", text));
        }

        private void Script(int ids, int gi, int ok)
        {
            if (Character == null || talkingTo == null || talkingTo.Kind != "talk" || talkingTo.Id != ids)
            {
                return;
            }
            List<NpcOption> options = state.OptionsOf(ids);
            if (gi >= options.Count)
            {
                return;
            }
            NpcOption o = options[gi];
            if (o.Kind == "quest")
            {
                quest = o;
                Send(GamePacket.Element("sendT", "d", Character.Quest == 0 ? "nv2" : "nv3"));
                return;
            }
            if (ok == 0 && (o.Level > 0 || o.Resets > 0 || o.Zen > 0))
            {
                Send(GamePacket.Element("xacnhan", "d", ids + "," + gi, "yc", o.Level + ";" + o.Resets + ";" + o.Zen + ";1;0;0;0", "tit", o.Title));
                return;
            }
            string why = State.Refusal(Character, o);
            if (why != null)
            {
                Say(why);
                return;
            }
            if (o.Zen > 0)
            {
                Character.Money -= o.Zen;
                Send(MoneyElement());
            }
            if (o.Kind == "gate")
            {
                MoveToGate(o.Arg);
            }
            else if (o.Kind == "web")
            {
                Send(GamePacket.Element("rqweb", "data", o.Text));
            }
            else
            {
                Say(o.Text);
            }
        }

        // 1 takes the quest, 2 ends it once the level is reached, paying its zen.
        private void DoQuest(int gi)
        {
            if (Character == null || quest == null)
            {
                return;
            }
            if (gi == 1 && Character.Quest == 0)
            {
                Character.Quest = 1;
                Say(quest.Text);
            }
            else if (gi == 2 && Character.Quest == 1 && Character.Level < quest.Level)
            {
                Say("Come back at level " + quest.Level + ".");
            }
            else if (gi == 2 && Character.Quest == 1)
            {
                Character.Quest = 2;
                Character.Money += quest.Arg;
                Send(MoneyElement());
                Say("Quest done: " + quest.Arg + " zen for you.");
            }
            else if (gi == 2)
            {
                Say("You have done this quest.");
            }
        }

        // nhanthuong.resonnhanthuong: 99 taken (the list reloads), 3 not now, anything else an error.
        private void GetGift(int id, int pos)
        {
            Reward r = state.Rewards.Find(x => x.Id == id);
            if (Character == null || r == null)
            {
                Send(GamePacket.Element("nthuong", "d", "0"));
                return;
            }
            if (State.RewardRefusal(Character, r) != null)
            {
                Send(GamePacket.Element("nthuong", "d", "3"));
                return;
            }
            if (Give(new Item { Gr = r.Item.Gr, Id = r.Item.Id, Level = r.Item.Level }, pos))
            {
                r.Claimed.Add(Character.Cid);
                Send(GamePacket.Element("nthuong", "d", "99"));
            }
        }

        // xulyweb.proweb: command, code 1 (an item), the site's grant and the bag cell chosen.
        private void FromWeb(int lenh, int code, int grant, int pos)
        {
            Grant g = state.Grants.Find(x => x.Id == grant && Character != null && x.Cid == Character.Cid);
            if (lenh != WebGift.CodeCommand || code != 1 || g == null)
            {
                return;
            }
            if (Give(new Item { Gr = g.Item.Gr, Id = g.Item.Id, Level = g.Item.Level }, pos))
            {
                state.Grants.Remove(g);
                state.UsedCodes.Add(g.Cid + ":" + g.Code);
            }
        }

        private static bool InBox(int pos)
        {
            return pos >= 116 && pos < 148;
        }

        // A move between the bag and the Chaos Goblin's box or within it; false for any other move.
        private bool BoxMove(int from, int to)
        {
            if (!InBox(from) && !InBox(to))
            {
                return false;
            }
            Item it = Held(from);
            int other = InBox(from) ? to : from;
            if (it == null || talkingTo == null || talkingTo.Kind != "golbin" || Character.Items.ContainsKey(to) || !InBox(other) && (other < 20 || other >= 84))
            {
                return true;
            }
            if (InBox(to) ? state.FitsGrid(Character, it, 116, 4, to, from) : state.FitsGrid(Character, it, to, from))
            {
                Character.Items.Remove(from);
                Character.Items[to] = it;
                Send(GamePacket.Element("golbinCheck"));
            }
            return true;
        }

        // The mix of the given id that the items in the box make, or null.
        private Mix BoxMix(int id)
        {
            List<Item> box = new List<Item>();
            foreach (KeyValuePair<int, Item> o in Character.Items)
            {
                if (InBox(o.Key))
                {
                    box.Add(o.Value);
                }
            }
            return state.Mixes.Find(m => m.Id == id && State.Makes(m, box));
        }

        private void MixInfo(int id)
        {
            Mix m = Character == null ? null : BoxMix(id);
            if (m == null)
            {
                return;
            }
            Send(GamePacket.Element("iChaos", "data", id + " " + m.Rate + " " + m.Fee));
        }

        // Takes the fee and the items in the box; the rate decides whether the result lies in it.
        private void DoMix(int id)
        {
            if (Character == null || talkingTo == null || talkingTo.Kind != "golbin")
            {
                return;
            }
            Mix m = BoxMix(id);
            if (m == null)
            {
                Notice("The items in the box make no mix");
                return;
            }
            if (Character.Money < m.Fee)
            {
                Notice("Not enough zen: " + m.Fee + " needed");
                MixInfo(id);
                return;
            }
            Character.Money -= m.Fee;
            List<string> e = new List<string>();
            foreach (int pos in new List<int>(Character.Items.Keys))
            {
                if (InBox(pos))
                {
                    Character.Items.Remove(pos);
                    e.Add(GamePacket.Element("xoaItems", "data", AIndex + " " + pos));
                }
            }
            e.Add(MoneyElement());
            bool made = random.Next(100) < m.Rate;
            if (made)
            {
                Item it = new Item { Gr = m.Result.Gr, Id = m.Result.Id, Level = m.Result.Level };
                Character.Items[116] = it;
                e.Add(GamePacket.Element("addItems", "pos", 116, "data", state.Fields(it), "req", "0;0;0;0;0;0"));
            }
            e.Add(GamePacket.Element("golbinCheck"));
            Send(e.ToArray());
            Notice(made ? "The mix succeeded" : "The mix failed");
        }
    }
}
