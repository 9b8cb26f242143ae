// Stand-in for the game server's database: the bank of each account (zen, gold and dcoins), the gold
// and dcoins a character carries, and the market of the cash shop: the site's own goods (`offer GR ID
// LEVEL PRICE CURRENCY`, currency 1 zen, 2 gold, 3 dcoins) and the items the players put up for sale.
// Premium balances (gold, dcoins) start at zero: no card top-up pays, only a test sets them.
using System.Collections.Generic;

namespace GameServer
{
    public partial class Character
    {
        public long Gold;
        public long Dcoins;
    }

    public class Bank
    {
        public long Zen;
        public long Gold;
        public long Dcoins;
        // The category and entry of the market last looked at (cashshop.startOpenMe reopens there).
        public string Shelf = "1;0";
    }

    public class Offer
    {
        public int Id;
        public Item Item;
        // 0: the site's own goods, always on sale; otherwise the character that put it up.
        public int Seller;
        public string Name;
        public long Price;
        public int Currency;
    }

    public partial class State
    {
        public Dictionary<int, Bank> Banks = new Dictionary<int, Bank>();
        public List<Offer> Offers = new List<Offer>();
        private int nextOffer = 1;

        public Bank BankOf(Account a)
        {
            Bank b;
            if (!Banks.TryGetValue(a.Id, out b))
            {
                b = new Bank();
                Banks[a.Id] = b;
            }
            return b;
        }

        public Offer AddOffer(Item it, Character seller, long price, int currency)
        {
            Offer o = new Offer { Id = nextOffer++, Item = it, Seller = seller == null ? 0 : seller.Cid, Name = seller == null ? KindOf(it).Name : seller.Name, Price = price, Currency = currency };
            Offers.Add(o);
            return o;
        }

        private void AddOfferLine(string[] w)
        {
            AddOffer(new Item { Gr = int.Parse(w[1]), Id = int.Parse(w[2]), Level = int.Parse(w[3]) }, null, long.Parse(w[4]), int.Parse(w[5]));
        }

        // How much of a currency (1 zen, 2 gold, 3 dcoins) the bank holds, or, with a change, moves it.
        public static long Balance(Bank b, int currency, long change)
        {
            if (currency == 1)
            {
                return b.Zen += change;
            }
            if (currency == 2)
            {
                return b.Gold += change;
            }
            return b.Dcoins += change;
        }
    }
}
