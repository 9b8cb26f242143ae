/*
 * End-to-end chat tests. The client enters the world as Knight while a raw client logged in as
 * Wizard speaks and records what the server relays. Say types into the chat panel and sends. Each
 * test then checks the raw client's received text, the rows read back by ChatLine, or the bubbles
 * in an avatar's dChat. Changes to shared server records are made under a lock on Server.State and
 * undone in finally.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class ChatTests
    {
        // Types a line (and a name, for a whisper) in the chat panel and sends it.
        static void Say(string line, string to = "")
        {
            // The toggle is clicked only while the input row is hidden, so consecutive calls type
            // into the panel that is already open.
            if (!Shown("newUIByVelvevel/chatin"))
            {
                Click("newUIByVelvevel/nutchat");
            }
            // The name is written even when empty, which replaces any name left in the field by an
            // earlier whisper.
            Type("newUIByVelvevel/chatin/nguoichat", to);
            Type("newUIByVelvevel/chatin/chattext", line);
            Click("newUIByVelvevel/chatin/send");
        }

        /// <summary>
        /// Row 0 holds the newest line: the party test expects its last line at row 0 and the line
        /// sent two before it at row 2.
        /// </summary>
        static string ChatLine(int i)
        {
            return Text("newUIByVelvevel/TotalChat/Chat" + i + "/Text");
        }

        [Fact]
        public void PublicChatReachesThePlayersNearbyMaskedAndOverTheSpeakersHead()
        {
            WorldTests.EnterWorld();
            using (WorldTests.RawClient wizard = WorldTests.Wizard("Knight"))
            {
                // The empty line must add no row, which the check on row 1 confirms.
                Say(string.Empty);
                Say("hello stupid world");
                // The peer gets "stupid" masked as six asterisks, one per letter, with Knight's
                // index in d and an empty g, as Knight has no guild here.
                wizard.Until("str=\"hello ****** world\" n=\"Knight\" g=\"\" d=\"3;0;" + Config._aIndex + ";0\"");
                Until(() => ChatLine(0) == "Knight : hello ****** world");
                Assert.NotEqual("Knight : ", ChatLine(1));
                Assert.Contains(WorldTests.Me().dChat, c => c.active && c.str == "hello ****** world");

                wizard.Say(0, "hi there");
                Until(() => ChatLine(0) == "Wizard : hi there");
                Assert.Contains(WorldTests.Avatar("Wizard").dChat, c => c.active && c.str == "hi there");
            }
        }

        [Fact]
        public void AWhisperReachesThatPlayerAlone()
        {
            WorldTests.EnterWorld();
            using (WorldTests.RawClient wizard = WorldTests.Wizard("Knight"))
            {
                Say("psst", "Wizard");
                // Only the start of the relayed whisper is matched, so the rest of d is left
                // unchecked.
                wizard.Until("str=\"psst\" n=\"Knight\" g=\"\" d=\"8;0;");
                wizard.Say(99, "hey", "Knight");
                Until(() => ChatLine(0) == "[Wizard]: hey");
                // The whisper must neither echo back as a public line from Knight nor raise a
                // bubble over Wizard, as the public line did.
                Assert.DoesNotContain(chatclass.myChatTextArr, c => c.str == "Knight : psst");
                Assert.DoesNotContain(WorldTests.Avatar("Wizard").dChat, c => c.active && c.str == "hey");

                Say("anyone", "Nobody");
                Until(() => ChatLine(0) == "System : Nobody is not in the game");
            }
        }

        [Fact]
        public void PartyGuildAndAllianceChatReachOnlyTheirMembers()
        {
            GameServer.Character knight, wizard;
            GameServer.Party party = new GameServer.Party();
            lock (Server.State)
            {
                knight = Server.State.FindCharacter("Knight");
                wizard = Server.State.FindCharacter("Wizard");
                knight.Guild = wizard.Guild = "Red";
            }
            try
            {
                WorldTests.EnterWorld();
                using (WorldTests.RawClient raw = WorldTests.Wizard("Knight"))
                {
                    Say("@party talk");
                    Until(() => ChatLine(0) == "Error: You are not in a party");
                    lock (Server.State)
                    {
                        party.Members.Add(knight);
                        party.Members.Add(wizard);
                        Server.State.Parties.Add(party);
                    }
                    // The prefix is stripped from the sent text. The expected d ends in 1 for the
                    // party line and in 9 for both the guild and alliance lines.
                    Say("@party talk");
                    raw.Until("str=\"party talk\" n=\"Knight\" g=\"Red\" d=\"3;0;" + Config._aIndex + ";1\"");
                    Say("@@guild talk");
                    raw.Until("str=\"guild talk\" n=\"Knight\" g=\"Red\" d=\"3;0;" + Config._aIndex + ";9\"");
                    Say("~alliance talk");
                    raw.Until("str=\"alliance talk\" n=\"Knight\" g=\"Red\" d=\"3;0;" + Config._aIndex + ";9\"");
                    Until(() => ChatLine(0) == "Knight : alliance talk" && ChatLine(2) == "Knight : party talk");

                    // With the party gone and Wizard in Blue, the public line lands at row 0 while
                    // row 1 still holds the alliance line, so Wizard's party and guild lines did
                    // not arrive.
                    lock (Server.State)
                    {
                        Server.State.Parties.Remove(party);
                        wizard.Guild = "Blue";
                    }
                    raw.Say(1, "party gone");
                    raw.Say(2, "blue talk");
                    raw.Say(0, "after blue");
                    Until(() => ChatLine(0) == "Wizard : after blue");
                    Assert.Equal("Knight : alliance talk", ChatLine(1));

                    lock (Server.State)
                    {
                        knight.Guild = string.Empty;
                    }
                    Say("@@no guild");
                    Until(() => ChatLine(0) == "You are not in a guild.");
                }
            }
            finally
            {
                // Restores parties and guilds even when an assertion fails midway, as later tests
                // share the server.
                lock (Server.State)
                {
                    Server.State.Parties.Remove(party);
                    knight.Guild = wizard.Guild = string.Empty;
                }
            }
        }

        [Fact]
        public void SlashCommandsActOnTheLockedPlayerAndMoveGoesThroughTheMapsGate()
        {
            GameServer.Character knight;
            lock (Server.State)
            {
                knight = Server.State.FindCharacter("Knight");
                knight.Money = 5000;
            }
            try
            {
                WorldTests.EnterWorld();
                using (WorldTests.RawClient wizard = WorldTests.Wizard("Knight"))
                {
                    wizard.Say(0, "trade with me");
                    // The locked player's aIndex must equal lockPlayer before /trade, which acts
                    // on that player.
                    WorldTests.LockOn("Wizard");
                    Assert.Equal(WorldTests.Avatar("Wizard").aIndex, Config.lockPlayer);
                    Say("/trade");
                    Until(() => ChatLine(0) == "Request sent.");
                    // The command must not be echoed into the chat array as something Knight said.
                    Assert.DoesNotContain(chatclass.myChatTextArr, c => c.str == "Knight : /trade");
                }
                Say("/move Devias");
                Until(() => Config.myMapId == 2 && Config.dangLoadMap);
                lock (Server.State) Assert.Equal(2, knight.Map);
            }
            finally
            {
                lock (Server.State)
                {
                    // 134,127 on map 0 is where the combat and event tests expect a reborn or
                    // returning character to stand.
                    knight.Map = 0;
                    knight.X = 134;
                    knight.Y = 127;
                }
            }
        }

        [Fact]
        public void ServerNoticesShowAndExpire()
        {
            WorldTests.EnterWorld();
            using (WorldTests.RawClient wizard = WorldTests.Wizard("Knight"))
            {
                wizard.Say(0, "/notice Server restarts soon");
                int slot = -1;
                // The slot is found inside the wait and kept for the checks that follow it.
                Until(() => (slot = Array.FindIndex(chatclass.dNotice, n => n.active && n.str == "<b>Server restarts soon</b>")) >= 0);
                Assert.True(chatclass.textNotice[slot].activeSelf);
                Assert.Equal("<b>Server restarts soon</b>", chatclass.textNotice[slot].transform.Find("Text").GetComponent<Text>().text);
                Until(() => !chatclass.textNotice[slot].activeSelf, 25);
                Assert.NotEqual("Wizard : /notice Server restarts soon", ChatLine(0));
            }
        }
    }
}
