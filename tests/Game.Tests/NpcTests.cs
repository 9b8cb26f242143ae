using System;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class NpcTests
    {
        /// <summary>
        /// Root of the game's UI objects; every path the tests click or read starts under it.
        /// </summary>
        const string Ui = "newUIByVelvevel/";

        // A new account whose one character (a knight of level 20 with 5000 zen) stands at the start;
        // set changes it further. Logs it into the world.
        static void Enter(string name, Action<GameServer.Character> set = null)
        {
            // Level and zen are set before set runs, so set can override them, as Talker1's 1000
            // zen does.
            WorldTests.EnterNew(name, 16, c =>
            {
                c.Level = 20;
                c.Money = 5000;
                if (set != null)
                {
                    set(c);
                }
            });
        }

        // The Smith (242) talks, the Chaos Goblin (238) mixes.
        static void TalkTo(int id)
        {
            int sid;
            lock (Server.State)
            {
                // Find returns null for an unknown NPC id, and reading Sid then throws.
                sid = Server.State.Npcs.Find(n => n.Id == id).Sid;
            }
            ItemTests.Talk(sid);
        }

        public static bool Chatted(string text)
        {
            // Matches a whole chat line exactly; before the chat array exists the answer is false.
            return chatclass.myChatTextArr != null && Array.Exists(chatclass.myChatTextArr, l => l.str == text);
        }

        // Talks to the talking NPC, sees its four options and picks one.
        static void Option(int i)
        {
            TalkTo(242);
            Until(() => Shown(Ui + "smenu/listlink"));
            Transform list = Find(Ui + "smenu/listlink").transform;
            // l4 shown and l5 hidden means exactly four options are listed.
            Assert.True(list.Find("l4").gameObject.activeSelf && !list.Find("l5").gameObject.activeSelf);
            Assert.Equal("[1] About the town", list.Find("l1/Text").GetComponent<Text>().text);
            Click(Ui + "smenu/listlink/l" + i);
        }

        static void Says(string view)
        {
            // Waits until the view shows exactly this text, not text that merely contains it.
            Until(() => Shown(Ui + "smenu/view") && Text(Ui + "smenu/view/view") == view);
        }

        [Fact]
        public void ATalkingNpcAnswersTellsAQuestAndAsksBeforeItTakesZen()
        {
            Enter("Talker1", c => c.Money = 1000);
            Option(1);
            Says("Lorencia is safe inside its walls.");

            Option(3);
            Says("Reach level 410 and come back to me.");
            Option(3);
            // The second ask, still below level 410, gets the reminder; raising the level on the
            // server lets the third ask finish the quest.
            Says("Come back at level 410.");
            lock (Server.State) CharacterSelectTests.OnServer("Talker1").Level = 410;
            Option(3);
            Says("Quest done: 50000 zen for you.");
            // 1000 zen plus the quest's 50000 gives 51000.
            Until(() => myPlayerStruct._pObject.money == 51000);

            lock (Server.State) CharacterSelectTests.OnServer("Talker1").Money = 1500;
            Option(2);
            Until(() => Shown(Ui + "smenu/view/ok"));
            Assert.Equal("Travel to Devias\n\nRequirements:\n- Needs <b>10</b> level\n- Needs <b>2,000</b> zen", Text(Ui + "smenu/view/view"));
            Click(Ui + "smenu/view/ok");
            // 1500 zen is under the 2000 the travel costs, so it is refused after OK.
            Says("You need 2000 zen.");
            lock (Server.State) CharacterSelectTests.OnServer("Talker1").Money = 5000;
            Option(2);
            Until(() => Shown(Ui + "smenu/view/ok"));
            Click(Ui + "smenu/view/ok");
            // 5000 minus the 2000 fee leaves 3000, arriving in map 2.
            Until(() => Config.myMapId == 2 && myPlayerStruct._pObject.money == 3000);
            Click(Ui + "smenu/can");
            Assert.False(Shown(Ui + "smenu"));
        }

        [Fact]
        public void TheRewardsPanelListsPagesAndGivesARewardOnce()
        {
            // Five more type-1 rewards, ids 100 to 104, added before the character enters so its
            // first list holds them.
            lock (Server.State)
            {
                for (int i = 0; i < 5; i++)
                {
                    Server.State.Rewards.Add(new GameServer.Reward { Id = 100 + i, Type = 1, Item = new GameServer.Item { Gr = 14, Id = 2 }, Title = "Mana " + i, Note = string.Empty });
                }
            }
            Enter("Gifter1");
            Until(() => Shown(Ui + "otherUI/event"), 10);
            // Opened twice: the stand-in's WWW can be done before the first yield, so the first
            // load may run before the panel's Start (reported to the coordinator).
            Click(Ui + "otherUI/event");
            Click(Ui + "nhanthuong/close");
            Click(Ui + "otherUI/event");
            Until(() => Shown(Ui + "nhanthuong/menu3"));
            Assert.Equal("Daily gifts", Text(Ui + "nhanthuong/menu1/Text"));
            Click(Ui + "nhanthuong/menu1");
            Until(() => Shown(Ui + "nhanthuong/listthuong/it5"));
            Assert.Equal("Healing Potion", Text(Ui + "nhanthuong/listthuong/it1/ten"));
            Assert.Equal("Daily potion\nA gift for every day", Text(Ui + "nhanthuong/listthuong/it1/chuthich"));
            Assert.Equal("0/1", Text(Ui + "nhanthuong/listthuong/page"));
            Click(Ui + "nhanthuong/listthuong/tienlen");
            // With the panel's five rows a page, seven type-1 rewards fill pages 0 and 1; page 1
            // shows only the last two, Mana 3 and Mana 4, so it3 is hidden.
            Until(() => Text(Ui + "nhanthuong/listthuong/page") == "1/1" && !Shown(Ui + "nhanthuong/listthuong/it3"));
            Assert.Equal("Mana 3\n", Text(Ui + "nhanthuong/listthuong/it1/chuthich"));
            Click(Ui + "nhanthuong/listthuong/luilai");
            Until(() => Text(Ui + "nhanthuong/listthuong/page") == "0/1");

            Click(Ui + "nhanthuong/listthuong/it1/nhan");
            Until(() => Shown(Ui + "noticenew") && Text(Ui + "noticenew/box/text") == "OK!");
            // The claim fills the first free bag cell, 20; the refreshed row loses its button
            // because the reward now has a refusal.
            Until(() => ItemsClass.myArrayItem[20].active && ItemsClass.myArrayItem[20].id == 1 && !Shown(Ui + "nhanthuong/listthuong/it1/nhan"));
            Click(Ui + "nhanthuong/xuly");
            Until(() => Shown(Ui + "nhanthuong/listtext") && !Shown(Ui + "noticenew"));
            Click(Ui + "nhanthuong/menu1");
            Until(() => Shown(Ui + "nhanthuong/listthuong/it2/nhan"));
            // Marked claimed on the server after the list was loaded, so the button is still shown
            // but the claim is refused and cell 21 stays empty.
            lock (Server.State) Server.State.Rewards.Find(r => r.Id == 2).Claimed.Add(CharacterSelectTests.OnServer("Gifter1").Cid);
            Click(Ui + "nhanthuong/listthuong/it2/nhan");
            Until(() => Shown(Ui + "noticenew") && Text(Ui + "noticenew/box/text") == "You cannot take this now.");
            Assert.False(ItemsClass.myArrayItem[21].active);
        }

        [Fact]
        public void TheSitesBannerShowsBesideTheEventAndSupportButtonsAndAClickShowsTheNext()
        {
            Enter("Banner1");
            Until(() => Shown(Ui + "banner"), 10);
            Assert.True(Shown(Ui + "otherUI/event") && Shown(Ui + "otherUI/support"));
            Assert.Equal(new Vector2(400, 80), Find(Ui + "banner").GetComponent<RectTransform>().sizeDelta);
            Texture first = Find(Ui + "banner").GetComponent<RawImage>().texture;
            Click(Ui + "banner 400 240");
            // bannerAt starts at 0 for a new character, so the first click moves to banner 1.
            Until(() => Shown(Ui + "banner") && Find(Ui + "banner").GetComponent<RawImage>().texture != first);
            Click(Ui + "banner");
            Frames(60);
            // The second click makes the index 2, equal to the two banners' count, so the site
            // answers "0" and the banner closes.
            Assert.False(Shown(Ui + "banner"));
        }

        [Fact]
        public void AnNpcsAndTheChatsWebCommandsGiveACodesItemOnce()
        {
            Enter("Coder1");
            // The fourth option gives the item gr 14, id 13, into bag cell 20, checked on both the
            // client and the server.
            Option(4);
            Until(() => ItemsClass.myArrayItem[20].active && ItemsClass.myArrayItem[20].gr == 14 && ItemsClass.myArrayItem[20].id == 13);
            lock (Server.State) Assert.Equal(13, CharacterSelectTests.OnServer("Coder1").Items[20].Id);

            Click(Ui + "nutchat");
            // The chat sends the command to the site, which splits its words on "*"; the code was
            // already used by the NPC option, so only a message comes back.
            Type(Ui + "chatin/chattext", "//mu code WELCOME");
            Click(Ui + "chatin/send");
            Until(() => Chatted("You have used the code WELCOME."));
            Assert.False(ItemsClass.myArrayItem[21].active);
        }

        static void SetMix(int rate, long money)
        {
            // Sets mix 0's success rate in percent and Mixer1's zen on the server together.
            lock (Server.State)
            {
                Server.State.Mixes.Find(m => m.Id == 0).Rate = rate;
                CharacterSelectTests.OnServer("Mixer1").Money = money;
            }
        }

        [Fact]
        public void TheChaosGoblinMixesAsTheRateDecidesAndRefusesWithoutTheFee()
        {
            // Five items in bag cells 20 to 24; the mixes below take them into the Goblin's cells
            // 116 and 117.
            Enter("Mixer1", c => ItemTests.Have("Mixer1", 0, 20, 0, 1, 4, "", 21, 0, 1, 4, "", 22, 14, 13, 0, "", 23, 14, 13, 0, "", 24, 14, 13, 1, ""));
            SetMix(0, 50000);
            TalkTo(238);
            Until(() => Shown(Ui + "golbin") && ItemsClass.myArrayItem[24].active);
            ItemTests.Cell(20);
            ItemTests.Cell(116);
            ItemTests.Cell(24);
            ItemTests.Cell(117);
            // Cells 20 and 24 together make no valid mix, shown in red; 24 is taken back and 22
            // put in its place.
            Assert.StartsWith("<color=red>", Text(Ui + "golbin/taoitem"));
            ItemTests.Cell(117);
            ItemTests.Cell(24);
            ItemTests.Cell(22);
            ItemTests.Cell(117);
            Until(() => Shown(Ui + "golbin/xoay"));
            Assert.Equal("<color=white>Fee: 100000</color>", Text(Ui + "golbin/lephi"));
            Click(Ui + "golbin/xoay");
            // The 100000 fee is more than the 50000 zen held.
            Noticed("Not enough zen: 100000 needed");

            SetMix(0, 250000);
            Until(() => Shown(Ui + "golbin/xoay"));
            Click(Ui + "golbin/xoay");
            Noticed("The mix failed");
            // At rate 0 the mix fails, both mix cells are emptied and 250000 minus the fee leaves
            // 150000.
            Until(() => !ItemsClass.myArrayItem[116].active && !ItemsClass.myArrayItem[117].active && myPlayerStruct._pObject.money == 150000);

            SetMix(100, 150000);
            ItemTests.Cell(21);
            ItemTests.Cell(116);
            ItemTests.Cell(23);
            ItemTests.Cell(117);
            Until(() => Shown(Ui + "golbin/xoay"));
            Click(Ui + "golbin/xoay");
            // At rate 100 the mix succeeds: the result, id 2, lands in cell 116 and 117 is
            // emptied.
            Until(() => ItemsClass.myArrayItem[116].active && ItemsClass.myArrayItem[116].id == 2 && !ItemsClass.myArrayItem[117].active);
            Noticed("The mix succeeded");
            // 150000 minus the fee leaves 50000; of the five items, two lost in the failed mix and
            // two used here, plus the result, leave two.
            lock (Server.State) Assert.True(CharacterSelectTests.OnServer("Mixer1").Money == 50000 && CharacterSelectTests.OnServer("Mixer1").Items.Count == 2);
        }
    }
}
