/*
 * Takes the game from the launcher to the login screen and on to character select, checking the
 * screen and the test server's State. ToLogin closes any socket a previous test left open and
 * resets stageState before Launch. It then presses Play and waits for both the login scene and
 * Config.duclogintogame. LogIn types into the two fields and presses dangnhap. Server.State is
 * read and changed under its lock, and a changed MaxConnections is put back in finally.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class LoginTests
    {
        // The game a test left is closed as its menus close it before the login screen, and the new
        // start begins at the stage a new process begins at.
        public static void ToLogin()
        {
            if (Config.dProtocols != null)
            {
                Config.dProtocols.closeSocket();
            }
            Config.stageState = -1;
            LauncherTests.Launch();
            LauncherTests.ToPlayButton();
            Click("laucher/Button");
            // Waiting for duclogintogame as well as the scene name keeps LogIn from typing before
            // the login screen has set it.
            Until(() => Application.loadedLevelName == "loginToGame" && Config.duclogintogame != null);
        }

        public static void LogIn(string account, string password)
        {
            Type("loginToGame/taikhoan", account);
            Type("loginToGame/matkhau", password);
            Click("loginToGame/dangnhap");
        }

        // From the launcher to character select with the account's characters built.
        public static void ToCharacterSelect(string account, string password)
        {
            ToLogin();
            LogIn(account, password);
            // buildList reaching 0 is the condition this helper takes as the characters being
            // built.
            Until(() => Application.loadedLevelName == "chonnhanvat" && Config.uichonnhanvatclass != null && Config.buildList == 0);
        }

        [Fact]
        public void TheTestAccountReachesCharacterSelectWithItsCharacters()
        {
            ToCharacterSelect("test", "test123");
            lock (Harness.Server.State)
            {
                List<GameServer.Character> list = Harness.Server.State.FindAccount("test").Characters;
                Assert.Contains(list, c => c.Name == "Knight");
                foreach (GameServer.Character c in list)
                {
                    // Each character's label is its name, a newline and "Lv." with its level;
                    // Knight at level 400 would read "Knight\nLv.400".
                    Assert.Equal(c.Name + "\nLv." + c.Level, Text("chonnhanvat/nhanvat" + c.Slot + "/Text"));
                    Assert.True(Config.chonnhanvatar[c.Slot] != null);
                }
                // As many dSelect entries are active as the account has characters.
                Assert.Equal(list.Count, Array.FindAll(Config.dSelect, d => d.active).Length);
            }
        }

        [Fact]
        public void ARefusedLoginShowsWhyAndStaysOnTheLoginScreen()
        {
            ToLogin();
            // An empty account is refused on the client: the message shows and no connection is
            // made, so dProtocols stays null.
            LogIn(string.Empty, "test123");
            Assert.Equal("Enter account and password", Text("loginToGame/msg"));
            Assert.True(Config.dProtocols == null);

            LogIn("test", "wrong");
            Until(() => Text("loginToGame/msg") == "Wrong account or password");
            // thongbao shows the server's LoginNotice text, which is read under the lock.
            Assert.True(Shown("loginToGame/thongbao"));
            lock (Harness.Server.State) Assert.Equal(Harness.Server.State.LoginNotice, Text("loginToGame/thongbao/Text"));
            Frames(30);
            Assert.Equal("loginToGame", Application.loadedLevelName);

            // After the two refusals, the same screen still logs in with the right password.
            LogIn("test", "test123");
            Until(() => Application.loadedLevelName == "chonnhanvat");
        }

        [Fact]
        public void AFullServerShowsItsMessage()
        {
            ToLogin();
            int max = Harness.Server.State.MaxConnections;
            // With MaxConnections at 0, the client must show the text of arrThongBao[430].
            lock (Harness.Server.State) Harness.Server.State.MaxConnections = 0;
            try
            {
                LogIn("test", "test123");
                Until(() => Text("loginToGame/msg") == textGame.arrThongBao[430].msg);
            }
            finally
            {
                lock (Harness.Server.State) Harness.Server.State.MaxConnections = max;
            }
        }
    }
}
