/*
 * Moves items through the client UI and checks the result on both sides: ItemsClass.myArrayItem
 * for the client, and the character's Items under the Server.State lock for the server. Each test
 * seeds money and items with Have before Enter, since the client reads them on entry. Cell and Tip
 * tap slots through the host, after pulling any click time still ahead of Time.time back into the
 * past. Tap and Press reach buttons that OnGUI draws, by screen coordinates. Tests that meet an
 * NPC or kill monsters first set Map to 0.
 */
using System.Globalization;
using System.Linq;
using Item = GameServer.Item;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class ItemTests
    {
        // The character's items on the server before entering: slot, group, id, level, classes.
        public static void Have(string name, long money, params object[] items)
        {
            lock (Server.State)
            {
                GameServer.Character c = Server.State.FindCharacter(name);
                c.Money = money;
                // Clearing first means each call leaves exactly the listed items.
                c.Items.Clear();
                // Reads groups of five values, and a trailing group shorter than five is skipped.
                // For example 20, 5, 0, 0, "1000000" puts group 5, id 0, level 0 into slot 20.
                for (int i = 0; i + 4 < items.Length; i += 5)
                {
                    c.Items[(int)items[i]] = new Item { Gr = (int)items[i + 1], Id = (int)items[i + 2], Level = (int)items[i + 3], Classes = (string)items[i + 4] };
                }
            }
        }

        // Enters the world with nothing held (the game's statics stay from test to test).
        public static void Enter()
        {
            // These newUIByVelvevel statics outlive a test, so they are reset before each entry.
            newUIByVelvevel.lastclick = -1;
            newUIByVelvevel.statecheck = 0;
            WorldTests.EnterWorld();
        }

        public static Item OnServer(string name, int pos)
        {
            lock (Server.State)
            {
                Item it;
                // Returns null when the slot is empty.
                return Server.State.FindCharacter(name).Items.TryGetValue(pos, out it) ? it : null;
            }
        }

        // Clicks a worn slot (0-19) or a bag or warehouse cell, and lets the double-click time pass;
        // click times newUIByVelvevel kept from an earlier test (time starts again with each) go.
        public static void Cell(int pos)
        {
            Clocks();
            // Harness.Press is written out because ItemTests.Press(float, float) hides the
            // imported Harness overloads inside this class.
            Harness.Press(Slot(pos));
            Frames(25);
        }

        private static Transform Slot(int pos)
        {
            // Positions below 20 are worn slots in InterFace.playEQuitRender. Every other position
            // is a homcanhanpos cell, such as 45 in the bag or 252 in the warehouse.
            return (pos < 20 ? InterFace.playEQuitRender[pos].bgbg : newUIByVelvevel.homcanhanpos[pos].go).transform;
        }

        private static void Clocks()
        {
            // Time.time starts again with each test, so a saved click time can lie ahead of now.
            // Both are then set to -1000, so the next click is measured against a time long past.
            if (newUIByVelvevel.lastClickTime > Time.time || newUIByVelvevel.timeCheck > Time.time)
            {
                newUIByVelvevel.lastClickTime = -1000f;
                newUIByVelvevel.timeCheck = -1000f;
            }
        }

        // Double-clicks a worn item or one of the bag: its tooltip opens.
        public static void Tip(int pos)
        {
            Clocks();
            Harness.Press(Slot(pos));
            // The second press, two frames after the first, falls inside the double-click time.
            Frames(2);
            Harness.Press(Slot(pos));
            Frames(3);
        }

        // Taps the middle of a text that OnGUI drew, in the rect that the host's show prints with it.
        public static void Tap(string text)
        {
            // Show("") lists every shown text, with OnGUI lines in the form "OnGUI x y w h: text".
            // First throws if no such line is drawn.
            string shown = Show("").Split('\n').First(l => l.StartsWith("OnGUI ") && l.EndsWith(": " + text));
            // The rect lies between the prefix and the first colon. For example "OnGUI 10 20 96
            // 32: Close" gives 10, 20, 96, 32 and a tap at (58, 36).
            float[] r = shown.Substring(6, shown.IndexOf(':') - 6).Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            Host(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", r[0] + r[2] / 2, r[1] + r[3] / 2));
            Frames(25);
        }

        // Presses the tooltip's button drawn at x, y (toptipItems: 96 x 32, in the GUI scale of
        // newUIByVelvevel.createTopTipOfItems).
        public static void Press(float x, float y)
        {
            // The x scale adds Config.scaleUI to the width ratio, while the y scale is the height
            // ratio alone.
            float sx = Screen.width / Config.defaultResX + Config.scaleUI;
            float sy = Screen.height / Config.defaultResY;
            // Adding half of 96 x 32 taps the button's centre, so Press(0, 96) taps (48 * sx, 112
            // * sy).
            Host(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", (x + 48) * sx, (y + 16) * sy));
            Frames(25);
        }

        // Opens the NPC with a click on its name label, once the NPC is there.
        public static void Talk(int sid)
        {
            Until(() => Config.velvevelMonsterClass.velvevelMonster[sid].obj != null);
            Click("newUIByVelvevel/MonsterUI/image" + sid);
        }

        [Fact]
        public void TheInventoryMovesAndWearsItemsAndRefusesWhatDoesNotFit()
        {
            // The wizard wears a group 5 item, which turns on its avatar's ivkphai once its raw
            // message is sent.
            Have("Knight", 0, 20, 0, 1, 0, "0100000", 22, 7, 0, 0, "", 24, 5, 0, 0, "1000000");
            Have("Wizard", 0, 20, 5, 0, 0, "1000000");
            Enter();
            using (WorldTests.RawClient wizard = WorldTests.Wizard())
            {
                MuPlayer.Character other = WorldTests.Avatar("Wizard");
                wizard.Send(225, 0, 20, 0, 0, 0, 0);
                Until(() => other.ivkphai.active == 1);

                Click("newUIByVelvevel/otherUI/invenbutton");
                Assert.True(Shown("newUIByVelvevel/inventory"));
                Until(() => ItemsClass.myArrayItem[20].active);
                // Two Cells move an item: the first picks it from 20 and the second drops it at
                // 45. The server is waited for before the client state is checked.
                Cell(20);
                Cell(45);
                Until(() => OnServer("Knight", 45) != null);
                Assert.True(ItemsClass.myArrayItem[45].active && !ItemsClass.myArrayItem[20].active);

                Cell(45);
                // Pressing the worn frame after picking from 45 wears the item in slot 0, which
                // turns on the own ivkphai.
                Harness.Press("newUIByVelvevel/inventory/equit/equit-20\\/60");
                Until(() => OnServer("Knight", 0) != null);
                Assert.True(ItemsClass.myArrayItem[0].active && !ItemsClass.myArrayItem[45].active);
                Assert.Equal(1, WorldTests.Me().ivkphai.active);
                // The wizard's raw client must receive the item now worn at pos 0 with this
                // character's aIndex.
                wizard.Until("p=\"11\" aIndex=\"" + Config._aIndex + "\" pos=\"0\" type=\"1\" data=\"1,0,");
            }

            // Both moves into worn slots are refused: group 7 from 22 to 3 and group 5 from 24 to
            // 1. Each item stays in its bag cell, and slot 1 stays empty on the server.
            Cell(22);
            Cell(3);
            Cell(24);
            Cell(1);
            Frames(30);
            Assert.True(ItemsClass.myArrayItem[22].active && !ItemsClass.myArrayItem[3].active);
            Assert.True(ItemsClass.myArrayItem[24].active && !ItemsClass.myArrayItem[1].active);
            Assert.True(OnServer("Knight", 22) != null && OnServer("Knight", 24) != null && OnServer("Knight", 1) == null);
        }
    

        [Fact]
        public void TheMerchantRepairsSellsAndBuysOnlyForTheZenThereIs()
        {
            // The item in slot 20 has its durability cut to 5. NPC 5000 on map 0 opens the shop.
            Have("Knight", 600, 20, 0, 0, 0, "0100000", 24, 7, 0, 5, "");
            lock (Server.State)
            {
                Server.State.FindCharacter("Knight").Map = 0;
                OnServer("Knight", 20).Durability = 5;
            }
            Enter();
            Click("newUIByVelvevel/otherUI/invenbutton");
            Talk(5000);
            Until(() => Shown("newUIByVelvevel/shopUI"));

            Tip(20);
            // The repair brings durability back to 20 for 112 zen (600 to 488).
            Press(0, 96);
            Until(() => ItemsClass.myArrayItem[20].doben == 20);
            Assert.Equal(488, myPlayerStruct._pObject.money);

            // Group 6 costs 400 (488 to 88) and lands in cell 21. Group 8 is refused with a
            // notice, and the zen stays at 88.
            Buy(6);
            Until(() => ItemsClass.myArrayItem[21].active && ItemsClass.myArrayItem[21].gr == 6);
            Until(() => myPlayerStruct._pObject.money == 88);
            Buy(8);
            Noticed("Not enough zen");
            Assert.Equal(88, myPlayerStruct._pObject.money);

            Tip(20);
            // Selling slot 20 gives 100 (88 to 188) on both client and server.
            Press(0, 400);
            Until(() => !ItemsClass.myArrayItem[20].active);
            Until(() => Text("newUIByVelvevel/inventory/money") == "188");
            lock (Server.State)
            {
                Assert.Equal(188, Server.State.FindCharacter("Knight").Money);
                Assert.True(OnServer("Knight", 20) == null && OnServer("Knight", 21).Gr == 6);
            }

            Tip(24);
            // Selling the level 5 item asks first. The popup prices it at 4800, and nutok sells
            // it: 188 + 4800 = 4988.
            Press(0, 400);
            Until(() => PartyTests.Popup() != null);
            Assert.Equal(textGame.arrThongBao[425].msg + "\n<color='#FFFFFF'>Leather Helm+5</color> [4800 zen]", PartyTests.Popup().Find("Text").GetComponent<Text>().text);
            PartyTests.Answer("nutok");
            Until(() => !ItemsClass.myArrayItem[24].active && myPlayerStruct._pObject.money == 4988);
        }

        [Fact]
        public void TheWarehouseKeepsWhatIsMovedIntoItUntilItOpensAgain()
        {
            Have("Knight", 0, 20, 7, 0, 0, "", 250, 6, 0, 0, "");
            lock (Server.State)
            {
                Server.State.FindCharacter("Knight").Map = 0;
            }
            Enter();
            // NPC 5001 opens the warehouse together with the inventory.
            Talk(5001);
            Until(() => Shown("newUIByVelvevel/warehouseUI") && ItemsClass.myArrayItem[250].active);
            Assert.True(Shown("newUIByVelvevel/inventory"));

            // Swaps through the warehouse: group 7 from bag 20 to cell 252, then group 6 from 250
            // to bag 20.
            Cell(20);
            Cell(252);
            Cell(250);
            Cell(20);
            Until(() => OnServer("Knight", 252) != null && OnServer("Knight", 20) != null);
            Assert.Equal(7, OnServer("Knight", 252).Gr);
            Assert.Equal(6, OnServer("Knight", 20).Gr);

            // Closing the inventory also hides the warehouse. On reopening, the same cells show.
            Click("newUIByVelvevel/inventory/bg/closebutton");
            Assert.False(Shown("newUIByVelvevel/warehouseUI"));
            Talk(5001);
            Until(() => Shown("newUIByVelvevel/warehouseUI") && ItemsClass.myArrayItem[252].active);
            Assert.True(ItemsClass.myArrayItem[252].gr == 7 && !ItemsClass.myArrayItem[250].active && ItemsClass.myArrayItem[20].gr == 6);
        }

        [Fact]
        public void AReceivedTradeItemIsInTheTradeCellsOnTheNextEntry()
        {
            // Server slot 150 shows in client cell 150 on entry, with its group.
            Have("Knight", 0, 150, 5, 0, 0, "");
            Enter();
            Until(() => ItemsClass.myArrayItem[150].active && ItemsClass.myArrayItem[150].gr == 5);
        }

        [Fact]
        public void DropsOfKilledMonstersArePickedUpIntoTheBagUnlessItIsFull()
        {
            object[] helms = new object[80];
            for (int i = 0; i < 16; i++)
            {
                // Sixteen group 7 items go to slot 20 + (i % 4) * 2 + (i / 4) * 16, so i = 5 gives
                // 38 and i = 15 gives 74. Each takes five of the 80 values.
                object[] helm = { 20 + i % 4 * 2 + i / 4 * 16, 7, 0, 0, "" };
                helm.CopyTo(helms, i * 5);
            }
            Have("Knight", 0, helms);
            lock (Server.State)
            {
                Server.State.FindCharacter("Knight").Map = 0;
                // Emptying Drops lets the end check that both pickups removed theirs.
                Server.State.Drops.Clear();
            }
            Enter();
            Click("newUIByVelvevel/otherUI/invenbutton");
            GameServer.Drop potion = Kill(1);
            // transform.Find reaches the label whether or not it is active, so the next line can
            // check that it is shown.
            Transform label = Find("newUIByVelvevel").transform.Find("itemsUI/Items" + potion.Sid + "/Text");
            Assert.True(label.gameObject.activeInHierarchy);
            Harness.Press(label);
            Until(() => Text("newUIByVelvevel/TotalChat/Chat0/Text").Contains("Your bag is full."));

            Tip(20);
            // The tooltip's button at (0, 400) empties slot 20. The same label then picks up a
            // group 14 item into slot 20, and the drop's object goes.
            Press(0, 400);
            Until(() => !ItemsClass.myArrayItem[20].active);
            Harness.Press(label);
            Until(() => ItemsClass.myArrayItem[20].active && ItemsClass.myArrayItem[20].gr == 14);
            Until(() => Config.velvevelItemClass.myDrop[potion.Sid].go == null);

            long money = myPlayerStruct._pObject.money;
            GameServer.Drop zen = Kill(2);
            Harness.Press("newUIByVelvevel/itemsUI/Items" + zen.Sid + "/Text");
            // The level 2 monster's drop adds 200 zen when picked up.
            Until(() => myPlayerStruct._pObject.money == money + 200);
            lock (Server.State)
            {
                Assert.Empty(Server.State.Drops);
            }
        }

        // The server's drop where a monster of that level died beside the character.
        private static GameServer.Drop Kill(int level)
        {
            GameServer.Drop d;
            lock (Server.State)
            {
                GameServer.Character c = Server.State.FindCharacter("Knight");
                // The character's own session drops loot for a monster at X + 1 on its map. The
                // client is then waited for until it creates the drop's object.
                d = Server.Tcp.Playing(c).DropLoot(new GameServer.Monster { Map = c.Map, X = c.X + 1, Y = c.Y, Level = level });
            }
            Until(() => Config.velvevelItemClass.myDrop[d.Sid].go != null);
            return d;
        }

        [Fact]
        public void ADoubleClickShowsTheTooltipWhoseRightClickDrinksAPotion()
        {
            // The potion is at level 3, and Hurt 60 leaves life at 40 on entry.
            Have("Knight", 0, 20, 14, 1, 3, "");
            lock (Server.State)
            {
                Server.State.FindCharacter("Knight").Hurt = 60;
            }
            Enter();
            Click("newUIByVelvevel/otherUI/invenbutton");
            Until(() => ItemsClass.myArrayItem[20].active);
            Until(() => myPlayerStruct._pObject.lm1 == 40);

            Tip(20);
            Assert.True(Shown("newUIByVelvevel/bgofTitleTipItems"));
            string tip = Show("");
            // Each tooltip line appears in the show output after its rect.
            Assert.Contains(": Healing Potion+3\n", tip);
            Assert.Contains(": Durability [20/20]\n", tip);
            Tap("Close");
            Assert.False(Shown("newUIByVelvevel/bgofTitleTipItems"));
            Tip(20);
            // Right Click drinks one: level 3 goes to 2 on client and server, life fills to lm,
            // and the tooltip closes.
            Tap("Right Click");
            Until(() => ItemsClass.myArrayItem[20].level == 2);
            Until(() => myPlayerStruct._pObject.lm1 == myPlayerStruct._pObject.lm);
            Assert.False(Shown("newUIByVelvevel/bgofTitleTipItems"));
            lock (Server.State)
            {
                Assert.Equal(2, OnServer("Knight", 20).Level);
            }
        }

        [Fact]
        public void RightClickTakesOffTheWornSwordAndWearsItAgain()
        {
            Have("Knight", 0, 0, 0, 1, 0, "0100000");
            Enter();
            Click("newUIByVelvevel/otherUI/invenbutton");
            Until(() => ItemsClass.myArrayItem[0].active && WorldTests.Me().ivkphai.active == 1);

            Tip(0);
            // Right Click on the worn item moves it to cell 20 and turns ivkphai off. On the bag
            // item, it wears the item again in slot 0.
            Tap("Right Click");
            Until(() => ItemsClass.myArrayItem[20].active && !ItemsClass.myArrayItem[0].active);
            Assert.True(OnServer("Knight", 20) != null && OnServer("Knight", 0) == null);
            Assert.NotEqual(1, WorldTests.Me().ivkphai.active);
            Tip(20);
            Tap("Right Click");
            Until(() => ItemsClass.myArrayItem[0].active && !ItemsClass.myArrayItem[20].active);
            Assert.True(OnServer("Knight", 0) != null && OnServer("Knight", 20) == null);
        }

        [Fact]
        public void AJewelPutOnAnItemRaisesItsLevelAndIsUsedUp()
        {
            // The group 14 id 16 item at level 2 shows "2" on its cell.
            Have("Knight", 0, 20, 14, 16, 2, "", 21, 0, 0, 0, "0100000");
            Enter();
            Click("newUIByVelvevel/otherUI/invenbutton");
            Until(() => ItemsClass.myArrayItem[20].active);
            Assert.Equal("2", newUIByVelvevel.homcanhanpos[20].go.transform.Find("text").GetComponent<Text>().text);

            // Dropping it on cell 29 raises the item in 21 to level 1 and lowers the count to 1.
            // The next use raises it to 2 and uses the jewel up.
            Cell(20);
            Cell(29);
            Until(() => ItemsClass.myArrayItem[21].level == 1);
            Assert.Equal("1", newUIByVelvevel.homcanhanpos[20].go.transform.Find("text").GetComponent<Text>().text);
            Cell(20);
            Cell(21);
            Until(() => ItemsClass.myArrayItem[21].level == 2 && !ItemsClass.myArrayItem[20].active);
            lock (Server.State)
            {
                Assert.True(OnServer("Knight", 20) == null && OnServer("Knight", 21).Level == 2);
            }
        }

        [Fact]
        public void AnItemAtLevel15CarriesItsGlowPieceOnTheBody()
        {
            Have("Knight", 0, 2, 7, 1, 15, "");
            Enter();
            // Waits for an effItems15Check on the body whose Bip01 has exactly one child, named
            // piece6(Clone).
            Until(() => System.Array.Exists(WorldTests.Me().State.gameObject.GetComponentsInChildren<effItems15Check>(), e => e.transform.Find("Bip01").childCount == 1 && e.transform.Find("Bip01").GetChild(0).name == "piece6(Clone)"));
        }

        [Fact]
        public void TheSetPanelShowsTheBonusOfTheWornSet()
        {
            Have("Knight", 0, 2, 7, 0, 0, "", 20, 8, 0, 0, "");
            Enter();
            Click("newUIByVelvevel/otherUI/invenbutton");
            Until(() => ItemsClass.myArrayItem[20].active);
            Assert.Equal(0, myPlayerStruct._pObject.seti1);

            // Wearing group 8 in slot 3 beside the worn group 7 sets seti1 to 1 with slseti1 2.
            // opfull then opens titleFullItemSet.
            Cell(20);
            Cell(3);
            Until(() => myPlayerStruct._pObject.seti1 == 1 && myPlayerStruct._pObject.slseti1 == 2);
            Assert.Contains("FFFF00", Text("newUIByVelvevel/inventory/opfull/Text"));
            Click("newUIByVelvevel/inventory/opfull");
            Assert.True(Shown("newUIByVelvevel/titleFullItemSet"));
            Assert.Contains("<color='#3399CC'>Life +50</color>", Text("newUIByVelvevel/titleFullItemSet/info"));
        }

        private static void Buy(int gr)
        {
            // The group must be on sale and active in myShopInGame. The tooltip's first button, at
            // (0, 0), buys it.
            int pos = System.Array.FindIndex(ItemsClass.myShopInGame, s => s.active && s.gr == gr);
            Harness.Press(newUIByVelvevel.shopitem[pos].go.transform);
            Frames(3);
            Press(0, 0);
        }
    }
}
