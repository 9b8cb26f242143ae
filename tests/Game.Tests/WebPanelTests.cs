/*
 * Drives the running client through three web-backed panels and checks what each shows against
 * server data: the ranking lists, the support desk and the in-game reset. Each test enters the
 * world through WorldTests, clicks UI objects by their path under the Ui root, and waits with
 * Until for the asynchronous replies before it asserts. Server.State is locked around every direct
 * read or write here.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class WebPanelTests
    {
        /// <summary>
        /// Root of every panel path below; each path is this prefix plus the object's path under
        /// it.
        /// </summary>
        const string Ui = "newUIByVelvevel/";

        [Fact]
        public void TheRankingListsACategoryInOrderPagesAndCloses()
        {
            lock (Server.State)
            {
                GameServer.Account a = Server.State.AddAccount("ranked", "ranked1");
                // Sixteen characters with resets 5000 to 5015, so Rank15 (i = 15, 5015 resets)
                // should head a list ordered by resets, followed by Rank14.
                for (int i = 0; i < 16; i++)
                {
                    Server.State.CreateCharacter(a, "Rank" + i, 32).Reset = 5000 + i;
                }
            }
            WorldTests.EnterWorld();
            Click(Ui + "otherUI/bangxephang");
            // The list fills only after a reply, so this waits for the first names before reading
            // the columns.
            Until(() => Text(Ui + "bangxephang/topnv/tennv") != string.Empty);
            // Columns are newline-joined texts; blank pieces are dropped and the rest must already
            // be in descending order.
            int[] levels = Text(Ui + "bangxephang/topnv/level").Split('\n').Where(s => s != string.Empty).Select(int.Parse).ToArray();
            Assert.Equal(levels.OrderByDescending(l => l), levels);

            Click(Ui + "bangxephang/topelf");
            Until(() => Text(Ui + "bangxephang/topnv/tennv").StartsWith("Rank15\nRank14\n"));
            Assert.StartsWith("5015\n5014\n", Text(Ui + "bangxephang/topnv/reset"));
            Assert.All(Text(Ui + "bangxephang/topnv/class").Split('\n').Where(s => s != string.Empty), s => Assert.Equal("Elf", s));
            // Paging forward puts Rank0 first at position 16, so page one held 15 rows, Rank15
            // down to Rank1.
            Click(Ui + "bangxephang/topnv/tien");
            Until(() => Text(Ui + "bangxephang/topnv/tennv").StartsWith("Rank0\n"));
            Assert.StartsWith("16\n", Text(Ui + "bangxephang/topnv/top"));
            Assert.Equal("2/100", Text(Ui + "bangxephang/topnv/pagenum"));
            // Paging back must bring Rank15 to the top again.
            Click(Ui + "bangxephang/topnv/lui");
            Until(() => Text(Ui + "bangxephang/topnv/tennv").StartsWith("Rank15\n"));

            Click(Ui + "bangxephang/huy");
            // Closing moves the panel far off-screen to (10000, 10000, 10000) instead of
            // deactivating it.
            Assert.True(Find(Ui + "bangxephang").GetComponent<RectTransform>().anchoredPosition3D == new Vector3(10000, 10000, 10000));
        }

        [Fact]
        public void TheSupportDeskShowsGuidesKeepsATicketAndItsReplyAndRefusesAnEmptyOne()
        {
            WorldTests.EnterWorld();
            // The site's requestgift.php (checkWeb) is what shows the button to a player.
            Find("newUIByVelvevel").transform.Find("otherUI/support").gameObject.SetActive(true);
            Click(Ui + "otherUI/support");
            // menu3 showing is taken as the sign that the panel has opened.
            Until(() => Shown(Ui + "hotro/menu3"));
            Assert.Equal("Guides", Text(Ui + "hotro/menu1/Text"));
            Click(Ui + "hotro/menu1");
            Until(() => Shown(Ui + "hotro/listthuong/it3"));
            // The first guide opens as text, with the title Resets.
            Click(Ui + "hotro/listthuong/it1/nhan");
            Until(() => Shown(Ui + "hotro/listtext"));
            Assert.Equal("Resets", Text(Ui + "hotro/listtext/tieude"));
            Click(Ui + "hotro/menu1");
            Until(() => Shown(Ui + "hotro/listthuong"));
            Click(Ui + "hotro/listthuong/it3/nhan");
            // The third guide opens as an image, so this also waits for its texture to arrive.
            Until(() => Shown(Ui + "hotro/listimg") && Find(Ui + "hotro/listimg/img").GetComponent<RawImage>().texture != null);

            Click(Ui + "hotro/menu3");
            Until(() => Shown(Ui + "hotro/getticket"));
            Type(Ui + "hotro/getticket/tieude", "Lost my wings");
            Type(Ui + "hotro/getticket/noidung", "They were gone after the trade");
            Click(Ui + "hotro/getticket/xuly");
            // A submitted ticket appears as the first item in the list.
            Until(() => Shown(Ui + "hotro/listthuong/it1") && Text(Ui + "hotro/listthuong/it1/ten") == "Lost my wings");
            Click(Ui + "hotro/listthuong/it1/nhan");
            Until(() => Shown(Ui + "hotro/listsupport") && Text(Ui + "hotro/listsupport/tieude") == "Lost my wings");
            Type(Ui + "hotro/listsupport/reply", "It was the wings +9");
            Click(Ui + "hotro/listsupport/traloi");
            // The conversation joins its lines with newlines, each prefixed by the account name
            // (test, the default of EnterWorld): the ticket's message first, then the reply.
            Until(() => Text(Ui + "hotro/listsupport/noidung/str") == "test: They were gone after the trade\ntest: It was the wings +9");

            Click(Ui + "hotro/menu3");
            Until(() => Shown(Ui + "hotro/getticket"));
            Type(Ui + "hotro/getticket/tieude", string.Empty);
            Type(Ui + "hotro/getticket/noidung", string.Empty);
            Click(Ui + "hotro/getticket/xuly");
            // With both fields empty the submission is refused through the notice box.
            Until(() => Shown(Ui + "noticenew") && Text(Ui + "noticenew/box/text") == "Write a title and a message.");
            Click(Ui + "hotro/menu2");
            Until(() => Shown(Ui + "hotro/listthuong/it1"));
            // Only one item in the list under menu2 means the empty ticket was not stored.
            Assert.False(Shown(Ui + "hotro/listthuong/it2"));
        }

        [Fact]
        public void TheInGameResetResetsTheCharacterAndThenRefusesWithTheSitesMessage()
        {
            WorldTests.EnterNew("Phoenix", 48, c => c.Level = 400);
            Click(Ui + "otherUI/reset");
            // The panel summarises name, level and resets before any reset.
            Until(() => Text(Ui + "reset/msg").StartsWith("Phoenix: level 400, 0 resets"));
            Assert.Equal("0 - 100\n", Text(Ui + "reset/resetdieukien/muclevel"));
            Assert.Equal("Normal reset", Text(Ui + "reset/loaireset/Text"));
            Click(Ui + "reset/reset");
            // Waiting for the reset button again makes sure the first request has finished.
            Until(() => Shown(Ui + "reset/reset") && Text(Ui + "reset/msg").StartsWith("Phoenix is reset"));
            // The HUD picks up the new state: the rsrllevel text reads 1 / 1 / 0 and the points
            // read 500.
            Until(() => Text(Ui + "characterinfo/text/rsrllevel") == "1 / 1 / 0" && Text(Ui + "characterinfo/text/point") == "500");
            lock (Server.State)
            {
                Assert.Equal(1, Server.State.FindCharacter("Phoenix").Level);
                Assert.Equal(1, Server.State.FindCharacter("Phoenix").Reset);
            }
            Click(Ui + "reset/reset");
            // The second request is refused, since the character is now level 1 against the 400
            // needed.
            Until(() => Shown(Ui + "reset/reset") && Text(Ui + "reset/msg") == "Level 400 is needed to reset, Phoenix is level 1");
        }
    }
}
