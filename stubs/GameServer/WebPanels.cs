// Stand-in for the game's web site: the ranking page (Config.urlRanking), from the characters of the game server
// stand-in, and the support desk (linkprocessurl/support.php), its guides and the tickets the players send, kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class WebArticle
    {
        public int Id;
        public int Topic;
        public string Title;
        public string Note;
        public string Text;
        // A picture under data/img: the article shows it instead of a text.
        public string Image;
    }

    public class WebTicket
    {
        public int Id;
        public string Account;
        public string Title;
        public List<string> Lines = new List<string>();
    }

    public class WebPanels
    {
        public const int RankingPage = 15;
        public const int SupportPage = 5;
        // The support topics (type-label) that support.cs lists; field 0 of the answer is skipped.
        public const int Guides = 1;
        public const int MyTickets = 2;
        public const int NewTicket = 3;
        // The class family (class / 16) of each ranking category of bangxephang.cs (topdw ... toprf); -1: not a class.
        static readonly int[] FamilyOf = { -1, -1, -1, -1, 0, 1, 2, 3, 4, -1, -1, -1, 5, 6 };
        static readonly string[] FamilyNames = { "Wizard", "Knight", "Elf", "Gladiator", "Lord", "Summoner", "Fighter" };

        public WebSite Site;
        public List<WebArticle> Articles = new List<WebArticle>();
        public List<WebTicket> Tickets = new List<WebTicket>();
        int nextTicket = 1000;

        public static WebPanels Start(WebSite site)
        {
            WebPanels panels = new WebPanels { Site = site };
            panels.Articles.Add(new WebArticle { Id = 1, Topic = Guides, Title = "Resets", Note = "How a reset works", Text = "At the level the reset table names, open Reset in the game or on character select: the level goes back to 1 and you get points." });
            panels.Articles.Add(new WebArticle { Id = 2, Topic = Guides, Title = "The map", Note = "Travel between maps", Text = "Open the map window and pick a map that your level and zen allow." });
            panels.Articles.Add(new WebArticle { Id = 3, Topic = Guides, Title = "Our logo", Note = "A picture", Image = "logo.png" });
            site.Http.Routes["/ranking.php"] = panels.Ranking;
            site.Http.Routes["/support.php"] = panels.Support;
            return panels;
        }

        // One row a character (name;level;resets;class), a guild (name;members;total level;master) or,
        // for the richest (9), name;level;resets;zen; 15 rows a page. The events (10, 11) keep no scores here.
        PageReply Ranking(PageRequest q)
        {
            int load = q.GetInt("load", 0);
            int page = Math.Max(1, q.GetInt("page", 1));
            List<Character> all = Site.Server.State.AllCharacters.ToList();
            IEnumerable<string> rows;
            if (load == 3)
            {
                rows = all.Where(c => c.Guild != string.Empty).GroupBy(c => c.Guild)
                    .OrderByDescending(g => g.Sum(c => c.Level)).ThenByDescending(g => g.Count())
                    .Select(g => g.Key + ";" + g.Count() + ";" + g.Sum(c => c.Level) + ";" + g.OrderByDescending(c => c.GuildLevel == 1).First().Name);
            }
            else if (load == 9)
            {
                rows = all.OrderByDescending(c => c.Money).Select(c => c.Name + ";" + c.Level + ";" + c.Reset + ";" + c.Money);
            }
            else if (load == 10 || load == 11)
            {
                rows = new string[0];
            }
            else
            {
                IEnumerable<Character> ranked = load < FamilyOf.Length && FamilyOf[load] >= 0 ? all.Where(c => c.Class / 16 == FamilyOf[load]) : all;
                if (load == 0) ranked = ranked.OrderByDescending(c => c.Level).ThenByDescending(c => c.Reset);
                else if (load == 2) ranked = ranked.OrderByDescending(c => c.Relife).ThenByDescending(c => c.Reset).ThenByDescending(c => c.Level);
                else ranked = ranked.OrderByDescending(c => c.Reset).ThenByDescending(c => c.Level);
                rows = ranked.Select(c => c.Name + ";" + c.Level + ";" + c.Reset + ";" + FamilyNames[c.Class / 16]);
            }
            return PageReply.Text(string.Join("|", rows.Skip((page - 1) * RankingPage).Take(RankingPage)));
        }

        // support.cs reads: "0;count;id|name|note;..." a list (5 a page), "1;id;topic;title;text" an article,
        // "2;width;height;title;url" a picture, "4;title;thread" a ticket, "5;label;label" the new-ticket form,
        // "msg;text" a notice. Without act (or act=default): "Support;type-label;...".
        PageReply Support(PageRequest q)
        {
            string acc = q.Get("acc") ?? string.Empty;
            if (Site.Server.State.FindAccount(acc) == null) return PageReply.Text("msg;Log in to the game first.");
            switch (q.Get("act"))
            {
            case "getType":
                return PageReply.Text(List(acc, q.GetInt("type", -1), Math.Max(0, q.GetInt("page", 0))));
            case "gift":
                return PageReply.Text(View(acc, q.GetInt("idthuong", -1)));
            case "sendSupport":
                string title = Clean(q.Get("title")), text = Clean(q.Get("noidung"));
                if (title == string.Empty || text == string.Empty) return PageReply.Text("msg;Write a title and a message.");
                WebTicket t = new WebTicket { Id = nextTicket++, Account = acc, Title = title };
                t.Lines.Add(acc + ": " + text);
                Tickets.Add(t);
                return PageReply.Text(List(acc, MyTickets, 0));
            case "reply":
                WebTicket to = Tickets.Find(x => x.Id == q.GetInt("id", -1) && x.Account == acc);
                string line = Clean(q.Get("noidung"));
                if (to == null) return PageReply.Text("msg;Open one of your tickets to reply.");
                if (line == string.Empty) return PageReply.Text("msg;Write a message.");
                to.Lines.Add(acc + ": " + line);
                return PageReply.Text(View(acc, to.Id));
            default:
                return PageReply.Text("Support;" + Guides + "-Guides;" + MyTickets + "-My tickets;" + NewTicket + "-New ticket");
            }
        }

        string List(string acc, int topic, int page)
        {
            if (topic == NewTicket) return "5;Title;Message";
            List<string> items = topic == MyTickets
                ? Tickets.Where(t => t.Account == acc).Select(t => t.Id + "|" + t.Title + "|" + t.Lines.Count + " messages").ToList()
                : Articles.Where(a => a.Topic == topic).Select(a => a.Id + "|" + a.Title + "|" + a.Note).ToList();
            return string.Join(";", new[] { "0", items.Count.ToString() }.Concat(items.Skip(page * SupportPage).Take(SupportPage)));
        }

        string View(string acc, int id)
        {
            WebTicket t = Tickets.Find(x => x.Id == id && x.Account == acc);
            if (t != null) return "4;" + t.Title + ";" + string.Join("\n", t.Lines);
            WebArticle a = Articles.Find(x => x.Id == id);
            if (a == null) return "msg;No such page.";
            if (a.Image == null) return "1;" + a.Id + ";" + a.Topic + ";" + a.Title + ";" + a.Text;
            return "2;" + string.Join(";", Site.PngSize(a.Image)) + ";" + a.Title + ";" + Site.Site + "/img/" + a.Image;
        }

        // The answers are split on ';' and '|': a player's text keeps neither.
        static string Clean(string text)
        {
            return (text ?? string.Empty).Replace(';', ',').Replace('|', '/').Trim();
        }
    }
}
