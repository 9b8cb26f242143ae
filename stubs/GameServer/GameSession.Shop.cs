// Stand-in for the game server: a player's own shop. Items go into its cells (225, 84-115), each
// gets a price (195 with loaiban 1, protocols.zenForItems), it opens under a name (203) and closes
// (206): the players on the map are told in `upshop` (person.updateShopPerson: ai||open||name).
// Another player asks for it (249 with kind 1, "/buy" or the command window's "buy": `recvBb`
// with the priced items) and buys one (240: the item and its price change hands; the buyer gets
// `addItems` and `xoaItems` ... 888 for the shop's cell, the seller `xoaItems` and `reBuy`).
using System.Collections.Generic;

namespace GameServer
{
    public partial class GameSession
    {
        // The shop last asked for.
        private GameSession shopOf;

        private static bool InShop(int pos)
        {
            return pos >= 84 && pos < 116;
        }

        // A move between the bag and the shop's cells or within them; false for any other move. An
        // item taken out of the shop loses its price.
        private bool ShopMove(int from, int to)
        {
            if (!InShop(from) && !InShop(to))
            {
                return false;
            }
            Item it = Held(from);
            int other = InShop(from) ? to : from;
            if (it == null || Character.Items.ContainsKey(to) || !InShop(other) && (other < 20 || other >= 84))
            {
                return true;
            }
            if (InShop(to) ? state.FitsGrid(Character, it, 84, 4, to, from) : state.FitsGrid(Character, it, to, from))
            {
                Character.Items.Remove(from);
                Character.Items[to] = it;
                if (!InShop(to))
                {
                    Character.Prices.Remove(it);
                }
            }
            return true;
        }

        private void SetPrice(long price, int pos, int currency, int loaiban)
        {
            Item it = Held(pos);
            if (it != null && loaiban == 1 && InShop(pos) && price > 0 && currency >= 1 && currency <= 3)
            {
                Character.Prices[it] = new ShopPrice { Price = price, Currency = currency };
            }
        }

        private void OpenShop(bool open, string name)
        {
            if (Character == null || open && name == string.Empty)
            {
                return;
            }
            Character.ShopOpen = open;
            Character.ShopName = open ? name : string.Empty;
            string e = GamePacket.Element("upshop", "data", AIndex + "||" + (open ? 1 : 0) + "||" + Character.ShopName);
            Send(e);
            foreach (GameSession s in tcp.OnMap(Character.Map, this))
            {
                s.Send(e);
            }
        }

        // The priced items of the shop, as `mit` records with price;currency.
        private string ShopItems()
        {
            List<string> r = new List<string>();
            foreach (KeyValuePair<int, Item> o in Character.Items)
            {
                ShopPrice p;
                if (InShop(o.Key) && Character.Prices.TryGetValue(o.Value, out p))
                {
                    r.Add(o.Key + " " + state.Fields(o.Value) + " 0;0;0;0;0;0 " + p.Price + ";" + p.Currency + " " + o.Value.Classes);
                }
            }
            return string.Join("|", r);
        }

        private void AskShop(GameSession s)
        {
            if (!s.Character.ShopOpen)
            {
                Notice(s.Character.Name + " has no shop open");
                return;
            }
            shopOf = s;
            Send(GamePacket.Element("recvBb", "ai", s.AIndex, "title", s.Character.ShopName, "it", s.ShopItems()));
        }

        private void BuyFromShop(int index, int to)
        {
            GameSession s = shopOf;
            if (Character == null || s == null || s.Character == null || !s.Character.ShopOpen)
            {
                return;
            }
            Item it = s.Held(84 + index);
            ShopPrice p;
            if (it == null || !s.Character.Prices.TryGetValue(it, out p))
            {
                Notice("That item is not for sale");
                return;
            }
            if (Carried(p.Currency, 0) < p.Price)
            {
                Notice("Not enough to buy it: " + p.Price + " needed");
                return;
            }
            if (!Give(it, to))
            {
                return;
            }
            s.Character.Items.Remove(84 + index);
            s.Character.Prices.Remove(it);
            Carried(p.Currency, -p.Price);
            s.Carried(p.Currency, p.Price);
            Send(GamePacket.Element("xoaItems", "data", index + " " + s.AIndex + " 888"), MoneyElement());
            s.Send(GamePacket.Element("xoaItems", "data", s.AIndex + " " + (84 + index)), s.MoneyElement(), GamePacket.Element("reBuy", "dt", AIndex));
        }
    }
}
