/*
 * Tests party, duel and trade between Knight, driven through the UI, and Wizard, a raw client. The
 * tests send Wizard's packets by number and wait for the messages it receives with wizard.Until.
 * Wizard() puts both characters in the world and locks Knight onto Wizard. Popup finds the active
 * confirmation popup so Answer can press one of its buttons. Each test checks both the client's
 * scene and Server.State, taking its lock when it touches that state directly, and disposes the
 * raw client at the end of its using block.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class PartyTests
    {
        // The popup clPop shows (a copy of "pop" under "popclass"), or null; looked up among the
        // children, as a path to it would make one.
        public static Transform Popup()
        {
            foreach (Transform t in Find("newUIByVelvevel/popclass").transform)
            {
                // Only an active clone counts: an inactive pop(Clone) from an earlier popup is
                // passed over, and the first active one is returned.
                if (t.name == "pop(Clone)" && t.gameObject.activeInHierarchy)
                {
                    return t;
                }
            }
            return null;
        }

        public static void Answer(string button)
        {
            // Popup() must not be null here; the two frames let the press take effect before the
            // caller checks.
            Press(Popup().Find(button));
            Frames(2);
        }

        // Knight in the world, Wizard beside it on a raw connection; Wizard speaks, and Knight locks on
        // through the name tag that shows over a speaker.
        static WorldTests.RawClient Wizard()
        {
            WorldTests.EnterWorld();
            WorldTests.RawClient wizard = WorldTests.Wizard();
            wizard.Say(0, "hi");
            WorldTests.LockOn("Wizard");
            return wizard;
        }

        static void Command(string button)
        {
            // titleplayer opens the command window for the locked-on player; the button names used
            // here are party and trade.
            Click("newUIByVelvevel/otherUI/titleplayer");
            Click("newUIByVelvevel/commandwindow/" + button);
        }

        [Fact]
        public void AnInvitationAcceptedListsBothWithLifeBarsAndTheLeaderRemovesAMember()
        {
            using (WorldTests.RawClient wizard = Wizard())
            {
                // me is Knight's index, and messages to Wizard that name Knight carry it.
                int me = Config._aIndex;
                wizard.ToPlayer(249, 2, me);
                Until(() => Popup() != null);
                // The popup text is arrThongBao[62], the bold name, then arrThongBao[63], each on
                // its own line.
                Assert.Equal(textGame.arrThongBao[62].msg + "\n<b>Wizard</b>\n" + textGame.arrThongBao[63].msg, Popup().Find("Text").GetComponent<Text>().text);
                Answer("nutx1");
                Assert.Null(Popup());

                Command("party");
                wizard.Until("p=\"reprty\" dt=\"1," + me + "\"");
                lock (Server.State) Assert.Empty(Server.State.Parties);
                // After Wizard sends 248 with 1, the party forms: char1 and char2 appear, with the
                // flag on Knight's row alone.
                wizard.ToPlayer(248, 1, me);
                Until(() => Shown("newUIByVelvevel/otherUI/party/char2"));
                Assert.Equal("Knight lv.400", Text("newUIByVelvevel/otherUI/party/char1/Text"));
                Assert.Equal("Wizard lv.1", Text("newUIByVelvevel/otherUI/party/char2/Text"));
                Assert.True(Shown("newUIByVelvevel/otherUI/party/char1/flag") && !Shown("newUIByVelvevel/otherUI/party/char2/flag"));
                wizard.Until("p=\"lparty\" dt=\"" + me + ";");
                Assert.True(WorldTests.Avatar("Wizard").ptClas != null && WorldTests.Avatar("Wizard").needshowparty);

                GameServer.Character w;
                // Hurt is raised by 25 on the server, and the bar mask's width must reach 0.69 ×
                // 100 × (Life − Hurt) / Life. With a Life of 100 that is 0.69 × 75 = 51.75. Hurt
                // is set back to 0 afterwards.
                lock (Server.State) (w = Server.State.FindCharacter("Wizard")).Hurt += 25;
                RectTransform bar = Find("newUIByVelvevel/otherUI/party/char2/mask").GetComponent<RectTransform>();
                Until(() => { lock (Server.State) return w.Hurt > 0 && Math.Abs(bar.sizeDelta.x - 0.69f * 100 * (w.Life - w.Hurt) / w.Life) < 0.01f; });
                lock (Server.State) w.Hurt = 0;

                // nutclose on char2 removes Wizard. Wizard gets dparty, the panel empties,
                // Wizard's avatar drops ptClas and the server lists no party.
                Click("newUIByVelvevel/otherUI/party/char2/nutclose");
                wizard.Until("p=\"dparty\"");
                Until(() => !Shown("newUIByVelvevel/otherUI/party/char1"));
                Assert.True(WorldTests.Avatar("Wizard").ptClas == null && !WorldTests.Avatar("Wizard").needshowparty);
                lock (Server.State) Assert.Empty(Server.State.Parties);
            }
        }

        [Fact]
        public void AnAcceptedDuelShowsTheScoreboardCountsHitsAndEnds()
        {
            using (WorldTests.RawClient wizard = Wizard())
            {
                int me = Config._aIndex;
                // ai is Wizard's index as Knight's client knows it; okeQD carries Wizard's index,
                // then Knight's.
                int ai = WorldTests.Avatar("Wizard").aIndex;
                wizard.ToPlayer(249, 10, me);
                Until(() => Popup() != null);
                Assert.Equal(textGame.arrThongBao[65].msg + "\n<b>Wizard</b>\n" + textGame.arrThongBao[63].msg, Popup().Find("Text").GetComponent<Text>().text);
                Answer("nutok");
                Until(() => Shown("newUIByVelvevel/quyetdau"));
                wizard.Until("p=\"okeQD\" d=\"" + ai + ";" + me + "\"");
                Assert.Equal("Knight", Text("newUIByVelvevel/quyetdau/name1"));
                Assert.Equal("Wizard", Text("newUIByVelvevel/quyetdau/name2"));
                Assert.Contains(ai, Config.arcothepk);

                // Each 221 packet carries Knight's index as two bytes, high then low, so index 300
                // goes as 1 and 44. Nine packets bring diem2 to [9] with diem1 at [0], and the
                // tenth ends the duel; arcothepk holds Wizard's index only until then.
                for (int i = 0; i < 9; i++)
                {
                    wizard.Send(221, (byte)(me >> 8), (byte)me, 0, 0);
                }
                Until(() => Text("newUIByVelvevel/quyetdau/diem2") == "[9]");
                Assert.Equal("[0]", Text("newUIByVelvevel/quyetdau/diem1"));
                wizard.Send(221, (byte)(me >> 8), (byte)me, 0, 0);
                Until(() => !Shown("newUIByVelvevel/quyetdau"));
                wizard.Until("p=\"huyquyetdau\"");
                Assert.DoesNotContain(ai, Config.arcothepk);
            }
        }

        [Fact]
        public void ATradeSwapsTheOffersWhenBothAcceptAndACancelHandsNothingOver()
        {
            ItemTests.Have("Knight", 100000000, 20, 0, 1, 0, "0100000");
            ItemTests.Have("Wizard", 1000, 20, 5, 0, 0, "1000000");
            using (WorldTests.RawClient wizard = Wizard())
            {
                const string T = "newUIByVelvevel/trade/";
                int me = Config._aIndex;
                wizard.ToPlayer(249, 0, me);
                Until(() => Popup() != null);
                Assert.Equal(textGame.arrThongBao[66].msg + "\n<b>Wizard</b>\n" + textGame.arrThongBao[63].msg, Popup().Find("Text").GetComponent<Text>().text);
                Answer("nutok");
                Until(() => Shown(T + "trade1") && Shown(T + "trade2"));
                // strade tells Wizard the trade opened with Knight at level 400 and an empty item
                // list.
                wizard.Until("p=\"strade\" data=\"Knight;400\" it=\"\"");
                Assert.Equal("Wizard", Text(T + "trade1/ten"));

                // The game's click times (static) may lie ahead of the clock, which restarts with each test.
                Until(() => Time.time > newUIByVelvevel.timeCheck + 0.1f && Time.time > newUIByVelvevel.lastClickTime + 0.3f);
                // Knight moves its cell 20 to cell 150, and Wizard gets forTrade with both
                // positions.
                ItemTests.Cell(20);
                ItemTests.Cell(150);
                wizard.Until("p=\"forTrade\" from=\"20\" pos=\"150\" data=\"150 1,0,");
                // Wizard's 225 packet puts an item with gr 5 into the first slot of Knight's view
                // of Wizard's offer.
                wizard.Send(225, 0, 20, 0, 0, 0, 150);
                Until(() => trade.itemsPlayerTrade1[0].active && trade.itemsPlayerTrade1[0].gr == 5);
                // Typed in the field, the amount shows in its label, which nuttien reads.
                Type(T + "trade2/tien", "123456789");
                // The typed 123456789 goes out as 99999999 in zenTrade, as the test expects.
                Click(T + "trade2/nuttien");
                wizard.Until("p=\"zenTrade\" data=\"99999999\"");
                // Bytes 1 and 244, read high first, give 1 × 256 + 244 = 500, which trade1/tien
                // must show.
                wizard.Send(196, 0, 0, 1, 244, 0, 0);
                Until(() => Text(T + "trade1/tien") == "500");

                // Knight's nutoke1 brings up nutoke2. Wizard's 198 then completes the trade, and
                // Knight's cell 150 holds Wizard's gr 5 item.
                Click(T + "trade2/nutoke1");
                Until(() => Shown(T + "trade2/nutoke2"));
                wizard.Send(198);
                Until(() => !Shown(T + "trade1") && ItemsClass.myArrayItem[150].active && ItemsClass.myArrayItem[150].gr == 5);
                wizard.Until("p=\"oketrade\"");
                Assert.Equal(0, ItemTests.OnServer("Wizard", 150).Gr);
                Assert.Equal(5, ItemTests.OnServer("Knight", 150).Gr);
                // Money after the swap: Knight has 100000000 − 99999999 + 500 = 501, and Wizard
                // has 1000 + 99999999 − 500 = 100000499.
                lock (Server.State) Assert.True(Server.State.FindCharacter("Knight").Money == 501 && Server.State.FindCharacter("Wizard").Money == 100000499);

                // A second trade opens from Knight's command, and its strade already lists
                // Knight's cell 150 with gr 5.
                Command("trade");
                wizard.Until("p=\"reTrade\" dt=\"" + me + "\"");
                wizard.ToPlayer(199, 0, me);
                wizard.Until("p=\"strade\" data=\"Knight;400\" it=\"150 0,5,");
                Until(() => Shown(T + "trade1"));
                // After huy, Knight's item moves from 150 to 30 on the server and Wizard's 150
                // keeps gr 0, so the cancelled trade handed nothing over.
                Click(T + "trade2/huy");
                wizard.Until("p=\"exitTrade\"");
                ItemTests.Cell(150);
                ItemTests.Cell(30);
                Until(() => ItemTests.OnServer("Knight", 30) != null);
                Assert.Null(ItemTests.OnServer("Knight", 150));
                Assert.Equal(0, ItemTests.OnServer("Wizard", 150).Gr);
            }
        }
    }
}
