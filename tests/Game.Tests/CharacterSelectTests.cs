/*
 * Tests the character selection scene: creating, refusing, deleting, resetting and entering
 * characters, and leaving the scene. NewAccount and NewName share the static counter made, so
 * every account and character name stays distinct within a run, and Password rebuilds an account's
 * password from its name. Tests log in through LoginTests.ToCharacterSelect, click chonnhanvat
 * paths, and compare the Config statics with what the server holds under lock.
 */
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class CharacterSelectTests
    {
        /// <summary>
        /// Bumped by both NewAccount and NewName: a first NewAccount gives sel1 with pass1, and a
        /// NewName after it gives Sel2.
        /// </summary>
        static int made;

        // A new account on the server with characters of these levels (none when no level is given).
        public static string NewAccount(params int[] levels)
        {
            lock (Harness.Server.State)
            {
                made++;
                // Password depends on this pairing: Substring(3) of "sel12" is "12", which gives
                // "pass12".
                Account a = Harness.Server.State.AddAccount("sel" + made, "pass" + made);
                foreach (int level in levels)
                {
                    // Each requested level becomes one class 16 character, with its level set
                    // after creation.
                    Harness.Server.State.CreateCharacter(a, NewName(), 16).Level = level;
                }
                return a.Name;
            }
        }

        public static string NewName()
        {
            made++;
            return "Sel" + made;
        }

        public static string Password(string account)
        {
            return "pass" + account.Substring(3);
        }

        public static Character OnServer(string name)
        {
            lock (Harness.Server.State)
            {
                return Harness.Server.State.FindCharacter(name);
            }
        }

        public static void Pick(int slot)
        {
            Click("chonnhanvat/nhanvat" + slot);
            // The manage button appearing shows that the pick has registered.
            Until(() => Shown("chonnhanvat/nutquanlynhanvat"));
        }

        static void Create(string name, int classButton)
        {
            Click("chonnhanvat/taonhanvat");
            Click("chonnhanvat/bangtaonv/lop" + classButton);
            Type("chonnhanvat/bangtaonv/ten", name);
            Click("chonnhanvat/bangtaonv/tao");
        }

        [Fact]
        public void ANewCharacterIsMadeAndPicked()
        {
            string account = NewAccount();
            LoginTests.ToCharacterSelect(account, Password(account));
            Assert.False(Shown("chonnhanvat/nhanvat0"));
            string name = NewName();
            // Class button 2 gives server Class 32, and the new character becomes the last clicked
            // one by its Cid.
            Create(name, 2);
            Until(() => Shown("chonnhanvat/nhanvat0") && Config.buildList == 0);
            Assert.False(Shown("chonnhanvat/bangtaonv"));
            Assert.Equal(name + "\nLv.1", Text("chonnhanvat/nhanvat0/Text"));
            Assert.True(Config.chonnhanvatar[0] != null);
            Assert.Equal(32, OnServer(name).Class);
            Assert.Equal(OnServer(name).Cid, Config.lastclickchonnhanvat);
        }

        [Fact]
        public void ATakenOrShortNameIsRefusedWithTheServersMessage()
        {
            string account = NewAccount();
            LoginTests.ToCharacterSelect(account, Password(account));
            Create("Knight", 1);
            // Each refusal shows the server's text in msg, and the account keeps no characters.
            Until(() => Text("chonnhanvat/bangtaonv/msg") == "The name Knight is taken");
            Create("ab", 1);
            Until(() => Text("chonnhanvat/bangtaonv/msg") == "The name must have 4 to 10 letters or digits");
            Assert.True(Shown("chonnhanvat/bangtaonv"));
            Assert.False(Shown("chonnhanvat/nhanvat0"));
            lock (Harness.Server.State) Assert.Empty(Harness.Server.State.FindAccount(account).Characters);
        }

        [Fact]
        public void ThePickedCharacterIsDeleted()
        {
            string account = NewAccount(1, 1);
            LoginTests.ToCharacterSelect(account, Password(account));
            // The name is read before the delete, while slot 1 still holds it.
            string name = Config.dSelect[1].name;
            Pick(1);
            Click("chonnhanvat/nutquanlynhanvat/xoanhanvat");
            Until(() => !Shown("chonnhanvat/nhanvat1") && !Shown("chonnhanvat/nutquanlynhanvat"));
            Assert.True(Shown("chonnhanvat/nhanvat0"));
            Assert.Null(OnServer(name));
        }

        static int Tags(string name)
        {
            // Counts the lines of the scene dump that contain the name between > and <, that is
            // the name tags shown for it.
            return Show("chonnhanvat").Split('\n').Count(line => line.Contains(">" + name + "<"));
        }

        [Fact]
        public void EachShownCharacterHasOneNameTag()
        {
            string account = NewAccount(1, 1);
            LoginTests.ToCharacterSelect(account, Password(account));
            string kept = Config.dSelect[0].name;
            string gone = Config.dSelect[1].name;
            Until(() => Tags(kept) == 1 && Tags(gone) == 1);
            Pick(1);
            Click("chonnhanvat/nutquanlynhanvat/xoanhanvat");
            Until(() => !Shown("chonnhanvat/nhanvat1") && Config.buildList == 0);
            // A few frames pass before counting, so a late tag for the deleted character would
            // still be caught.
            Frames(5);
            Assert.Equal(0, Tags(gone));
            string made = NewName();
            Create(made, 1);
            Until(() => Shown("chonnhanvat/nhanvat1") && Tags(made) == 1);
            Assert.Equal(1, Tags(kept));
            WorldTests.EnterGame(kept);
            Click("newUIByVelvevel/otherUI/esc");
            Click("newUIByVelvevel/config/mainmenu/doinv");
            // After a round trip into the world and back through doinv, each remaining character
            // must again have exactly one tag, not one per visit.
            Until(() => Application.loadedLevelName == "chonnhanvat" && Tags(kept) > 0 && Tags(made) > 0);
            Frames(5);
            Assert.Equal(1, Tags(kept));
            Assert.Equal(1, Tags(made));
        }

        [Fact]
        public void WornItemsAreBuiltAtTheFirstSelectAfterAStart()
        {
            string account = NewAccount(50);
            lock (Harness.Server.State)
            {
                Character c = Harness.Server.State.FindAccount(account).Characters[0];
                // Slot 0 holds group 0 id 1 and slot 3 holds group 8 id 0; the wait needs the
                // armor item built on the first select model.
                c.Items[0] = new Item { Gr = 0, Id = 1 };
                c.Items[3] = new Item { Gr = 8, Id = 0 };
            }
            LoginTests.ToCharacterSelect(account, Password(account));
            Until(() => Config.chonnhanvatar[0] != null && Config.chonnhanvatar[0]._armor_item != null);
            Assert.Equal(1, Config.chonnhanvatar[0].ivkphai.active);
        }

        [Fact]
        public void EnteringTheGameLoadsTheWorldOfTheCharactersMap()
        {
            string account = NewAccount(50);
            // Map 2 set on the server must become myMapId after entering.
            lock (Harness.Server.State) Harness.Server.State.FindAccount(account).Characters[0].Map = 2;
            LoginTests.ToCharacterSelect(account, Password(account));
            Pick(0);
            Click("chonnhanvat/vaogame");
            Until(() => Application.loadedLevelName == "MuWorld");
            Assert.Equal(2, Config.myMapId);
            Assert.Equal(Config.dSelect[0].name, Config.tennhanvatdangchoi);
        }

        [Fact]
        public void AFullWorldIsANoticeOnCharacterSelect()
        {
            string account = NewAccount(50);
            LoginTests.ToCharacterSelect(account, Password(account));
            int max = Harness.Server.State.MaxPlayers;
            // MaxPlayers 0 makes entering refused with "The world is full"; the finally restores
            // the old limit even on failure.
            lock (Harness.Server.State) Harness.Server.State.MaxPlayers = 0;
            try
            {
                Pick(0);
                Click("chonnhanvat/vaogame");
                Until(() => Text("chonnhanvat/msg") == "The world is full");
            }
            finally
            {
                lock (Harness.Server.State) Harness.Server.State.MaxPlayers = max;
            }
            // Thirty frames later the scene must still be character select.
            Frames(30);
            Assert.Equal("chonnhanvat", Application.loadedLevelName);
        }

        static void OpenReset(int slot)
        {
            Pick(slot);
            Click("chonnhanvat/nutquanlynhanvat/resetnut");
            // The reset panel is ready once its title names the character in that slot.
            Until(() => Shown("chonnhanvat/reset") && Text("chonnhanvat/reset/tieude") == "Reset " + Config.dSelect[slot].name);
        }

        [Fact]
        public void AResetIsRefusedBelowTheLevelAndDoneAtIt()
        {
            string account = NewAccount(400, 1);
            LoginTests.ToCharacterSelect(account, Password(account));
            string low = Config.dSelect[1].name;
            OpenReset(1);
            // The panel shows level 400 as the requirement; the level 1 character is refused and
            // its reset count stays 0.
            Assert.Equal("400\n", Text("chonnhanvat/reset/resetdieukien/levelcan"));
            Click("chonnhanvat/reset/reset");
            Until(() => Text("chonnhanvat/reset/msg") == "Level 400 is needed to reset, " + low + " is level 1");
            Assert.Equal(0, OnServer(low).Reset);

            Click("chonnhanvat/reset/close");
            string high = Config.dSelect[0].name;
            OpenReset(0);
            Until(() => Shown("chonnhanvat/reset/reset"));
            Click("chonnhanvat/reset/reset");
            // The level 400 character resets to level 1 with a count of 1 and 500 points on the
            // server.
            Until(() => Text("chonnhanvat/reset/msg").StartsWith(high + " is reset: 1 resets"));
            Assert.Equal(1, OnServer(high).Level);
            Assert.Equal(500, OnServer(high).Points);
        }

        [Fact]
        public void ChangeServerGoesBackToTheLoginScreen()
        {
            LoginTests.ToCharacterSelect("test", "test123");
            Click("chonnhanvat/op/chonsv");
            Until(() => Application.loadedLevelName == "loginToGame" && Config.duclogintogame != null);
            // After changing server, the login screen keeps the account name in its field.
            Assert.Equal("test", Find("loginToGame/taikhoan").GetComponent<InputField>().text);
            LoginTests.LogIn("test", "test123");
            Until(() => Application.loadedLevelName == "chonnhanvat");
        }

        [Fact]
        public void QuitEndsTheGame()
        {
            LoginTests.ToCharacterSelect("test", "test123");
            // The quit button has to end the game, which AssertQuit checks.
            Press("chonnhanvat/op/thoatgame");
            AssertQuit();
        }
    }
}
