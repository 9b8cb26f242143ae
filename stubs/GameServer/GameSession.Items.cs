// Stand-in for the game server: items. It sends the character's items (`mit`) with the sets it
// wears (`24`) and the NPCs of its map (`99`, type 3), and answers a move (225: `11` to the others
// and `24` when a worn item changes), the check before wearing (167: `retsdvk`), an NPC (207:
// `shop` or `wh`), buying (252: `addItems`), selling (32: `bdo` to confirm, `xoaItems`), repairing
// (24: `doben`), a jewel (222: `updateItems`), a potion drunk (250: `61`, `updateItems` or
// `xoaItems`), a scroll read (250: `hskillEff`, `lSkill`, `xoaItems`), an item taken off or worn by
// Right Click (250: `mit`), closing the warehouse (179) and picking up a drop (236: `dit`,
// `addItems`); a monster killed drops an item or zen (`idr`). Money goes in `cup`, refusals in a
// notice (`chat` type 1).
using System.Collections.Generic;

namespace GameServer
{
    public partial class GameSession
    {
        private Npc talkingTo;

        private void SendItems()
        {
            List<string> e = new List<string> { ItemsElement(), SetsElement(), LifeElement() };
            foreach (Npc n in state.Npcs)
            {
                if (n.Map == Character.Map)
                {
                    e.Add(GamePacket.Element("99", "data", n.Sid + " 1 3 " + n.Id + " " + n.X + " " + n.Y + " 0 0 0 500 1 100 100"));
                }
            }
            Send(e.ToArray());
        }

        private string ItemsElement()
        {
            return GamePacket.Element("mit", "a", AIndex, "d", state.Records(Character, 0, 250));
        }

        // The character's figures (`24`) with the sets it wears; as they count full life and mana, the
        // life and mana left (`61`) go after them.
        private string SetsElement()
        {
            return StatsElement().Replace("/>", " seti=\"" + state.WornSets(Character) + "\"/>");
        }

        private string MoneyElement()
        {
            return GamePacket.Element("cup", "data", Character.Money + ";0;0");
        }

        private void Notice(string text)
        {
            Send(GamePacket.Element("chat", "str", text, "n", string.Empty, "g", string.Empty, "d", "1;0;-1;0"));
        }

        // Tells the others on the map what this character now wears in the slot (type 1) or that
        // it took the item off (type 0), and the character its sets.
        private void Worn(int slot, Item it, int type)
        {
            foreach (GameSession s in tcp.OnMap(Character.Map, this))
            {
                s.Send(WornElement(slot, it, type));
            }
            Send(SetsElement(), LifeElement());
        }

        private string WornElement(int slot, Item it, int type)
        {
            return GamePacket.Element("11", "aIndex", AIndex, "pos", slot, "type", type, "data", state.Fields(it));
        }

        private Item Held(int pos)
        {
            Item it = null;
            if (Character != null)
            {
                Character.Items.TryGetValue(pos, out it);
            }
            return it;
        }

        private void MoveItem(int from, int to)
        {
            Item it = Held(from);
            if (it == null || Character.Items.ContainsKey(to) || !state.Fits(Character, it, to, from))
            {
                return;
            }
            if ((from >= 250 || to >= 250) && (talkingTo == null || talkingTo.Kind != "warehouse"))
            {
                return;
            }
            Character.Items.Remove(from);
            Character.Items[to] = it;
            if (from < 20)
            {
                Worn(from, it, 0);
            }
            if (to < 20)
            {
                Worn(to, it, 1);
            }
        }

        // newUIByVelvevel.checksudungvukhiclickdone goes on with the move only on -1.
        private void CheckWear(int to, int from)
        {
            Item it = Held(from);
            bool ok = it != null && !Character.Items.ContainsKey(to) && state.FitsWorn(Character, it, to);
            Send(GamePacket.Element("retsdvk", "d", ok ? -1 : 0));
        }

        private void TalkTo(int sid)
        {
            talkingTo = Character == null ? null : state.Npcs.Find(n => n.Sid == sid && n.Map == Character.Map);
            if (talkingTo == null)
            {
                return;
            }
            if (talkingTo.Kind == "shop")
            {
                Send(GamePacket.Element("shop", "data", state.ShopRecords(talkingTo)));
            }
            else if (talkingTo.Kind == "warehouse")
            {
                Send(GamePacket.Element("wh", "data", state.Records(Character, 250, 362)));
            }
        }

        private void CloseWarehouse()
        {
            if (talkingTo != null && talkingTo.Kind == "warehouse")
            {
                talkingTo = null;
            }
        }

        // Adds a new item at the bag cell the client chose, or says why not.
        private bool Give(Item it, int to)
        {
            if (to < 20 || to >= 84 || Character.Items.ContainsKey(to) || !state.FitsGrid(Character, it, to, -1))
            {
                Notice("There is no room for it in the bag");
                return false;
            }
            Character.Items[to] = it;
            Send(GamePacket.Element("addItems", "pos", to, "data", state.Fields(it), "req", "0;0;0;0;0;0"));
            return true;
        }

        private void Buy(int index, int to)
        {
            if (Character == null || talkingTo == null || talkingTo.Kind != "shop" || index >= talkingTo.Goods.Count)
            {
                return;
            }
            Item g = talkingTo.Goods[index];
            long price = state.Value(g);
            if (Character.Money < price)
            {
                Notice("Not enough zen: " + price + " needed");
                return;
            }
            if (Give(new Item { Gr = g.Gr, Id = g.Id, Level = g.Level, Exl = g.Exl, Classes = g.Classes }, to))
            {
                Character.Money -= price;
                Send(MoneyElement());
            }
        }

