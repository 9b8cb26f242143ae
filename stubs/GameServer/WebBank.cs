// Stand-in for the game's web site: the bank's balances (linkprocessurl/bank.php, banks.openme), the
// card top-up (linkprocessurl/napthecon.php, banks.Checknapthe/napthede: billing, which never pays
// here) and the cash shop (linkcashshop: cashshop.startOpenMe's ac=newOpen and loaditems' pages of
// the market), from the State of the game server stand-in.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class WebBank
    {
        public const int Page = 9;
        public const string Unpaid = "The card was not accepted: card top-up is not available on this server.";

        public WebSite Site;
        public State State;
        public List<string> Banners = new List<string> { "banner1.png", "banner2.png" };

        public static WebBank Start(WebSite site)
        {
            WebBank bank = new WebBank { Site = site, State = site.Server.State };
            site.Http.Routes["/bank.php"] = bank.Open;
            site.Http.Routes["/napthecon.php"] = bank.Card;
            site.Http.Routes["/cashshop.php"] = bank.Shop;
            return bank;
        }

        static string Balances(Bank b)
        {
            return b.Zen + ";" + b.Dcoins + ";" + b.Gold;
        }

        // zen;dcoins;golds of the account named by account, if uid is its id.
        PageReply Open(PageRequest q)
        {
            Account a = State.FindAccount(q.Get("account") ?? string.Empty);
            if (a == null || a.Id != q.GetInt("uid", -1)) return PageReply.Error(404, "No such account");
            return PageReply.Text(Balances(State.BankOf(a)));
        }

        // The form: "1|title|title|message"; a card sent (da = serial;code;type;uid;cid):
        // "status;dcoins|message", status 1 only for a paid card, which never happens here.
        PageReply Card(PageRequest q)
        {
            if (q.Get("ac") != "nap") return PageReply.Text("1|Serial|Code|Enter the card's serial and code, then choose its type.");
            string[] da = (q.Get("da") ?? string.Empty).Split(';');
            int uid;
            Account a = da.Length > 3 && int.TryParse(da[3], out uid) ? State.FindAccount(uid) : null;
            if (a == null) return PageReply.Error(404, "No such account");
            string why = da[0].Trim() == string.Empty || da[1].Trim() == string.Empty ? "Enter the card's serial and code." : Unpaid;
            return PageReply.Text("0;" + State.BankOf(a).Dcoins + "|" + why);
        }

        PageReply Shop(PageRequest q)
        {
            if (q.Get("ac") == "newOpen")
            {
                Account a = State.FindAccount(q.Get("account") ?? string.Empty);
                if (a == null) return PageReply.Error(404, "No such account");
                Bank b = State.BankOf(a);
                List<string> f = new List<string> { "0" };
                for (int i = 0; i < 3; i++) f.Add(i < Banners.Count ? "1;" + Site.Site + "/img/" + Banners[i] + ";" + string.Join(";", Site.PngSize(Banners[i])) : "0");
                f.Add(b.Shelf);
                f.Add(Balances(b));
                return PageReply.Text(string.Join("|", f));
            }
            Character c = State.FindCharacter(q.GetInt("myid", -1));
            if (c == null) return PageReply.Error(404, "No such character");
            int gr = q.GetInt("type", -1);
            State.BankOf(State.OwnerOf(c)).Shelf = q.GetInt("sub", 1) + ";" + gr;
            List<Offer> all = State.Offers.Where(o => o.Item.Gr == gr).ToList();
            int pages = Math.Max(1, (all.Count + Page - 1) / Page);
            int page = Math.Min(Math.Max(1, q.GetInt("pag", 1)), pages);
            List<string> rows = new List<string> { page + ";" + pages };
            int n = 0;
            foreach (Offer o in all.Skip((page - 1) * Page).Take(Page))
            {
                string data = n++ + " " + State.Fields(o.Item) + " 0,0,0,0,0,0  " + o.Item.Classes;
                rows.Add(o.Item.Gr + "," + o.Item.Id + "," + o.Id + ";" + data + ";" + o.Name + "," + o.Seller + "," + o.Price + "," + o.Currency);
            }
            return PageReply.Text(string.Join("|", rows));
        }
    }
}
