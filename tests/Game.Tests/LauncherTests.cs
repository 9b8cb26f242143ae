using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class LauncherTests
    {
        [Fact]
        public void FirstStartDownloadsTheDataAndPlayOpensTheLoginScreen()
        {
            Start();
            Until(() => Config.ductextasset != null && Array.TrueForAll(Config.ductextasset, t => t != null));
            Assert.True(Shown("laucher/Button"));
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "version.txt")));
            Assert.Contains("<", Config.ductextasset[0]);

            Click("laucher/Button");
            Until(() => Application.loadedLevelName == "loginToGame");
        }
    }
}
