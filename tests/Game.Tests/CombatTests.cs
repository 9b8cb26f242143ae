/*
 * Combat tests built around the spider, which is monster 0 on both sides: server Monsters[0] and
 * the client's sid 0. SpiderAtHome resets it under the server lock, because all tests share one
 * server. EnterAs logs in a fresh character on Lorencia at a spot chosen relative to the spider.
 * Results are read from the client (MonsterToken, the Label health bar, the numbers under
 * uiHpGameobject) and from the server's character records. Two tests redirect console output while
 * skill effects run and fail on any line containing "Exception: ".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Harness;
using Fighter = GameServer.Character;

namespace Game.Tests
{
    public class CombatTests
    {
        // A new account whose one character stands on Lorencia at x,y (set changes it further),
        // logged into the world.
        static void EnterAs(string name, int cls, int x, int y, Action<Fighter> set = null)
        {
            WorldTests.EnterNew(name, cls, c =>
            {
                c.X = x;
                c.Y = y;
                if (set != null)
                {
                    set(c);
                }
            });
        }

        // The spider (sid 0) back home with full life, whatever earlier tests did to it; a still one
        // neither walks nor attacks.
        static void SpiderAtHome(bool still = false)
        {
            lock (Server.State)
            {
                GameServer.Monster m = Server.State.Monsters[0];
                m.X = m.HomeX;
                m.Y = m.HomeY;
                m.Life = m.MaxLife;
                // MaxValue puts the spider's next action out of reach, and MinValue makes it due
                // at once.
                m.Next = still ? DateTime.MaxValue : DateTime.MinValue;
            }
        }

        static MonsterToken Monster(int sid)
        {
            // An entry stays null until the client shows the monster, so callers test for null
            // before calling getReady.
            return Config.velvevelMonsterClass.velvevelMonster[sid].obj;
        }

        static GameObject Label(int sid)
        {
            return GameObject.Find("newUIByVelvevel").transform.Find("MonsterUI/image" + sid).gameObject;
        }

        static int Fire01s()
        {
            // The skill test expects one Fire01 here after its Fire Slash cast and none after the
            // second click.
            return GameObject.Find("World/skills").GetComponentsInChildren<Fire01>().Length;
        }

        static string[] Numbers()
        {
            // Damage numbers sit inside rich-text tags, so tests look for ">n<", for example ">3<"
            // for a hit of 3.
            return Config.uiHpGameobject.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
        }

        [Fact]
        public void MonstersInViewAppearWalkAndAttack()
        {
            SpiderAtHome();
            EnterAs("Hunter1", 16, 146, 121);
            Until(() => Monster(0) != null && Monster(0).getReady());
            MonsterToken spider = Monster(0);
            Assert.Equal("Spider", Label(0).transform.Find("Text").GetComponent<Text>().text);
            Assert.True(Label(0).activeInHierarchy);
            Assert.Equal(60f, Label(0).transform.Find("Process").GetComponent<RectTransform>().sizeDelta.x, 3);
            int x = spider.myCord.x;
            int y = spider.myCord.y;
            Until(() => spider.myCord.x != x || spider.myCord.y != y);
            // The spider must have hit the player: lm1 drops below lm and a 3 shows among the
            // numbers.
            Until(() => myPlayerStruct._pObject.lm1 < myPlayerStruct._pObject.lm);
            Assert.Contains(Numbers(), t => t.Contains(">3<"));
        }

        [Fact]
        public void NormalAttacksKillTheMonsterForExperienceAndALevel()
        {
            SpiderAtHome();
            EnterAs("Hunter2", 0, 146, 119, c => { c.Str = 60; c.Exp = 350; });
            Until(() => Monster(0) != null && Monster(0).getReady());
            string from = WorldTests.Me().Coord.x + "," + WorldTests.Me().Coord.y;
            Click("newUIByVelvevel/chuotchuot/chuottrai");
            Assert.Equal(0, Config.lockMonster);
            MonsterToken spider = Monster(0);
            // Bar widths are rounded to three places and collected on every poll. A lost lock is
            // renewed by clicking again, and polling stops once the spider is no longer ready.
            HashSet<float> bars = new HashSet<float>();
            Until(() =>
            {
                bars.Add((float)Math.Round(Label(0).transform.Find("Process").GetComponent<RectTransform>().sizeDelta.x, 3));
                if (Config.lockMonster == 0)
                {
                    Click("newUIByVelvevel/chuotchuot/chuottrai");
                }
                return !spider.getReady();
            });
            // 24 is 40% of the full bar of 60, so some poll must have caught the spider at
            // two-fifths of its life. The 15 is the hit expected with Str 60.
            Assert.Contains(24f, bars);
            Assert.Contains(Numbers(), t => t.Contains(">15<"));
            Assert.NotEqual(from, WorldTests.Me().Coord.x + "," + WorldTests.Me().Coord.y);
            Until(() => myPlayerStruct._pObject.level == 2);
            Assert.Equal(400, myPlayerStruct._pObject.cexp);
            lock (Server.State)
            {
                Assert.Equal(2, Server.State.FindCharacter("Hunter2").Level);
            }
        }

        [Fact]
        public void ACharacterKilledByMonstersFallsAndIsRebornAtTheStart()
        {
            SpiderAtHome();
            EnterAs("Hunter3", 16, 146, 121, c => c.Hurt = 97);
            // The character must fall with lm1 at 0, rise again, and stand at 134,127 with lm1
            // back at 100.
            Until(() => WorldTests.Me().isDie);
            Assert.Equal(0, myPlayerStruct._pObject.lm1);
            Until(() => !WorldTests.Me().isDie);
            Until(() => WorldTests.Me().Coord.x == 134 && WorldTests.Me().Coord.y == 127);
            Assert.Equal(100, myPlayerStruct._pObject.lm1);
        }

        [Fact]
        public void ALearnedSkillGoesOnAHotkeyAndCastsForManaUntilManaRunsOut()
        {
            // Fire Slash lands up to about two tiles off the spider it aims at: range 3 reaches it.
            SpiderAtHome(true);
            // Clears any player lock an earlier test may have left, such as the chat test's lock
            // on Wizard.
            Config.lockPlayer = -1;
            EnterAs("Hunter5", 16, 144, 122, c => { c.Items[20] = new GameServer.Item { Gr = 15 }; c.Items[21] = new GameServer.Item { Gr = 15 }; c.Items[22] = new GameServer.Item { Gr = 15, Classes = "1000000" }; });
            Click("newUIByVelvevel/otherUI/invenbutton");
            Until(() => ItemsClass.myArrayItem[21].active);
            // Three scrolls are used. The first is learned and consumed. The second, identical one
            // is refused as already known. The third is refused for its Classes and stays both in
            // the bag and on the server.
            ItemTests.Tip(20);
            ItemTests.Press(0, 0);
            Until(() => NpcTests.Chatted("Add Skill [Fire Slash]") && Config.velvevelSkillClass.dListSkill[0].active && !ItemsClass.myArrayItem[20].active);
            ItemTests.Tip(21);
            ItemTests.Press(0, 0);
            Noticed("That skill is already learned");
            Assert.True(ItemsClass.myArrayItem[21].active);
            ItemTests.Tip(22);
            ItemTests.Press(0, 0);
            Noticed("That scroll is not for your class");
            Assert.True(ItemsClass.myArrayItem[22].active && ItemTests.OnServer("Hunter5", 22) != null);
            GameObject icon = Config.velvevelSkillClass.dListSkill[0].icon;
            Assert.Equal("Fire Slash Lv.1", icon.transform.Find("sName").GetComponent<Text>().text);
            Press(icon.transform);
            Frames(2);
            Assert.True(Shown("newUIByVelvevel/panelSkills/shortcut"));
            // After logging in again the skill sits at dShotCutSkill[1], so the phim2 choice is
            // kept through the server's Skills string.
            Click("newUIByVelvevel/panelSkills/shortcut/phim2");
            Click("newUIByVelvevel/panelSkills/shortcut/ok");
            Until(() => { lock (Server.State) return Server.State.FindCharacter("Hunter5").Skills == "56 1 1 20 30 30 1 0 3 4"; });
            Until(() => Monster(0) != null && Monster(0).myOp.loadDone);

            // One cast shows the cooldown overlay and one Fire01. It takes lmn1 to 20 and either
            // drops the spider below 25 or kills it.
            Click("newUIByVelvevel/skills/slot2");
            Assert.True(Shown("newUIByVelvevel/skills/phuchoi2"));
            Until(() => Fire01s() == 1);
            Until(() => myPlayerStruct._pObject.lmn1 == 20);
            Until(() => Monster(0).myOp.luongmau_hienco < 25 || !Monster(0).getReady());
            Until(() => !Shown("newUIByVelvevel/skills/phuchoi2"));
            // Once the overlay clears, a second click brings no overlay and no effect within 60
            // frames, and the server records Spent as 30.
            Click("newUIByVelvevel/skills/slot2");
            Frames(60);
            Assert.False(Shown("newUIByVelvevel/skills/phuchoi2"));
            Assert.Equal(0, Fire01s());
            lock (Server.State)
            {
                Assert.Equal(30, Server.State.FindCharacter("Hunter5").Spent);
            }

            WorldTests.EnterWorld("hunter5", WorldTests.NewPassword, "Hunter5");
            Until(() => Config.velvevelSkillClass.dShotCutSkill[1].sID == 56);
        }

        [Fact]
        public void APlayerInPkModeHitsAnotherWhoSeesTheHit()
        {
            lock (Server.State)
            {
                // The rival is made straight in server state, one tile from Hunter7's entry spot
                // on the same row.
                Fighter rival = Server.State.CreateCharacter(Server.State.AddAccount("rival7", "fight123"), "Rival7", 16);
                rival.X = 136;
                rival.Y = 127;
            }
            EnterAs("Hunter7", 16, 135, 127);
            using (WorldTests.RawClient rival = new WorldTests.RawClient("rival7", "fight123", "Rival7"))
            {
                rival.Until("p=\"7\" dt=\"Hunter7;");
                Until(() => WorldTests.Avatar("Rival7") != null);
                MuPlayer.Character other = WorldTests.Avatar("Rival7");
                // After the rival sends 191, its pkstatus must turn 1. Then 221 carries Hunter7's
                // index as high and low bytes (300 becomes 1 and 44), and the hit of 5 takes lm1
                // from 100 to 95.
                rival.Send(191);
                Until(() => other.pkstatus == 1);
                rival.Send(221, (byte)(Config._aIndex >> 8), (byte)Config._aIndex, 0, 0);
                Until(() => myPlayerStruct._pObject.lm1 == 95);
                Assert.Contains(Numbers(), t => t.Contains(">5<"));
            }
        }

        // The ids skillClass.createSkillObj joins to an effect class.
        static readonly int[] EffectSkills = {
            1, 2, 3, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 40, 50,
            54, 55, 56, 57, 58, 59, 60, 61, 62, 63, 64, 65, 80, 81, 82, 83, 84, 85, 86, 87, 102, 103, 104,
            108, 109, 110, 112, 113, 114, 115, 116, 117, 120, 122, 123, 124, 125, 126, 127, 128, 129, 130,
            131, 132, 133, 134, 135, 136, 137, 138, 139, 140, 141 };

        [Fact]
        public void EverySkillEffectRunsWithoutAnException()
        {
            SpiderAtHome();
            EnterAs("Hunter4", 16, 146, 118);
            Until(() => Monster(0) != null && Monster(0).getReady());
            // lockMonster 0 gives the casts the spider as their target.
            Config.lockMonster = 0;
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            // Output goes through a synchronized wrapper, so writes from other threads are
            // serialized into the one log.
            Console.SetOut(TextWriter.Synchronized(log));
            try
            {
                foreach (int id in EffectSkills)
                {
                    // The CAST line puts each skill id in the log ahead of any exception that cast
                    // raises.
                    Console.WriteLine("CAST " + id);
                    WorldTests.Me().AttackSkillTDXY(id, 0, 0);
                    Frames(10);
                }
                // 120 more frames let the last effects run before the log is read.
                Frames(120);
            }
            finally
            {
                // The real console is restored in finally, so a failed cast does not leave later
                // tests writing into this log.
                Console.SetOut(console);
            }
            Console.Write(log);
            Assert.DoesNotContain("Exception: ", log.ToString());
        }

        [Fact]
        public void HiddenOwnSkillEffectsRunWithoutAnException()
        {
            SpiderAtHome(true);
            EnterAs("Hunter6", 16, 146, 123, c => { c.Skills = "63 1 3 0 0 0 1 0 3 4,108 1 4 0 0 0 1 0 3 4,60 1 5 0 0 0 1 0 3 4"; c.Ene = 0; c.Items[0] = new GameServer.Item { Gr = 0, Id = 1 }; });
            Until(() => Monster(0) != null && Monster(0).getReady());
            try
            {
                Click("newUIByVelvevel/otherUI/configauto");
                Click("newUIByVelvevel/autowindow/nutanhien");
                // Turning off showskillme makes hienskillme false, so the casts run with the
                // player's own skill effects hidden. The finally block sets it back to true for
                // later tests.
                Click("newUIByVelvevel/autowindow/anhien/showskillme");
                Assert.False(Config.hienskillme);
                string log = Printed(() =>
                {
                    foreach (int slot in new[] { 4, 5, 6 })
                    {
                        Click("newUIByVelvevel/skills/slot" + slot);
                        // Each slot waits for the attack to start and then end before the next
                        // slot is pressed.
                        Until(() => WorldTests.Me().State.isAttack);
                        Until(() => !WorldTests.Me().State.isAttack);
                    }
                    Frames(60);
                });
                Console.Write(log);
                Assert.DoesNotContain("Exception: ", log);
            }
            finally
            {
                Config.hienskillme = true;
            }
        }
    }
}
