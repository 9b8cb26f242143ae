/*
 * Drives the running game client through its auto-play, potion and pet UI while an in-process
 * server plays the other side, and checks both client state and server state. Each test either
 * enters a known character through ItemTests or WorldTests, or uses Beside, which puts a fresh
 * character at 127,126 with a level 1 monster four tiles away at 123,126. The tests click or press
 * UI paths under newUIByVelvevel and then wait with Until for the client or the server to change.
 * Server.State is shared with the server side, so every read or write of it here sits inside lock
 * (Server.State). The game's static Config flags outlive a test, so tests that change them put
 * them back in finally through Defaults.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class AutoTests
    {
        /// <summary>
        /// Prefix for every auto window path; Toggle and the tests append the child names to it.
        /// </summary>
        const string Window = "newUIByVelvevel/autowindow/";

        // The auto settings, auto play and the locks back as the game starts them, for the tests
        // after (a test's own spider goes without the client being told).
        static void Defaults()
        {
            Config.autoDanhQuai = Config.autoDanhQuaiKhiBiTanCong = Config.autobommau = false;
            Config.autonhatzen = Config.autonhatdobinhthuong = false;
            Config.isAuto = newUIByVelvevel.autois = false;
            // -1 means no lock; the follow test waits for lockPlayer to return to -1 once the
            // wizard's connection is gone.
            Config.lockMonster = Config.lockPlayer = -1;
        }

        [Fact]
        public void PotionsFromTheSkillBarAreDrunkFromTheBagUntilNoneIsLeft()
        {
            // Slot 20's stack starts at 2 on the skill bar and reads Level 1 on the server after
            // one drink, so the item Level acts as the stack count here.
            ItemTests.Have("Knight", 0, 20, 14, 1, 2, "", 21, 14, 3, 1, "");
            lock (Server.State)
            {
                // The hurt is set before entering so the client starts below full life; the later
                // wait for lm1 to be 40 confirms this before any drink.
                Server.State.FindCharacter("Knight").Hurt = 60;
            }
            ItemTests.Enter();
            // The mana button stays hidden because nothing in the bag feeds it.
            Until(() => Text("newUIByVelvevel/skills/bommau/count") == "2" && Shown("newUIByVelvevel/skills/bomsd"));
            Assert.False(Shown("newUIByVelvevel/skills/bommana"));
            Until(() => myPlayerStruct._pObject.lm1 == 40);

            // One click drinks one potion from slot 20: life returns to lm, the shown count drops
            // from 2 to 1, and the server stack drops from Level 2 to 1.
            Click("newUIByVelvevel/skills/bommau");
            Until(() => myPlayerStruct._pObject.lm1 == myPlayerStruct._pObject.lm && Text("newUIByVelvevel/skills/bommau/count") == "1");
            Assert.Equal(1, ItemTests.OnServer("Knight", 20).Level);
            // Slot 21 held a single potion, so drinking it hides its button and empties the slot
            // on the server.
            Click("newUIByVelvevel/skills/bomsd");
            Until(() => !Shown("newUIByVelvevel/skills/bomsd"));
            Assert.Null(ItemTests.OnServer("Knight", 21));

            // The first press drinks the last potion from slot 20 and the second press finds none,
            // which gives the "no potion" notice, an empty slot 20 and a count of 0.
            Press("newUIByVelvevel/otherUI/newmaumana/bommau");
            Press("newUIByVelvevel/otherUI/newmaumana/bommau");
            Noticed("no potion");
            Assert.False(ItemsClass.myArrayItem[20].active);
            Assert.Equal(0, newUIByVelvevel.soluongbinhmau);
        }

        [Fact]
        public void TheAutoSettingsAreSavedAndReadBackOnTheNextStart()
        {
            // The finally resets the auto flags this test toggles, even when an assert fails.
            try
            {
                WorldTests.EnterWorld();
                Click("newUIByVelvevel/otherUI/configauto");
                Assert.True(Find("newUIByVelvevel/autowindow").GetComponent<RectTransform>().anchoredPosition3D == new Vector3(510, 0, 0));
                Assert.True(Shown(Window + "configskill") && !Shown(Window + "confignhatitem"));
                // Two clicks on the sl2 slot leave it reading Skill 2; the saved line later shows
                // that 2 in the second place of field 9.
                Click(Window + "configskill/bangskill/sl2");
                Click(Window + "configskill/bangskill/sl2");
                Assert.Equal("Skill 2", Text(Window + "configskill/bangskill/sl2/Text"));
                Click(Window + "autonhatdo");
                Assert.True(Shown(Window + "confignhatitem") && !Shown(Window + "configskill") && Shown(Window + "autonhatdo/button1"));
                // The current value is read rather than assumed, because an earlier test may have
                // left it either way; one click must invert it.
                bool zen = Config.autonhatzen;
                Click(Window + "confignhatitem/tudongnhatzen");
                Assert.Equal(!zen, Config.autonhatzen);
                Assert.Equal(!zen, Shown(Window + "confignhatitem/tudongnhatzen/s2"));
                // Saving writes muauto.txt under persistentDataPath as one line of 16 semicolon
                // fields: field 4 holds the zen flag as bool.ToString, and field 9 holds the skill
                // slots as "0,2,0,0," with a trailing comma.
                Click(Window + "luulai");
                string[] saved = File.ReadAllLines(Path.Combine(Application.persistentDataPath, "muauto.txt"))[0].Split(';');
                Assert.Equal(16, saved.Length);
                Assert.Equal((!zen).ToString(), saved[4]);
                Assert.Equal("0,2,0,0,", saved[9]);

                // The static is set back before leaving, so the later check proves that the flag
                // was read from the file on the next start and did not simply survive in memory.
                Config.autonhatzen = zen;
                Click("newUIByVelvevel/otherUI/esc");
                Click("newUIByVelvevel/config/mainmenu/doinv");
                // Going back through doinv lands on character select; the wait also needs
                // buildList 0 and slot 0 shown before entering again.
                Until(() => Application.loadedLevelName == "chonnhanvat" && Config.buildList == 0 && Shown("chonnhanvat/nhanvat0"));
                WorldTests.EnterGame("Knight");
                Frames(2);
                Assert.Equal(!zen, Config.autonhatzen);
                // Index 1 holds 2, matching the second place of the saved "0,2,0,0,".
                Assert.Equal(2, Config.bangskillauto[1]);
                Click("newUIByVelvevel/otherUI/configauto");
                Assert.Equal("Skill 2", Text(Window + "configskill/bangskill/sl2/Text"));
            }
            finally
            {
                Defaults();
            }
        }

        [Fact]
        public void FollowWalksAfterTheLockedPlayerUntilTheStickMoves()
        {
            try
            {
                WorldTests.EnterWorld();
                // A second connection plays the Wizard beside Knight; leaving the using block
                // closes it.
                using (WorldTests.RawClient wizard = WorldTests.Wizard("Knight"))
                {
                    MuPlayer.Character other = WorldTests.Avatar("Wizard");
                    WorldTests.LockOnSpeaker(wizard, other);
                    Click("newUIByVelvevel/nutchat");
                    Type("newUIByVelvevel/chatin/chattext", "/follow");
                    Click("newUIByVelvevel/chatin/send");
                    // The packet carries the target position 140,124, as the wait shows: the
                    // wizard reaches x 140 and Knight follows to within one tile of 140,124.
                    wizard.Send(194, 0, 140, 0, 124);
                    Until(() => other.Coord.x == 140 && Math.Abs(WorldTests.Me().Coord.x - 140) <= 1 && Math.Abs(WorldTests.Me().Coord.y - 124) <= 1);

                    // Ten frames of stick input and then a release; the wait for isMove to clear
                    // gives the spot where Knight stopped.
                    WorldTests.Stick(true);
                    Frames(10);
                    WorldTests.Stick(false);
                    Until(() => !WorldTests.Me().State.isMove);
                    MuCoord at = WorldTests.Me().Coord;
                    // The wizard moves again to 134,120, but after 150 frames Knight must still
                    // stand where it stopped, so moving with the stick has ended the follow.
                    wizard.Send(194, 0, 134, 0, 120);
                    Until(() => other.Coord.x == 134 && other.Coord.y == 120);
                    Frames(150);
                    Assert.True(WorldTests.Me().Coord.x == at.x && WorldTests.Me().Coord.y == at.y);
                }
                // Once the wizard is gone the player lock clears back to -1.
                Until(() => Config.lockPlayer == -1);
            }
            finally
            {
                lock (Server.State)
                {
                    // This test walked Knight away, so its server position is set to 134,127 for
                    // the tests that enter Knight later.
                    Server.State.FindCharacter("Knight").X = 134;
                    Server.State.FindCharacter("Knight").Y = 127;
                }
            }
        }

        // A new character at 127,126 with a spider of its own beside it, the map's other monsters
        // back home out of sight and nothing locked from an earlier test (skills go for a locked
        // player first); the spider goes again when play ends.
        static void Beside(string name, int cls, Action<GameServer.Character> set, Action<GameServer.Monster> play)
        {
            GameServer.Monster m;
            lock (Server.State)
            {
                // Every map monster goes back to its home coordinates, away from the 127,126 spot.
                foreach (GameServer.Monster o in Server.State.Monsters)
                {
                    o.X = o.HomeX;
                    o.Y = o.HomeY;
                }
                // A level 1 monster with 25 life is placed at 123,126, four tiles west of the new
                // character.
                m = new GameServer.Monster { Sid = Server.State.Monsters.Count, Id = 0, Map = 0, HomeX = 123, HomeY = 126, X = 123, Y = 126, Level = 1, Life = 25 };
                Server.State.Monsters.Add(m);
            }
            // Defaults runs before entering too, so the character starts with every auto flag off.
            Defaults();
            try
            {
                WorldTests.EnterNew(name, cls, c =>
                {
                    c.X = 127;
                    c.Y = 126;
                    set(c);
                });
                play(m);
            }
            finally
            {
                // The monster is removed even if play throws, and the flags it may have changed
                // are reset.
                lock (Server.State) Server.State.Monsters.Remove(m);
                Defaults();
            }
        }

        // Sets a toggle of the auto window to on or off.
        static void Toggle(string path, bool on)
        {
            // The s2 child shows when the toggle is on, so a click happens only when the state
            // differs, and calling Toggle twice with the same value leaves it unchanged.
            if (Shown(Window + path + "/s2") != on)
            {
                Click(Window + path);
            }
        }

        [Fact]
        public void AutoPlayFightsWithTheChosenSkillPicksUpZenDrinksAndStopsWhenTurnedOff()
        {
            // Class 16 with skills set, 60 hurt, and a single potion of the kind Knight drank in
            // slot 20.
            Beside("Autoplay1", 16, c => { c.Skills = "80 1 0 20 30 5 1 0 1 2"; c.Hurt = 60; c.Items[20] = new GameServer.Item { Gr = 14, Id = 1, Level = 1 }; }, spider =>
            {
                Click("newUIByVelvevel/otherUI/configauto");
                Click(Window + "configskill/bangskill/sl1");
                Toggle("configskill/danhquaitrongphamvi", true);
                Toggle("configskill/tudongbommau", true);
                Click(Window + "autonhatdo");
                Toggle("confignhatitem/tudongnhatdobinhthuong", false);
                Toggle("confignhatitem/tudongnhatzen", true);
                Click(Window + "close");
                // With the drink toggle on, the client uses the potion before auto play even
                // starts: life returns to lm and slot 20 empties.
                Until(() => myPlayerStruct._pObject.lm1 == myPlayerStruct._pObject.lm && !ItemsClass.myArrayItem[20].active);

                Click("newUIByVelvevel/otherUI/nutauto");
                Assert.True(Config.isAuto && Shown("newUIByVelvevel/otherUI/nutauto/on"));
                // Auto play set to fight in range, with skill sl1, has to bring the monster's
                // server life to 0.
                Until(() => { lock (Server.State) return spider.Life == 0; });
                lock (Server.State)
                {
                    GameServer.Character c = Server.State.FindCharacter("Autoplay1");
                    // The server drops loot at the character's own spot; the wait for 200 money
                    // shows zen was picked up even though normal item pickup is off.
                    Server.Tcp.Playing(c).DropLoot(new GameServer.Monster { Map = c.Map, X = c.X, Y = c.Y, Level = 2 });
                }
                Until(() => myPlayerStruct._pObject.money == 200);

                Click("newUIByVelvevel/otherUI/nutauto");
                Assert.False(Config.isAuto || Shown("newUIByVelvevel/otherUI/nutauto/on"));
                // Ten frames let any attack already under way land before the life is read; after
                // 120 more frames it must not have fallen.
                Frames(10);
                int life;
                lock (Server.State) life = spider.Life;
                Frames(120);
                lock (Server.State) Assert.True(spider.Life >= life);
            });
        }

        [Fact]
        public void AutoPlaySetToFightBackWaitsUntilAMonsterAttacks()
        {
            // This character starts at 125,127 instead of 127,126, and fighting in range is off
            // while fighting back is on.
            Beside("Autoplay2", 16, c => { c.Skills = "80 1 0 20 30 5 1 0 1 2"; c.X = 125; c.Y = 127; }, spider =>
            {
                Click("newUIByVelvevel/otherUI/configauto");
                Click(Window + "configskill/bangskill/sl1");
                Toggle("configskill/danhquaitrongphamvi", false);
                Toggle("configskill/biquaitancong", true);
                Click(Window + "close");
                // -1 is set so the later equality shows the client recorded the attacker itself.
                Config.idQuaiTanCong = -1;
                Click("newUIByVelvevel/otherUI/nutauto");
                // Waiting until lm1 drops below lm means the monster has struck; only then must
                // idQuaiTanCong hold its Sid and the fight follow.
                Until(() => myPlayerStruct._pObject.lm1 < myPlayerStruct._pObject.lm);
                Assert.Equal(spider.Sid, Config.idQuaiTanCong);
                Until(() => { lock (Server.State) return spider.Life == 0; });
            });
        }

        [Fact]
        public void TheDarkSpiritShowsItsBarChangesModeAndAttacksWhereOthersSeeIt()
        {
            // Class 80 with item group 13 id 6 at durability 10 in slot 1; its bar mask is
            // expected at 24.5 wide, compared to 2 decimal places.
            Beside("Spirit1", 80, c => c.Items[1] = new GameServer.Item { Gr = 13, Id = 6, Durability = 10 }, spider =>
            {
                Until(() => WorldTests.Me().State.quatinh != null);
                Assert.True(Shown("newUIByVelvevel/otherUI/quatinh") && Shown("newUIByVelvevel/skills/quatinh"));
                Assert.Equal(24.5f, Find("newUIByVelvevel/otherUI/quatinh/mask").GetComponent<RectTransform>().sizeDelta.x, 2);
                // The Wizard gets the same kind of item in slot 21, so the other player can see
                // the bar and its attacks.
                lock (Server.State) Server.State.FindCharacter("Wizard").Items[21] = new GameServer.Item { Gr = 13, Id = 6 };
                try
                {
                    using (WorldTests.RawClient wizard = WorldTests.Wizard("Spirit1"))
                    {
                        wizard.Send(225, 0, 21, 0, 0, 0, 1);
                        Until(() => WorldTests.Avatar("Wizard").State.quatinh != null);
                        Click("newUIByVelvevel/skills/quatinh/qua2");
                        // After qua2 is clicked, the wizard must receive qtStatus naming this
                        // client's _aIndex with mode 2, and then a qAttack from the same index.
                        wizard.Until("p=\"qtStatus\" data=\"" + Config._aIndex + ",2\"");
                        wizard.Until("p=\"qAttack\" data=\"" + Config._aIndex + ",");
                    }
                    // When the wizard leaves, its avatar disappears while this character's own bar
                    // and skill stay shown.
                    Until(() => WorldTests.Avatar("Wizard") == null);
                    Assert.True(Shown("newUIByVelvevel/otherUI/quatinh") && Shown("newUIByVelvevel/skills/quatinh"));
                }
                finally
                {
                    lock (Server.State) Server.State.FindCharacter("Wizard").Items.Remove(1);
                }
            });
        }

        [Fact]
        public void APetShowsItsDurabilityAndFetchesZen()
        {
            // Group 13 id 68 in slot 8 comes up as Panda in the pet bar.
            Beside("Panda1", 16, c => c.Items[8] = new GameServer.Item { Gr = 13, Id = 68, Durability = 10 }, spider =>
            {
                Until(() => WorldTests.Me().State.helpercl != null && Shown("newUIByVelvevel/otherUI/hpbarpet"));
                Assert.Equal("Panda", Text("newUIByVelvevel/otherUI/hpbarpet/Text"));
                Assert.Equal(24.5f, Find("newUIByVelvevel/otherUI/hpbarpet/mask").GetComponent<RectTransform>().sizeDelta.x, 2);
                Click("newUIByVelvevel/otherUI/configauto");
                Click(Window + "autonhatdo");
                // Both pickup toggles are turned off, so the 200 money can only come from the pet
                // fetching it, and the position check shows the character never walked.
                Toggle("confignhatitem/tudongnhatdobinhthuong", false);
                Toggle("confignhatitem/tudongnhatzen", false);
                lock (Server.State)
                {
                    GameServer.Character c = Server.State.FindCharacter("Panda1");
                    Server.Tcp.Playing(c).DropLoot(new GameServer.Monster { Map = c.Map, X = c.X, Y = c.Y, Level = 2 });
                }
                Until(() => myPlayerStruct._pObject.money == 200);
                Assert.True(WorldTests.Me().Coord.x == 127 && WorldTests.Me().Coord.y == 126);
            });
        }

        [Fact]
        public void AMountCarriesTheCharacterAndShowsItsDurability()
        {
            // Group 13 id 5 in slot 8 comes up as Horse; riding is confirmed by sudungthucuoi and
            // by a child PlayerDetail with bonestr bone78.
            Beside("Horse1", 16, c => c.Items[8] = new GameServer.Item { Gr = 13, Id = 5, Durability = 10 }, spider =>
            {
                Until(() => WorldTests.Me().State.helpercl != null && Shown("newUIByVelvevel/otherUI/hpbarpet"));
                Assert.Equal("Horse", Text("newUIByVelvevel/otherUI/hpbarpet/Text"));
                Assert.True(WorldTests.Me().State.sudungthucuoi);
                Until(() => Array.Exists(WorldTests.Me().State.gameObject.GetComponentsInChildren<MuPlayer.PlayerDetail>(), d => d.bonestr == "bone78"));
            });
        }
    }
}
