/*
 * Drives the HUD of a character in the world with the host's taps and checks what the client shows
 * and what the server holds. Each test enters through EnterNew or WorldTests.EnterWorld, presses
 * buttons under newUIByVelvevel and uses Until to wait for a scene, a text or a server session.
 * Server lookups go through Playing, which holds the Server.State lock. Drop and Relogin chain the
 * disconnect, login and character-select steps that several tests repeat. AssertQuit always comes
 * straight after a Press, so no frame runs between the tap and the check.
 */
using System;
using MuPlayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class HudTests
    {
        // A new account with one character of this level, that character in the world; returns
        // its name.
        static string EnterNew(int level, int points = 0)
        {
            // The callback sets the new character's level and free points. The returned name is
            // what the later login, EnterGame and server lookups use.
            return WorldTests.EnterNew(CharacterSelectTests.NewName(), 16, c => { c.Level = level; c.Points = points; }).Name;
        }

        // From the login screen back into the game with the character EnterNew made.
        static void Relogin(string name)
        {
            // Waits for the login scene and for Config.duclogintogame, so LogIn runs only once
            // that screen is in place.
            Until(() => Application.loadedLevelName == "loginToGame" && Config.duclogintogame != null);
            LoginTests.LogIn(name.ToLower(), WorldTests.NewPassword);
            // Character select counts as ready only when buildList is 0 and slot nhanvat0 is
            // shown. The same wait follows doinv.
            Until(() => Application.loadedLevelName == "chonnhanvat" && Config.buildList == 0 && Shown("chonnhanvat/nhanvat0"));
            WorldTests.EnterGame(name);
        }

        /// <summary>
        /// Click's two frames let the esc menu appear before its button is pressed.
        /// </summary>
        static void Menu(string button)
        {
            Click("newUIByVelvevel/otherUI/esc");
            Click("newUIByVelvevel/config/mainmenu/" + button);
        }

        static GameServer.GameSession Playing(string name)
        {
            // Returns null when the character has no playing session, as after doinv.
            lock (Server.State)
            {
                return Server.Tcp.Playing(Server.State.FindCharacter(name));
            }
        }

        // The server drops the player once it is shown in the world; the client finds out when it
        // next sends, here a step on the stick.
        static void Drop(string name)
        {
            // Waits until the server counts the session as shown, so the close comes after entry
            // into the world.
            Until(() => Playing(name) != null && Playing(name).Shown);
            Playing(name).Close();
            // Thirty frames after the close, a stick step down and up makes the client send. Only
            // then does the reconnect panel appear.
            Frames(30);
            WorldTests.Stick(true);
            Frames(30);
            WorldTests.Stick(false);
            Until(() => Shown("newUIByVelvevel/autoreconnect"));
        }

        [Fact]
        public void TheEscMenuClosesChangesCharacterOrServerAndQuits()
        {
            string name = EnterNew(7);
            Click("newUIByVelvevel/otherUI/esc");
            Assert.True(Shown("newUIByVelvevel/config/mainmenu"));
            // ok closes the whole config panel, not just the menu.
            Click("newUIByVelvevel/config/mainmenu/ok");
            Assert.False(Shown("newUIByVelvevel/config"));

            // doinv leads to chonnhanvat. The first slot shows the name and "Lv.7" on two lines,
            // and the server has no session left for the character.
            Menu("doinv");
            Until(() => Application.loadedLevelName == "chonnhanvat" && Config.buildList == 0 && Shown("chonnhanvat/nhanvat0"));
            Assert.Equal(name + "\nLv.7", Text("chonnhanvat/nhanvat0/Text"));
            Assert.Null(Playing(name));
            WorldTests.EnterGame(name);

            Menu("doisv");
            Relogin(name);

            Click("newUIByVelvevel/otherUI/esc");
            // Press, not Click: no frame runs after the tap, so AssertQuit can see that the frame
            // count never moves.
            Press("newUIByVelvevel/config/mainmenu/thoatgame");
            AssertQuit();
        }

        [Fact]
        public void ADroppedConnectionCountsDownReconnectsOrGoesToTheLogin()
        {
            string name = EnterNew(7);
            Drop(name);
            // The first drop shows the countdown text ending in [1], and disconnectint holds the
            // same count.
            Assert.StartsWith(textGame.arrThongBao[429].msg + " [1]", Text("newUIByVelvevel/autoreconnect/msg"));
            Assert.Equal(1, disconnectfromserver.disconnectint);
            // Allows up to 30 seconds for the panel to hide and the count to reach 0. The client
            // then comes back by itself, with a session whose AIndex matches Config._aIndex.
            Until(() => !Shown("newUIByVelvevel/autoreconnect") && disconnectfromserver.disconnectint == 0, 30);
            Until(() => Playing(name) != null && Playing(name).Shown);
            Assert.Equal(Config._aIndex, Playing(name).AIndex);

            // On the second drop, doisv on the panel goes to the login screen. On the third,
            // closede quits.
            Drop(name);
            Click("newUIByVelvevel/autoreconnect/doisv");
            Relogin(name);

            Drop(name);
            Press("newUIByVelvevel/autoreconnect/closede");
            AssertQuit();
        }

        [Fact]
        public void ThePkButtonTurnsPkModeOnAndOff()
        {
            WorldTests.EnterWorld();
            Click("newUIByVelvevel/otherUI/pkbutton");
            // pkon and pkoff swap with each click. Turning it on also sets the own character's
            // pkstatus to 1.
            Until(() => Shown("newUIByVelvevel/otherUI/pkbutton/pkon") && !Shown("newUIByVelvevel/otherUI/pkbutton/pkoff"));
            Assert.Equal(1, WorldTests.Me().pkstatus);
            Click("newUIByVelvevel/otherUI/pkbutton");
            Until(() => Shown("newUIByVelvevel/otherUI/pkbutton/pkoff") && !Shown("newUIByVelvevel/otherUI/pkbutton/pkon"));
        }

        [Fact]
        public void FreePointsGoIntoStatsAndMoreAreRefused()
        {
            string name = EnterNew(50, 10);
            Click("newUIByVelvevel/otherUI/cinfobutton");
            Assert.True(Shown("newUIByVelvevel/characterinfo"));
            Assert.Equal("10", Text("newUIByVelvevel/characterinfo/text/point"));
            Type("newUIByVelvevel/characterinfo/nutbam/stradd", "four");
            // A non-numeric field makes the click throw FormatException, which is printed to the
            // console and caught here. No points are spent, as the next add shows: 10 - 4 = 6.
            Assert.Contains("Exception: System.FormatException", Printed(() => Click("newUIByVelvevel/characterinfo/nutbam/congstr")));
            Type("newUIByVelvevel/characterinfo/nutbam/stradd", "4");
            Click("newUIByVelvevel/characterinfo/nutbam/congstr");
            // Strength goes from 20 to 24.
            Until(() => Text("newUIByVelvevel/characterinfo/text/strength") == "24 + (0)");
            Assert.Equal("6", Text("newUIByVelvevel/characterinfo/text/point"));

            Type("newUIByVelvevel/characterinfo/nutbam/cmdadd", "7");
            Click("newUIByVelvevel/characterinfo/nutbam/congcmd");
            // An add of 7 with only 6 left is refused with a chat line, and nothing changes.
            Until(() => Text("newUIByVelvevel/TotalChat/Chat0/Text").EndsWith("You have 6 free points, not 7"));
            Type("newUIByVelvevel/characterinfo/nutbam/vitadd", "6");
            Click("newUIByVelvevel/characterinfo/nutbam/congvit");
            // The last 6 points raise vitality from 20 to 26 and leave 0, so congstr hides. The
            // server's Cmd stays 0.
            Until(() => Text("newUIByVelvevel/characterinfo/text/vitility") == "26 + (0)");
            Assert.False(Shown("newUIByVelvevel/characterinfo/nutbam/congstr"));
            Assert.Equal(0, CharacterSelectTests.OnServer(name).Cmd);
        }

        [Fact]
        public void TheScreenOffOverlayShowsTimeCharacterAndPlace()
        {
            string name = EnterNew(7);
            Click("newUIByVelvevel/otherUI/batden");
            Until(() => Text("newUIByVelvevel/tatmanhinh/Text").EndsWith(name + " lv.7 rs.0 rl.0...|...Lorencia(134:127)"));
            // The overlay's clock shows the current UTC hour.
            Assert.StartsWith("Time:" + DateTime.UtcNow.ToString("HH:"), Text("newUIByVelvevel/tatmanhinh/Text"));
            Click("newUIByVelvevel/tatmanhinh");
            Assert.False(Shown("newUIByVelvevel/tatmanhinh"));
        }

        [Fact]
        public void TheCameraButtonsTiltRaiseAndResetTheCamera()
        {
            WorldTests.EnterWorld();
            Transform cam = WorldTests.Me().CurrentCamera.MainCamera.transform;
            Click("newUIByVelvevel/otherUI/nut3d");
            Assert.True(Shown("newUIByVelvevel/otherUI/camerasystem"));
            // Each tilt step is 0.5 degrees: one up gives x - 0.5, then two downs give x + 0.5.
            // Angles are compared to two decimals.
            float x = cam.localEulerAngles.x;
            Click("newUIByVelvevel/otherUI/camerasystem/cameraup");
            Assert.Equal(x - 0.5f, cam.localEulerAngles.x, 2);
            Click("newUIByVelvevel/otherUI/camerasystem/cameradown");
            Click("newUIByVelvevel/otherUI/camerasystem/cameradown");
            Assert.Equal(x + 0.5f, cam.localEulerAngles.x, 2);
            Click("newUIByVelvevel/otherUI/camerasystem/cameraupY");
            // Each height step is 5 from Config.dfcamerapos.y: one up gives +5, then two downs
            // give -5. default puts back both the position and the tilt.
            Assert.Equal(Config.dfcamerapos.y + 5f, cam.localPosition.y, 2);
            Click("newUIByVelvevel/otherUI/camerasystem/cameradownY");
            Click("newUIByVelvevel/otherUI/camerasystem/cameradownY");
            Assert.Equal(Config.dfcamerapos.y - 5f, cam.localPosition.y, 2);
            Click("newUIByVelvevel/otherUI/camerasystem/default");
            Assert.Equal(Config.dfcamerapos, cam.localPosition);
            Assert.Equal(x, cam.localEulerAngles.x, 2);
            Click("newUIByVelvevel/otherUI/nut3d");
            Assert.False(Shown("newUIByVelvevel/otherUI/camerasystem"));
        }

        [Fact]
        public void TheFrameRateIsCountedEachSecond()
        {
            WorldTests.EnterWorld();
            FPSDisplayScript fps = Find("FPS").GetComponent<FPSDisplayScript>();
            Until(() => fps.lastFPS > 0);
            Frames(40);
            // With paced frames, the last count lies between half the target rate and one above
            // it.
            Assert.InRange(fps.lastFPS, Application.targetFrameRate / 2, Application.targetFrameRate + 1);

            // After five seconds' worth of frames, a scene change resets fps to 0 within 3
            // seconds, while lastFPS keeps its count.
            Frames(5 * Application.targetFrameRate);
            Menu("doinv");
            Until(() => Application.loadedLevelName == "chonnhanvat" && Config.buildList == 0 && Shown("chonnhanvat/nhanvat0"));
            Until(() => fps.fps == 0, 3);
            Assert.InRange(fps.lastFPS, Application.targetFrameRate / 2, Application.targetFrameRate + 1);
        }

        [Fact]
        public void ANameTagLocksThePlayerAndOpensTheCommandWindow()
        {
            EnterNew(7);
            using (WorldTests.RawClient wizard = WorldTests.Wizard())
            {
                Character other = WorldTests.Avatar("Wizard");
                // The lock puts the wizard's aIndex into Config.lockPlayer. The name tag then
                // shows "Wizard" and opens the command window, and party closes that window.
                WorldTests.LockOnSpeaker(wizard, other);
                Assert.Equal(other.aIndex, Config.lockPlayer);
                Until(() => Shown("newUIByVelvevel/otherUI/titleplayer") && Text("newUIByVelvevel/otherUI/titleplayer/Text") == "Wizard");
                Click("newUIByVelvevel/otherUI/titleplayer");
                Assert.True(Shown("newUIByVelvevel/commandwindow/party"));
                Click("newUIByVelvevel/commandwindow/party");
                Assert.False(Shown("newUIByVelvevel/commandwindow"));

                Click("newUIByVelvevel/otherUI/titleplayer");
                // thitham opens chatin with the wizard's name in nguoichat.
                Click("newUIByVelvevel/commandwindow/thitham");
                Assert.True(Shown("newUIByVelvevel/chatin"));
                Assert.Equal("Wizard", Find("newUIByVelvevel/chatin/nguoichat").GetComponent<InputField>().text);

                Click("newUIByVelvevel/otherUI/titleplayer");
                Click("newUIByVelvevel/commandwindow/ditheo");
                // After ditheo and the wizard's raw message, the wizard's avatar must reach x 140
                // and the own character must end within one cell of (140, 127).
                wizard.Send(194, 0, 140, 0, 127);
                Until(() => other.Coord.x == 140 && Math.Abs(WorldTests.Me().Coord.x - 140) <= 1 && Math.Abs(WorldTests.Me().Coord.y - 127) <= 1);
            }
        }
    }
}
