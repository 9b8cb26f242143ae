/*
 * Exercises the bank, card top-up, cash shop and market panels against the in-process server.
 * Player and Enter create a fresh account with a level 400 class 16 character, set its zen and
 * bank balances through the server callback, and first reset the newUIByVelvevel tooltip and click
 * clocks. Each test drives a panel by path, waits for its text to change, and then checks
 * Server.State under lock for the same balance or item.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class BankTests
    {
        const string Ui = "newUIByVelvevel/";

        // A new account's character with this zen, its bank set by the test, in the world.
        static GameServer.Character Player(long zen, long bankGold = 0, long bankDcoins = 0)
        {
            return Enter(c =>
            {
                GameServer.Account a = Server.State.OwnerOf(c);
                c.Money = zen;
                Server.State.BankOf(a).Gold = bankGold;
                Server.State.BankOf(a).Dcoins = bankDcoins;
            });
        }

        // A new account's level 400 knight (set changes it further) into the world with no tooltip
        // open and the click clocks before the start (the stand-in's time starts again with each
        // test, the game's statics stay).
        static GameServer.Character Enter(Action<GameServer.Character> set)
        {
            newUIByVelvevel.itemClickTipTop = -1;
            newUIByVelvevel.timeCheck = -1000f;
            newUIByVelvevel.lastclick = -1;
            newUIByVelvevel.lastClickTime = -1000f;
            return WorldTests.EnterNew(CharacterSelectTests.NewName(), 16, c =>
            {
                c.Level = 400;
                set(c);
            });
        }

        /// <summary>
        /// Text of the notice box, which several checks compare with the server's answer.
        /// </summary>
        static string Notice()
        {
            return Text(Ui + "noticenew/box/text");
        }

        [Fact]
        public void TheBankTakesAndGivesBackZenAndGoldAndRefusesMoreThanThereIs()
        {
            GameServer.Character c = Player(5000, 50);
            Press(Ui + "otherUI/banks");
            Press(Ui + "otherUI/banks");
            Click(Ui + "otherUI/banks");
            // The bank lines read bank zen first and bank gold third, with zero shown as "00";
            // here that is 0 zen and the 50 gold from Player.
            Until(() => Text(Ui + "banks/soluong") == "00\n00\n50");
            Type(Ui + "banks/nhaprut", "2000");
            Click(Ui + "banks/ok");
            // Depositing 2000 of the 5000 zen gives a bank of "2,000" and leaves 3000 in the bag,
            // both in the client and on the server.
            Until(() => Text(Ui + "banks/soluong") == "2,000\n00\n50");
            Assert.Equal("3,000", Find("newUIByVelvevel").transform.Find("inventory/money").GetComponent<Text>().text);
            lock (Server.State) Assert.Equal(3000, c.Money);

            // One click on kieu switches the mode to take out; asking for 2500 of the 2000 is
            // refused, and the amount in the notice has no separators.
            Click(Ui + "banks/kieu");
            Assert.Equal("Take out", Text(Ui + "banks/kieu/Text"));
            Type(Ui + "banks/nhaprut", "2500");
            Click(Ui + "banks/ok");
            Until(() => Notice() == "Not enough for that. There is only 2000");

            // Taking 20 gold moves the bank from 50 to 30 and gives the character 20 gold.
            Click(Ui + "banks/kieugold");
            Type(Ui + "banks/nhaprutgold", "20");
            Click(Ui + "banks/okgold");
            Until(() => Text(Ui + "banks/soluong") == "2,000\n00\n30");
            Assert.Equal("20 G", Find("newUIByVelvevel").transform.Find("characterinfo/text/gold").GetComponent<Text>().text);
            lock (Server.State) Assert.Equal(20, c.Gold);
        }

        [Fact]
        public void ACardTopUpIsAnsweredUnpaidAndCreditsNothing()
        {
            GameServer.Character c = Player(0);
            Click(Ui + "otherUI/banks");
            Until(() => Text(Ui + "banks/soluong") == "00\n00\n00");
            Click(Ui + "banks/napthe");
            Until(() => Shown(Ui + "banks/napthein"));
            Type(Ui + "banks/napthein/seri", "1234567890");
            Type(Ui + "banks/napthein/mathe", "9876543210");
            Click(Ui + "banks/napthein/loaithe");
            // One click on the type button makes it read "Card B".
            Assert.Equal("Card B", Text(Ui + "banks/napthein/loaithe/Text"));
            Click(Ui + "banks/napthein/napthe");
            // The title must equal WebBank.Unpaid and the send button must come back, while both
            // the shown and the server dCoins stay at zero.
            Until(() => Text(Ui + "banks/napthein/tieude") == GameServer.WebBank.Unpaid && Shown(Ui + "banks/napthein/napthe"));
            Assert.Equal("00\n00\n00", Text(Ui + "banks/soluong"));
            lock (Server.State) Assert.Equal(0, Server.State.BankOf(Server.State.OwnerOf(c)).Dcoins);
        }

        [Fact]
        public void TheCashShopShowsCategoriesPagesAndAnItemAndSellsItForItsPriceOnly()
        {
            lock (Server.State)
            {
                // Nine more group 14 offers are added, so group 14 has enough for the page count
                // to exceed one together with any offers already there.
                for (int i = 0; i < 9; i++)
                {
                    Server.State.AddOffer(new GameServer.Item { Gr = 14, Id = 13 }, null, 10, 3);
                }
            }
            GameServer.Character c = Player(0, 0, 40);
            Click(Ui + "otherUI/chotroi");
            Until(() => Text(Ui + "cashshop/infozen") == "0 [Zen]\n40 [dCoins]\n0 [Gold]" && Shown(Ui + "cashshop/bamitem1"));
            Assert.Equal(new[] { "Weapons", "Armor", "Others" }, new[] { 1, 2, 3 }.Select(i => Text(Ui + "cashshop/nutbamtop" + i + "/Text")));
            Assert.False(Shown(Ui + "cashshop/nutbamtop4"));
            Assert.Equal("Swords", Text(Ui + "cashshop/men1/Text"));

            Click(Ui + "cashshop/nutbamtop3");
            Click(Ui + "cashshop/men1");
            int pages;
            // Pages round up in nines: for example 12 group 14 offers give (12 + 8) / 9 = 2 pages.
            lock (Server.State) pages = (Server.State.Offers.Count(o => o.Item.Gr == 14) + 8) / 9;
            Until(() => Text(Ui + "cashshop/sotrang") == "1/" + pages && Shown(Ui + "cashshop/bamitem9"));
            Click(Ui + "cashshop/tienlen");
            Until(() => Text(Ui + "cashshop/sotrang") == "2/" + pages);
            Frames(100);
            Click(Ui + "cashshop/luilai");
            Until(() => Text(Ui + "cashshop/sotrang") == "1/" + pages);

            Click(Ui + "cashshop/nutbamtop2");
            Assert.Equal("Armors", Text(Ui + "cashshop/men2/Text"));
            Click(Ui + "cashshop/men1");
            // The first armor submenu holds only the Bronze Helm, priced at 30 coins.
            Until(() => Text(Ui + "cashshop/bamitem1/ten") == "Bronze Helm" && !Shown(Ui + "cashshop/bamitem2"));
            Assert.Equal("30 [ coins]", Text(Ui + "cashshop/bamitem1/gia"));
            Click(Ui + "cashshop/bamitem1");
            // Clicking the item opens tooltip 0 for group 7 id 1; Press(0, 0) then buys it, taking
            // the dCoins from 40 to 10.
            Assert.True(newUIByVelvevel.itemClickTipTop == 0 && Config.chotroi.itemchotroi[0].gr == 7 && Config.chotroi.itemchotroi[0].id == 1);
            ItemTests.Press(0, 0);
            Until(() => Notice() == "Done: it is in your bag." && Text(Ui + "cashshop/infozen") == "0 [Zen]\n10 [dCoins]\n0 [Gold]");
            // The bought item must show somewhere in bag slots 20 to 83 and be among the
            // character's server items.
            Until(() => Enumerable.Range(20, 64).Any(p => ItemsClass.myArrayItem[p].active && ItemsClass.myArrayItem[p].gr == 7 && ItemsClass.myArrayItem[p].id == 1));
            lock (Server.State) Assert.Contains(c.Items.Values, it => it.Gr == 7 && it.Id == 1);

            // A second purchase with 10 dCoins against a price of 30 is refused, and the server
            // balance stays at 10.
            Frames(70);
            Click(Ui + "cashshop/bamitem1");
            ItemTests.Press(0, 0);
            Until(() => Notice() == "You do not have enough to buy it.");
            lock (Server.State) Assert.Equal(10, Server.State.BankOf(Server.State.OwnerOf(c)).Dcoins);
        }

        [Fact]
        public void AnItemPutUpForSaleLeavesTheBagAndShowsInTheMarketForOthers()
        {
            GameServer.Character c = Enter(p => p.Items[20] = new GameServer.Item { Gr = 7, Id = 0 });
            Click(Ui + "otherUI/invenbutton");
            Until(() => ItemsClass.myArrayItem[20].active);
            ItemTests.Tip(20);
            // The press at 0,144 on the tooltip opens the price picker; ShopTests.Price then lists
            // the item, and the 25 and 3 show up in the market line checked below.
            ItemTests.Press(0, 144);
            Assert.True(person.chontien.activeSelf);
            ShopTests.Price(3, "25", 0);
            Until(() => Notice() == "Your item is on the market." && !ItemsClass.myArrayItem[20].active);
            lock (Server.State) Assert.False(c.Items.ContainsKey(20));

            int other;
            lock (Server.State) other = Server.State.FindCharacter("Wizard").Cid;
            // The market is queried through linkcashshop as the Wizard, another player, for type 7
            // page 1; the reply must hold the item as "|7,0," and the seller's name, cid, 25 and
            // 3.
            WWW www = new WWW(Config.linkcashshop + "?sub=2&&type=7&&myid=" + other + "&&pag=1");
            Until(() => www.isDone);
            Assert.Contains("|7,0,", www.text);
            Assert.Contains(";" + c.Name + "," + c.Cid + ",25,3", www.text);
        }
    }
}
