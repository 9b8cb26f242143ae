/*
 * Tests Knight's own shop and buying from Wizard's shop, with Knight driven through the UI and
 * Wizard as a raw client. Put moves an item into a shop cell, opens its tooltip and sets the price
 * through Price. Price steps the currency button until person.kieutien matches, then types the
 * amount. Pick opens the tooltip of a cell in the other player's shop. The tests check the
 * client's labels and cells, the messages Wizard receives, and Server.State read under its lock.
 */
using System;
using System.Linq;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class ShopTests
    {
        const string Ui = "newUIByVelvevel/";

        // Moves the bag item into the shop's cell and sets its price in zen in the price window
        // (the currency chosen last stays chosen).
        static void Put(int from, int to, string price)
        {
            // Waits until the server has the item at the new cell and the client shows it before
            // the tooltip opens; ItemTests.Press(0, 0) then brings up addzen.
            ItemTests.Cell(from);
            ItemTests.Cell(to);
            Until(() => ItemTests.OnServer("Knight", to) != null && ItemsClass.myArrayItem[to].active);
            ItemTests.Tip(to);
            ItemTests.Press(0, 0);
            Assert.True(Shown(Ui + "personShop/addzen"));
            Price(1, price, 2);
        }

        // In the price window, turns the currency round to this one (1 zen, 2 gold, 3 dCoins),
        // types the price and presses OK; the frames pass after each press.
        public static void Price(int currency, string price, int frames)
        {
            // Steps one press plus the given frames at a time until kieutien matches, so a
            // currency already chosen takes no presses.
            while (person.kieutien != currency)
            {
                Press(Ui + "personShop/addzen/chontien");
                Frames(frames);
            }
            Type(Ui + "personShop/addzen/tien", price);
            Press(Ui + "personShop/addzen/nutoke1");
            Frames(frames);
        }

        // Clicks a cell of the other player's shop: its tooltip opens (the tooltip's clock kept
        // from an earlier test goes).
        static void Pick(int i)
        {
            // Math.Min only ever moves timeCheck back, to at least one second before now, never
            // forward.
            newUIByVelvevel.timeCheck = Math.Min(newUIByVelvevel.timeCheck, UnityEngine.Time.time - 1);
            Press(newUIByVelvevel.personitem[i].go.transform);
            Frames(3);
        }

        static byte[] Name(string name)
        {
            // The first three bytes stay zero and the name's UTF-8 bytes follow from index 3, so
            // "Helms" gives 8 bytes.
            byte[] b = new byte[3 + name.Length];
            System.Text.Encoding.UTF8.GetBytes(name, 0, name.Length, b, 3);
            return b;
        }

        [Fact]
        public void AShopOpensWithItsPricedItemsForTheOthersAndCloses()
        {
            ItemTests.Have("Knight", 0, 20, 7, 0, 0, "", 22, 7, 1, 0, "");
            ItemTests.Enter();
            int me = Config._aIndex;
            using (WorldTests.RawClient wizard = new WorldTests.RawClient("test2", "test456", "Wizard"))
            {
                Click(Ui + "otherUI/invenbutton");
                Until(() => ItemsClass.myArrayItem[20].active && ItemsClass.myArrayItem[22].active);
                Click(Ui + "inventory/bg/shoperson");
                Assert.True(Shown(Ui + "personShop/person1"));
                // A move from 20 to 108 leaves the item at 20 and 108 empty.
                ItemTests.Cell(20);
                ItemTests.Cell(108);
                Assert.True(ItemsClass.myArrayItem[20].active && !ItemsClass.myArrayItem[108].active);
                // Prices are 300 at cell 84 and 0 at 86, both in zen. The shop then opens named
                // Armour, and Wizard gets upshop with Knight's index, 1 and the name.
                Put(20, 84, "300");
                Put(22, 86, "0");
                Type(Ui + "personShop/person1/ten", "Armour");
                Click(Ui + "personShop/person1/open");
                wizard.Until("p=\"upshop\" data=\"" + me + "||1||Armour\"");
                Until(() => WorldTests.Me().myOp.cuahang == "Armour");

                string record;
                // Wizard's expected record is cell 84, the server's field string for the item, six
                // zeros, then price 300 in currency 1; the item priced 0 at 86 is not in it.
                lock (Server.State) record = "84 " + Server.State.Fields(ItemTests.OnServer("Knight", 84)) + " 0;0;0;0;0;0 300;1 ";
                wizard.ToPlayer(249, 1, me);
                wizard.Until("p=\"recvBb\" ai=\"" + me + "\" title=\"Armour\" it=\"" + record + "\"");

                // Closing the shop sends upshop with 0 and an empty name, and Knight's shop name
                // clears.
                Click(Ui + "inventory/bg/shoperson");
                Click(Ui + "personShop/person1/close");
                wizard.Until("p=\"upshop\" data=\"" + me + "||0||\"");
                Until(() => WorldTests.Me().myOp.cuahang == string.Empty);
            }
        }

        [Fact]
        public void AnotherPlayersShopSellsForItsPriceAndRefusesWithoutTheMoney()
        {
            ItemTests.Have("Knight", 500);
            ItemTests.Have("Wizard", 0);
            // Wizard's shop is set up on the server: cells 84 and 86 are priced 300 and 400 in
            // currency 1, keyed by the item objects.
            lock (Server.State)
            {
                GameServer.Character w = Server.State.FindCharacter("Wizard");
                w.Items[84] = new GameServer.Item { Gr = 7, Id = 0 };
                w.Items[86] = new GameServer.Item { Gr = 7, Id = 1 };
                w.Prices[w.Items[84]] = new GameServer.ShopPrice { Price = 300, Currency = 1 };
                w.Prices[w.Items[86]] = new GameServer.ShopPrice { Price = 400, Currency = 1 };
            }
            ItemTests.Enter();
            int me = Config._aIndex;
            using (WorldTests.RawClient wizard = WorldTests.Wizard())
            {
                // Wizard sends Helms as its shop name. With Wizard locked on, the /buy chat
                // command opens Helms in person2.
                wizard.Send(203, Name("Helms"));
                WorldTests.LockOn("Wizard");
                Click(Ui + "nutchat");
                Type(Ui + "chatin/chattext", "/buy");
                Click(Ui + "chatin/send");
                Until(() => Text(Ui + "personShop/person2/tenshop") == "Helms" && Shown(Ui + "personShop/person2"));
                // Cells 84 and 86 show at indices 0 and 2.
                Assert.True(person.itemOtherPerson[0].active && person.itemOtherPerson[2].active);

                Pick(0);
                ItemTests.Press(0, 0);
                wizard.Until("p=\"reBuy\" dt=\"" + me + "\"");
                // Buying cell 84 for 300 takes Knight from 500 to 200 and Wizard from 0 to 300.
                // The item leaves Wizard's cell 84 and shows in one of Knight's cells 20 to 83.
                Until(() => !person.itemOtherPerson[0].active && Text(Ui + "inventory/money") == "200" && Enumerable.Range(20, 64).Any(p => ItemsClass.myArrayItem[p].active && ItemsClass.myArrayItem[p].gr == 7));
                lock (Server.State)
                {
                    Assert.Equal(200, Server.State.FindCharacter("Knight").Money);
                    Assert.Equal(300, Server.State.FindCharacter("Wizard").Money);
                    Assert.False(Server.State.FindCharacter("Wizard").Items.ContainsKey(84));
                }

                // The second item costs 400 while Knight has 200, so the buy is refused with a
                // notice and neither side changes.
                Pick(2);
                ItemTests.Press(0, 0);
                Noticed("Not enough to buy it: 400 needed");
                lock (Server.State) Assert.True(ItemTests.OnServer("Wizard", 86) != null && Server.State.FindCharacter("Knight").Money == 200);
            }
        }
    }
}
