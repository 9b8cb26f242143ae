// Stand-in for the game's web site: the launcher's pages (zones, games, version check, news), its images and the game's data files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GameServer
{
    public class WebZone
    {
        public int Id;
        public string Name;
        public string Icon;
        public List<WebGame> Games = new List<WebGame>();
    }

    public class WebGame
    {
        public string Title;
        public string Info;
        public string Logo;
        public string Home;
        public string Url;
        public string Languages;
    }

    public class WebNews
    {
        public int Id;
        public string Title;
        public string Text;
    }

    public class WebSite
    {
        public static readonly string[] LanguageNames = { "Vietnamese", "English" };
        public static readonly string[] Resolutions = { "800x480", "1024x600", "1280x720", "1920x1080" };

        public Server Server;
        public WebServer Http;
        public string Site = "http://games.example";
        public string DataFolder = Path.Combine(AppContext.BaseDirectory, "data");
        // The client version the site expects; another one is told to update.
        public string Version = "3.6.17";
        // Set: the version page answers "oN|" and this text (maintenance).
        public string Maintenance;
        // Set: the version page answers 503, the launcher shows "Server Offline".
        public bool Offline;
        // The device-check flag the site sends (loctacop[12]) and the IPv6 switch (loctacop[15]).
        public int DeviceCheck = 1;
        public int Ipv6;
        public int BannerSeconds = 3;
        public List<WebZone> Zones = new List<WebZone>();
        public List<WebNews> News = new List<WebNews>();

        // Width and height from the PNG header of an image of the data's img folder.
        public int[] PngSize(string file)
        {
            byte[] head = File.ReadAllBytes(Path.Combine(DataFolder, "img", file));
            return new[] { (head[16] << 24) | (head[17] << 16) | (head[18] << 8) | head[19], (head[20] << 24) | (head[21] << 16) | (head[22] << 8) | head[23] };
        }

        public static WebSite Start(Server server)
        {
            WebSite site = new WebSite();
            site.Server = server;
            foreach (string line in server.State.SiteLines) site.Set(line.Split(new char[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries));
            site.News.Add(new WebNews { Id = 1, Title = "Welcome", Text = "Welcome to the test server." });
            site.News.Add(new WebNews { Id = 2, Title = "Maintenance times", Text = "The server restarts at 4:00 each day." });
            site.News.Add(new WebNews { Id = 3, Title = "New event", Text = "A new event opens every two hours." });
            site.Http = new WebServer(server.WebPort, server.State);
            site.Http.Routes["/listgame.php"] = site.ListGame;
            site.Http.Routes["/version.php"] = site.VersionPage;
            site.Http.Routes["/news.php"] = site.NewsPage;
            site.AddFiles("/data/", site.DataFolder, "*.xml", "text/xml; charset=utf-8");
            site.AddFiles("/img/", Path.Combine(site.DataFolder, "img"), "*.png", "image/png");
            WebPanels.Start(site);
            WebGift.Start(site);
            WebGuild.Start(site);
            WebBank.Start(site);
            WebReset.Start(site);
            site.Http.Start();
            server.WebPort = site.Http.Port;
            return site;
        }

        // site version V | site maintenance TEXT | site offline | site device-check 0|1 | site ipv6 0|1 |
        // zone NAME, then its games: game NAME TEXT.
        void Set(string[] w)
        {
            if (w[0] == "zone") Zones.Add(new WebZone { Id = Zones.Count, Name = w[1], Icon = Site + "/img/logo.png" });
            else if (w[0] == "game") Zones[Zones.Count - 1].Games.Add(NewGame(w[1], w.Length > 2 ? w[2] : string.Empty));
            else if (w[1] == "version") Version = w[2];
            else if (w[1] == "maintenance") Maintenance = w[2];
            else if (w[1] == "offline") Offline = true;
            else if (w[1] == "device-check") DeviceCheck = int.Parse(w[2]);
            else if (w[1] == "ipv6") Ipv6 = int.Parse(w[2]);
        }

        public WebGame NewGame(string title, string info)
        {
            return new WebGame { Title = title, Info = info, Logo = Site + "/img/logo.png", Home = Site + "/", Url = Site + "/version.php", Languages = LanguageNames[0] + ";0*" + LanguageNames[1] + ";1" };
        }

        void AddFiles(string prefix, string folder, string pattern, string type)
        {
            if (!Directory.Exists(folder)) return;
            foreach (string file in Directory.GetFiles(folder, pattern))
            {
                string path = file;
                Http.Routes[prefix + Path.GetFileName(file)] = delegate (PageRequest q)
                {
                    return new PageReply { ContentType = type, Body = File.ReadAllBytes(path) };
                };
            }
        }

        PageReply ListGame(PageRequest q)
        {
            if (q.Get("cmd") == "zone")
            {
                if (Zones.Count < 2) return PageReply.Text("test");
                int current = q.GetInt("current", -1);
                WebZone now = Zones.Find(z => z.Id == current);
                StringBuilder list = new StringBuilder(now == null ? "Choose a zone" : "Choose a zone (now: " + now.Name + ")");
                foreach (WebZone zone in Zones) list.Append("*" + zone.Id + ";" + zone.Icon + ";" + zone.Name);
                return PageReply.Text(list.ToString());
            }
            int zoneId = q.GetInt("zone", -1);
            WebZone chosen = Zones.Find(z => z.Id == zoneId);
            if (chosen == null || !q.Has("page")) return PageReply.Error(404, "No such zone");
            if (chosen.Games.Count == 1) return PageReply.Text("test|" + chosen.Games[0].Url);
            int page = Math.Max(1, q.GetInt("page", 1));
            StringBuilder games = new StringBuilder(chosen.Name + ";" + (chosen.Games.Count + 9) / 10 * 10);
            for (int i = (page - 1) * 10; i < chosen.Games.Count && i < page * 10; i++)
            {
                WebGame g = chosen.Games[i];
                games.Append("||" + g.Logo + ";;" + g.Title + ";;" + g.Info + ";;" + g.Home + ";;" + g.Url + ";;" + g.Languages);
            }
            return PageReply.Text(games.ToString());
        }

        PageReply VersionPage(PageRequest q)
        {
            if (Offline) return PageReply.Error(503, "Offline");
            if (Maintenance != null) return PageReply.Text("oN|" + Maintenance);
            string mixed = q.Get("d") ?? string.Empty;
            StringBuilder plain = new StringBuilder();
            for (int i = 0; i < mixed.Length; i += 2) plain.Append(mixed[i]);
            string[] sent = plain.ToString().Split(new string[] { "***" }, StringSplitOptions.None);
            if (sent.Length < 3) return PageReply.Error(400, "Bad request");
            int language = q.GetInt("language", 1);
            string languageName = language >= 0 && language < LanguageNames.Length ? LanguageNames[language] : "English";
            string fit = Resolutions[0];
            foreach (string r in Resolutions)
            {
                string[] wh = r.Split('x');
                if (int.Parse(wh[0]) <= q.GetInt("w", 800) && int.Parse(wh[1]) <= q.GetInt("h", 480)) fit = r;
            }
            string[] fitWh = fit.Split('x');
            string[] device = {
                "1", "100", "0", "1", "0", "1", fitWh[0], fitWh[1], "0", "800", "480", "1", DeviceCheck.ToString(), "300", "1",
                Ipv6.ToString(), "1", "0", Site + "/fanpage", Site + "/", "35*750*750*-750*35.3*315*0"
            };
            string[] f = {
                Version,
                "Version " + Version + " is out, you have " + sent[0] + ". Please update.",
                Site + "/download.php?os=1",
                Site + "/download.php?os=2",
                "Server ready. Language: " + languageName + ".",
                Site + "/data/",
                Site + "/",
                "0",
                Site + "/news.php",
                Site + "/reset.php",
                Site + "/ranking.php",
                "1*" + Site + "/bundle/",
                "0*0*" + Site + "/music/*" + Site + "/sound/",
                "1*This device may not play.",
                "0",
                "Loading...",
                "Loading game data...",
                "1",
                "0",
                sent[2],
                Site + "/cashshop.php",
                string.Join(";", device),
                ";",
                ";",
                "Resolution;" + string.Join(",", Resolutions),
                "Graphics,Normal;Low;High",
                "0;;;127.0.0.1;" + Server.GamePort + ";"
            };
            string banners = Banners();
            return PageReply.Text(string.Join("|", f) + (banners == string.Empty ? string.Empty : "|" + banners));
        }

        string Banners()
        {
            List<string> parts = new List<string>();
            string folder = Path.Combine(DataFolder, "img");
            if (Directory.Exists(folder))
            {
                string[] files = Directory.GetFiles(folder, "banner*.png");
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                {
                    int[] size = PngSize(Path.GetFileName(file));
                    parts.Add(Site + "/img/" + Path.GetFileName(file) + ";" + size[0] + "x" + size[1] + ";" + BannerSeconds);
                }
            }
            return string.Join(";", parts);
        }

        PageReply NewsPage(PageRequest q)
        {
            if (q.Has("view"))
            {
                int id = q.GetInt("view", -1);
                WebNews one = News.Find(n => n.Id == id);
                return one == null ? PageReply.Error(404, "No such news") : PageReply.Text(one.Text);
            }
            StringBuilder list = new StringBuilder();
            foreach (WebNews n in News)
            {
                if (q.Get("cmd") == "all") list.Append(n.Title + "\n" + n.Text + "\n\n");
                else list.Append(n.Title + ";" + n.Id + "|");
            }
            return PageReply.Text(list.ToString());
        }
    }
}
