// Stand-in for the game server: parties, duels and trades. 249 is a command for the player locked
// on (kind at byte 4: 2 party, 10 duel, 0 trade; that player's index at byte 6). An invitation goes
// out as `reprty` (dt = 1,inviter: join the inviter's party) and comes back accepted as 248 (1 at
// byte 4, the inviter at byte 6); the members get `lparty` (dt = leader; then x,y,level,life
// left,life,index,name,map a member) and each second `upParty` (dt = index,x,y,map,life
// left,life,level). 247 (index at byte 6) removes a member, the leader anyone, the others
// themselves: that one gets `dparty`, as all do when fewer than two are left. A challenge goes out
// as `reQD` (dt = challenger); 202 (challenger at byte 6) accepts it: both get `okeQD` (d =
// challenger;target), each hit of one on the other (221, the one hit at byte 4) `infoQd` (dt =
// challenger;target;hits;hits), and at DuelHits hits, or when one leaves the map, `huyquyetdau`. A
// trade request (249 kind 0) goes out as `reTrade` (dt = asker); 199 (asker at byte 6) accepts it
// and both get `strade` (data = the other's name;level, it = the items the other has in its trade
// slots 150-181, one record a `|`). An item moved into the trade slots (225) reaches the other as
// `forTrade` (from, pos, data = the record), one taken out as `rutItemTrade` (data = the slot); 196
// offers zen (four bytes at 6, up to what one has): `zenTrade` (data). 198 accepts or takes the
// accept back (`bipTrade`, data = 1 or 0;index, to both; any change of an offer takes both back);
// when both accept, the trade slots' items and the zen change hands (`oketrade`, `cup`). 197, or
// one leaving the map, ends it (`exitTrade` to both): nothing changes hands.
using System.Collections.Generic;
using System.Threading;

namespace GameServer
{
    public partial class GameSession
    {
        private const int DuelHits = 10;
        private GameSession partyAsk;
        private GameSession duelAsk;
        private Duel duel;
        private GameSession tradeAsk;
        private Trade trade;

        private class Duel
        {
            public GameSession Challenger;
            public GameSession Target;
            public int ChallengerHits;
            public int TargetHits;
        }

        private class Trade
        {
            public GameSession[] Sides;
            public long[] Zen = new long[2];
            public bool[] Ok = new bool[2];
        }

        private void Command(int kind, int ai)
        {
            GameSession s = tcp.InWorld(ai);
            if (Character == null || s == null || s == this)
            {
                return;
            }
            if (kind == 2)
            {
                InviteToParty(s);
            }
            else if (kind == 10)
            {
                Challenge(s);
            }
            else if (kind == 0)
            {
                AskTrade(s);
            }
            else if (kind == 1)
            {
                AskShop(s);
            }
            else if (kind >= 4 && kind <= 6)
            {
                GuildCommand(kind, s);
            }
        }

        private void InviteToParty(GameSession s)
        {
            Party p = state.PartyOf(Character);
            string why = null;
            if (state.PartyOf(s.Character) != null)
            {
                why = s.Character.Name + " is already in a party";
            }
            else if (p != null && p.Members[0] != Character)
            {
                why = "Only the leader invites";
            }
            else if (p != null && p.Members.Count >= State.PartySize)
            {
                why = "The party is full";
            }
            if (why != null)
            {
                Send(GamePacket.Element("errpt", "dt", why));
                return;
            }
            s.partyAsk = this;
            s.Send(GamePacket.Element("reprty", "dt", "1," + AIndex));
        }

        private void JoinParty(int ai)
        {
            GameSession inviter = tcp.InWorld(ai);
            if (Character == null || inviter == null || inviter != partyAsk || state.PartyOf(Character) != null)
            {
                return;
            }
            partyAsk = null;
            Party p = state.PartyOf(inviter.Character);
            if (p == null)
            {
                p = new Party();
                p.Members.Add(inviter.Character);
                p.Timer = new Timer(x =>
                {
                    lock (state)
                    {
                        UpdateParty(p);
                    }
                }, null, 1000, 1000);
                state.Parties.Add(p);
            }
            else if (p.Members.Count >= State.PartySize)
            {
                Send(GamePacket.Element("errpt", "dt", "The party is full"));
                return;
            }
            p.Members.Add(Character);
            SendParty(p);
        }

