// Stand-in for the game's web site: the reset page (Config.linkreset), which shows a character's reset rule
// (?loadinfo) and resets it (?cmd=reset) from the character's state in the game server stand-in; the
// character's game session, if it plays, tells the client the new level and points (`xplv`).
using System.Collections.Generic;

namespace GameServer
{
    public class WebReset
    {
        // The reset types the panel offers (loai;title); the stand-in knows one.
        public const int NormalReset = 1;

        public State State;
        public GameTcp Tcp;

        public static void Start(WebSite site)
        {
            WebReset reset = new WebReset { State = site.Server.State, Tcp = site.Server.Tcp };
            site.Http.Routes["/reset.php"] = reset.Page;
        }

        PageReply Page(PageRequest q)
        {
            Character c = State.FindCharacter(State.FindAccount(q.Get("acc") ?? string.Empty), q.GetInt("char", -1));
            if (c == null) return PageReply.Error(404, "No such character");
            if (q.Get("cmd") == "reset") return PageReply.Text(Reset(c, q.GetInt("rstype", -1)));
            if (!q.Has("loadinfo")) return PageReply.Error(400, "Bad request");
            // tiers (from-to-level-zen-points-chaos-creation-blue;...)|notice|conditions|title|character|types|cid;name;level;resets
            List<string> tiers = new List<string>();
            foreach (ResetTier t in State.ResetTiers) tiers.Add(t.From + "-" + t.To + "-" + t.Level + "-" + t.Zen + "-" + t.Points + "-0-0-0");
            string[] f = {
                string.Join(";", tiers),
                "A reset sets the level back to 1 and adds points.",
                "Reset conditions",
                "Reset " + c.Name,
                c.Name + ": level " + c.Level + ", " + c.Reset + " resets, " + c.Money + " zen",
                "Reset type-" + NormalReset + ";Normal reset",
                c.Cid + ";" + c.Name + ";" + c.Level + ";" + c.Reset
            };
            return PageReply.Text(string.Join("|", f));
        }

        string Reset(Character c, int type)
        {
            ResetTier t = State.TierFor(c);
            if (type != NormalReset) return "Unknown reset type";
            if (t == null) return "No reset for " + c.Reset + " resets";
            if (c.Level < t.Level) return "Level " + t.Level + " is needed to reset, " + c.Name + " is level " + c.Level;
            if (c.Money < t.Zen) return t.Zen + " zen is needed to reset";
            State.DoReset(c, t);
            GameSession s = Tcp.Playing(c);
            if (s != null) s.Send(s.LevelElement());
            return c.Name + " is reset: " + c.Reset + " resets, level 1, " + t.Points + " points more";
        }
    }
}
