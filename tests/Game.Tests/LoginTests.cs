using System;
using UnityEngine;
using UnityEngine.UI;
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
            Until(() => Application.loadedLevelName == "loginToGame" && Config.duclogintogame != null);
        }

        public static void LogIn(string account, string password)
        {
            Find("loginToGame/taikhoan").GetComponent<InputField>().text = account;
            Find("loginToGame/matkhau").GetComponent<InputField>().text = password;
            Click("loginToGame/dangnhap");
        }

        // From the launcher to character select with the account's characters built.
        public static void ToCharacterSelect(string account, string password)
        {
            ToLogin();
            LogIn(account, password);
            Until(() => Application.loadedLevelName == "chonnhanvat" && Config.uichonnhanvatclass != null && Config.buildList == 0);
        }

        [Fact]
        public void TheTestAccountReachesCharacterSelectWithItsCharacters()
        {
            ToCharacterSelect("test", "test123");
            Assert.True(Shown("chonnhanvat/nhanvat0"));
            Assert.Equal("Knight\nLv.400", Text("chonnhanvat/nhanvat0/Text"));
            Assert.False(Shown("chonnhanvat/nhanvat1"));
        }

        [Fact]
        public void ARefusedLoginShowsWhyAndStaysOnTheLoginScreen()
        {
            ToLogin();
            LogIn(string.Empty, "test123");
            Assert.Equal("Enter account and password", Text("loginToGame/msg"));

            LogIn("test", "wrong");
            Until(() => Text("loginToGame/msg") == "Wrong account or password");
            Frames(30);
            Assert.Equal("loginToGame", Application.loadedLevelName);

            LogIn("test", "test123");
            Until(() => Application.loadedLevelName == "chonnhanvat");
        }

        [Fact]
        public void AFullServerShowsItsMessage()
        {
            ToLogin();
            lock (Harness.Server.State) Harness.Server.State.MaxConnections = 0;
            try
            {
                LogIn("test", "test123");
                Until(() => Text("loginToGame/msg") == textGame.arrThongBao[430].msg);
            }
            finally
            {
                lock (Harness.Server.State) Harness.Server.State.MaxConnections = 100;
            }
        }
    }
}