        private void RemoveFromParty(int ai)
        {
            Party p = Character == null ? null : state.PartyOf(Character);
            GameSession s = tcp.InWorld(ai);
            if (p != null && s != null && p.Members.Contains(s.Character) && (s == this || p.Members[0] == Character))
            {
                LeaveParty(p, s.Character);
            }
        }

        private void LeaveParty()
        {
            Party p = state.PartyOf(Character);
            if (p != null)
            {
                LeaveParty(p, Character);
            }
        }

        private void LeaveParty(Party p, Character c)
        {
            p.Members.Remove(c);
            List<Character> told = p.Members.Count < 2 ? new List<Character>(p.Members) : new List<Character>();
            told.Add(c);
            foreach (Character m in told)
            {
                GameSession s = tcp.Playing(m);
                if (s != null)
                {
                    s.Send(GamePacket.Element("dparty"));
                }
            }
            if (p.Members.Count < 2)
            {
                if (p.Timer != null)
                {
                    p.Timer.Dispose();
                }
                state.Parties.Remove(p);
                return;
            }
            SendParty(p);
        }

        private void SendParty(Party p)
        {
            List<string> dt = new List<string>();
            dt.Add(tcp.Playing(p.Members[0]).AIndex.ToString());
            foreach (Character m in p.Members)
            {
                dt.Add(string.Join(",", new object[] { m.X, m.Y, m.Level, m.Life - m.Hurt, m.Life, tcp.Playing(m).AIndex, m.Name, m.Map }));
            }
            string list = GamePacket.Element("lparty", "dt", string.Join(";", dt));
            foreach (Character m in p.Members)
            {
                tcp.Playing(m).Send(list);
            }
        }

        private void UpdateParty(Party p)
        {
            if (!state.Parties.Contains(p))
            {
                return;
            }
            List<string> up = new List<string>();
            foreach (Character m in p.Members)
            {
                up.Add(GamePacket.Element("upParty", "dt", string.Join(",", new object[] { tcp.Playing(m).AIndex, m.X, m.Y, m.Map, m.Life - m.Hurt, m.Life, m.Level })));
            }
            foreach (Character m in p.Members)
            {
                tcp.Playing(m).Send(up.ToArray());
            }
        }

        private void Challenge(GameSession s)
        {
            if (duel != null || s.duel != null)
            {
                Send(GamePacket.Element("50", "type", 4, "color", 5, "str", (duel != null ? Character.Name : s.Character.Name) + " is in a duel"));
                return;
            }
            s.duelAsk = this;
            s.Send(GamePacket.Element("reQD", "dt", AIndex));
        }

        private void AcceptDuel(int ai)
        {
            GameSession challenger = tcp.InWorld(ai);
            if (Character == null || challenger == null || challenger != duelAsk || duel != null || challenger.duel != null)
            {
                return;
            }
            duelAsk = null;
            duel = challenger.duel = new Duel { Challenger = challenger, Target = this };
            string start = GamePacket.Element("okeQD", "d", ai + ";" + AIndex);
            challenger.Send(start);
            Send(start);
        }

        private void DuelHit(int ai)
        {
            Duel d = duel;
            GameSession other = d == null ? null : d.Challenger == this ? d.Target : d.Challenger;
            if (other == null || other.AIndex != ai)
            {
                return;
            }
            int hits = d.Challenger == this ? ++d.ChallengerHits : ++d.TargetHits;
            string info = GamePacket.Element("infoQd", "dt", d.Challenger.AIndex + ";" + d.Target.AIndex + ";" + d.ChallengerHits + ";" + d.TargetHits);
            d.Challenger.Send(info);
            d.Target.Send(info);
            if (hits >= DuelHits)
            {
                EndDuel();
            }
        }

        private void EndDuel()
        {
            Duel d = duel;
            if (d == null)
            {
                return;
            }
            d.Challenger.duel = d.Target.duel = null;
            d.Challenger.Send(GamePacket.Element("huyquyetdau"));
            d.Target.Send(GamePacket.Element("huyquyetdau"));
        }

        // The player stops dealing with the others: a duel or a trade ends.
        private void Apart()
        {
            EndDuel();
            EndTrade();
        }

        private void EndTrade()
        {
            if (trade != null)
            {
                GameSession other = Partner();
                other.Send(GamePacket.Element("exitTrade"));
                Send(GamePacket.Element("exitTrade"));
                other.trade = trade = null;
            }
        }

        private GameSession Partner()
        {
            return trade.Sides[0] == this ? trade.Sides[1] : trade.Sides[0];
        }

