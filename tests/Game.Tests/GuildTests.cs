/*
 * Guild tests run on new accounts from CharacterSelectTests. MakeGuild sets up guilds straight in
 * server state under its lock. One master then enters the world through the client, while a second
 * character, when needed, logs in on a raw client. The client is driven through the guild NPC, the
 * guild panel and confirmation popups. Each step is checked against the panel's text, what the raw
 * client receives and the server's guild and character records. Masters wraps the two-master setup
 * used by the alliance and war tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MuPlayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class GuildTests
    {
        const string Ui = "newUIByVelvevel/";

        // A new account with one character; returns the account, name the character.
        static string NewAccount(out string name)
        {
            string account = CharacterSelectTests.NewAccount(50);
            lock (Server.State) name = Server.State.FindAccount(account).Characters[0].Name;
            return account;
        }

        static WorldTests.RawClient RawNew(out string name)
        {
            string account = NewAccount(out name);
            return new WorldTests.RawClient(account, CharacterSelectTests.Password(account), name);
        }

        // Two new characters, masters of new guilds named mine and theirs with their names after:
        // me in the world, the other on a raw client beside me.
        static void Masters(string mine, string theirs, Action<string, string, WorldTests.RawClient> play)
        {
            string me;
            string account = NewAccount(out me);
            string other;
            string otherAccount = NewAccount(out other);
            // Guild names end in the master's new name, so each test's guilds are as distinct as
            // its characters.
            MakeGuild(me, mine + me);
            MakeGuild(other, theirs + other);
            WorldTests.EnterWorld(account, CharacterSelectTests.Password(account), me);
            using (WorldTests.RawClient raw = new WorldTests.RawClient(otherAccount, CharacterSelectTests.Password(otherAccount), other))
            {
                Until(() => WorldTests.Avatar(other) != null);
                play(me, other, raw);
            }
        }

        static void MakeGuild(string master, string guild, params string[] members)
        {
            lock (Server.State)
            {
                // CreateGuild is expected to return 1. Members listed after the master join at
                // GuildLevel 0, below the master's 1 that the first test checks.
                Assert.Equal(1, Server.State.CreateGuild(Server.State.FindCharacter(master), guild));
                foreach (string m in members)
                {
                    Server.State.FindCharacter(m).Guild = guild;
                    Server.State.FindCharacter(m).GuildLevel = 0;
                }
            }
        }

        // The logo painted through the site's own page, every cell in palette slot 4.
        static void PaintLogo(string guild)
        {
            // 64 values make an 8 by 8 logo, matching the texture width of 8 the tests wait for.
            WWW logo = new WWW(Config.linkprocessurl + "/createpng.php?gid=" + guild + "&&data=" + string.Concat(Enumerable.Repeat("5,", 64)));
            Until(() => logo.isDone);
            Assert.Null(logo.error);
        }

        /// <summary>
        /// Unity's Instantiate names copies with "(Clone)", so this picks out the palette and cell
        /// buttons built at runtime, in their child order.
        /// </summary>
        static Transform[] Clones(string path)
        {
            List<Transform> list = new List<Transform>();
            foreach (Transform t in Find(path).transform)
            {
                if (t.name.EndsWith("(Clone)"))
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        static void OpenPanel()
        {
            Click(Ui + "otherUI/guildbutton");
            Until(() => Shown(Ui + "guild"));
        }

        [Fact]
        public void TheGuildMasterMakesAGuildWithAPaintedLogoAndRefusesShortOrTakenNames()
        {
            string me = WorldTests.EnterNew(CharacterSelectTests.NewName(), 16, c => c.Level = 50).Name;
            string taken = "Taken" + me;
            // The guild with the taken name belongs to a character on an account of its own, made
            // straight on the server.
            lock (Server.State) Server.State.CreateGuild(Server.State.CreateCharacter(Server.State.AddAccount("g" + me, "x"), "G" + me, 16), taken);
            int sid;
            // The guild NPC is found by its Id 243 and talked to through its sid.
            lock (Server.State) sid = Server.State.Npcs.Find(n => n.Id == 243).Sid;
            ItemTests.Talk(sid);
            Until(() => Shown(Ui + "guildcreate/taoguild"));
            Type(Ui + "guildcreate/taoguild/tenguild", "Abc");
            Click(Ui + "guildcreate/taoguild/next");
            // "Abc" is refused with message 417 and the form stays open. The taken name typed in
            // upper case is refused with 138, so names clash regardless of case.
            Assert.Equal(textGame.arrThongBao[417].msg, Text(Ui + "guildcreate/taoguild/error"));
            Type(Ui + "guildcreate/taoguild/tenguild", taken.ToUpper());
            Click(Ui + "guildcreate/taoguild/next");
            Until(() => Shown(Ui + "guildcreate/thongtinguild") && Text(Ui + "guildcreate/thongtinguild/msg") == textGame.arrThongBao[138].msg);

            ItemTests.Talk(sid);
            Until(() => Shown(Ui + "guildcreate/taoguild"));
            Transform[] palette = Clones(Ui + "guildcreate/taoguild/colorchon");
            Transform[] cells = Clones(Ui + "guildcreate/taoguild/colorguild");
            // Picking palette slot 4 and then pressing cells 0 and 9 paints them, and cell 9 must
            // then show colorGuildPixel[4].
            Press(palette[4]);
            Press(cells[0]);
            Press(cells[9]);
            Assert.Equal(guild.colorGuildPixel[4], cells[9].Find("color1").GetComponent<Image>().color);
            string made = "Guild" + me;
            Type(Ui + "guildcreate/taoguild/tenguild", made);
            Click(Ui + "guildcreate/taoguild/next");
            // Message 137 marks success. The player's guild is set, the server gets a logo, and
            // the master is at GuildLevel 1.
            Until(() => Shown(Ui + "guildcreate/thongtinguild") && Text(Ui + "guildcreate/thongtinguild/msg") == textGame.arrThongBao[137].msg);
            Assert.Equal(made, myPlayerStruct._pObject.guild);
            Until(() => { lock (Server.State) return Server.State.FindGuild(made).Logo != null; });
            lock (Server.State) Assert.Equal(1, Server.State.FindCharacter(me).GuildLevel);

            Click(Ui + "guildcreate/thongtinguild/huy");
            OpenPanel();
            Assert.StartsWith(made + " (", Text(Ui + "guild/thongtin"));
            // The panel heading starts with the guild name, and the logo arrives as an 8-wide
            // texture.
            Until(() => Find(Ui + "guild/mainthongtinguild/anhguild").GetComponent<RawImage>().texture is Texture2D t && t.width == 8);
        }

        [Fact]
        public void ThePanelPagesTheMembersSendsTheNoticeAndMembersWearTheLogo()
        {
            string me;
            string account = NewAccount(out me);
            string made = "Page" + me;
            // 12 extra members, plus the member on the raw client and the master, make 14 rows.
            // That is 12 on page 1 (items12 shown) and 2 on page 2, where items3 stays hidden.
            string[] others = new string[12];
            for (int i = 0; i < others.Length; i++)
            {
                NewAccount(out others[i]);
            }
            string member;
            string memberAccount = NewAccount(out member);
            MakeGuild(me, made, others.Concat(new[] { member }).ToArray());
            WorldTests.EnterWorld(account, CharacterSelectTests.Password(account), me);
            PaintLogo(made);
            using (WorldTests.RawClient raw = new WorldTests.RawClient(memberAccount, CharacterSelectTests.Password(memberAccount), member))
            {
                OpenPanel();
                Click(Ui + "guild/member");
                Assert.Equal("1/2", Text(Ui + "guild/membermain/sotrang"));
                Assert.True(Shown(Ui + "guild/membermain/items12"));
                Assert.Equal(me, Text(Ui + "guild/membermain/items1/ten"));
                // The master heads the list with rank arpostion[1].
                Assert.Equal(guild.arpostion[1], Text(Ui + "guild/membermain/items1/vitri"));
                Click(Ui + "guild/membermain/tienlen");
                Until(() => Text(Ui + "guild/membermain/sotrang") == "2/2");
                Assert.Equal(member, Text(Ui + "guild/membermain/items2/ten"));
                // The member is the one row besides the master whose character is logged in, and
                // its server cell carries FFFF00.
                Assert.Contains("FFFF00", Text(Ui + "guild/membermain/items2/server"));
                Assert.False(Shown(Ui + "guild/membermain/items3"));

                Click(Ui + "guild/thongtinguild");
                Type(Ui + "guild/mainthongtinguild/thongbao", "Meet at noon");
                Click(Ui + "guild/mainthongtinguild/thongbaonut");
                // The notice reaches the logged-in member as a line from the master with the
                // guild's name in g, and it is stored on the guild.
                raw.Until("str=\"Meet at noon\" n=\"" + me + "\" g=\"" + made + "\"");
                lock (Server.State) Assert.Equal("Meet at noon", Server.State.FindGuild(made).Notice);

                Button tag = null;
                // The name tag over the member's avatar is the PlayerUI button named after it. Its
                // LogoGuild child must show the painted 8-wide logo.
                Until(() => (tag = Config.PlayerUI.GetComponentsInChildren<Button>().FirstOrDefault(b => b.name == member)) != null);
                Transform logo = tag.transform.Find("LogoGuild");
                Until(() => logo.gameObject.activeSelf && logo.GetComponent<RawImage>().texture.width == 8);
            }
        }

        [Fact]
        public void TheMasterAdmitsRanksAndKicksAMemberWhoMayLeaveAndTheMasterDisbands()
        {
            string me;
            string account = NewAccount(out me);
            string made = "Join" + me;
            MakeGuild(me, made);
            WorldTests.EnterWorld(account, CharacterSelectTests.Password(account), me);
            string member;
            using (WorldTests.RawClient raw = RawNew(out member))
            {
                // ai is the master's own index, which the raw client's requests target.
                int ai = Config._aIndex;
                Until(() => WorldTests.Avatar(member) != null);
                Func<GameServer.Character> m = () => Server.State.FindCharacter(member);
                // The member sends 249 with 4 to the master, and the master accepts the popup. The
                // wait ends once the server has the member in the guild.
                Action ask = () =>
                {
                    raw.ToPlayer(249, 4, ai);
                    Until(() => PartyTests.Popup() != null);
                    PartyTests.Answer("nutok");
                    Until(() => { lock (Server.State) return m().Guild == made; });
                };
                ask();
                // After joining, the member's client receives a gup message.
                raw.Until("p=\"gup\" data=\"");
                OpenPanel();
                Click(Ui + "guild/member");
                Assert.Equal(member, Text(Ui + "guild/membermain/items2/ten"));
                // The row is selected before chucvu opens the rank window, where one click on its
                // button moves the choice to arpostion[2].
                Click(Ui + "guild/membermain/items2");
                Click(Ui + "guild/membermain/chucvu");
                Click(Ui + "guild/chucvu/chucvu");
                Assert.Equal(guild.arpostion[2], Text(Ui + "guild/chucvu/chucvu/Text"));
                // The new rank shows in the row and is stored as GuildLevel 2.
                Click(Ui + "guild/chucvu/nutoke1");
                Until(() => Text(Ui + "guild/membermain/items2/vitri") == guild.arpostion[2]);
                lock (Server.State) Assert.Equal(2, m().GuildLevel);

                // After the kick is confirmed, the row goes, the member gets deleteguild_1 and its
                // GuildLevel becomes -1.
                Click(Ui + "guild/membermain/kich");
                PartyTests.Answer("nutok");
                Until(() => !Shown(Ui + "guild/membermain/items2"));
                raw.Until("deleteguild_1");
                lock (Server.State) Assert.Equal(-1, m().GuildLevel);

                // The member joins again and then leaves by typing /thoatguild as a chat line.
                ask();
                raw.Say(0, "/thoatguild");
                Until(() => { lock (Server.State) return m().Guild == string.Empty; });
                // The panel never listed the member who came back, so its leaving closes it.
                Until(() => !Shown(Ui + "guild"));
                OpenPanel();
                Click(Ui + "guild/member");

                // Disbanding after confirmation empties the master's guild, closes the panel and
                // removes the guild from the server.
                Click(Ui + "guild/membermain/giaitan");
                PartyTests.Answer("nutok");
                Until(() => myPlayerStruct._pObject.guild == string.Empty && !Shown(Ui + "guild"));
                lock (Server.State) Assert.Null(Server.State.FindGuild(made));
            }
        }

        [Fact]
        public void AfterAKickTheMasterRanksTheMemberShownInTheFreedRow()
        {
            string me;
            string account = NewAccount(out me);
            string kicked;
            NewAccount(out kicked);
            string member;
            NewAccount(out member);
            MakeGuild(me, "Rank" + me, kicked, member);
            WorldTests.EnterWorld(account, CharacterSelectTests.Password(account), me);
            OpenPanel();
            Click(Ui + "guild/member");
            // MakeGuild's member order puts kicked at items2 and member at items3.
            Assert.Equal(member, Text(Ui + "guild/membermain/items3/ten"));
            Click(Ui + "guild/membermain/items2");
            Click(Ui + "guild/membermain/chucvu");
            Click(Ui + "guild/chucvu/chucvu");
            Click(Ui + "guild/chucvu/nutoke1");
            Until(() => Text(Ui + "guild/membermain/items2/vitri") == guild.arpostion[2]);
            Click(Ui + "guild/membermain/kich");
            PartyTests.Answer("nutok");
            Until(() => !Shown(Ui + "guild/membermain/items3"));
            // After the kick, member moves up into items2.
            Assert.Equal(member, Text(Ui + "guild/membermain/items2/ten"));

            Click(Ui + "guild/membermain/items2");
            Click(Ui + "guild/membermain/chucvu");
            // The rank window opened on the freed row shows arpostion[0], the member's own rank
            // rather than the kicked character's arpostion[2]. Ranking from it lands on the member
            // in server state.
            Assert.Equal(guild.arpostion[0], Text(Ui + "guild/chucvu/chucvu/Text"));
            Click(Ui + "guild/chucvu/chucvu");
            Click(Ui + "guild/chucvu/nutoke1");
            Until(() => Text(Ui + "guild/membermain/items2/vitri") == guild.arpostion[2]);
            lock (Server.State) Assert.Equal(2, Server.State.FindCharacter(member).GuildLevel);
        }

        [Fact]
        public void MastersMakeAndEndAnAllianceAndAHostility()
        {
            Masters("Ally", "Foe", (me, other, raw) =>
            {
                int ai = Config._aIndex;
                // foe is the other master's avatar index, which must join arcothepk once the
                // hostility is made.
                int foe = WorldTests.Avatar(other).aIndex;
                raw.ToPlayer(249, 5, ai);
                Until(() => PartyTests.Popup() != null);
                // The popup ends with the asker's name and guild. Accepting sends the raw client
                // an uping message with the master's index and guild.
                Assert.EndsWith(other + " Guild:Foe" + other, PartyTests.Popup().Find("Text").GetComponent<Text>().text);
                PartyTests.Answer("nutok");
                raw.Until("p=\"uping\" ai=\"" + ai + "\" ifg=\"Ally" + me + ";1;");
                OpenPanel();
                Click(Ui + "guild/lienminh");
                // The ally is listed in yellow. After the request with 6, the same name shows in
                // red.
                Assert.Equal("<color=#FFFF00>Foe" + other + "</color>", Text(Ui + "guild/lienminhmain/items1/ten"));
                Click(Ui + "guild/lienminhmain/bolienminh");
                // bolienminh ends the alliance, which empties the other guild's Allies on the
                // server.
                Until(() => { lock (Server.State) return Server.State.FindGuild("Foe" + other).Allies.Count == 0; });

                raw.ToPlayer(249, 6, ai);
                Until(() => PartyTests.Popup() != null);
                PartyTests.Answer("nutok");
                // The hostility reaches the member as ddnoti ending in 1, and its end as ddnoti
                // ending in 0, which leaves the other guild's Enemy null.
                raw.Until("p=\"ddnoti\" d=\"Ally" + me + ";1\"");
                Until(() => Config.arcothepk.Contains(foe));
                OpenPanel();
                Click(Ui + "guild/lienminh");
                Assert.Equal("<color=#FF0000>Foe" + other + "</color>", Text(Ui + "guild/lienminhmain/items1/ten"));
                Click(Ui + "guild/lienminhmain/huydoidich");
                raw.Until("p=\"ddnoti\" d=\"Ally" + me + ";0\"");
                lock (Server.State) Assert.Null(Server.State.FindGuild("Foe" + other).Enemy);
            });
        }

        [Fact]
        public void AChallengedMasterAcceptsAWarAndHitsScoreUntilOneWins()
        {
            Masters("Home", "War", (me, other, raw) =>
            {
                int ai = Config._aIndex;
                Func<string, bool> noticed = text => Array.Exists(chatclass.dNotice, n => n.active && n.str == "<b>" + text + "</b>");
                // The challenge comes from the other master as a chat command naming this master's
                // guild. The popup shows message 494 with the challenger's guild in bold.
                raw.Say(0, "/war Home" + me);
                Until(() => PartyTests.Popup() != null);
                Assert.Equal(textGame.arrThongBao[494].msg + "[<b>War" + other + "</b>]", PartyTests.Popup().Find("Text").GetComponent<Text>().text);
                PartyTests.Answer("nutok");
                Until(() => noticed("Score:War" + other + "(0) - Home" + me + "(0)"));
                // Ten hits on the master score for the challenger. The wait at i == 2 comes after
                // the third send, so the score reads 3 to 0.
                for (int i = 0; i < 10; i++)
                {
                    raw.Send(221, (byte)(ai >> 8), (byte)ai, 0, 0);
                    if (i == 2)
                    {
                        Until(() => noticed("Score:War" + other + "(3) - Home" + me + "(0)"));
                    }
                }
                // After the tenth hit, the raw client sees the 10 to 0 result and a win notice.
                // The server records the win as Score 1, with no war left.
                raw.Until("p=\"sg\" d=\"War" + other + ";Home" + me + ";10;0\"");
                raw.Until("won the war against Home" + me);
                lock (Server.State) Assert.True(Server.State.FindGuild("War" + other).Score == 1 && Server.State.FindGuild("War" + other).War == null);
            });
        }
    }
}
