// Stand-in for the game server: the bank and the market. A move between the character and the
// account's bank (168: `retbankm` with both new amounts, `mba` when there is less than asked,
// `retbank` with the message of a refusal), a bag item put up on the market (195 with loaiban 2:
// `xoaItems`, then `retct`) and an item of the market bought or taken back into the bag (180:
// `addItems`, then `buyctr`; the price is paid from the buyer's bank into the seller's).
namespace GameServer
{
    public partial class GameSession
    {
        // Messages of data/text.xml (textGame.arrThongBao) the answers name.
        public const int AmountMessage = 486;
        public const int ShortMessage = 487;

        // What the character carries of a currency (1 zen, 2 gold, 3 dcoins), after the change.
        private long Carried(int currency, long change)
        {
            if (currency == 1)
            {
                return Character.Money += change;
            }
            if (currency == 2)
            {
                return Character.Gold += change;
            }
            return Character.Dcoins += change;
        }

        // mode 0 puts the amount in the bank, 1 takes it out (banks.nhaprut).
        private void BankMove(int currency, int mode, long amount)
        {
            if (Character == null || currency < 1 || currency > 3)
            {
                return;
            }
            Bank b = state.BankOf(Account);
            long from = mode == 1 ? State.Balance(b, currency, 0) : Carried(currency, 0);
            if (amount <= 0)
            {
                Send(GamePacket.Element("retbank", "d", AmountMessage));
                return;
            }
            if (amount > from)
            {
                Send(GamePacket.Element("mba", "d", currency + ";" + from + ";" + ShortMessage));
                return;
            }
            long change = mode == 1 ? amount : -amount;
            Send(GamePacket.Element("retbankm", "d", Carried(currency, change) + ";" + State.Balance(b, currency, -change) + ";" + currency));
        }

        // protocols.zenForItems: loaiban 2 is the market (1, a shop of one's own, is not kept here);
        // retct answers -1 for a refusal.
        private void PutOnMarket(long price, int pos, int currency, int loaiban)
        {
            Item it = Held(pos);
            if (Character == null || loaiban != 2)
            {
                return;
            }
            if (it == null || pos < 20 || pos >= 84 || price <= 0 || currency < 1 || currency > 3)
            {
                Send(GamePacket.Element("retct", "dt", "-1"));
                return;
            }
            Character.Items.Remove(pos);
            Offer o = state.AddOffer(it, Character, price, currency);
            Send(GamePacket.Element("xoaItems", "data", AIndex + " " + pos), GamePacket.Element("retct", "dt", o.Id));
        }

        // cashshop.resonchotroi: 99 bought (or one's own taken back), 1 not enough in the bank,
        // 3 no longer on sale.
        private void BuyOffer(int id, int pos)
        {
            if (Character == null)
            {
                return;
            }
            Offer o = state.Offers.Find(x => x.Id == id);
            if (o == null)
            {
                Send(GamePacket.Element("buyctr", "d", "3"));
                return;
            }
            bool mine = o.Seller == Character.Cid;
            Bank b = state.BankOf(Account);
            if (!mine && State.Balance(b, o.Currency, 0) < o.Price)
            {
                Send(GamePacket.Element("buyctr", "d", "1"));
                return;
            }
            Item it = o.Seller == 0 ? new Item { Gr = o.Item.Gr, Id = o.Item.Id, Level = o.Item.Level } : o.Item;
            if (!Give(it, pos))
            {
                Send(GamePacket.Element("buyctr", "d", "0"));
                return;
            }
            if (o.Seller != 0)
            {
                state.Offers.Remove(o);
            }
            if (!mine)
            {
                State.Balance(b, o.Currency, -o.Price);
                Character seller = state.FindCharacter(o.Seller);
                if (seller != null)
                {
                    State.Balance(state.BankOf(state.OwnerOf(seller)), o.Currency, o.Price);
                }
            }
            Send(GamePacket.Element("buyctr", "d", "99"));
        }
    }
}
