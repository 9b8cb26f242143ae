// Stand-in for the game server's database: the shop a character keeps on the spot (person.cs): its
// name, whether it is open, and the price set on each item in its cells (84-115).
using System.Collections.Generic;

namespace GameServer
{
    // What an item in the shop costs, in a currency (1 zen, 2 gold, 3 dcoins).
    public class ShopPrice
    {
        public long Price;
        public int Currency;
    }

    public partial class Character
    {
        public bool ShopOpen;
        public string ShopName = string.Empty;
        public Dictionary<Item, ShopPrice> Prices = new Dictionary<Item, ShopPrice>();
    }
}
