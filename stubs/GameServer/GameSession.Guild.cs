// Stand-in for the game server: guilds. 18 (name at byte 6) makes one: `exdbmess` dt = messguild_CODE
// (State.CreateGuild's code). 164 (page at byte 6) asks for the guild panel: `gin` dt = the head
// name.@members.@score.@master.@notice.@alliances (name+-id+-score, "++" between).@enemy (name+-id), then
// one page of members, ";name,rank,server (-1 offline),sid" (sid the low byte of the character id).
// 249 kind 4 asks the master locked on to join (`reenGuild` dt = asker), 19 (asker at byte 6) lets the
// asker in; 165 (rank at byte 4, sid at byte 6) and 166 (sid at byte 6) give a rank and kick, told to
// the members as `gnoti` d = cv;sid;rank or kd;sid;2; "/thoatguild" leaves (the master's disbands):
// `exdbmess` dt = deleteguild_1, or deleteguild_-1 without a guild. Whoever sees a player learns its
// guild as `uping` (ai, ifg = guild;rank;id, dd = the seer's enemy's id, lm = the allies' names) or
// that it has none as `rmg` (ai). A master asks the master locked on for an alliance (249 kind 5:
// `xnlm` d = asker) or hostility (kind 6: `xndd`); 224 (1 alliance or 2 hostility at byte 4, asker at
// byte 5) accepts; 208 (byte 4: 0 the alliances, 1 the hostility) ends them. Hostility starts and ends
// with `ddnoti` (d = guild;1 or guild;0, gdd = the enemy's id). A master challenges a guild whose master
// is in the game by typing "/war GUILD": that master gets `rwg` (d = id;guild;challenger) and 192
// (challenger at byte 4) accepts. Each hit on a member of the other guild (221, the one hit at byte 4)
// is a point, told to both guilds as `sg` (d = guild;other;points;other's points); WarPoints win the
// war and a point of the guild's score.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class GameSession
    {
        private const int ServerCode = 1;
        private const int WarPoints = 10;
        private GameSession guildAsk;
        private GameSession tieAsk;
        private int tieKind;
        private GameSession warAsk;

        private void CreateGuild(string name)
        {
            if (Character == null)
            {
                return;
            }
            int code = state.CreateGuild(Character, name);
            Send(GamePacket.Element("exdbmess", "dt", "messguild_" + code));
            if (code == 1)
            {
                ShowGuild();
            }
        }

        private int GuildId(Character c)
        {
            Guild g = state.GuildOf(c);
            return g == null ? 0 : g.Id;
        }

        // This player and those who see it.
        private List<GameSession> Seers()
        {
            List<GameSession> to = Shown ? tcp.OnMap(Character.Map, this) : new List<GameSession>();
            to.Add(this);
            return to;
        }

        private void ShowGuild()
        {
            Guild g = state.GuildOf(Character);
            foreach (GameSession s in Seers())
            {
                if (g == null)
                {
                    s.Send(GamePacket.Element("rmg", "ai", AIndex));
                    continue;
                }
                Guild seer = state.GuildOf(s.Character);
                string dd = seer == null || seer.Enemy == null ? string.Empty : seer.Enemy.Id.ToString();
                s.Send(GamePacket.Element("uping", "ai", AIndex, "ifg", g.Name + ";" + Character.GuildLevel + ";" + g.Id, "dd", dd, "lm", string.Join(";", g.Allies.ConvertAll(a => a.Name))));
            }
        }

        private List<GameSession> Online(Guild g)
        {
            return tcp.Sessions.FindAll(s => s.Character != null && s.Character.Guild == g.Name);
        }

        private void GuildInfo(int page)
        {
            Guild g = Character == null ? null : state.GuildOf(Character);
            if (g == null)
            {
                if (Character != null)
                {
                    Send(GamePacket.Element("gno", "dt", "You are not in a guild"));
                }
                return;
            }
            List<Character> members = state.Members(g);
            if (page * State.GuildPage >= members.Count)
            {
                page = 0;
            }
            List<string> allies = g.Allies.ConvertAll(a => a.Name + "+-" + a.Id + "+-" + a.Score);
            string enemy = g.Enemy == null ? string.Empty : g.Enemy.Name + "+-" + g.Enemy.Id;
            List<string> dt = new List<string>();
            dt.Add(string.Join(".@", new object[] { g.Name, members.Count, g.Score, members[0].Name, g.Notice, string.Join("++", allies), enemy }));
            foreach (Character m in members.GetRange(page * State.GuildPage, System.Math.Min(State.GuildPage, members.Count - page * State.GuildPage)))
            {
                dt.Add(m.Name + "," + m.GuildLevel + "," + (tcp.Playing(m) == null ? -1 : ServerCode) + "," + (m.Cid & 255));
            }
            Send(GamePacket.Element("gin", "dt", string.Join(";", dt)));
        }

        // Whether c hears this player's guild chat (channel 2) or alliance chat (3).
        private bool Hears(Character c, int channel)
        {
            Guild g = state.GuildOf(Character);
            return c.Guild == Character.Guild || channel == 3 && g.Allies.Exists(a => a.Name == c.Guild);
        }

        // Guild chat of the master is the guild's notice.
        private void GuildNotice(string line)
        {
            if (Character.GuildLevel == 1)
            {
                state.GuildOf(Character).Notice = line;
            }
        }

        private void GuildCommand(int kind, GameSession s)
        {
            Guild mine = state.GuildOf(Character);
            Guild theirs = state.GuildOf(s.Character);
            string why = null;
            if (theirs == null || s.Character.GuildLevel != 1)
            {
                why = s.Character.Name + " is no guild master";
            }
            else if (kind == 4 && mine != null)
            {
                why = "You are in a guild already";
            }
            else if (kind != 4 && (mine == null || Character.GuildLevel != 1 || mine == theirs))
            {
                why = "Only the master of another guild may ask that";
            }
            else if (kind == 5 && mine.Allies.Contains(theirs) || kind == 6 && mine.Enemy != null)
            {
                why = kind == 5 ? "The guilds are allies already" : "Your guild has an enemy already";
            }
            if (why != null)
            {
                Notice(why);
                return;
            }
            if (kind == 4)
            {
                s.guildAsk = this;
                s.Send(GamePacket.Element("reenGuild", "dt", AIndex));
                return;
            }
            s.tieAsk = this;
            s.tieKind = kind;
            s.Send(GamePacket.Element(kind == 5 ? "xnlm" : "xndd", "d", AIndex));
        }

        private void AdmitToGuild(int ai)
        {
            GameSession asker = tcp.InWorld(ai);
            Guild g = Character == null ? null : state.GuildOf(Character);
            if (asker == null || asker != guildAsk || g == null || Character.GuildLevel != 1 || asker.Character.Guild != string.Empty)
            {
                return;
            }
            guildAsk = null;
            asker.Character.Guild = g.Name;
            asker.Character.GuildLevel = 0;
            asker.Send(GamePacket.Element("gup", "data", ai + ";" + g.Name));
            asker.ShowGuild();
            foreach (GameSession s in Online(g))
            {
                s.Send(GamePacket.Element("gno", "dt", asker.Character.Name + " joined " + g.Name));
            }
        }

        // A member of the master's guild other than the master, by its sid.
        private Character MemberBySid(int sid)
        {
            Guild g = Character == null || Character.GuildLevel != 1 ? null : state.GuildOf(Character);
            return g == null ? null : state.Members(g).Find(m => (m.Cid & 255) == sid && m != Character);
        }

        private void SetRank(int rank, int sid)
        {
            Character m = MemberBySid(sid);
            if (m == null || rank != 0 && rank != 2 && rank != 3)
            {
                return;
            }
            m.GuildLevel = rank;
            foreach (GameSession s in Online(state.GuildOf(m)))
            {
                s.Send(GamePacket.Element("gnoti", "d", "cv;" + sid + ";" + rank));
            }
            GameSession ms = tcp.Playing(m);
            if (ms != null)
            {
                ms.ShowGuild();
            }
        }

        private void Kick(int sid)
        {
            Character m = MemberBySid(sid);
            if (m != null)
            {
                LeaveGuild(m);
            }
        }

        private void LeaveGuild(Character m)
        {
            Guild g = state.GuildOf(m);
            List<GameSession> told = Online(g);
            foreach (GameSession s in told)
            {
                s.Send(GamePacket.Element("gnoti", "d", "kd;" + (m.Cid & 255) + ";2"));
            }
            m.Guild = string.Empty;
            m.GuildLevel = -1;
            GameSession ms = tcp.Playing(m);
            if (ms != null)
            {
                ms.Send(GamePacket.Element("gup", "data", ms.AIndex + ";"), GamePacket.Element("exdbmess", "dt", "deleteguild_1"));
                ms.ShowGuild();
            }
        }

        // "/thoatguild": a member leaves, the master disbands the guild.
        private void GuildLine(string line)
        {
            if (line.StartsWith("/war "))
            {
                ChallengeGuild(line.Substring(5).Trim());
            }
            if (line != "/thoatguild")
            {
                return;
            }
            Guild g = state.GuildOf(Character);
            if (g == null)
            {
                Send(GamePacket.Element("exdbmess", "dt", "deleteguild_-1"));
                return;
            }
            if (Character.GuildLevel != 1)
            {
                LeaveGuild(Character);
                return;
            }
            List<GameSession> members = Online(g);
            List<Guild> tied = new List<Guild>(g.Allies);
            if (g.Enemy != null)
            {
                tied.Add(g.Enemy);
            }
            state.Disband(g);
            foreach (GameSession s in members)
            {
                s.Send(GamePacket.Element("exdbmess", "dt", "deleteguild_1"));
                s.ShowGuild();
            }
            tied.ForEach(ShowGuild);
        }

        // Whoever sees the guild's members online learns its alliances and enemy again.
        private void ShowGuild(Guild g)
        {
            foreach (GameSession s in Online(g))
            {
                s.ShowGuild();
            }
        }

        private void AnswerGuild(int kind, int ai)
        {
            GameSession asker = tcp.InWorld(ai);
            Guild mine = Character == null ? null : state.GuildOf(Character);
            if (asker == null || asker != tieAsk || tieKind != kind + 4 || mine == null || Character.GuildLevel != 1)
            {
                return;
            }
            tieAsk = null;
            Guild theirs = state.GuildOf(asker.Character);
            if (theirs == null || asker.Character.GuildLevel != 1 || theirs == mine)
            {
                return;
            }
            if (kind == 1 && !mine.Allies.Contains(theirs))
            {
                mine.Allies.Add(theirs);
                theirs.Allies.Add(mine);
            }
            else if (kind == 2 && mine.Enemy == null && theirs.Enemy == null)
            {
                mine.Enemy = theirs;
                theirs.Enemy = mine;
                Hostility(mine, 1);
                Hostility(theirs, 1);
            }
            ShowGuild(mine);
            ShowGuild(theirs);
        }

        private void Hostility(Guild g, int code)
        {
            Guild other = g.Enemy;
            foreach (GameSession s in Online(g))
            {
                s.Send(GamePacket.Element("ddnoti", "d", other.Name + ";" + code, "gdd", code == 1 ? other.Id.ToString() : string.Empty));
            }
        }

        private void EndGuildTie(int type)
        {
            Guild mine = Character == null || Character.GuildLevel != 1 ? null : state.GuildOf(Character);
            if (mine == null)
            {
                return;
            }
            List<Guild> tied = new List<Guild>();
            if (type == 1 && mine.Enemy != null)
            {
                Guild enemy = mine.Enemy;
                Hostility(mine, 0);
                Hostility(enemy, 0);
                mine.Enemy = enemy.Enemy = null;
                tied.Add(enemy);
            }
            else if (type == 0)
            {
                tied.AddRange(mine.Allies);
                mine.Allies.Clear();
                tied.ForEach(a => a.Allies.Remove(mine));
            }
            tied.Add(mine);
            tied.ForEach(ShowGuild);
        }

        private void ChallengeGuild(string name)
        {
            Guild mine = state.GuildOf(Character);
            Guild theirs = state.FindGuild(name);
            GameSession master = theirs == null ? null : Online(theirs).Find(s => s.Character.GuildLevel == 1);
            string why = null;
            if (mine == null || Character.GuildLevel != 1)
            {
                why = "Only a guild master challenges";
            }
            else if (master == null || theirs == mine)
            {
                why = "No master of " + name + " is in the game";
            }
            else if (mine.War != null || theirs.War != null)
            {
                why = (mine.War != null ? mine.Name : theirs.Name) + " is at war";
            }
            if (why != null)
            {
                Notice(why);
                return;
            }
            master.warAsk = this;
            master.Send(GamePacket.Element("rwg", "d", mine.Id + ";" + mine.Name + ";" + AIndex));
        }

        private void AcceptWar(int ai)
        {
            GameSession asker = tcp.InWorld(ai);
            Guild mine = Character == null || Character.GuildLevel != 1 ? null : state.GuildOf(Character);
            Guild theirs = asker == null || asker.Character.GuildLevel != 1 ? null : state.GuildOf(asker.Character);
            if (asker != warAsk || mine == null || theirs == null || mine == theirs || mine.War != null || theirs.War != null)
            {
                return;
            }
            warAsk = null;
            mine.War = theirs;
            theirs.War = mine;
            mine.WarPoints = theirs.WarPoints = 0;
            WarScore(theirs);
        }

        private void WarScore(Guild g)
        {
            string sg = GamePacket.Element("sg", "d", g.Name + ";" + g.War.Name + ";" + g.WarPoints + ";" + g.War.WarPoints);
            foreach (GameSession s in Online(g).Concat(Online(g.War)))
            {
                s.Send(sg);
            }
        }

        private void WarHit(int ai)
        {
            Guild mine = Character == null ? null : state.GuildOf(Character);
            GameSession s = tcp.InWorld(ai);
            if (mine == null || mine.War == null || s == null || s.Character.Guild != mine.War.Name)
            {
                return;
            }
            mine.WarPoints++;
            WarScore(mine);
            if (mine.WarPoints < WarPoints)
            {
                return;
            }
            Guild other = mine.War;
            mine.Score++;
            mine.War = other.War = null;
            string won = GamePacket.Element("gno", "dt", mine.Name + " won the war against " + other.Name);
            foreach (GameSession m in Online(mine).Concat(Online(other)))
            {
                m.Send(won);
            }
        }
    }
}