        private void AskTrade(GameSession s)
        {
            if (trade != null || s.trade != null)
            {
                Send(GamePacket.Element("50", "type", 4, "color", 5, "str", (trade != null ? Character.Name : s.Character.Name) + " is trading"));
                return;
            }
            s.tradeAsk = this;
            s.Send(GamePacket.Element("reTrade", "dt", AIndex));
        }

        private void AcceptTrade(int ai)
        {
            GameSession asker = tcp.InWorld(ai);
            if (Character == null || asker == null || asker != tradeAsk || trade != null || asker.trade != null)
            {
                return;
            }
            tradeAsk = null;
            trade = asker.trade = new Trade { Sides = new[] { asker, this } };
            asker.Send(TradeElement(this));
            Send(TradeElement(asker));
        }

        private string TradeElement(GameSession other)
        {
            Character c = other.Character;
            return GamePacket.Element("strade", "data", c.Name + ";" + c.Level, "it", state.Records(c, 150, 182));
        }

        private static bool InTrade(int pos)
        {
            return pos >= 150 && pos < 182;
        }

        // A move into, out of or within the trade slots (out of them an ordinary move when no
        // trade is open); false for any other move.
        private bool TradeMove(int from, int to)
        {
            if (!InTrade(to) && (!InTrade(from) || trade == null))
            {
                return false;
            }
            Item it = Held(from);
            if (it == null || Character.Items.ContainsKey(to) || !InTrade(from) && (trade == null || from < 20 || from >= 84))
            {
                return true;
            }
            if (InTrade(to) ? !state.FitsGrid(Character, it, 150, 4, to, from) : to < 20 || to >= 84 || !state.FitsGrid(Character, it, to, from))
            {
                return true;
            }
            Character.Items.Remove(from);
            Character.Items[to] = it;
            if (trade != null)
            {
                Partner().Send(InTrade(to) ? GamePacket.Element("forTrade", "from", from, "pos", to, "data", state.Record(to, it)) : GamePacket.Element("rutItemTrade", "data", from));
                OfferChanged();
            }
            return true;
        }

        private void OfferZen(long zen)
        {
            if (trade == null)
            {
                return;
            }
            if (zen > Character.Money)
            {
                Notice("You have only " + Character.Money + " zen");
                return;
            }
            trade.Zen[trade.Sides[0] == this ? 0 : 1] = zen;
            Partner().Send(GamePacket.Element("zenTrade", "data", zen));
            OfferChanged();
        }

        private void OfferChanged()
        {
            for (int i = 0; i < 2; i++)
            {
                if (trade.Ok[i])
                {
                    trade.Ok[i] = false;
                    TellAccept(i);
                }
            }
        }

        private void TellAccept(int i)
        {
            string bip = GamePacket.Element("bipTrade", "data", (trade.Ok[i] ? 1 : 0) + ";" + trade.Sides[i].AIndex);
            trade.Sides[0].Send(bip);
            trade.Sides[1].Send(bip);
        }

        private void AcceptOffer()
        {
            if (trade == null)
            {
                return;
            }
            Trade t = trade;
            int i = t.Sides[0] == this ? 0 : 1;
            t.Ok[i] = !t.Ok[i];
            TellAccept(i);
            if (!t.Ok[0] || !t.Ok[1])
            {
                return;
            }
            if (t.Zen[0] > t.Sides[0].Character.Money || t.Zen[1] > t.Sides[1].Character.Money)
            {
                OfferChanged();
                Notice("The zen offered is no longer there");
                return;
            }
            List<KeyValuePair<int, Item>>[] offer = new List<KeyValuePair<int, Item>>[2];
            for (int j = 0; j < 2; j++)
            {
                offer[j] = new List<KeyValuePair<int, Item>>(t.Sides[j].Character.Items);
                offer[j].RemoveAll(o => !InTrade(o.Key));
                foreach (KeyValuePair<int, Item> o in offer[j])
                {
                    t.Sides[j].Character.Items.Remove(o.Key);
                }
            }
            for (int j = 0; j < 2; j++)
            {
                GameSession s = t.Sides[j];
                foreach (KeyValuePair<int, Item> o in offer[1 - j])
                {
                    s.Character.Items[o.Key] = o.Value;
                }
                s.Character.Money += t.Zen[1 - j] - t.Zen[j];
                s.trade = null;
                s.Send(GamePacket.Element("oketrade"), s.MoneyElement());
            }
        }
    }
}