        // State 1 asks first for what is worth it (ItemsClass.showNoticeBanDo); 2 sells.
        private void Sell(int pos, int how)
        {
            Item it = Held(pos);
            if (it == null || pos >= 84)
            {
                return;
            }
            long price = state.Value(it) / 3;
            if (how == 1)
            {
                Send(GamePacket.Element("bdo", "d", "0;" + pos + ";" + price));
                return;
            }
            Character.Items.Remove(pos);
            Character.Money += price;
            if (pos < 20)
            {
                Worn(pos, it, 0);
            }
            Send(GamePacket.Element("xoaItems", "data", AIndex + " " + pos), MoneyElement());
        }

        private void Repair(int pos)
        {
            Item it = Held(pos);
            if (it == null || pos >= 84)
            {
                return;
            }
            long cost = state.RepairCost(it);
            if (Character.Money < cost)
            {
                Notice("Not enough zen: " + cost + " needed");
                return;
            }
            Character.Money -= cost;
            it.Durability = it.MaxDurability;
            Send(GamePacket.Element("doben", "d", pos + " " + it.Durability + " " + it.MaxDurability), MoneyElement());
        }

        private void Jewel(int from, int to)
        {
            Item jewel = Held(from);
            Item it = Held(to);
            if (jewel == null || it == null || from < 20 || from >= 84 || !State.UseJewel(jewel, it))
            {
                Notice("The jewel does nothing to that item");
                return;
            }
            Send(TakeOne(from, jewel), GamePacket.Element("updateItems", "pos", to, "data", state.Fields(it)));
        }
    

        // Right Click (newUIByVelvevel.BamChuotPhaiVaoItems): a worn item goes to the bag cell the
        // client found free (255 for none), one of the bag that is worn to its slot; the client is
        // told as the others are (`11`: it takes its own worn item off by it) and gets its items
        // again. A life or mana potion (14:1, 14:2) fills life or mana; the stack loses one.
        private void UseItem(int pos, int free)
        {
            Item it = Held(pos);
            if (it != null && pos < 84 && (pos < 20 ? free < 84 : state.KindOf(it).Slot >= 0))
            {
                int to = pos < 20 ? free : state.KindOf(it).Slot;
                MoveItem(pos, to);
                if (Held(to) == it)
                {
                    Send(ItemsElement(), WornElement(System.Math.Min(pos, to), it, pos < 20 ? 0 : 1));
                }
                return;
            }
            if (it != null && state.KindOf(it).Slot < 0 && state.KindOf(it).Skill > 0)
            {
                Learn(pos, it, state.KindOf(it).Skill);
                return;
            }
            if (it == null || it.Gr != 14 || (it.Id != 1 && it.Id != 2))
            {
                return;
            }
            if (it.Id == 1)
            {
                Character.Hurt = 0;
            }
            else
            {
                Character.Spent = 0;
            }
            Send(LifeElement(), TakeOne(pos, it));
        }

        // An item that is not worn and names a skill (a scroll) teaches it at level 1, once, to a class
        // that may use it.
        private void Learn(int pos, Item it, int skill)
        {
            if (!State.MayUse(Character, it))
            {
                Notice("That scroll is not for your class");
                return;
            }
            if (State.FindSkill(Character, skill) != null)
            {
                Notice("That skill is already learned");
                return;
            }
            Character.Skills = (Character.Skills + "," + skill + " 1 -1 20 30 30 1 0 3 4").TrimStart(',');
            Send(GamePacket.Element("hskillEff", "d", AIndex + " " + skill), GamePacket.Element("lSkill", "dt", Character.Skills), TakeOne(pos, it));
        }

        // One of a stack (its level counts it) is used up: what the client is told.
        private string TakeOne(int pos, Item it)
        {
            it.Level--;
            if (it.Level > 0)
            {
                return GamePacket.Element("updateItems", "pos", pos, "data", state.Fields(it));
            }
            Character.Items.Remove(pos);
            return GamePacket.Element("xoaItems", "data", AIndex + " " + pos);
        }

        // gamerClass.addItemsDrop: data is sid x y gr id level map exl luck op, zen "- amount"; zen
        // lies as a potion-sized item.
        public Drop DropLoot(Monster m)
        {
            Drop d = state.DropFrom(m);
            Item it = d.Item ?? new Item { Gr = 14, Id = 1 };
            string e = GamePacket.Element("idr", "data", d.Sid + " " + ((256 - d.X) * 100 - 12850) + " " + ((256 - d.Y) * 100 - 12850) + " " + it.Gr + " " + it.Id + " " + it.Level + " " + d.Map + " " + it.Exl + " 0 0", "zen", "0 " + d.Zen);
            Send(e);
            foreach (GameSession s in tcp.OnMap(d.Map, this))
            {
                s.Send(e);
            }
            return d;
        }

        private void PickUp(int sid, int to)
        {
            Drop d = Character == null ? null : state.Drops.Find(x => x.Sid == sid && x.Map == Character.Map);
            if (d == null)
            {
                return;
            }
            if (d.Item != null && !Give(d.Item, to))
            {
                return;
            }
            if (d.Item == null)
            {
                Character.Money += d.Zen;
                Send(MoneyElement());
            }
            state.Drops.Remove(d);
            string e = GamePacket.Element("dit", "data", sid);
            Send(e);
            foreach (GameSession s in tcp.OnMap(d.Map, this))
            {
                s.Send(e);
            }
        }
    }
}
