/*
 * Drives the launcher scene end to end against the harness's game server. Each test starts the
 * launcher, waits on scene state with Until, clicks objects by path, then checks labels, Config
 * fields and the version.txt file the launcher writes under persistentDataPath. FirstStart clears
 * the zone, site and isgialap values before Launch, so the zone and device prompts come up again.
 * Tests that change Server.Web put it back in finally blocks, so later tests meet the default
 * site. OpenedUrls collects the links the game opens by watching the log, so it must be called
 * before the click it is to catch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class LauncherTests
    {
        // The first start on a new device: no zone, game or device kind chosen yet.
        public static void FirstStart()
        {
            Config.myzone = -1;
            Config.mydomainurl = string.Empty;
            // Zero leaves isgialap unanswered, so the device question can be asked again; the
            // device test reads 1 or 2 after an answer.
            Config.isgialap = 0;
            Launch();
        }

        // The launcher after its Start has run (before it, GameObject.Find makes the scene's children shown).
        public static void Launch()
        {
            // One frame passes after Start so the scene shows the state Start left before the
            // caller looks at it.
            Start();
            Frames(1);
        }

        public static void ToPlayButton()
        {
            // Waits until the play button is shown, which is the point at which the other tests
            // start clicking the launcher's buttons.
            Until(() => Shown("laucher/Button"));
        }

        public static string[] VersionFile()
        {
            // version.txt is one line of fields split by '|'. The tests read index 1 for the
            // language, 2 to 4 for width, height and graphics, 5 for isgialap, 7 for the game
            // name, 10 for the zone Id and 11 for the zone name. Trim drops surrounding whitespace
            // before the split.
            return File.ReadAllText(Path.Combine(Application.persistentDataPath, "version.txt")).Trim().Split('|');
        }

        public static List<string> OpenedUrls()
        {
            List<string> urls = new List<string>();
            // Each logged line that starts with "OpenURL " counts as an opened link. Substring(8)
            // cuts off that eight-character prefix, so "OpenURL abc" gives "abc". The list fills
            // as the game logs, so it must exist before the clicks it should record.
            Application.RegisterLogCallback(delegate (string text, string stack, LogType type)
            {
                if (text.StartsWith("OpenURL ")) urls.Add(text.Substring(8));
            });
            return urls;
        }

        [Fact]
        public void FirstStartDownloadsTheDataAndPlayOpensTheLoginScreen()
        {
            FirstStart();
            // The wait passes only when the array exists and every entry is non-null, which the
            // test takes as the data having finished downloading.
            Until(() => Config.ductextasset != null && Array.TrueForAll(Config.ductextasset, t => t != null));
            Assert.True(Shown("laucher/Button"));
            Assert.StartsWith("Server ready.", Text("laucher/Text"));
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "version.txt")));
            Assert.Contains("<", Config.ductextasset[0]);

            Click("laucher/Button");
            Until(() => Application.loadedLevelName == "loginToGame");
        }

        [Fact]
        public void AnOldVersionMaintenanceOrNoServerKeepPlayHidden()
        {
            GameServer.WebSite web = Server.Web;
            try
            {
                // A site version other than Config.myversion puts the launcher in its update
                // state: nutupdate shows and the label announces the new version.
                web.Version = "9.0.0";
                Launch();
                List<string> urls = OpenedUrls();
                Until(() => Shown("laucher/nutupdate"));
                Assert.StartsWith("Version 9.0.0 is out", Text("laucher/Text"));
                // The click goes through Program.Do to a button that is hidden; after thirty
                // frames the scene must still be laucher.
                Program.Do("click laucher/Button");
                Frames(30);
                Assert.Equal("laucher", Application.loadedLevelName);
                Click("laucher/nutupdate");
                // The update button opens the site's download page, and exactly one link is
                // expected.
                Assert.Equal(new[] { web.Site + "/download.php?os=1" }, urls);

                // With the site version set back to Config.myversion the update state goes, so the
                // label shows the maintenance text instead.
                web.Version = Config.myversion;
                web.Maintenance = "Back at 5:00.";
                Launch();
                Until(() => Text("laucher/Text") == "Back at 5:00.");

                web.Maintenance = null;
                // With no maintenance text but the site offline, the label reads Server Offline.
                // Thirty frames later neither Play nor the update button has appeared.
                web.Offline = true;
                Launch();
                Until(() => Text("laucher/Text") == "Server Offline");
                Frames(30);
                Assert.False(Shown("laucher/Button") || Shown("laucher/nutupdate"));
            }
            finally
            {
                // Resets all three fields whichever step failed, leaving the site at the game's
                // own version, online and not in maintenance.
                web.Version = Config.myversion;
                web.Maintenance = null;
                web.Offline = false;
            }
        }

        [Fact]
        public void TheChosenLanguageIsKeptAndAskedFor()
        {
            Launch();
            ToPlayButton();
            // Each language button changes the label's language suffix. Vietnamese is saved as "0"
            // in field 1 at the click, before its label text is checked.
            Click("laucher/tienganh");
            Until(() => Text("laucher/Text") == "Server ready. Language: English.");
            Click("laucher/tiengviet");
            Assert.Equal("0", VersionFile()[1]);
            Until(() => Text("laucher/Text") == "Server ready. Language: Vietnamese.");
            ToPlayButton();

            // In the language list, iconlang(Clone)#2 picks English: it closes the list, labels
            // iconlang with the name and saves "1".
            Click("laucher/iconlang");
            Click("laucher/bglanguage/item/New Game Object/iconlang(Clone)#2");
            Assert.False(Shown("laucher/bglanguage"));
            Assert.Equal("English", Text("laucher/iconlang/Text"));
            Assert.Equal("1", VersionFile()[1]);

            // ngonngu is set to 0 and the player loop is reloaded from the first scene, so English
            // can only come back from the saved version.txt.
            Config.ngonngu = 0;
            PlayerLoop.Reset();
            PlayerLoop.LoadFirstScene("laucher");
            Until(() => Text("laucher/Text") == "Server ready. Language: English.");
        }

        [Fact]
        public void GraphicsAndResolutionCycleTheSitesOptionsAndAreKept()
        {
            Launch();
            ToPlayButton();
            Click("laucher/graphic");
            Assert.True(Shown("laucher/Panelgr"));
            Assert.Equal("Resolution", Text("laucher/Panelgr/Textgr"));
            // Indexed by Config.graphicsetting: 0 gives Normal, 1 gives Low and 2 gives High.
            string[] names = { "Normal", "Low", "High" };
            Assert.Equal(names[Config.graphicsetting], Text("laucher/Panelgr/gra/Text"));

            // One click on gra changes graphicsetting, and the label follows it whatever value the
            // setting started at.
            Click("laucher/Panelgr/gra");
            Assert.Equal(names[Config.graphicsetting], Text("laucher/Panelgr/gra/Text"));
            // Two clicks on rss land on 1280x720. The range [2..5] takes fields 2, 3 and 4 of
            // version.txt: width, height and graphics.
            Click("laucher/Panelgr/rss");
            Click("laucher/Panelgr/rss");
            Assert.Equal("1280x720", Text("laucher/Panelgr/rss/Text"));
            Assert.Equal(new[] { "1280", "720", Config.graphicsetting.ToString() }, VersionFile()[2..5]);

            Click("laucher/graphic");
            Assert.False(Shown("laucher/Panelgr"));
        }

        [Fact]
        public void MusicAndIpv6Toggle()
        {
            Launch();
            ToPlayButton();
            Assert.False(Shown("laucher/IPV6/s2"));
            // One click sets ipv6support to 1 and shows s2.
            Click("laucher/IPV6");
            Assert.Equal(1, Config.ipv6support);
            Assert.True(Shown("laucher/IPV6/s2"));

            // The sound flag is read first because earlier tests may have left it on or off; the
            // second click must restore it.
            bool sound = Config.playsound;
            Click("laucher/music");
            Assert.Equal(!sound, Config.playsound);
            Assert.Equal(!sound, Shown("laucher/music/s2"));
            Click("laucher/music");
            Assert.Equal(sound, Config.playsound);
        }

        [Fact]
        public void NewsOpenCloseAndMoreAndTheBannerRotates()
        {
            Launch();
            // The news list shows tin2 but not tin3, so two items are listed.
            Until(() => Shown("laucher/tintuc/tin2"));
            Assert.False(Shown("laucher/tintuc/tin3"));
            Assert.Equal("Maintenance times", Text("laucher/tintuc/tin1/Text"));

            Click("laucher/tintuc/tin1");
            Until(() => Shown("laucher/viewtintuc"));
            Assert.Equal("Maintenance times", Text("laucher/viewtintuc/tieude"));
            Assert.Equal("The server restarts at 4:00 each day.", Text("laucher/viewtintuc/noidung/noidung"));
            Click("laucher/viewtintuc/close");
            Assert.False(Shown("laucher/viewtintuc"));

            // The test waits for a first banner texture and then for a different one, and the
            // banner's size stays 400 by 80.
            RawImage banner = Find("laucher/bannermini").GetComponent<RawImage>();
            Until(() => banner.texture != null);
            Texture first = banner.texture;
            Until(() => banner.texture != first);
            Assert.Equal(new Vector2(400, 80), Find("laucher/bannermini").GetComponent<RectTransform>().sizeDelta);

            // The more-news button opens the site's news page with cmd=all.
            List<string> urls = OpenedUrls();
            Click("laucher/tintuc/xemthem");
            Assert.Equal(new[] { Server.Web.Site + "/news.php?cmd=all" }, urls);
            AssertQuit();
        }

        [Fact]
        public void ZonesAndGamesAreChosenFromTheSitesLists()
        {
            // A second zone with Id 1 and two games is added under the Server.State lock. It is
            // removed again in finally, so other tests see only the site's own zones.
            GameServer.WebZone second = new GameServer.WebZone { Id = 1, Name = "Second zone", Icon = Server.Web.Site + "/img/logo.png" };
            second.Games.Add(Server.Web.NewGame("Game A", "The first game."));
            second.Games.Add(Server.Web.NewGame("Game B", "The second game."));
            lock (Server.State) Server.Web.Zones.Add(second);
            try
            {
                // With no zone chosen the zone picker opens at start; icz1 is the icon for the
                // zone with Id 1.
                FirstStart();
                Until(() => Shown("laucher/bangchongame/zonegame"));
                Assert.Equal("Choose a zone", Text("laucher/bangchongame/zonegame/Text"));
                Click("laucher/bangchongame/zonegame/bgicon/bgbg/New Game Object/icz1");
                Until(() => Shown("laucher/bangchongame/list/icon1"));
                Assert.False(Shown("laucher/bangchongame/zonegame"));
                Assert.Equal("Second zone", Text("laucher/bangchongame/tieude"));
                // icon1 is the second entry in the list, so it shows Game B, the second game
                // added.
                Assert.Equal("Game B", Text("laucher/bangchongame/list/icon1/title"));

                // chonzone reopens the zone picker from the game list, and closeme shuts only the
                // picker.
                Click("laucher/bangchongame/chonzone");
                Until(() => Shown("laucher/bangchongame/zonegame"));
                Click("laucher/bangchongame/zonegame/closeme");
                Assert.False(Shown("laucher/bangchongame/zonegame"));

                // Playing Game B closes the list and saves the game name, zone Id and zone name at
                // fields 7, 10 and 11.
                Click("laucher/bangchongame/list/icon1/play");
                Assert.False(Shown("laucher/bangchongame"));
                ToPlayButton();
                Assert.Equal("Game B", Text("laucher/chongame/Text"));
                Assert.Equal(new[] { "Game B", "1", "Second zone" }, new[] { VersionFile()[7], VersionFile()[10], VersionFile()[11] });

                Click("laucher/chongame");
                Until(() => Shown("laucher/bangchongame"));
                Click("laucher/bangchongame/close");
                Assert.False(Shown("laucher/bangchongame"));
            }
            finally
            {
                lock (Server.State) Server.Web.Zones.Remove(second);
                Config.myzone = 0;
            }
        }

        [Fact]
        public void TheDeviceCheckAsksOnceWhenTheSiteWantsIt()
        {
            try
            {
                // With DeviceCheck at 0 the device question stays hidden even on a first start.
                Server.Web.DeviceCheck = 0;
                FirstStart();
                ToPlayButton();
                Assert.False(Shown("laucher/checkgialap"));

                Server.Web.DeviceCheck = 1;
                FirstStart();
                Until(() => Shown("laucher/checkgialap"));
                // Answering gialap sets isgialap to 1, closes the question and writes "1" at field
                // 5.
                Click("laucher/checkgialap/gialap");
                Assert.Equal(1, Config.isgialap);
                Assert.False(Shown("laucher/checkgialap"));
                Assert.Equal("1", VersionFile()[5]);

                // window reopens the question. dienthoai shows the gl panel, and after two touch
                // strokes isgialap becomes 2 and android shows.
                Click("laucher/window");
                Click("laucher/checkgialap/dienthoai");
                Assert.True(Shown("laucher/checkgialap/gl"));
                Host("touch 300 100 500 100");
                Frames(2);
                Host("touch 100 300 700 300");
                Frames(2);
                Assert.Equal(2, Config.isgialap);
                Assert.False(Shown("laucher/checkgialap"));
                Assert.True(Shown("laucher/android"));
                Assert.Equal("2", VersionFile()[5]);
            }
            finally
            {
                // Leaves DeviceCheck at 1 whatever the outcome of the test.
                Server.Web.DeviceCheck = 1;
            }
        }

        [Fact]
        public void FacebookAndHomeOpenTheSitesLinks()
        {
            Launch();
            ToPlayButton();
            List<string> urls = OpenedUrls();
            Click("laucher/fb");
            Click("laucher/home");
            // The two links are recorded in click order.
            Assert.Equal(new[] { Server.Web.Site + "/fanpage", Server.Web.Site + "/" }, urls);
        }
    }
}
