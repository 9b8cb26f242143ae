// Stand-in for the game's web site: the events and rewards panel (linkprocessurl/requestgift.php:
// nhanthuong's menus, lists and claims, newUIByVelvevel.checkWeb's buttons and banner and the click on
// it) and the game's commands (wprocess.php, xulyweb), from the State of the game server stand-in.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class WebGift
    {
        public const int RewardPage = 5;
        // The command number of a gift code (`//mu code CODE`), sent back to the game server in 48.
        public const int CodeCommand = 1;

        public WebSite Site;
        public State State;
        // The event banners under data/img, shown one after another as the player clicks them.
        public List<string> Banners = new List<string> { "banner1.png", "banner2.png" };
        public int BannerSeconds = 10;
        readonly Dictionary<int, int> bannerAt = new Dictionary<int, int>();

        public static WebGift Start(WebSite site)
        {
            WebGift gift = new WebGift { Site = site, State = site.Server.State };
            site.Http.Routes["/requestgift.php"] = gift.Gift;
            site.Http.Routes["/wprocess.php"] = gift.Process;
            return gift;
        }

        // nhanthuong reads "Events;type-label;..." (default), "0;count;id|title|note|claimable|gr-id-level-op-set-luck;..."
        // (a reward list, 5 a page), "1;id;type;title;text" (a text) and "msg;text"; checkWeb reads
        // "event;support;banner;url;seconds;width;height", the click on the banner "0" or "1;width;height;url".
        PageReply Gift(PageRequest q)
        {
            Character c = State.FindCharacter(State.FindAccount(q.Get("acc") ?? string.Empty), q.GetInt("nv", -1));
            if (c == null) return PageReply.Error(404, "No such character");
            switch (q.Get("act"))
            {
            case "default":
                return PageReply.Text("Events;" + string.Join(";", State.WebEvents.Select(e => e.Type + "-" + e.Label)));
            case "getType":
                return PageReply.Text(List(c, q.GetInt("type", -1), q.GetInt("page", 0)));
            case "event":
                int i = q.GetInt("idthuong", -1);
                return PageReply.Text(i >= 0 && i < State.WebEvents.Count ? Page(State.WebEvents[i]) : "msg;No such event.");
            case "gift":
                return PageReply.Text("msg;" + Claim(c, q.GetInt("idthuong", -1)));
            case "get":
                return PageReply.Text((State.WebEvents.Count > 0 ? "1" : "0") + ";1;" + (Banners.Count > 0 ? "1;" + BannerUrl(0) + ";" + BannerSeconds + ";" + string.Join(";", Site.PngSize(Banners[0])) : "0"));
            case "clickto":
                int next = (bannerAt.ContainsKey(c.Cid) ? bannerAt[c.Cid] : 0) + 1;
                bannerAt[c.Cid] = next;
                return PageReply.Text(next < Banners.Count ? "1;" + string.Join(";", Site.PngSize(Banners[next])) + ";" + BannerUrl(next) : "0");
            default:
                return PageReply.Text("Events");
            }
        }

        string List(Character c, int type, int page)
        {
            List<Reward> rewards = State.Rewards.Where(r => r.Type == type).ToList();
            if (rewards.Count == 0)
            {
                WebEvent e = State.WebEvents.Find(x => x.Type == type);
                return e == null ? "msg;No such event." : Page(e);
            }
            IEnumerable<string> rows = rewards.Skip(page * RewardPage).Take(RewardPage).Select(r => r.Id + "|" + r.Title + "|" + r.Note + "|"
                + (State.RewardRefusal(c, r) == null ? 1 : 0) + "|" + r.Item.Gr + "-" + r.Item.Id + "-" + r.Item.Level + "-0-0-0");
            return string.Join(";", new[] { "0", rewards.Count.ToString() }.Concat(rows));
        }

        static string Page(WebEvent e)
        {
            return "1;" + e.Type + ";" + e.Type + ";" + e.Title + ";" + e.Text;
        }

        // A claim on the site puts the reward in the first bag cell it fits.
        string Claim(Character c, int id)
        {
            Reward r = State.Rewards.Find(x => x.Id == id);
            if (r == null) return "No such reward.";
            string why = State.RewardRefusal(c, r);
            if (why != null) return why;
            Item it = new Item { Gr = r.Item.Gr, Id = r.Item.Id, Level = r.Item.Level };
            for (int pos = 20; pos < 84; pos++)
            {
                if (!c.Items.ContainsKey(pos) && State.FitsGrid(c, it, pos, -1))
                {
                    c.Items[pos] = it;
                    r.Claimed.Add(c.Cid);
                    return r.Title + " is in your bag.";
                }
            }
            return "There is no room for it in the bag.";
        }

        string BannerUrl(int i)
        {
            return Site.Site + "/img/" + Banners[i];
        }

        // xulyweb.proweb reads "command|1|id|group|grant" (an item to ask the game server for) or a
        // text for the chat. The command's words are joined by "*" (the chat turns spaces into "**").
        PageReply Process(PageRequest q)
        {
            Character c = State.FindCharacter(State.FindAccount(q.GetInt("acc", -1)), q.GetInt("nv", -1));
            if (c == null) return PageReply.Error(404, "No such character");
            string[] w = (q.Get("lenh") ?? string.Empty).Split(new char[] { '*' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 2 && w[0] == "code")
            {
                string why;
                Grant g = State.GrantCode(c, w[1], out why);
                return PageReply.Text(g == null ? why : CodeCommand + "|1|" + g.Item.Id + "|" + g.Item.Gr + "|" + g.Id);
            }
            return PageReply.Text("Unknown command: " + string.Join(" ", w));
        }
    }
}
